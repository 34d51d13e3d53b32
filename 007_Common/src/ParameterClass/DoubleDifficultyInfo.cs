/*
 * Holds one difficulty level and its pixel offset, read from a database row with three integer
 * columns.
 */
using System.Data;

namespace Common.ParameterClass
{
    //双眼跳转，难度信息
    public class DoubleDifficultyInfo
    {
        public int ID;                                  //自增项
        public int Difficulty_ID;                       //难度
        public int Offset_Pixel;                        //像素偏移量

        /// <summary>
        /// All three columns must be present and non-null, since each goes through Convert.ToInt32,
        /// which throws on DBNull.
        /// </summary>
        public static DoubleDifficultyInfo GetBinocularFusionDifficultyInfoByDataRow(DataRow dr)
        {
            DoubleDifficultyInfo info = new DoubleDifficultyInfo();
            info.ID = System.Convert.ToInt32(dr["u_id"]);
            info.Difficulty_ID = System.Convert.ToInt32(dr["u_difficulty_id"]);
            info.Offset_Pixel = System.Convert.ToInt32(dr["u_offset_pixel"]);
            return info;
        }
    }
}
