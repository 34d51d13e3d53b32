using UnityEngine;

public class MsgHandler:MonoBehaviour
{
    /// <param name="uMsg">消息 点击</param>
    /// <param name="pMsgObj">麦录入管理器</param>
    /// <param name="wParam">参数</param>
    /// <param name="lParam">参数</param>
    public virtual void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
    {
        
    }
}
