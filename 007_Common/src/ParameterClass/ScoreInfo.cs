using System;
using System.Data;
namespace Common.ParameterClass
{
    /// <summary>
    /// 视训训练的评分得分详细情况
    /// </summary>
    public class ScoreInfo
    {
        /// <summary>
        /// 评分ID
        /// </summary>
        public int ScoreID { get; set; }

        /// <summary>
        /// 视训训练表序列
        /// </summary>
        public string TaskID { get; set; }

        /// <summary>
        /// 模块名称
        /// </summary>
        public string BlockName { get; set; }

        /// <summary>
        /// 次数
        /// </summary>
        public double Num { get; set; }

        /// <summary>
        /// 得分
        /// </summary>
        public double Score { get; set; }

        /// <summary>
        /// 本次视训训练使用的空间频率
        /// </summary>
        public double Spatialfrequency { get; set; }

        /// <summary>
        /// 根据数据集合获取评分详情
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static ScoreInfo GetScoreInfoByDateRow(DataRow dr)
        {
            var si = new ScoreInfo
            {
                ScoreID = Convert.ToInt32(dr["ScoreID"]),
                TaskID = Convert.ToString(dr["TaskID"]),
                BlockName = Convert.ToString(dr["BlockName"]),
                Num = Convert.ToDouble(dr["Num"]),
                Score = Convert.ToDouble(dr["Score"]),
                Spatialfrequency = Convert.ToDouble(dr["Spatialfrequency"])
            };
            return si;
        }
    }
}
