/*
 * Maps a database row to the day number, the single-eye and binocular task IDs, and the task type
 * for that day.
 */
using Common;
using System;
using System.Data;

namespace Common.ParameterClass
{
    //代表每天做什么任务类
    public class DayTaskInfo
    {
        public int Day;                 //天数
        public string TaskInfoID;        //单眼具体任务
        public string TwoTaskInfoId;     //双眼任务ID
        public Commmon.Enum.SQLTaskType TaskType;            //任务类型

        public static DayTaskInfo GetDayTaskInfokByDataRow(DataRow dr)
        {
            DayTaskInfo info = new DayTaskInfo();
            info.Day = Convert.ToInt32(dr["u_day"]);
            info.TaskInfoID = Convert.ToString(dr["u_task_info_id"]);
            info.TwoTaskInfoId = Convert.ToString(dr["u_two_task_info_id"]);
            // The int is cast straight to the enum, so a value with no matching member still
            // yields an enum value rather than an error.
            info.TaskType =(Commmon.Enum.SQLTaskType) Convert.ToInt32(dr["u_task_type"]);
            return info;
        }
    }
}
