/*
 * Main city panel that listens on the MsgManager bus. It registers in Start, posts its own init
 * message, and unregisters in OnDestroy. A change-account message tears down this scene and
 * returns to the login scene. The panel also holds a Windows-only check that compares the screen
 * resolution and display DPI with the preferred setup and warns the player if they differ.
 */
using UnityEngine.UI;
using static global;
using System.Runtime.InteropServices;
using System;
using UnityEngine;

/// <summary>
/// 城市
/// </summary>
public class PlazaMainPanel : PanelBase
{

    [DllImport("user32.dll")]
    static extern IntPtr GetDC(IntPtr ptr);

    [DllImport("gdi32.dll")]
    public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

    private void Start()
    {
        // Registration comes before the post, so this panel receives its own PLAZA_MAIN_INIT,
        // which its handler treats as a no-op.
        MsgManager.instance.registerMsgDelegate(this);
        MsgManager.instance.PostMessage(MsgDefine.PLAZA_MAIN_INIT, null);
    }


    private void Update()
    {

    }

    private void OnDestroy()
    {
        MsgManager.instance.unregisterMsgDelegate(this);
    }
    
    public override void onMessage(int uMsg, object pMsgObj, object wParam, object lParam)
    {
        switch (uMsg)
        {
            case MsgDefine.HALL_CHANGE_ACCOUNT:
                HidePanel();
                // The login scene starts loading additively before this scene is unloaded; unused
                // assets and memory are released afterwards.
                UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("LoginScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
                Global.GlobalSC.PlayBackGroundSound("Login");
                UnityEngine.SceneManagement.SceneManager.UnloadScene(this.gameObject.scene.name);
                Resources.UnloadUnusedAssets();
                GC.Collect();
                break;
            case MsgDefine.PLAZA_MAIN_INIT:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 判断是否是最佳条件
    /// </summary>
    private void IsOptimumCondition()
    {
        try
        {
            Resolution[] resolutions = Screen.resolutions;
            // Compares the current resolution with the last entry in Screen.resolutions.
            bool isTrue = Screen.currentResolution.width == resolutions[resolutions.Length - 1].width && Screen.currentResolution.height == resolutions[resolutions.Length - 1].height;
            //临时DC 
            IntPtr hdc = GetDC(IntPtr.Zero);
        //获取DPI 
            int dpi = GetDeviceCaps(hdc, 88);
            bool isSume = dpi == 96;//系统显示缩放是否为100%

            // Any mismatch in resolution or DPI leads to a warning, and every branch shows the
            // same text apart from the final punctuation mark.
            if (!isTrue || !isSume)
            {
                if (!isTrue && isSume)
                {
                    Global.GlobalSC.ShowMessage("当前不是最佳分辨率，请调整为屏幕的最大分辨率并将项目文本的显示比例调整为100%，然后重启电脑");
                }
                else
                {
                    if (isTrue && !isSume)
                    {
                        Global.GlobalSC.ShowMessage("当前不是最佳分辨率，请调整为屏幕的最大分辨率并将项目文本的显示比例调整为100%，然后重启电脑！");
                    }
                    else
                    {
                        Global.GlobalSC.ShowMessage("当前不是最佳分辨率，请调整为屏幕的最大分辨率并将项目文本的显示比例调整为100%，然后重启电脑！");
                    }
                }
            }
        }
        catch(Exception)
        {
            Debug.Log("异常");

        }
        
    }

}
