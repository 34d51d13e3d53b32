/*
 * Reads a user's prescription row into plain fields. The user ID and three task numbers come from
 * columns, while the three per-type training counts are fixed.
 */
using System;
using System.Data;

namespace Common.ParameterClass
{   
    /// <summary>
    /// 治疗处方信息
    /// </summary>
    public class PrescriptionInfo
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserID;


        /// <summary>
        /// 融合视训练的次数
        /// </summary>
        public int BFCount;

        /// <summary>
        /// 同时视训练的次数
        /// </summary>
        public int BSPCount;

        /// <summary>
        /// 立体视训练的次数
        /// </summary>
        public int STPCount;

        /// <summary>
        /// 感兴趣的任务数  
        /// </summary>
        public int taskInterestNumber;

        /// <summary>
        /// 选课视训任务数
        /// </summary>
        public int taskMajorNumber;
        
        /// <summary>
        /// 一次双眼任务数
        /// </summary>
        public int doubleTaskNumber;

        /// <summary>
        /// Each call returns a new instance; a column name missing from the row makes the DataRow
        /// indexer throw ArgumentException.
        /// </summary>
        public static PrescriptionInfo GetPrescription(DataRow ds)
        {
            var presctription = new PrescriptionInfo();
            presctription.UserID = Convert.ToString(ds["u_user_id"]);
            // BSPCount, BFCount and STPCount are always 1 here, whatever the row contains.
            presctription.BSPCount = 1;
            presctription.BFCount = 1;
            presctription.STPCount = 1;
            // A DBNull column becomes 0 instead of making Convert.ToInt32 throw; any other
            // non-numeric value still throws.
            presctription.taskMajorNumber = Convert.ToInt32(ds["u_task_major_number"] == DBNull.Value ? (object)0 : ds["u_task_major_number"]);
            presctription.taskInterestNumber = Convert.ToInt32(ds["u_task_Interest_number"] == DBNull.Value ? (object)0 : ds["u_task_Interest_number"]);
            presctription.doubleTaskNumber = Convert.ToInt32(ds["u_double_eye_number"] == DBNull.Value ? (object)0 : ds["u_double_eye_number"]);
            return presctription;
        }
    }
}
