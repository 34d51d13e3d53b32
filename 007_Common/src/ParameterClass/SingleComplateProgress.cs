/*
 * Builds a progress record from a row's UserID, ClientType and ComplateCount columns; ButtonID is
 * not read from the row and stays 0.
 */
using System;
using System.Data;
using Common.CommonMethod;
using Commmon.Enum;
namespace Common.ParameterClass
{
    public class SingleComplateProgress : ComplateProgressBase
    {
        /// <summary>
        /// 任务按钮编号
        /// </summary>
        public int ButtonID { get; set; }


        public static SingleComplateProgress GetSingleComplateProgress(DataRow dr)
        {
            // A DBNull in ClientType or ComplateCount makes Convert.ToInt32 throw.
            var singleComplateProgress = new SingleComplateProgress()
            {
                UserID = Convert.ToString(dr["UserID"]),
                ClientType = Convert.ToInt32(dr["ClientType"]),
                ComplateCount = Convert.ToInt32(dr["ComplateCount"])
            };
            return singleComplateProgress;
        }
    }
}
