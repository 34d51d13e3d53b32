using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 弹窗面板
/// </summary>
public class MessagePanel : PanelBase {
    //提示内容
    public Text _txtMessage;
    //确定按钮
    public Button _btnOk;
    //取消按钮
    public Button _btnCancel;
    //弹窗委托事件
    UnityAction _okDelgate;
    //取消委托事件
    UnityAction _cancelDelgate;
	// Use this for initialization
	void Start () {
        //给按钮添加事件
        _btnOk.onClick.AddListener(OnOK);
        _btnCancel.onClick.AddListener(OnCancel);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 确定按钮事件
    /// </summary>
    void OnOK()
    {
        // Cancels the auto-close timer set by ShowMessage so a manual click does not fire OnOK
        // twice.
        if (IsInvoking("OnOK"))
        {
            CancelInvoke("OnOK");
        }

        // Hidden before the callback runs, so a message the callback shows on this panel stays.
        HidePanel(null, true);

        if (_okDelgate != null)
        {
            _okDelgate();
        }
    }
    /// <summary>
    /// 取消按钮事件
    /// </summary>
    void OnCancel()
    {
        // Cancel also stops the pending auto-OK, otherwise the OK callback would run after
        // cancelling.
        if (IsInvoking("OnOK"))
        {
            CancelInvoke("OnOK");
        }

        HidePanel(null, true);

        if (_cancelDelgate != null)
        {
            _cancelDelgate();
        }

    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void HideMessage(bool isAnimationEffects)
    {
        if (IsInvoking("OnOK") == true)
        {
            CancelInvoke("OnOK");
        }
        if (isAnimationEffects == true)
        {
            HidePanel(null, true);
        }
        else {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 显示弹窗
    /// </summary>
    /// <param name="szMessage">提示内容</param>
    /// <param name="showTime">显示时间:默认弹窗一直显示，知道点击按钮</param>
    /// <param name="bShowOk">是否显示确定按钮:默认显示</param>
    /// <param name="okDelgate">确定按钮事件:默认为空</param>
    /// <param name="bShowCancel">是否显示取消按钮:默认不显示</param>
    /// <param name="cancelDelgate">取消按钮事件:默认为空</param>
    public void ShowMessage(string szMessage, float showTime = 0, bool bShowOk = true, UnityAction okDelgate = null, bool bShowCancel = false, UnityAction cancelDelgate = null)
    {
        _txtMessage.text = szMessage;
        // A previous message's pending auto-OK would confirm this one.
        if (IsInvoking("OnOK"))
        {
            CancelInvoke("OnOK");
        }
        // Callbacks are reset on every show so a previous dialog's handlers never fire for this
        // one.
        _okDelgate = null;
        if (okDelgate != null)
        {
            _okDelgate = okDelgate;
        }
        _cancelDelgate = null;
        if (cancelDelgate != null)
        {
            _cancelDelgate = cancelDelgate;
        }
        // At least one button is always shown; a cancel-only request becomes OK-only, so the
        // cancel callback cannot run.
        if (!bShowOk && !bShowCancel)
        {
            bShowOk = true;
        }
        if (!bShowOk && bShowCancel)
        {
            bShowOk = true;
            bShowCancel = false;
        }
        _btnCancel.interactable = bShowCancel;
        _btnCancel.gameObject.SetActive(bShowCancel);
        _btnOk.interactable = bShowOk;
        _btnOk.gameObject.SetActive(bShowOk);
        if (bShowCancel)
        {
            // With two buttons OK moves to the side; alone it sits centred.
            _btnOk.GetComponent<RectTransform>().anchoredPosition = new Vector2(136f, -225f);
        }
        else
        {
            _btnOk.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -180f);
        }
        // A positive showTime auto-confirms after that many seconds, running the OK callback; 0
        // waits for a click.
        if (showTime > 0)
        {
            Invoke("OnOK", showTime);
        }
        this.gameObject.SetActive(true);
        // Moves the dialog to the last sibling so it draws above other panels under the same
        // parent.
        this.gameObject.transform.SetSiblingIndex(int.MaxValue);

        ShowPanel(null, true);
    }
}
