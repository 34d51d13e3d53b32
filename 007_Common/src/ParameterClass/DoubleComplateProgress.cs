/*
 * Extends the shared progress base with a type name and a button ID, and builds an instance from a
 * database row.
 */
using System;
using System.Data;

namespace Common.ParameterClass
{
    //双眼综合视力任务已完成进度类
    public class DoubleComplateProgress : ComplateProgressBase
    {
        public string DoubleType { get; set; }      //类型名
        public int ButtonID { get; set; }             //任务ID


        /// <summary>
        /// Column names match the property names exactly. IsChange is never read from the row, so
        /// it is left false, and a missing or DBNull integer column throws.
        /// </summary>
        public static DoubleComplateProgress GetDoubleComplateProgress(DataRow dr)
        {
            DoubleComplateProgress complateProgress = new DoubleComplateProgress();
            complateProgress.UserID = Convert.ToString(dr["UserID"]);
            complateProgress.ClientType = Convert.ToInt32(dr["ClientType"]);
            complateProgress.ComplateCount = Convert.ToInt32(dr["ComplateCount"]);
            complateProgress.DoubleType = Convert.ToString(dr["DoubleType"]);
            complateProgress.ButtonID = Convert.ToInt32(dr["ButtonID"]);
            complateProgress.currentSectionNum = Convert.ToInt32(dr["currentSectionNum"]);
            return complateProgress;
        }
    }
}
