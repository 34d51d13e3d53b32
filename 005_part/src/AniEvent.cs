using UnityEngine;
using Message;

/// <summary>
/// Its methods are called as animation events and only forward the event to MsgManager.
/// </summary>
public class AniEvent : MonoBehaviour { //书打开的动画的结束标记

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AniTurningBookOver()  //书动画结束
    {
        MsgManager.instance.PostMessage(MessageID.AniTurningAniOver, null, null, null);
    }

    public void FishJumpOver()
    {
        MsgManager.instance.PostMessage(MessageID.FishJumpOver, null, null, null);
    }
}
