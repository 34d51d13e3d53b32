/*
 * Turns socket callbacks into MsgManager events and drives a timed reconnect loop. Start registers
 * this object with SocketHandle. Connect, close and game-server messages become events. Connection
 * timeouts go to Reconnect, which posts a ReConnect event two seconds later, up to a count of 5,
 * then shows a timeout message. isReconnect is shared state: Reconnect writes it and the delayed
 * ReconectServer reads it.
 */
using Message;

using UnityEngine;
using UnityEngine.Events;

public class GameSocketHandle : SocketCallback
{

	/// <summary>
	/// Written by Reconnect and read later by ReconectServer, so the ReConnect event carries the
	/// flag from the latest timeout; OnConnect resets it to false.
	/// </summary>
	private bool isReconnect;

	private void Start()
	{
		// No socket callbacks reach this object until Start has registered it here.
		SocketHandle.Instance().RegSocketHandler(this);
	}
	private void Update()
	{
	}

	public override void OnConnect(bool reconnect)
	{
		isReconnect = false;
		// A successful connection cancels any retry still pending from Reconnect, so no ReConnect
		// event fires after the link is already up.
		if (IsInvoking("ReconectServer"))
		{
			CancelInvoke("ReconectServer");
		}
		MsgManager.instance.PostMessage(EventId.ConnectSuccess, reconnect);

	}

	public override void OnClose()
	{
		MsgManager.instance.PostMessage(EventId.SocketClose);
	}

	public override void OnException()
	{

	}

	/// <summary>
	/// 要放到主线程中处理。因为被调用在后台线程中
	/// </summary>
	/// <param name="cm"></param>
	public override void OnMessageIncome(Message.Message.CustomMessage cm)
	{
        try
        {
            // Only the MDM_GAMESERVERTOCLIENT main command is handled, and any sub command other
            // than 1, 2, 4, 5, 6 or 7 is dropped without an event.
            if (cm.wMainCmdID == Message.CommondID.CommondId.MDM_GAMESERVERTOCLIENT)
            {
				switch (cm.wSubCmdID)
                {
					case 1:
						//登录反馈
						MsgManager.instance.PostMessage(EventId.LoginSc, cm);
						break;
                    case 5:
                        //重复登录，踢下其他设备
                        MsgManager.instance.PostMessage(EventId.Relogin, cm);
                        break;
                    case 2:
						//注销
						MsgManager.instance.PostMessage(EventId.UnLogin, cm);
						break;
					case 4:
						//重连回调
						MsgManager.instance.PostMessage(EventId.SubReconnect, cm);
						break;
					case 6:
						//连接超时
						MsgManager.instance.PostMessage(EventId.TimeOut, true);
						SocketHandle.Instance().Close(false);
						break;
					case 7:
						//推送消息开始训练
						MsgManager.instance.PostMessage(EventId.BeginSend, cm);
						break;
				}
			}
        }
	    catch(System.Exception )
	    {

	    }
	}

	/// <summary>
	/// 连接超时时重新连接，超过5次后提示连接服务器超时
	/// </summary>
	/// <param name="connectCount"></param>
	/// <param name="reconnect"></param>
	public override void OnConnectTimeOut(int connectCount, bool reconnect)
	{
		Reconnect(connectCount, reconnect);
	}

	/// <summary>
	/// Reached only by name through the Invoke, IsInvoking and CancelInvoke string literals, so
	/// renaming it without changing those strings stops the retries.
	/// </summary>
	private void ReconectServer()
	{
		MsgManager.instance.PostMessage(EventId.ReConnect, isReconnect);
	}

	private void Reconnect(int connectCount, bool reconnect)
	{
		isReconnect = reconnect;
		// A count below 5, for example 4, schedules another attempt two seconds later; 5 or more
		// ends the loop and shows the timeout message.
		if (connectCount < 5)
		{
			// Cancelling first leaves at most one pending call, so a burst of timeouts restarts
			// the two-second delay instead of stacking ReConnect events.
			if (IsInvoking("ReconectServer"))
			{
				CancelInvoke("ReconectServer");
			}
			Invoke("ReconectServer", 2f);
		}
		else
		{
            // Both branches show the same text and differ only in the callback passed with it: a
            // reconnect hides the loading display, while a first connection hides the progress
            // display and posts GotoLogInPanel.
            if (reconnect)
            {
                UnityAction callback = delegate ()
                {
                    @global.Global.GlobalSC.HideLoading();

                };
                @global.Global.GlobalSC.ShowMessage(string.Format("连接服务器超时"), 0, true, callback);
            }
            else
            {
                UnityAction callback = delegate ()
                {
                    @global.Global.GlobalSC.HideProgress();
                    MsgManager.instance.PostMessage(EventId.GotoLogInPanel);
                };
                @global.Global.GlobalSC.ShowMessage(string.Format("连接服务器超时"), 0, true, callback);
            }
		}
	}
}
