/*
 * Loading panel with a fill bar and a worm image that travels along it. Show(sceneName) loads a
 * scene additively, and Show(WWW, ...) waits on a download. Update reads progress from whichever
 * of async or w is set, and each coroutine clears its field once done. A finished double-eye
 * download chains into loading the DoubleEye scene while the panel stays up. A finished update
 * shows a message whose callback quits the application.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ProgressPanel : PanelBase {
	public Image Worm;
	Vector2 wormInitPostion = new Vector2(-195,-216);
	public Image loadimage;
	AsyncOperation async;
	WWW w;
	public Text Load;
	bool isUpdate;
	bool isDoubleEye;
	// Use this for initialization
	void Start () {
	
	}
	void Update () {
		if (async != null) {
			
			loadimage.fillAmount = async.progress;
			// The worm sits at the bar's start x plus bar width times fill: with a width of 400
			// and a fill of 0.5, x becomes -195 + 200 = 5.
			Worm.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (wormInitPostion.x + this.loadimage.GetComponent<RectTransform>().sizeDelta.x * loadimage.fillAmount , wormInitPostion.y);
		}
		if (w != null) {
			loadimage.fillAmount = w.progress;
			Worm.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (wormInitPostion.x + this.loadimage.GetComponent<RectTransform>().sizeDelta.x * loadimage.fillAmount , wormInitPostion.y);
		}
	}

	public void Show(string sceenName, bool IsShowPanelAnimation = true, bool IsCompleteHide = true)
    {
        // This flag decides whether ShowPanel runs at all, and when it runs it does not scale.
        // loadResouce passes false because the panel is already showing.
        if (IsShowPanelAnimation)
        {
            ShowPanel(null, false);
        }
        
        Load.text = "为了您的治疗效果，请距屏幕" + General.InstanceGeneralClasss.distance + "厘米使用";
        Worm.GetComponent<RectTransform>().anchoredPosition = new Vector2(-195, -216);

        if (sceenName.Equals("DoubleEye"))
        {
            Load.text = "为了您的治疗效果，请距屏幕" + General.InstanceGeneralClasss.doubleEyeDistance + "厘米使用";
        }
				
		
		loadimage.fillAmount = 0;
		StartCoroutine (load (sceenName,IsCompleteHide));
	}

	public void Show(WWW _w, bool _isUpdate, bool _isDoubleEye){
		ShowPanel (null, false);

		w = _w;
		Load.text = "为了您的治疗效果，请" + @global.Global.tipContent + "使用";
		if (_isDoubleEye) {
			Load.text = "为了您的治疗效果，请距屏幕" + General.InstanceGeneralClasss.doubleEyeDistance + "厘米使用";
		}
		if (_isUpdate) {
			Load.text = "软件版本过低，正在更新软件";
		}
		loadimage.fillAmount = 0;
		this.isUpdate = _isUpdate;
		this.isDoubleEye = _isDoubleEye;
		// Started by name so that CancelloadResouce can stop it with StopCoroutine(string).
		StartCoroutine ("loadResouce");

	}

	public void Show(){
		ShowPanel (null, false);
		Load.text = "软件版本过低，正在更新软件";
		loadimage.fillAmount = 0;
	}

	public void Hide(){
		HidePanel (null, false);
	}

	public void SetProgress(float progress)
	{
		loadimage.fillAmount = progress;
		Worm.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (wormInitPostion.x + this.loadimage.GetComponent<RectTransform>().sizeDelta.x * loadimage.fillAmount , wormInitPostion.y);
	}

	IEnumerator load(string sceenName, bool IsCompleteHide=true){
		yield return new WaitForSeconds (0);
		Debug.Log("加载场景名 ：" + sceenName);

		async = Application.LoadLevelAdditiveAsync (sceenName);
		yield return async;

		if (async.isDone) {
			// Clearing async stops Update from driving the bar. The msg_DoubleEyeMask post carries
			// false as msgObj and goes out whether or not the panel hides.
			async = null;
			if (IsCompleteHide) {
				HidePanel (null, false);
			}

			MsgManager.instance.PostMessage (PLAZA_MsgIdentification.msg_DoubleEyeMask, false);

		}
	}

	public void CancelloadResouce(){
		StopCoroutine("loadResouce");
		HidePanel (null, false);
	}

	IEnumerator loadResouce(){
		yield return new WaitForSeconds (General.InstanceGeneralClasss.DelayLoadTime);
		yield return w;
		if (w.isDone) {
			// A failed download is done too: it only hides the panel.
			string error = w.error;
			w = null;
			// The error is read before w is cleared; an update or double-eye download counts as a
			// success only when the error is null.
			if (isUpdate && error == null) {
				@global.Global.GlobalSC.ShowMessage ("更新完成，请安装最新游戏", 0, true, UpdateSuccess, false);
				yield break;
			}

			if (isDoubleEye && error == null) {
				// Reuses this panel for the scene load without showing it again, and hides it once
				// the scene is loaded.
				Show("DoubleEye", false, true);
				yield break;
			}
			HidePanel (null, false);
		}
	}

	void UpdateSuccess(){
		Application.Quit ();
	}
}
