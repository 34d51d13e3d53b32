/*
 * Game-server reply about a resource bundle, contract 517 = 2×256+5, giving a bundle name and a
 * Result.
 */
using Pritenor.Serialization;
using Commmon.Enum;

namespace Message.Message
{
    [PacketContract(517)]
    public class GetAssetBundleInfoBack : CustomMessage
    {
        [PacketMember(1)]
        public string AssetBundleName { get; set; }
        [PacketMember(2)]
        public Result Error { get; set; }
    }
}
