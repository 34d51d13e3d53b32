namespace Pritenor.Serialization.Configuration
{
    /// <summary>
    /// 成员的序列化配置。
    /// </summary>
    public class PacketMemberConfiguration
    {
        /// <summary>
        /// 成员上的定义。
        /// </summary>
        public PacketMemberAttribute Configuration { get; set; }
    }

    /// <summary>
    /// 数组成员的序列化配置。
    /// </summary>
    public class ArrayMemberConfiguration : PacketMemberConfiguration
    {
    }

    /// <summary>
    /// 可按成员配置的序列化器。
    /// </summary>
    public interface IConfigurable
    {
        PacketMemberConfiguration Configuration { get; set; }
    }
}
