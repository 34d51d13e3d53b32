/*
 * Holds one training task's configuration: its change indexes, block flags, total count, texts,
 * billing type, rotation, ignore length and duration. GetTaskInfos copies each property from the
 * DataRow column of the same name, converting numbers with Convert. No other logic runs, so
 * callers get exactly what the row holds.
 */
using System;
using System.Data;

namespace Common.ParameterClass
{
    public class TaskInfos
    {
        public string TaskID { get; set; }
        /// <summary>
        /// 当前的名字
        /// </summary>
        public string CurrentImageName { get; set; }
        public int ChangeIndex { get; set; }
        public int LoadChangeIndex { get; set; }
        /// <summary>
        /// 实施频率改变
        /// </summary>
        public int ChangeIndexbyCutoffFrequency { get; set; }
        public int TotleCount { get; set; }
        public int MinBlockFlag { get; set; }
        public int MaxBlockFlag { get; set; }
        /// <summary>
        /// 名字
        /// </summary>
        public string TaskName { get; set; }
        /// <summary>
        ///任务tip 
        /// </summary>
        public string TaskTip { get; set; }
        /// <summary>
        /// 任务代号
        /// </summary>
        public string TaskCode { get; set; }
        /// <summary>
        /// 授费任务的类型
        /// </summary>
        public byte BelongType { get; set; }
        /// <summary>
        /// 需要旋转的度数，0不需要旋转
        /// </summary>
        public int Rotate { get; set; }
        /// <summary>
        /// 需要忽略提示框的长度
        /// </summary>
        public int IgnoreLength { get; set; }

        public double Duration { get; set; }

        #region 类型转换区
        /// <summary>
        /// Builds the object in one initializer. Every named column must be present and
        /// convertible. A missing column throws ArgumentException, and a null numeric value throws
        /// on conversion. String columns convert null to an empty string. BelongType must fit in a
        /// byte, or Convert.ToByte throws OverflowException.
        /// </summary>
        public static TaskInfos GetTaskInfos(DataRow dr)
        {
            var info = new TaskInfos
            {
                TaskID = Convert.ToString(dr["TaskID"]),
                ChangeIndex = Convert.ToInt32(dr["ChangeIndex"]),
                LoadChangeIndex = Convert.ToInt32(dr["LoadChangeIndex"]),
                MaxBlockFlag = Convert.ToInt32(dr["MaxBlockFlag"]),
                MinBlockFlag = Convert.ToInt32(dr["MinBlockFlag"]),
                TotleCount = Convert.ToInt32(dr["TotleCount"]),
                CurrentImageName = Convert.ToString(dr["CurrentImageName"]),
                TaskName = Convert.ToString(dr["TaskName"]),
                ChangeIndexbyCutoffFrequency = Convert.ToInt32(dr["ChangeIndexbyCutoffFrequency"]),
                TaskCode = Convert.ToString(dr["TaskCode"]),
                TaskTip = Convert.ToString(dr["TaskTip"]),
                BelongType = Convert.ToByte(dr["BelongType"]),
                Rotate = Convert.ToInt32(dr["Rotate"]),
                IgnoreLength = Convert.ToInt32(dr["IgnoreLength"]),
                Duration = Convert.ToDouble(dr["Duration"])
            };
            return info;
        }
        #endregion
    }
}
