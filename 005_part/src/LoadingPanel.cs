using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载面板
/// </summary>
public class LoadingPanel : PanelBase {

    //加载文字
    public Text txt_loading;
    public Image img_Load;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="message">Message.</param>
    public void Show(string message)
    {
        ShowPanel(null, false);
        txt_loading.text = message;
        // The animator is enabled along with the spinner and disabled again in Hide, so it only
        // runs while visible.
        img_Load.GetComponent<Animator>().enabled = true;
        img_Load.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        HidePanel(null, false);
        img_Load.GetComponent<Animator>().enabled = false;
        img_Load.gameObject.SetActive(false);
    }
}
