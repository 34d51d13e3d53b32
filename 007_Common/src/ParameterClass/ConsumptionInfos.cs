/*
 * Turns each row of a consumption task table into a ConsumptionInfos object, keeping row order. A
 * helper substitutes the string "-1" for any null or DBNull cell before conversion.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Common.ParameterClass
{
    //消耗任务类
    public class ConsumptionInfos
    {
        public string id { get; set; }                               //任务id
        public string createts { get; set; }                               //任务开始时间
        public double time { get; set; }                                   //任务时间
        public int taskType { get; set; }                                //任务类型
        public Boolean IsConsumption { get; set; }                        //是否计次消耗
        public int visionFlag { get; set; }                              //标识第几代的任务




        public static List<ConsumptionInfos> GetConsumptionInfos(DataTable dT)
        {
            List<ConsumptionInfos> consumptionInfos = new List<ConsumptionInfos>();
            for (int i = 0; i < dT.Rows.Count; i++)
            {
                // IsConsumption is not read from the row, so it stays false on every returned
                // item.
                ConsumptionInfos consumptionInfo = new ConsumptionInfos()
                {
                    id = Convert.ToString(ValueOrDefault(dT.Rows[i]["u_id"])),
                    time = Convert.ToDouble(ValueOrDefault(dT.Rows[i]["u_time"])),
                    taskType = Convert.ToInt32(ValueOrDefault(dT.Rows[i]["u_task_type"])),
                    createts = Convert.ToString(ValueOrDefault(dT.Rows[i]["u_create_ts"])),
                    visionFlag = Convert.ToInt32(ValueOrDefault(dT.Rows[i]["u_version_flag"])),      //展示需求，为了能展示的时候也知道是第几代
                };
                consumptionInfos.Add(consumptionInfo);
            }
             return consumptionInfos;
        }

        private static object ValueOrDefault(object value)
        {
            // Because "-1" is a string, it converts cleanly to every target type. A DBNull u_time
            // becomes -1.0, a DBNull u_task_type becomes -1, and a DBNull u_id becomes the text
            // "-1", so missing cells never throw here.
            return value == null || value == DBNull.Value ? "-1" : value;
        }
    }
}
