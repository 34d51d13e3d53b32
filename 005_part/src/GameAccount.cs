/*
 * Shows the settlement panel at game end. Show picks the win or fail sprite from the sign of the
 * gold change and displays its absolute value. The back button posts OnClickScene and hides the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Message;

public class GameAccount : PanelBase {
    public Image img_Result;
    public Text txt_GetGold;
    public Button btn_BackPlaza; //返回训练主城
    public Sprite sp_Win;
    public Sprite sp_Fail;

    // Use this for initialization
    void Start () {
        btn_BackPlaza.onClick.AddListener(OnBackPalza);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnBackPalza()
    {
        MsgManager.instance.PostMessage(MessageID.OnClickScene, null, null, null);
        HidePanel();
    }

    public void Show(int getGold)
    {
        if(getGold>=0)
        {
            img_Result.sprite = sp_Win;
        }
        else
        {
            img_Result.sprite = sp_Fail;
            // A change of -30 shows the fail sprite with the text 30; zero counts as a win.
            getGold *= -1;
        }
        txt_GetGold.text = getGold.ToString();
        ShowPanel();
      }

    public void Hide()
    {
        HidePanel();
    }
    
}
