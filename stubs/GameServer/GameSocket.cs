// Stand-in for the game's socket server: plays the single-eye mini-games with the client
// (GameBaseClass) over the project's own 004 SocketServer, 001 messages and the
// DelimitedPacketCodecHandler both ends use. Plays are kept in memory per account.
using System;
using System.Collections.Generic;
using System.Globalization;
using Commmon.Enum;
using Message.Class;
using Message.Message;
using Newtonsoft.Json.Linq;
using Pritenor.Net;
using Pritenor.Net.Protobuf;

namespace GameServer
{
    static class GameSocket
    {
        /// <summary>One task being played: how far it is and the session playing it.</summary>
        class Play
        {
            public JObject Task, Record;
            public SocketSession Session;
            public string Uid;
            public string[] Images;
            public int TaskNum, Total, Answered, Correct;
            public bool Waiting;   // an image was sent and its result not yet counted
        }

        /// <summary>Account uid -> its play, kept across a reconnect until the client exits.</summary>
        static readonly Dictionary<string, Play> Plays = new Dictionary<string, Play>();

        public static void Start(int port)
        {
            var server = new SocketServer(port);
            server.RegisterHandler(new DelimitedPacketCodecHandler());
            server.RegisterIncomingMessageHandler<SingleEyeStartGame>((c, m) => Answer(c, m, StartGame));
            server.RegisterIncomingMessageHandler<GetSingleEyeAssetbundleInfo>((c, m) => Answer(c, m, BundleInfo));
            server.RegisterIncomingMessageHandler<SingleEyeResult>((c, m) => Answer(c, m, NextImage));
            server.RegisterIncomingMessageHandler<ClientRequestExit>((c, m) => Answer(c, m, Exit));
            server.RegisterIncomingMessageHandler<ClientRequestReconnect>((c, m) => Answer(c, m, Reconnect));
            server.EndSession += (service, session) =>
            {
                lock (Program.Gate)
                {
                    var play = session.UserToken as Play;
                    if (play != null && play.Session == session)
                        play.Session = null;
                }
            };
            server.Start();
        }

        static void Answer<T>(SocketHandlerContext context, T message, Func<SocketSession, T, CustomMessage> handle)
        {
            CustomMessage reply;
            lock (Program.Gate)
                reply = handle(context.Session, message);
            Console.WriteLine("Socket {0}: {1} -> {2}", context.Session.Id, typeof(T).Name, reply == null ? "-" : reply.GetType().Name);
            if (reply != null)
                ((IncomingMessageHandlerContext)context).Reply(reply);
        }

        static CustomMessage StartGame(SocketSession session, SingleEyeStartGame m)
        {
            JObject account = Program.Account(m.userAccount);
            var task = Program.State["tasks"][m.currentTaskNum.ToString()] as JObject;
            if (account == null || (string)account["upassword"] != m.userPassword || task == null)
                return new StartGameBack { ErrorCode = LoginEnum.Fail };
            string uid = (string)account["user"]["uid"];
            Play play;
            Plays.TryGetValue(uid, out play);
            if (play != null && play.Session != null && play.Session != session)
                return new StartGameBack { ErrorCode = LoginEnum.OnLine };
            if ((double)account["purchase"]["surplus_days"] <= 0)
                return new StartGameBack { ErrorCode = LoginEnum.NoTimes };
            // A reconnected session goes on with its play; anything else starts the task afresh.
            if (play == null || play.Session != session || play.TaskNum != m.currentTaskNum)
            {
                play = new Play { Uid = uid, Task = task, Session = session, TaskNum = m.currentTaskNum, Total = (int)task["total"],
                    Images = Program.State["bundles"][(string)task["bundle"]].ToObject<string[]>() };
                play.Record = new JObject { ["uid"] = Guid.NewGuid().ToString("N"), ["uname"] = task["name"],
                    ["utask"] = m.currentTaskNum.ToString(), ["ubuttonid"] = (int)m.taskButtonID, ["ufinishnum"] = "0.00%",
                    ["uscore"] = "0", ["ucreate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                ((JArray)account["today"]).Add(play.Record);
                Plays[uid] = play;
            }
            session.UserToken = play;
            return new StartGameBack { ErrorCode = LoginEnum.Success, TaskCode = m.currentTaskNum.ToString(),
                TaskTip = string.Format((string)task["tip"], play.Total),
                EyeType = (CurrentEyeType)(int)account["singletask"]["ucurrenteye"] };
        }

        static CustomMessage BundleInfo(SocketSession session, GetSingleEyeAssetbundleInfo m)
        {
            var play = session.UserToken as Play;
            return play == null ? new GetAssetBundleInfoBack { AssetBundleName = string.Empty, Error = Result.Fail }
                : new GetAssetBundleInfoBack { AssetBundleName = (string)play.Task["bundle"], Error = Result.Success };
        }

        /// <summary>Counts the result of the image sent last (-1 asks for the first), then sends the
        /// next image, or GameOver once all TotleCount are answered.</summary>
        static CustomMessage NextImage(SocketSession session, SingleEyeResult m)
        {
            var play = session.UserToken as Play;
            if (play == null)
                return null;
            if (play.Waiting && m.result != SingleEyeResultEnum.Defult)
            {
                play.Answered++;
                if (m.result == SingleEyeResultEnum.Correct)
                    play.Correct++;
                play.Record["ufinishnum"] = (100.0 * play.Answered / play.Total).ToString("0.00", CultureInfo.InvariantCulture) + "%";
                play.Record["uscore"] = play.Correct.ToString();
            }
            play.Waiting = play.Answered < play.Total;
            if (!play.Waiting)
                return new GameOver();
            var image = new SingleEyeRes { ImageName = play.Images[Program.Random.Next(play.Images.Length)],
                ImageLr = Program.Random.Next(2), imageRotate = Program.Random.Next(2) == 0 ? -10f : 10f };
            return new DownLoadSingleEyeResBack { datas = image, TotleCount = play.Total, ComplateCount = play.Answered };
        }

        static CustomMessage Exit(SocketSession session, ClientRequestExit m)
        {
            var play = session.UserToken as Play;
            if (play != null)
                Plays.Remove(play.Uid);
            session.UserToken = null;
            return new ClientRequestExitBack { Error = play == null ? Result.Fail : Result.Success };
        }

        /// <summary>Hands the account's play to the new session; the client then starts the task again
        /// and goes on where it was.</summary>
        static CustomMessage Reconnect(SocketSession session, ClientRequestReconnect m)
        {
            Play play;
            if (!Plays.TryGetValue(m.UserID ?? string.Empty, out play))
                return new ClientRequestReconnectBack { Error = Result.Fail };
            play.Session = session;
            session.UserToken = play;
            // The image sent last may have gone with the old line: the result the client sends again
            // on resuming asks for a new one and is not counted twice.
            play.Waiting = false;
            return new ClientRequestReconnectBack { Error = Result.Success };
        }
    }
}
