using Pritenor.Serialization;

namespace Message.Class
{
    /// <summary>
    ///     双眼资源
    /// </summary>
    [PacketContract]
    public class DoubleEyeRes
    {
        /// <summary>
        ///     背景资源
        /// </summary>
        [PacketMember(1)]
        public string ImageBGName;

        /// <summary>
        ///     移动窗口
        /// </summary>
        [PacketMember(2)]
        public string ImageMoveName;

        /// <summary>
        /// 初始横移动距离
        /// </summary>
        [PacketMember(3)]
        public int InitLevelOffset;
        /// <summary>
        /// 初始垂直移动距离
        /// </summary>
        [PacketMember(4)]
        public int InitVerticalOffset;

        /// <summary>
        /// 标准横移动距离
        /// </summary>
        [PacketMember(5)]
        public int StandardLevelOffset;
        /// <summary>
        /// 标准垂直移动距离
        /// </summary>
        [PacketMember(6)]
        public int StandardVerticalOffset;
        /// <summary>
        /// 晃动方向
        /// </summary>
        [PacketMember(7)]
        public int SportLeftRight;
    }
}
