/*
 * Fixed integer ids passed as uMsg through MsgManager; handlers tell messages apart only by these
 * values. The ids fall into a low block starting at 1 and a second block from 1000 up.
 */
using UnityEngine;

public class PLAZA_MsgIdentification {
	public const int msg_ReturnLogin = 1;//返回登陆界面
	public const int msg_ClickLeft = 2;
	public const int msg_ClickRight = 3;		
	public const int msg_SetDailyTask = 4;
	public const int msg_LoadUserInfo = 5;
	public const int msg_ReturnPlaza = 6;//返回大厅
	public const int msg_Showbutterfly = 7;
	public const int msg_Exit = 8;
	public const int msg_WebNetBad = 9;
	public const int msg_SetUserHead = 10;
	public const int msg_Minimize = 11;
	public const int msg_StopDoubleEye = 12;
	public const int msg_DoubleEyeMask = 13;
	public const int msg_FishJumpOver = 14;
	public const int msg_BookTurningOver = 15;
	public const int msg_BackUdoubleeyetaskChange = 16;
	public const int msg_ShowDemonstration = 17;
	public const int msg_IsOptimumCondition = 18;
	public const int msg_IsShowRechargeButton = 19;
	public const int msg_RequestStartNotice = 20;//弹出回复启动的弹窗
	public const int msg_SetMainPlazaUserInfo = 21;
	public const int msg_LoadAssetBundleError = 22;//加载AssetBundle资源出错
	public const int msg_UpdateGamedata = 23;//更新游戏数据

	/// <summary>
	/// A new id needs a value that no other constant here uses, including msg_ServerClosed's 10001.
	/// </summary>
	public const int msg_ConnetServer = 1000;
	public const int msg_ServerClosed = 10001;
	public const int msg_SocketConnect = 1002;
	public const int msg_LoginBack = 1003;
	public const int msg_SingleEyeResBack = 1004;
	public const int msg_AssetBundleInfoBack = 1005;
	public const int msg_GameOver = 1006;
	public const int msg_RequestReconnectBack = 1007;
}
