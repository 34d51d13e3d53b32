using System;

namespace Common
{
    /// <summary>
    /// Socket服务器统计图像
    /// </summary>
    public class SocketServerStatisticsSnapshot
    {
        /// <summary>
        /// 系统时间
        /// </summary>
        public DateTime SystemTime { get; set; }

        /// <summary>
        /// 运行总时间
        /// </summary>
        public TimeSpan RunningTimeSpan { get; set; }

        /// <summary>
        /// 总连接数
        /// </summary>
        public long ConnectionCount { get; set; }

        /// <summary>
        /// 总接收字节数
        /// </summary>
        public long ReceivedBytesCount { get; set; }

        /// <summary>
        /// 总接收数据包数
        /// </summary>
        public long ReceivedPacketsCount { get; set; }

        /// <summary>
        /// 每秒接收字节数
        /// </summary>
        public long ReceivedBytesPerSecond { get; set; }

        /// <summary>
        /// 每秒接收数据包数
        /// </summary>
        public long ReceivedPacketsPerSecond { get; set; }

        /// <summary>
        /// CPU的使用率
        /// </summary>
        public double CpuUsage { get; set; }

        /// <summary>
        /// 内存的使用率
        /// </summary>
        public double MemoryUsage { get; set; }
    }
}
