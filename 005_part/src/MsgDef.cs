/// <summary>
/// Message ids for MsgManager under the names each part of the client uses. They share the
/// numbering of PLAZA_MsgIdentification, so a message posted under one name reaches the handler
/// that reads it under another; ids with no counterpart there follow on from 24 (client) and 1008
/// (server).
/// </summary>
public class MsgDef
{
    /// <summary>
    /// Equal to msg_LoadUserInfo, so posting MSG_LOGIN reaches any handler registered for that
    /// PLAZA id.
    /// </summary>
    public const int MSG_LOGIN = PLAZA_MsgIdentification.msg_LoadUserInfo;
    /// <summary>
    /// MSG_GAME_LEFT, Msg.MSG_MAIN_COLUMN_LEFT and Message.MessageID.ClickLeft are all
    /// msg_ClickLeft, and the matching Right names all share msg_ClickRight. Handlers under any of
    /// these names receive the same posts.
    /// </summary>
    public const int MSG_GAME_LEFT = PLAZA_MsgIdentification.msg_ClickLeft;
    public const int MSG_GAME_RIGHT = PLAZA_MsgIdentification.msg_ClickRight;
    public const int MSG_WEBHANDLE_FINISH = PLAZA_MsgIdentification.msg_Showbutterfly;
    public const int MSG_DESTORY_APPLICATION = PLAZA_MsgIdentification.msg_Exit;
    public const int MSG_WEBHANDLE_ERROR = PLAZA_MsgIdentification.msg_WebNetBad;
    /// <summary>
    /// A literal, not a PLAZA alias, and a different id from MSG_WEBHANDLE_ERROR, so a handler for
    /// one does not see posts of the other. Together with 24 to 31 below, the literal client ids 24
    /// to 32 are each used once across these classes.
    /// </summary>
    public const int MSG_WEBERR = 32;
    /// <summary>
    /// Same id as MessageIDLibrary.MinimizeWindow.
    /// </summary>
    public const int MSG_MIMIMIZE = PLAZA_MsgIdentification.msg_Minimize;
    public const int MSG_BACK_UDOUBLEEYETASK = PLAZA_MsgIdentification.msg_BackUdoubleeyetaskChange;
}

public class MessageIDLibrary
{
    public const int Task = PLAZA_MsgIdentification.msg_SetDailyTask;
    /// <summary>
    /// Same id as Message.MessageID.OnBackPlazaByHall, and ConsumeNotPlay below shares
    /// msg_UpdateGamedata with MessageID.HandleRecord.
    /// </summary>
    public const int ReturnInMianPlaze = PLAZA_MsgIdentification.msg_ReturnPlaza;
    public const int UpLoadHead = PLAZA_MsgIdentification.msg_SetUserHead;
    public const int MinimizeWindow = PLAZA_MsgIdentification.msg_Minimize;
    public const int FishJumpStart = PLAZA_MsgIdentification.msg_FishJumpOver;
    public const int LoadNotice = PLAZA_MsgIdentification.msg_RequestStartNotice;
    /// <summary>
    /// MainPlazaSetInfo, MsgID.RefreshNickName and MessageType.UpAccountInfo are one id,
    /// msg_SetMainPlazaUserInfo, so one post reaches handlers under all three names.
    /// </summary>
    public const int MainPlazaSetInfo = PLAZA_MsgIdentification.msg_SetMainPlazaUserInfo;
    public const int ConsumeNotPlay = PLAZA_MsgIdentification.msg_UpdateGamedata;
    public const int socketLogin = 31;
}

public class MsgDefine
{
    public const int HALL_CHANGE_ACCOUNT = PLAZA_MsgIdentification.msg_ReturnLogin;
    public const int PLAZA_MAIN_INIT = 24;
}

public class MsgID
{
    public const int RefreshNickName = PLAZA_MsgIdentification.msg_SetMainPlazaUserInfo;
    public const int ChangePacientInfoClick = 25;
}

public class MessageType
{
    public const int UpAccountInfo = PLAZA_MsgIdentification.msg_SetMainPlazaUserInfo;
    public const int OnExitStortyPage = 26;
    public const int OnSingleHistoryToggle = 27;
}

