/*
 * Base for UI panels that also receive MsgManager messages. It scales this panel's own object, or
 * another object passed in, in and out with iTween.
 */
using UnityEngine;

public class PanelBase : MsgHandler {
	/// <summary>
	/// 显示面板
	/// </summary>
	protected void ShowPanel(GameObject obj = null, bool animation = true){
		GameObject currentgameObejct = this.gameObject;

		if (obj != null) {
			currentgameObejct = obj;
		}

		currentgameObejct.SetActive (true);
		// Scale is reset to 1 first, since a hide leaves it at zero and ScaleFrom animates from
		// the given 0 up to the current scale.
		currentgameObejct.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
		if (animation) {
			iTween.ScaleFrom (currentgameObejct, iTween.Hash ("x",0f,
				"y",0f,
				"time", General.InstanceGeneralClasss.ITweenScaleTime,
				"easetype", iTween.EaseType.linear));
		}
	}
	/// <summary>
	/// 隐藏对话框 如果给入的gameojbect为空，那么隐藏自身，否则隐藏传入的对象
	/// </summary>
	protected void HidePanel(GameObject obj = null, bool animation = true)
	{
		GameObject currentgameobject = null;

		if (this.gameObject != null) {
			currentgameobject = this.gameObject;
		}

		if (obj != null) {
			currentgameobject = obj;
		}

		if (currentgameobject == null) {
			return;
		}

		// Without animation the object is only shrunk to zero scale and stays active. With
		// animation, iTween shrinks it from 1 to zero and then calls HidePanelAniOver on this
		// panel's object, passing the hidden object.
		currentgameobject.GetComponent<RectTransform> ().localScale = new Vector3 (0, 0, 1);
		if (animation) {
			iTween.ScaleFrom (currentgameobject, iTween.Hash ("x",1f,
				"y",1f,
				"time", General.InstanceGeneralClasss.ITweenScaleTime,
				"easetype", iTween.EaseType.linear, 
				"oncomplete","HidePanelAniOver",
				"oncompleteparams", currentgameobject,
				"oncompletetarget", this.gameObject));
		}
	}

	/// <summary>
	/// Deactivates the object the animation hid: this panel, or the obj given to HidePanel.
	/// </summary>
	void HidePanelAniOver(GameObject hidden){
		hidden.SetActive (false);
	}
}
