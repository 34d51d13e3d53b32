/*
 * Records one block training result for a user, stamped with a task ID, the user's current image
 * name and the creation time.
 */
using System;
using Pritenor.Serialization;

namespace Common.ParameterClass
{
    [PacketContractAttribute]
    [NonH5SerializerAttribute]
    public class BlockTrainInfo
    {
        public string TaskId { get; set; }               
        public string UserId { get; set; }
        public string ImageName { get; set; }           //图片名称
        public DateTime CreatTime { get; set; }          //创建时间       
        public Commmon.Enum.SingleEyeResultEnum Result { get; set; }              //结果 0.代表左眼结果 1.代表右眼结果
               
        //获取对象
        public static BlockTrainInfo GetBlockTrainInfo(string taskId, SingleUserInfo userInfo,Commmon.Enum.SingleEyeResultEnum result )
        {
            BlockTrainInfo blockTrainInfo = new BlockTrainInfo();
            blockTrainInfo.TaskId = taskId;
            blockTrainInfo.UserId = userInfo.UserID;
            blockTrainInfo.ImageName = userInfo.CurrentImageName;
            blockTrainInfo.CreatTime = DateTime.Now;
            blockTrainInfo.Result = result;
            return blockTrainInfo;
        }
    }
}