public class Msg
{
    public const int MSG_MAIN_COLUMN_LEFT = PLAZA_MsgIdentification.msg_ClickLeft;
    public const int MSG_MAIN_COLUMN_RIGHT = PLAZA_MsgIdentification.msg_ClickRight;
    /// <summary>
    /// The only name in these classes for msg_LoadAssetBundleError.
    /// </summary>
    public const int MSG_DOWNLOAD_ERROR = PLAZA_MsgIdentification.msg_LoadAssetBundleError;
}

/// <summary>
/// Declared as an enum rather than as constants, so using it where an int id is expected needs an
/// explicit (int) cast; FunEnum below is the same.
/// </summary>
public enum MessageDefine
{
    Windows_DoubleEye_Task = PLAZA_MsgIdentification.msg_ShowDemonstration,
}

public enum FunEnum
{
    /// <summary>
    /// FunEnum.connect, EventId.ReConnect and MessageID.OpenSocket all carry msg_ConnetServer.
    /// </summary>
    connect = PLAZA_MsgIdentification.msg_ConnetServer,
}

/// <summary>
/// Socket events posted by GameSocketHandle.
/// </summary>
public class EventId
{
    /// <summary>
    /// Each EventId from ReConnect to BeginSend equals the MessageID socket id in the same
    /// position, from OpenSocket through OnTaskStart. An event GameSocketHandle posts under one
    /// name therefore reaches handlers registered under the other.
    /// </summary>
    public const int ReConnect = PLAZA_MsgIdentification.msg_ConnetServer;
    public const int SocketClose = PLAZA_MsgIdentification.msg_ServerClosed;
    public const int ConnectSuccess = PLAZA_MsgIdentification.msg_SocketConnect;
    public const int LoginSc = PLAZA_MsgIdentification.msg_LoginBack;
    public const int UnLogin = PLAZA_MsgIdentification.msg_SingleEyeResBack;
    public const int Relogin = PLAZA_MsgIdentification.msg_AssetBundleInfoBack;
    public const int SubReconnect = PLAZA_MsgIdentification.msg_GameOver;
    public const int BeginSend = PLAZA_MsgIdentification.msg_RequestReconnectBack;
    public const int TimeOut = 1008;
    public const int GotoLogInPanel = 1009;
}

namespace Message
{
    /// <summary>
    /// Message ids of the game scenes.
    /// </summary>
    public class MessageID
    {
        public const int ClickLeft = PLAZA_MsgIdentification.msg_ClickLeft;
        public const int ClickRight = PLAZA_MsgIdentification.msg_ClickRight;
        public const int OnBackPlazaByHall = PLAZA_MsgIdentification.msg_ReturnPlaza;
        public const int FishJumpOver = PLAZA_MsgIdentification.msg_FishJumpOver;
        public const int AniTurningAniOver = PLAZA_MsgIdentification.msg_BookTurningOver;
        public const int HandleRecord = PLAZA_MsgIdentification.msg_UpdateGamedata;
        /// <summary>
        /// 28 to 30 continue the literal client ids after MessageType's 26 and 27.
        /// </summary>
        public const int OnClickScene = 28;
        public const int OnAssetBundleDownComplete = 29;
        public const int showloginpanel = 30;

        public const int OpenSocket = PLAZA_MsgIdentification.msg_ConnetServer;
        public const int OnSocketDisconnect = PLAZA_MsgIdentification.msg_ServerClosed;
        public const int OnSocketReconnect = PLAZA_MsgIdentification.msg_SocketConnect;
        public const int OnLoginBack = PLAZA_MsgIdentification.msg_LoginBack;
        public const int OnDownLoadSingleEyeInfoBack = PLAZA_MsgIdentification.msg_SingleEyeResBack;
        public const int OnDownLoadSingleEyeResBack = PLAZA_MsgIdentification.msg_AssetBundleInfoBack;
        public const int OnGameOver = PLAZA_MsgIdentification.msg_GameOver;
        public const int OnTaskStart = PLAZA_MsgIdentification.msg_RequestReconnectBack;
    }
}
