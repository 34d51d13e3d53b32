/*
 * Collects callbacks posted from any thread and runs them when Update is called, with one list
 * pair for plain actions and one for actions that take a backMessage argument. PostAction adds to
 * the main queue, or to a temp list while Update is dispatching. Update runs and clears each queue
 * under its lock, then moves the temp lists into the queues so those callbacks run on the
 * following Update. One lazily created shared instance holds all four lists.
 */
using static global;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Pairs a callback with the argument it will receive, so both are stored together until Update
/// calls Action(data).
/// </summary>
class ccAction {
    public System.Action<backMessage> Action;
    public backMessage data;
}
/// <summary>
/// 运行在主线程中的动作管理器。
/// </summary>
public class ActionManager{

    /// <summary>
    /// Private so the instance property is the only way to get the manager; all four lists exist
    /// before any post can reach them.
    /// </summary>
    private ActionManager()
    {
        _ActionTemps = new List<Action>();
        _ActionQueue = new List<Action>();
        _ActionDataTemps = new List<ccAction>();
        _ActionDataQueue = new List<ccAction>();
    }

    private static object Lockobject = new object();
    private static ActionManager pInstance = null;
    private static object TempLockObject = new object();
    private static object QueueLockObject = new object();
    private static object TempDataLockObject = new object();
    private static object QueueDataLockObject = new object();
    /// <summary>
    /// Double-checked locking: the outer null test skips the lock once the manager exists, and the
    /// inner one stops two threads that both saw null from each building one.
    /// </summary>
    public static ActionManager instance
    {
        get
        {
            if (pInstance == null)
            {
                lock (Lockobject)
                {
                    if (pInstance == null)
                    {
                        pInstance = new ActionManager();
                    }
                }
            }
            return pInstance;
        }
    }

    List<System.Action> _ActionTemps;
    List<System.Action> _ActionQueue;

    
    List<ccAction> _ActionDataTemps;
    List<ccAction> _ActionDataQueue;
	/// <summary>
	/// True only while Update runs the queues, so new posts go to the temp lists and the lists
	/// being enumerated are never changed.
	/// </summary>
	private bool _bDispatchMsgLocked = false;

    /// <summary>
    /// 添加动作
    /// </summary>
    /// <param name="action"></param>
    public void PostAction(System.Action action)
    {
        // An action run by Update that posts on the same thread would otherwise add to
        // _ActionQueue during its foreach, which List rejects. The lock alone does not stop this,
        // because the dispatching thread already holds it.
        if (_bDispatchMsgLocked)
        {
            lock (TempLockObject)
            {
                _ActionTemps.Add(action);
            }
        } else
        {
            lock (QueueLockObject)
            {
                _ActionQueue.Add(action);
            }
        }

    }
    /// <summary>
    /// 带参数的
    /// </summary>
    /// <param name="action"></param>
    /// <param name="data"></param>
    public void PostAction(System.Action<backMessage> action, backMessage data)
    {
        if (_bDispatchMsgLocked)
        {
            lock (TempDataLockObject)
            {
                _ActionDataTemps.Add(new ccAction() { Action = action, data= data});
            }
        }
        else
        {
            lock (QueueDataLockObject)
            {
                _ActionDataQueue.Add(new ccAction() { Action = action, data = data });
            }
        }
    }

    public void Update()
	{	
		_bDispatchMsgLocked = true;
        if (_ActionQueue.Count() > 0)
        {
            lock (QueueLockObject)
            {              
                foreach (var item in _ActionQueue)
                {
                    if (item != null)
                    {         
                        
                        // Actions run while holding the queue lock, so a post from another thread
                        // during dispatch blocks until it finishes. A throwing action is logged so
                        // the others still run and the queue is cleared.
                        try
                        {
                            item();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }

                    }

                }
                _ActionQueue.Clear();
            }
        }
        if (_ActionDataQueue.Count() > 0)
        {
            lock (QueueDataLockObject)
            {              
                foreach (var item in _ActionDataQueue)
                {
                    // Only the callback is checked: PostAction always creates the ccAction, but
                    // data may be null.
                    if (item.Action != null)
                    {

                        try
                        {
                            item.Action(item.data);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }

                    }

                }
                _ActionDataQueue.Clear();
            }
        }
		_bDispatchMsgLocked = false;

		// Temps are moved only after dispatch, so a callback posted during this Update runs on the
		// next one. The queue lock is taken before the temp lock here, and any code that needs
		// both must keep that order.
		if (_ActionTemps.Count()>0)
        {
            lock (QueueLockObject)
            {
                lock (TempLockObject) {
                    _ActionQueue.AddRange(_ActionTemps);
                    _ActionTemps.Clear();
                }
            }
        }
        if (_ActionDataTemps.Count() > 0)
        {
            lock (QueueDataLockObject)
            {
                lock (TempDataLockObject)
                {
                    _ActionDataQueue.AddRange(_ActionDataTemps);
                    _ActionDataTemps.Clear();
                }
            }
        }
    }
}
