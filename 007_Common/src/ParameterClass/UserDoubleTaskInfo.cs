/*
 * Mutable per-button record; GetUserInfoDataRow fills it by slot index, and completion counts and
 * progress ratios are read from it.
 */
using Commmon.Enum;

namespace Common.ParameterClass
{
    /// <summary>
    /// 双眼任务按钮信息
    /// </summary>
    public class UserDoubleTaskInfo
    {
        public TaskButtonID TaskButtonID;

        public string ButtonType;

        public int ComplateCount;

        public int specialComplateCount;

        public string TaskName;

        public int TotalCount;

        public int currentSectionNum { get; set; }
    }
}
