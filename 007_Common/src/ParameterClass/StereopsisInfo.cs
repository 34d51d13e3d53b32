/*
 * Holds one stereopsis task's settings: the image name, the S and P change values with their
 * bounds, an RGB index and a trial count. GetStereopsisInfoByDataRow copies each field from a
 * DataRow column with the matching snake_case name.
 */
using Pritenor.Serialization;
using System.Data;
using System;

namespace Common.ParameterClass
{
    public class StereopsisInfo
    {
        /// <summary>
        /// 任务ID
        /// </summary>
        public string StereopsisID;
        /// <summary>
        /// 图片的名字
        /// </summary>
        public string ImageName;
        /// <summary>
        /// 改变量（视差）
        /// </summary>
        public int SChangeIndex;
        /// <summary>
        /// 改变量下限
        /// </summary>
        public int SChangeMin;
        /// <summary>
        /// 改变量上限
        /// </summary>
        public int SChangeMax;
        /// <summary>
        /// 改变量步长
        /// </summary>
        public int RGBIndex;
        /// <summary>
        /// 最小训练次数
        /// </summary>
        public int TrialCount;

        public int PChangeIndex;

        public int PChangeMin;

        public int PChangeMax;


        #region 类型转换区
        /// <summary>
        /// Every listed column must exist and convert. A missing column or a null numeric value
        /// throws instead of yielding a default.
        /// </summary>
        public static StereopsisInfo GetStereopsisInfoByDataRow(DataRow dr)
        {
            StereopsisInfo info = new StereopsisInfo();
            info.StereopsisID = Convert.ToString(dr["u_double_stereopsis_task_id"]);
            info.ImageName = Convert.ToString(dr["u_image_name"]);
            info.SChangeIndex = Convert.ToInt32(dr["u_s_change_index"]);
            info.SChangeMin = Convert.ToInt32(dr["u_s_change_min"]);
            info.SChangeMax = Convert.ToInt32(dr["u_s_change_max"]);
            info.RGBIndex = Convert.ToInt32(dr["u_rgb_index"]);
            info.TrialCount = Convert.ToInt32(dr["u_trial_count"]);
            info.PChangeIndex = Convert.ToInt32(dr["u_p_change_index"]);
            info.PChangeMin = Convert.ToInt32(dr["u_p_change_min"]);
            info.PChangeMax = Convert.ToInt32(dr["u_p_change_max"]);
            return info;
        }
        #endregion
    }
}
