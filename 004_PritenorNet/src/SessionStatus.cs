/*
 * Flag values for a socket session's state; nonzero members are separate bits that can combine.
 */
using System;

namespace Pritenor.Net
{
    /// <summary>
    /// 枚举：会话状态标识
    /// </summary>
    [Flags]
    public enum SessionStatus
    {
        Normal = 0,
        Opening = 1,
        Opened = 2,
        Receiving = 4,
        Sending = 8,
        Closing = 16,
        /// <summary>
        /// Closed equals Normal (zero), so the two cannot be told apart.
        /// </summary>
        Closed = Normal
    }
}
