/*
 * Holds one binocular fusion task's settings as public fields and builds them from a database row.
 * The static factory reads each named column and converts it to a string or an int, so the row
 * must carry all ten columns.
 */
using System.Data;

namespace Common.ParameterClass
{
    //双眼跳转，双眼融合能力信息
    public class BinocularFusionInfo
    {
        public string BFID;                                 //任务ID
        public string ImageName;                            //图片名称
        public int SChangeIndex;                            //大小比例动态项
        public int SChangeMin;                              //大小比例最小
        public int SChangeMax;                              //大小比例最大
        public int PChangeIndex;                            //点个数动态
        public int PChangeMin;                              //点个数最小
        public int PChangeMax;                              //点个数最大
        public int RGBIndex;                                //RGB灰度比例
        public int TrialCount;                              //试次数量

        /// <summary>
        /// Looking up a column that is absent from the row's table throws, and Convert.ToInt32
        /// throws on a DBNull value, so all eight integer columns must be present and non-null. The
        /// two string columns go through Convert.ToString instead.
        /// </summary>
        public static BinocularFusionInfo GetBinocularFusionInfoByDataRow(DataRow dr)
        {
            BinocularFusionInfo info = new BinocularFusionInfo();
            info.BFID = System.Convert.ToString(dr["u_double_bf_task_id"]);
            info.ImageName = System.Convert.ToString(dr["u_image_name"]);
            info.SChangeIndex = System.Convert.ToInt32(dr["u_s_change_index"]);
            info.SChangeMin = System.Convert.ToInt32(dr["u_s_change_min"]);
            info.SChangeMax = System.Convert.ToInt32(dr["u_s_change_max"]);
            info.PChangeIndex = System.Convert.ToInt32(dr["u_p_change_index"]);
            info.PChangeMin = System.Convert.ToInt32(dr["u_p_change_min"]);
            info.PChangeMax = System.Convert.ToInt32(dr["u_p_change_max"]);
            info.RGBIndex = System.Convert.ToInt32(dr["u_rgb_index"]);
            info.TrialCount = System.Convert.ToInt32(dr["u_trial_count"]);
            return info;
        }
    }
}
