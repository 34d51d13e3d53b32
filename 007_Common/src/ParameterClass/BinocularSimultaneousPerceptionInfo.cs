/*
 * Holds the settings of one binocular simultaneous perception task, split into border-image
 * values, content-image values, and horizontal and vertical offset ranges. The static factory
 * copies each column of a database row into the matching public field. It converts the ID and the
 * two image names to strings and every other value to int, so a caller passes in a row from its
 * table and gets back a filled object that needs no further setup.
 */
using System.Data;

namespace Common.ParameterClass
{
    //双眼视同时视任务信息
    public class BinocularSimultaneousPerceptionInfo
    {
        public string BSPID;                                //ID
        public string BorderName;                           //边图名称
        public int BorderChangeIndex;                       //边缘图片变化项
        public int BorderChangeMin;                         //边缘图片变化项最小值
        public int BorderChangeMax;                         //边缘图片变化项最大值
        public int BorderRGBIndex;                          //边缘图片灰度比例
        public string ContentName;                          //内容图片名称
        public int ContentEqualBorderIndex;                 //内容图片等于边缘图片的个数
        public int ContentChangeIndex;                      //内容图片变化项
        public int ContentChangeMin;                        //内容图片变化项最小值
        public int ContentChangeMax;                        //内容图片变化项最大值
        public int ContentRGBIndex;                         //内容图片灰度比例
        /// <summary>
        /// Min and max pairs are copied exactly as stored; nothing here compares them or orders
        /// them.
        /// </summary>
        public int LevelOffsetMin;                          //水平偏移量最小值
        public int LevelOffsetMax;                          //水平偏移量最大值
        public int VerticalOffsetMin;                       //垂直偏移量最小值
        public int VerticalOffsetMax;                       //垂直偏移量最大值
        public int TrialCount;                              //试次数量

        /// <summary>
        /// All seventeen columns must exist in the row, and each of the fifteen integer columns
        /// must hold a non-null, convertible value; otherwise the DataRow indexer or
        /// Convert.ToInt32 throws. Column names do not always mirror field names: the ID comes from
        /// u_double_bsf_task_id and ContentEqualBorderIndex comes from u_equal_border_index.
        /// </summary>
        public static BinocularSimultaneousPerceptionInfo GetBinocularSimultaneousPerceptionInfoByDataRow(DataRow dr)
        {
            BinocularSimultaneousPerceptionInfo info = new BinocularSimultaneousPerceptionInfo();
            info.BSPID = System.Convert.ToString(dr["u_double_bsf_task_id"]);
            info.BorderName = System.Convert.ToString(dr["u_border_name"]);
            info.BorderChangeIndex = System.Convert.ToInt32(dr["u_border_change_index"]);
            info.BorderChangeMin = System.Convert.ToInt32(dr["u_border_change_min"]);
            info.BorderChangeMax = System.Convert.ToInt32(dr["u_border_change_max"]);
            info.BorderRGBIndex = System.Convert.ToInt32(dr["u_border_rgb_index"]);
            info.ContentName = System.Convert.ToString(dr["u_content_name"]);
            info.ContentEqualBorderIndex = System.Convert.ToInt32(dr["u_equal_border_index"]);
            info.ContentChangeIndex = System.Convert.ToInt32(dr["u_content_change_index"]);
            info.ContentChangeMin = System.Convert.ToInt32(dr["u_content_change_min"]);
            info.ContentChangeMax = System.Convert.ToInt32(dr["u_content_change_max"]);
            info.ContentRGBIndex = System.Convert.ToInt32(dr["u_content_rgb_index"]);
            info.LevelOffsetMin = System.Convert.ToInt32(dr["u_level_offset_min"]);
            info.LevelOffsetMax = System.Convert.ToInt32(dr["u_level_offset_max"]);
            info.VerticalOffsetMin = System.Convert.ToInt32(dr["u_vertical_offset_min"]);
            info.VerticalOffsetMax = System.Convert.ToInt32(dr["u_vertical_offset_max"]);
            info.TrialCount = System.Convert.ToInt32(dr["u_trial_count"]);
            return info;
        }
    }
}
