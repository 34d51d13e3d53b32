using Pritenor.Serialization;

namespace Message.Class
{

    /// <summary>
    ///     服务器反馈的单眼游戏资源
    /// </summary>
    [PacketContract]
    public class SingleEyeRes
    {
        /// <summary>
        ///     单眼游戏资源
        /// </summary>
        [PacketMember(1)]
        public string ImageName { get; set; }

        /// <summary>
        /// 左右显示
        /// 0为左, 1为右
        /// </summary>
        [PacketMember(2)]
        public int ImageLr { get; set; }

        /// <summary>
        /// 单眼图片是否需要旋转―10度 反之+10度
        /// </summary>
        [PacketMember(3)]
        public float imageRotate { get; set; }
    }
}
