/*
 * A plain holder that pairs a task button ID with a task type and a flag for whether the task
 * counts as consumed.
 */
using System;

namespace Common.ParameterClass
{
    //多次任务类，在第一次的地方保存这次任务的所有信息并更新到数据库，弹框提示，在第二次地方直接取出第一次的信息
    public class DeductionsTask
    {
        public Commmon.Enum.TaskButtonID taskButtonId { get; set; }                              //按钮ID
        public int taskType { get; set; }                                //任务类型
        public Boolean IsConsumption { get; set; }                        //是否计次消耗
    }
}
