/*
 * Queues integer-coded messages and delivers them each time update is called, either to every
 * registered handler or to one given handler. Outside a dispatch, posting, registering and
 * unregistering change the live lists directly. During update they go to side lists, which update
 * merges back after dispatch. A message posted by a handler therefore reaches handlers on the next
 * update, not the current one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MsgManager
{
	/// <summary>
	/// True only inside update's dispatch loops. While it is set, every call that would change a
	/// list being enumerated writes to the matching side list instead, because changing a List
	/// during foreach throws.
	/// </summary>
	bool _bDispatchMsgLocked;
	List<ccMESSAGE4> _vMsgTemps = new List<ccMESSAGE4>();
	List<ccMESSAGE4> _vMsgQueue = new List<ccMESSAGE4>();
	List<ccTARGETMESSAGE4> _vTargetMsgTemps = new List<ccTARGETMESSAGE4>();
	List<ccTARGETMESSAGE4> _vTargetMsgQueue = new List<ccTARGETMESSAGE4>();
	List<MsgHandler> _vMsgHandler = new List<MsgHandler>();
	List<MsgHandler> _vMsgHandlerRemoved = new List<MsgHandler>();
	List<MsgHandler> _vMsgHandlerAdded = new List<MsgHandler>();
	private static object Lockobject = new object();
	static MsgManager pInstance = null;

	public static MsgManager instance
	{
		get {
			if (pInstance == null)
			{
				// The lock only guards creation of the single instance; the queues and handler
				// lists take no lock.
				lock (Lockobject)
				{
					if (pInstance == null)
					{
						pInstance = new MsgManager ();
					}
				}
			}
			return pInstance;
		}
	}

	private MsgManager() {
		_bDispatchMsgLocked = false;
	}
	int i;
	//投递一条没有指定目标代理的消息
	public void PostMessage( int uMsg, object msgObj = null, object wParam = null, object lParam = null) {
		ccMESSAGE4 pMessage;
		pMessage.uMsg = uMsg;
		pMessage.msgObj = msgObj;
		pMessage.wParam = wParam;
		pMessage.lParam = lParam;
		if ( _bDispatchMsgLocked) {
			_vMsgTemps.Add(pMessage);
		} else {
			_vMsgQueue.Add(pMessage);
		}
	}
	//投递一条指点指定目标代理的消息
	public void PostMessage( MsgHandler pDelegate, int uMsg , object pMsgObj = null, object wParam = null, object lParam = null ) {
		if ( null == pDelegate ) {
			return;
		}
		ccTARGETMESSAGE4 pMessage = new ccTARGETMESSAGE4();
		pMessage.msgHandler = pDelegate;
		pMessage.tMessage.uMsg = uMsg;
		pMessage.tMessage.msgObj = pMsgObj;
		pMessage.tMessage.wParam = wParam;
		pMessage.tMessage.lParam = lParam;
		if ( _bDispatchMsgLocked ) {
			_vTargetMsgTemps.Add(pMessage);
		} else {
			_vTargetMsgQueue.Add(pMessage);
		}
	}
	/// <summary>
	/// 注册消息处理代理（委托）
	/// </summary>
	/// <param name="pDelegate"></param>
	public void registerMsgDelegate( MsgHandler pDelegate ) {
		// Duplicates are checked against the live list and the handlers waiting to be added.
		if (_vMsgHandler.IndexOf(pDelegate) != -1 || _vMsgHandlerAdded.IndexOf(pDelegate) != -1) {
			return;
		}
		if ( _bDispatchMsgLocked ) {
			_vMsgHandlerAdded.Add(pDelegate);
		} else {
			// Inserted at the front, so handlers run newest first: registering A and then B
			// dispatches to B before A.
			_vMsgHandler.Insert(0,pDelegate);
		}
	}
	public void unregisterMsgDelegate( MsgHandler pDelegate ) {
		// Removal is deferred during dispatch and applied after pending additions in update, so a
		// handler registered and then unregistered within one dispatch ends up removed.
		if ( _bDispatchMsgLocked ) {
			_vMsgHandlerRemoved.Add(pDelegate);
		} else {
			int nIndex = -1;
			if ( ( nIndex = _vMsgHandler.IndexOf(pDelegate)) >= 0 ) {
				_vMsgHandler.RemoveAt(nIndex);
			}
		}
	}
	public void update()
	{
		_bDispatchMsgLocked = true;

		if ( _vMsgQueue.Count() > 0 )
		{
			// Every queued broadcast goes to every handler, in list order, before any targeted
			// message runs.
			foreach(ccMESSAGE4 pMessage in _vMsgQueue)
			{
				foreach(MsgHandler pDelegate in _vMsgHandler)
				{
					// A throwing handler is logged so the other handlers and messages still run.
					try
					{
						pDelegate.onMessage(pMessage.uMsg, pMessage.msgObj, pMessage.wParam, pMessage.lParam);
					}
					catch(System.Exception e)
					{
						Debug.LogException(e);
					}
				}
			} 
			_vMsgQueue.Clear();
		}
		if ( _vTargetMsgQueue.Count() > 0 ) {
			foreach(ccTARGETMESSAGE4 pMessage in _vTargetMsgQueue) {
				// Caught as broadcasts are, so the queue is still cleared and the lock released.
				try
				{
					// A targeted message goes straight to its handler, whether or not that handler
					// is registered.
					pMessage.msgHandler.onMessage(pMessage.tMessage.uMsg, pMessage.tMessage.msgObj, pMessage.tMessage.wParam, pMessage.tMessage.lParam);
				}
				catch(System.Exception e)
				{
					Debug.LogException(e);
				}
			}
			_vTargetMsgQueue.Clear();
		}

		// Unlocked before the merges so the lists can be changed directly. Each pending addition
		// is taken in order and put at the front, so pending [A, B] gives a handler list starting
		// B, A.
		_bDispatchMsgLocked = false;

		while ( _vMsgHandlerAdded.Count() > 0 ) {
			_vMsgHandler.Insert(0, _vMsgHandlerAdded.ElementAt(0));
			_vMsgHandlerAdded.RemoveAt(0);
		}
		int nIndex = -1;
		while ( _vMsgHandlerRemoved.Count() > 0 ) {
			MsgHandler pDelegate = _vMsgHandlerRemoved.ElementAt(0);
			if ( ( nIndex = _vMsgHandler.IndexOf(pDelegate) ) >= 0 ) {
				_vMsgHandler.RemoveAt(nIndex);
			}
			_vMsgHandlerRemoved.RemoveAt(0);
		}

		// Messages posted during dispatch become the queue for the next update call.
		if ( _vMsgTemps.Count() > 0 ) {
			_vMsgQueue.AddRange(_vMsgTemps);
			_vMsgTemps.Clear();
		}

		if ( _vTargetMsgTemps.Count() > 0 ) {
			_vTargetMsgQueue.AddRange(_vTargetMsgTemps);
			_vTargetMsgTemps.Clear();
		}
	}
}
