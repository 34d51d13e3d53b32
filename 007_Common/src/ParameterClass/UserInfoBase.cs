using System;
using System.Collections.Generic;

using Pritenor.Serialization;
namespace Common.ParameterClass
{
    /// <summary>
    /// Fields shared by user-state types. Nothing here is filled from a row; each derived type sets
    /// these itself.
    /// </summary>
    public class UserInfoBase
    {
        /// <summary>
        /// 玩的是单个任务还是连对任务
        /// </summary>
        public bool isSingleOrDoubleTask { get; set; }
        public string UserID { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Set to -1 by SingleUserInfo.GetUserInfoDataRow.
        /// </summary>
        public int PipelineID { get; set; }
        /// <summary>
        /// 是否消费
        /// </summary>
        public bool IsConsumption { get; set; }
        /// <summary>
        /// 用户长按难度键选择的时间 时间都是3000ms
        /// </summary>
        public Commmon.Enum.TaskButtonID TaskButtonID { get; set; }

        /// <summary>
        /// 扣除消费次数
        /// </summary>
        public int DeductionsTime { get; set; }

        /// <summary>
        /// 一个任务扣除消费次数
        /// </summary>
        public int singleTaskDeductionsTime { get; set; }
        /// <summary>
        /// 两个任务扣除消费次数
        /// </summary>
        public int doubleTaskDeductionsTime { get; set; }

        /// <summary>
        /// 消费情况只训练一个任务的时候 才记录任务数
        /// </summary>
        public int singleTaskNum { get; set; }
        /// <summary>
        /// 请求服务器的时间
        /// </summary>
        public string RealStartTime { get; set; }
        /// <summary>
        /// 每次授课的首次训练标识
        /// </summary>
        public bool todayFirstTrain { get; set; }

        public int spendMoneyTaskCount { get; set; }

        public PrescriptionInfo PrescriptionInfo { get; set; }

        /// <summary>
        /// 平台消费信息，用来记录，刚登陆时当前是否打开平台
        /// </summary>
        public List<ConsumptionInfos> userConsumptionInfos { get; set; }

        /// <summary>
        /// Created empty by the SingleUserInfo constructor, as is userConsumptionInfos.
        /// </summary>
        public List<ConsumptionInfos> userNeedCoConsumptionInfos { get; set; }

    }

}
