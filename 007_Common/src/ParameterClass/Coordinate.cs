/*
 * Mutable point of two doubles; Swap exchanges the values of two existing instances in place, so
 * anyone holding either reference sees the other's former X and Y.
 */
namespace Common.ParameterClass
{
    /// <summary>
    /// 坐标类
    /// </summary>
    public class Coordinate
    {
        /// <summary>
        /// X坐标
        /// </summary>
        public double X;
        /// <summary>
        /// Y坐标
        /// </summary>
        public double Y;

        public Coordinate()
        {
        }

        public Coordinate(double _x, double _y)
        {
            X = _x;
            Y = _y;
        }
        /// <summary>
        /// 交换两个坐标
        /// </summary>
        /// <param name="coordinate1"></param>
        /// <param name="coordinate2"></param>
        public static void Swap(Coordinate coordinate1, Coordinate coordinate2)
        {
            // If either argument is null, both are left unchanged.
            if (coordinate1 == null || coordinate2 == null)
                return;

            // The first point's values are copied aside before it is overwritten.
            Coordinate coordinate = new Coordinate(coordinate1.X, coordinate1.Y);
            coordinate1.X = coordinate2.X;
            coordinate1.Y = coordinate2.Y;
            coordinate2.X = coordinate.X;
            coordinate2.Y = coordinate.Y;
        }
    }
}
