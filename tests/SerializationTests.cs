using System;
using System.IO;
using System.Linq;
using Commmon.Enum;
using Message.Class;
using Message.Message;
using Pritenor.Serialization;
using Xunit;

public class SerializationTests
{
    [Fact]
    public void MessageRoundTripsThroughBinarySerializer()
    {
        BinarySerializer.IsLittleEndian = false;
        var msg = new SingleEyeStartGame { userAccount = "user1", userPassword = "pw", currentTaskNum = 3, vision = ClientVision.CommonFunPC, UniqueIdentification = "dev", pixelLength = 0.25, taskButtonID = TaskButtonID.Two };
        byte[] data = BinarySerializer.Serialize(msg);
        var back = BinarySerializer.Deserialize<SingleEyeStartGame>(data);
        Assert.Equal("user1", back.userAccount);
        Assert.Equal(ClientVision.CommonFunPC, back.vision);
        Assert.Equal(0.25, back.pixelLength);
        Assert.Equal(TaskButtonID.Two, back.taskButtonID);
        Assert.Equal(typeof(SingleEyeStartGame), TypeSerializerFactory.GetTypeByCode(257));
    }
}
