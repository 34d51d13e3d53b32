using Pritenor.Serialization;

namespace Common.ParameterClass
{
    [NonH5Serializer]
    public class GlobalDef
    {
        /// <summary>
        /// 试蒙用户，次数为6次
        /// </summary>
        public const int TrailCount = 6;

        public const double Interpolationalue = 0.75;
        /// <summary>
        /// 通配符
        /// </summary>
        public const string Wildcard = "@";
        /// <summary>
        /// 同时视
        /// </summary>
        public const string BSP = "BSP"; // bsp
        /// <summary>
        /// The N variants are separate strings that no button switch in DoubleUserInfo matches.
        /// </summary>
        public const string BSPN = "BSPN";// bspn
        /// <summary>
        /// 融合视
        /// </summary>
        public const string BF = "BF";
        public const string BFN = "BFN";
        public const string SportBF = "SportBF"; //约束
        public const string FeelBF = "FeelBF";//游趣视
        /// <summary>
        /// 立体视
        /// </summary>
        public const string Stereopsis = "STP";//立体视
        /// <summary>
        /// The constant is named Stereopsis but its value is "STP", which is the text the database
        /// button columns are compared to.
        /// </summary>
        public const string StereopsisN = "STPN";
        /// <summary>
        /// 无任何按钮参数
        /// </summary>
        public const string NoButtonTask = "null";

        /// <summary>
        /// 视训游戏类型为立体视，融合视，同时视的时候显示的游戏名称
        /// </summary>
        public const string BSPName = "同时视";
        public const string BFName = "融合视";
        public const string StereopsisName = "立体视";

        /// <summary>
        /// 睡眠训练周期（双眼单训练14次）
        /// </summary>
        public const int TaskCycle = 14;

        /// <summary>
        /// 睡眠训练周期（单眼开关切换14次，切换16次显示按钮）
        /// </summary>
        public const int EyeSwitchingCycle = 14;
    }
}
