/*
 * Checks the client's message plumbing. MsgManager queues posts and delivers them to registered
 * handlers only when update runs. ClientEvent holds events raised on another thread until OnTick
 * runs on the ticking thread. SocketHandle connects to a local SocketServer and turns its replies
 * and its connection changes into messages. RecordingHandler is the shared probe: it logs each id
 * and object it receives, then optionally calls back. The managers are singletons shared by every
 * test, so registrations are undone before each test ends.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Commmon.Enum;
using Message.Message;
using Pritenor.Net;
using Pritenor.Net.Protobuf;
using UnityEngine;
using Xunit;

/// <summary>Records what MsgManager hands it.</summary>
public class RecordingHandler : MsgHandler
{
    /// <summary>
    /// Arrival order is kept, so tests can compare whole id sequences against the expected dispatch
    /// order.
    /// </summary>
    public readonly List<KeyValuePair<int, object>> Received = new List<KeyValuePair<int, object>>();
    /// <summary>
    /// Called only after the message is recorded, so a callback that throws still leaves its
    /// message in Received; the last test relies on this.
    /// </summary>
    public Action<int> OnReceive;

    /// <summary>
    /// wParam and lParam are ignored; only the id and the posted object are kept.
    /// </summary>
    public override void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
    {
        Received.Add(new KeyValuePair<int, object>(uMsg, pMsgObj));
        if (OnReceive != null) OnReceive(uMsg);
    }
}

// The engine stand-in, MsgManager and ClientEvent are process-wide: these tests run one at a time.
[CollectionDefinition("Client", DisableParallelization = true)]
public class ClientCollection { }

[Collection("Client")]
public class ClientTests
{
    [Fact]
    public void MsgManagerDispatchesPostsToRegisteredHandlersOnUpdate()
    {
        // Handlers are components, so they are created through AddComponent on a new GameObject.
        var first = new GameObject("first").AddComponent<RecordingHandler>();
        var second = new GameObject("second").AddComponent<RecordingHandler>();
        MsgManager.instance.registerMsgDelegate(first);
        MsgManager.instance.registerMsgDelegate(second);
        try
        {
            // GameCommon posts MSG_GAME_LEFT; the games read it as MessageID.ClickLeft.
            MsgManager.instance.PostMessage(MsgDef.MSG_GAME_LEFT, "x");
            // Posting with a target sends only to that handler: second gets MinimizeWindow and
            // first does not.
            MsgManager.instance.PostMessage(second, MsgDef.MSG_MIMIMIZE);
            // Posting only queues; nothing reaches a handler before update.
            Assert.Empty(first.Received);
            // A post made while dispatching waits for the next update.
            first.OnReceive = id => { if (id == Message.MessageID.ClickLeft) MsgManager.instance.PostMessage(MsgDef.MSG_GAME_RIGHT); };
            // One update delivers both queued posts in order, but not the ClickRight posted from
            // inside the callback.
            MsgManager.instance.update();
            Assert.Equal(new[] { Message.MessageID.ClickLeft }, first.Received.ConvertAll(p => p.Key));
            Assert.Equal("x", first.Received[0].Value);
            // second sees the broadcast ClickLeft followed by its own targeted MinimizeWindow.
            Assert.Equal(new[] { Message.MessageID.ClickLeft, MessageIDLibrary.MinimizeWindow }, second.Received.ConvertAll(p => p.Key));

            // Once second is unregistered, the next update delivers the deferred ClickRight to
            // first only, so second's count stays at 2.
            MsgManager.instance.unregisterMsgDelegate(second);
            MsgManager.instance.update();
            Assert.Equal(Message.MessageID.ClickRight, first.Received[1].Key);
            Assert.Equal(2, second.Received.Count);
        }
        finally
        {
            // Unregistering again in finally keeps the shared MsgManager free of these handlers if
            // an assertion fails partway.
            MsgManager.instance.unregisterMsgDelegate(first);
            MsgManager.instance.unregisterMsgDelegate(second);
        }
    }

    [Fact]
    public void ClientEventHandsSocketEventsToTheThreadThatTicks()
    {
        int mainThread = Thread.CurrentThread.ManagedThreadId;
        var calls = new List<string>();
        // The listener records the id of the thread that runs it next to the event's first value,
        // so the test can check where it ran.
        ClientEvent.instance.RegistEventListener(EventTypeCode.SocketError, ev => calls.Add(Thread.CurrentThread.ManagedThreadId + ":" + ev.eventValue[0]));
        var socketThread = new Thread(() => ClientEvent.instance.DispatchEvent(EventTypeCode.SocketError, new object[] { "lost" }));
        socketThread.Start();
        socketThread.Join();
        // DispatchEvent from another thread only queues the event.
        Assert.Empty(calls);
        ClientEvent.instance.OnTick();
        // The listener then runs once, on the test thread that called OnTick. The second OnTick
        // finds the queue empty.
        Assert.Equal(new[] { mainThread + ":lost" }, calls);
        ClientEvent.instance.OnTick();
        Assert.Single(calls);
    }

    [Fact]
    public void SocketHandleConnectsAndReceivesAMessageThroughTheCodec()
    {
        int port = PlayerHarness.FreePort();
        var server = new SocketServer(port);
        server.RegisterHandler(new DelimitedPacketCodecHandler());
        // The server answers each SingleEyeStartGame with a StartGameBack that echoes the
        // request's account in TaskTip, so the round trip can be checked.
        server.RegisterIncomingMessageHandler<SingleEyeStartGame>((context, request) =>
            ((IncomingMessageHandlerContext)context).Reply(new StartGameBack { ErrorCode = LoginEnum.NoTimes, TaskTip = request.userAccount }));
        server.Start();
        var root = new GameObject("GlobalDefSceen");
        try
        {
            var general = root.AddComponent<General>();
            // The public fields are set by reflection before SocketHandle and GameSocketHandle are
            // added to the same object.
            typeof(General).GetField("socketServerUrl").SetValue(general, "127.0.0.1");
            typeof(General).GetField("PortNumberValue").SetValue(general, port);
            root.AddComponent<SocketHandle>();
            root.AddComponent<GameSocketHandle>();
            var recorder = root.AddComponent<RecordingHandler>();
            MsgManager.instance.registerMsgDelegate(recorder);

            // The games ask for the socket by posting OpenSocket, which SocketHandle reads as FunEnum.connect.
            MsgManager.instance.PostMessage(Message.MessageID.OpenSocket);
            RunUntil(() => recorder.Received.Exists(p => p.Key == Message.MessageID.OnSocketReconnect));
            // The first OnSocketReconnect message carries false as its object.
            Assert.Equal(false, recorder.Received.Find(p => p.Key == Message.MessageID.OnSocketReconnect).Value);

            SocketHandle.Instance().SendData(new SingleEyeStartGame { userAccount = "user1" });
            RunUntil(() => recorder.Received.Exists(p => p.Key == Message.MessageID.OnLoginBack));
            var back = (StartGameBack)recorder.Received.Find(p => p.Key == Message.MessageID.OnLoginBack).Value;
            Assert.Equal(LoginEnum.NoTimes, back.ErrorCode);
            Assert.Equal("user1", back.TaskTip);
            // The reply reaches the handlers with main command 2 and sub command 1 set on it.
            Assert.Equal(2, back.wMainCmdID);
            Assert.Equal(1, back.wSubCmdID);

            // The server going away reaches the games as OnSocketDisconnect.
            server.Stop();
            RunUntil(() => recorder.Received.Exists(p => p.Key == Message.MessageID.OnSocketDisconnect));
            MsgManager.instance.unregisterMsgDelegate(recorder);
        }
        finally
        {
            // RunFrame lets the destroy take effect. Stopping the server again covers a failure
            // before the first Stop.
            UnityEngine.Object.Destroy(root);
            PlayerLoop.RunFrame();
            server.Stop();
        }
    }

    /// <summary>
    /// Pumps a frame and sleeps 10 ms, up to 500 times (about five seconds plus frame time), then
    /// fails if the condition still does not hold.
    /// </summary>
    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            PlayerLoop.RunFrame();
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    [Fact]
    public void AThrowingHandlerOrActionRunsOnceAndTheQueuesGoOn()
    {
        var handler = new GameObject("throwing").AddComponent<RecordingHandler>();
        // Every message sent to this handler throws after it is recorded.
        handler.OnReceive = id => { throw new InvalidOperationException(); };
        int runs = 0;
        MsgManager.instance.PostMessage(handler, MsgDef.MSG_MIMIMIZE);
        ActionManager.instance.PostAction(() => { runs++; throw new InvalidOperationException(); });
        // Two rounds show that the throwing handler and action are not run again on the second
        // round, and their exceptions do not escape update or Update.
        for (int i = 0; i < 2; i++) { MsgManager.instance.update(); ActionManager.instance.Update(); }
        Assert.Single(handler.Received);
        Assert.Equal(1, runs);
    }
}
