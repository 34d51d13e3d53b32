/*
 * Holds a task's ID, name and duration, and builds one from a database row whose column names
 * match the property names.
 */
using Common;
using System;
using System.Data;
using Pritenor.Serialization;

namespace Common.ParameterClass
{
    [NonH5SerializerAttribute]
    public class DoubleTaskInfo
    {
        public string TaskID { get; set; }               //任务ID
        public string TaskName { get; set; }             //任务名称
        public double Duration { get; set; }                //任务时间


        public static DoubleTaskInfo GetTaskInfos(DataRow dr)
        {
            DoubleTaskInfo doubleTaskInfo = new DoubleTaskInfo  
            {  
                TaskID = Convert.ToString(dr["TaskID"]),  
                TaskName = Convert.ToString(dr["TaskName"]),  
                Duration = Convert.ToDouble(dr["Duration"] ), 
            };

            return doubleTaskInfo;
        }
    }
}
