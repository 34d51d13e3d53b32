/*
 * Exercises the socket layer over loopback. A SocketServer is paired with a SocketClient, or with
 * a raw TcpClient, and both ends use DelimitedPacketCodecHandler to turn CustomMessage objects
 * into length-prefixed frames. StartServer records every incoming message and answers
 * SingleEyeStartGame with a StartGameBack that carries the account. Next takes one item with a
 * five-second limit, so a missing message fails the test instead of hanging it. Frame builds
 * frames by hand so tests can split and join them. Other tests cover ByteBuffer's varint,
 * byte-order and remove operations, an outgoing handler that drops frames, and restarting a server
 * and a connector.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Commmon.Enum;
using Message.Message;
using Pritenor.Net;
using Pritenor.Net.Protobuf;
using Pritenor.Serialization;
using Xunit;

public class NetTests
{
    // A server on 127.0.0.1 that answers each SingleEyeStartGame with a StartGameBack naming its account.
    static SocketServer StartServer(int port, BlockingCollection<CustomMessage> received)
    {
        var server = new SocketServer(new SocketServerConfig(new SocketListenerConfig(IPAddress.Loopback, port)));
        server.RegisterHandler(new DelimitedPacketCodecHandler());
        server.RegisterIncomingMessageHandler<CustomMessage>((ctx, m) =>
        {
            // The message is recorded before any reply, so tests can also check kinds that get no
            // answer.
            received.Add(m);
            var start = m as SingleEyeStartGame;
            if (start != null)
                ((IncomingMessageHandlerContext)ctx).Reply(new StartGameBack { ErrorCode = LoginEnum.Success, TaskCode = start.userAccount, EyeType = CurrentEyeType.RightEye });
        });
        Assert.True(server.Start());
        return server;
    }

    static T Next<T>(BlockingCollection<T> items)
    {
        T item;
        // TryTake waits at most 5000 ms. On a timeout the assertion fails with "nothing arrived".
        Assert.True(items.TryTake(out item, 5000), "nothing arrived");
        return item;
    }

    // The wire format: varint length of the rest, the contract code as two big-endian bytes, the body.
    static byte[] Frame(int code, byte[] body)
    {
        var b = new ByteBuffer();
        // The length counts the two code bytes as well as the body, so a 3-byte body gives 5.
        b.AddVariableUInt32((uint)body.Length + 2);
        b.Add((ushort)code, false);
        b.Add(body);
        return b.ToByteArray();
    }

    [Fact]
    public void ClientSendsAndServerRepliesInOrderOverLoopback()
    {
        int port = PlayerHarness.FreePort();
        var atServer = new BlockingCollection<CustomMessage>();
        var server = StartServer(port, atServer);
        var serverEnded = new ManualResetEventSlim();
        // The server's EndSession fires once the client's Stop closes the connection. The test
        // waits on it before checking Sessions.
        server.EndSession += (s, se) => serverEnded.Set();

        var replies = new BlockingCollection<CustomMessage>();
        var events = new BlockingCollection<string>();
        var client = new SocketClient("127.0.0.1", port);
        client.RegisterHandler(new DelimitedPacketCodecHandler());
        // Replies are added from the client's receive side, and the test thread takes them through
        // Next.
        client.RegisterIncomingMessageHandler<CustomMessage>((ctx, m) => replies.Add(m));
        client.BeginSession += (s, se) => events.Add("begin");
        client.EndSession += (s, se) => events.Add("end");
        Assert.True(client.Start());

        // The long account makes a frame larger than both ends' 256-byte buffers, so it is sent and read in parts.
        var accounts = new[] { "a", new string('b', 600), "c" };
        foreach (var account in accounts)
            client.Send(new SingleEyeStartGame { userAccount = account, currentTaskNum = 3, pixelLength = 0.5 });

        foreach (var account in accounts)
        {
            // Replies are checked in send order, which also shows that the long frame, split
            // across reads, was put back together in its place.
            var reply = Assert.IsType<StartGameBack>(Next(replies));
            Assert.Equal(account, reply.TaskCode);
            Assert.Equal(CurrentEyeType.RightEye, reply.EyeType);
            // The handler sets only ErrorCode, TaskCode and EyeType. The command ids 2 and 1
            // therefore come with the StartGameBack type itself.
            Assert.Equal(2, reply.wMainCmdID);
            Assert.Equal(1, reply.wSubCmdID);
        }
        // Only the first message at the server is inspected. The replies already proved that the
        // other two arrived.
        var first = Assert.IsType<SingleEyeStartGame>(Next(atServer));
        Assert.Equal(1, first.wMainCmdID);
        Assert.Equal(1, first.wSubCmdID);
        Assert.Equal(0.5, first.pixelLength);

        client.Stop();
        Assert.False(client.IsRunning);
        // Both session events must arrive, with begin before end.
        Assert.Equal(new[] { "begin", "end" }, new[] { Next(events), Next(events) });
        Assert.True(serverEnded.Wait(5000));
        // The server no longer lists the session once it has ended.
        Assert.Empty(server.Sessions);
        server.Stop();
    }

    [Fact]
    public void ServerReadsSplitAndJoinedFramesAndDropsUnknownCodes()
    {
        int port = PlayerHarness.FreePort();
        var received = new BlockingCollection<CustomMessage>();
        var server = StartServer(port, received);
        try
        {
            // A body that makes the frame's length exactly 128, whose varint prefix is 0x80 0x01.
            var probe = BinarySerializer.Serialize(new SingleEyeStartGame { userAccount = "" });
            // The added characters bring the body to 126 bytes. Frame adds 2 code bytes, which
            // gives the length of 128 that the next line checks.
            var big = Frame(257, BinarySerializer.Serialize(new SingleEyeStartGame { userAccount = new string('x', 126 - probe.Length) }));
            Assert.Equal(new byte[] { 0x80, 0x01 }, big.Take(2));
            var exit = Frame(260, BinarySerializer.Serialize(new ClientRequestExit { UserID = "u1" }));
            var info = Frame(259, BinarySerializer.Serialize(new GetSingleEyeAssetbundleInfo { vision = ClientVision.CommonFunPC }));

            using (var raw = new TcpClient())
            {
                raw.Connect(IPAddress.Loopback, port);
                var stream = raw.GetStream();
                // Cut inside the length prefix, then inside the body.
                foreach (var part in new[] { big.Take(1), big.Skip(1).Take(60), big.Skip(61) })
                {
                    // Each part is written on its own with a 100 ms pause, so the server sees it
                    // in a separate read.
                    stream.Write(part.ToArray(), 0, part.Count());
                    Thread.Sleep(100);
                }
                // An unknown code and two known frames in one write.
                var joined = Frame(999, new byte[] { 1, 2, 3 }).Concat(exit).Concat(info).ToArray();
                stream.Write(joined, 0, joined.Length);

                // The order of arrival shows that the unknown frame was dropped and not delivered.
                Assert.Equal(126 - probe.Length, Assert.IsType<SingleEyeStartGame>(Next(received)).userAccount.Length);
                Assert.Equal("u1", Assert.IsType<ClientRequestExit>(Next(received)).UserID);
                var last = Assert.IsType<GetSingleEyeAssetbundleInfo>(Next(received));
                Assert.Equal(ClientVision.CommonFunPC, last.vision);
                // The sub-command id 3 is checked after decoding, not taken from what was written.
                Assert.Equal(3, last.wSubCmdID);
            }
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ByteBufferGrowsReadsAndRemovesAsTheCodecNeeds()
    {
        // A capacity of 4 is smaller than the 2 + 2 + 3 bytes added, so the buffer must grow.
        var b = new ByteBuffer(4);
        // 300 as a varint takes two bytes, 0xAC then 0x02, so the ushort lands at offset 2.
        b.AddVariableUInt32(300);
        b.Add((ushort)0x0102, false);
        b.Add(new byte[] { 9, 8, 7 });
        Assert.Equal(300u, b.ReadVariableInt32(0));
        Assert.Equal(2, b.GetVariableByteCount(300));
        Assert.Equal(0x0102, b.ReadUInt16(2, false));
        // Removing 4 bytes from the front drops the prefix and the code and leaves only the body.
        b.Remove(4);
        Assert.Equal(new byte[] { 9, 8, 7 }, b.ToByteArray());

        // Only the first byte of 300 has arrived: the length is not known yet.
        var partial = new ByteBuffer();
        partial.Add((byte)0xAC);
        // The first byte has its continuation bit set, so the reader runs off the end and throws.
        Assert.Throws<EndOfStreamException>(() => partial.ReadVariableInt32(0));
    }

    [Fact]
    public void ByteBufferRemovesAtAnOffsetAndGrowsFromZeroCapacity()
    {
        var b = new ByteBuffer(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
        // Remove with an offset drops bytes 2 to 5 and moves the tail down.
        b.Remove(2, 4);
        Assert.Equal(new byte[] { 0, 1, 6, 7, 8, 9 }, b.ToByteArray());
        // Removing the last two bytes, at offset 4, leaves four.
        b.Remove(4, 2);
        Assert.Equal(new byte[] { 0, 1, 6, 7 }, b.ToByteArray());

        // A buffer created with zero capacity must still grow on its first Add.
        var zero = new ByteBuffer(0);
        zero.Add(new byte[] { 1, 2 });
        Assert.Equal(new byte[] { 1, 2 }, zero.ToByteArray());
    }

    [Fact]
    public void EachOutgoingMessageIsSentOnceAndADroppedOneNotAtAll()
    {
        int port = PlayerHarness.FreePort();
        var received = new BlockingCollection<CustomMessage>();
        var server = StartServer(port, received);
        var client = new SocketClient("127.0.0.1", port);
        client.RegisterHandler(new DelimitedPacketCodecHandler());
        // A second outgoing handler passes short frames on and drops long ones.
        client.RegisterOutgoingMessageHandler((ctx, m) => { if (((byte[])m).Length < 50) ctx.CallNextHandler(ctx, m); });
        Assert.True(client.Start());
        try
        {
            foreach (var user in new[] { "a", new string('b', 60), "c" })
                client.Send(new ClientRequestExit { UserID = user });
            Assert.Equal("a", Assert.IsType<ClientRequestExit>(Next(received)).UserID);
            Assert.Equal("c", Assert.IsType<ClientRequestExit>(Next(received)).UserID);
            CustomMessage extra;
            // A further 500 ms wait with nothing arriving shows that no message was sent twice or
            // let through.
            Assert.False(received.TryTake(out extra, 500));
        }
        finally { client.Stop(); server.Stop(); }
    }

    [Fact]
    public void ServerAndConnectorStartAgainAfterStop()
    {
        int port = PlayerHarness.FreePort();
        var server = new SocketServer(new SocketServerConfig(new SocketListenerConfig(IPAddress.Loopback, port)));
        var accepted = new BlockingCollection<Socket>();
        // Registered before Start and kept over a restart.
        server.RegisterConnectionHandler((ctx, socket) => accepted.Add(socket));
        Assert.True(server.Start());
        server.Stop();
        // A second Start on the same port after Stop must succeed.
        Assert.True(server.Start());
        try
        {
            var connector = new SocketConnector(new SocketConnectorConfig("127.0.0.1", port));
            for (int i = 0; i < 2; i++)
            {
                Assert.True(connector.Start());
                // Next fails the loop if the server did not accept this connection.
                Next(accepted);
                // The socket is closed and the connector stopped on each pass, so the second Start
                // has to open a new connection.
                connector.Socket.Close();
                connector.Stop();
            }
        }
        finally { server.Stop(); }
    }
}
