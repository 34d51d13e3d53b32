/*
 * Either launches a desktop updater program or drives an Android download, and keeps a progress
 * display updated while that download runs. Instance() hands out the component recorded in Start.
 * The desktop path quits the application after starting the updater, or after the user confirms an
 * error message. The Android path hands the download to the current Java activity and then polls
 * that activity for a percentage.
 */
using UnityEngine;
using System.Collections;
using static global;
using Pritenor.Net;
using System.Diagnostics;

public class GameUpdate : MonoBehaviour {

    /// <summary>
    /// This is assigned in Start, so Instance() returns null until some GameUpdate has started, and
    /// then returns whichever one started last.
    /// </summary>
    private static GameUpdate _gameUpdate;

    AndroidJavaClass jc;

    AndroidJavaObject jo;

    void Start()
    {
        _gameUpdate = this;
    }

    public static GameUpdate Instance()
    {
        return _gameUpdate;
    }

    /// <summary>
    /// Waits for the end of the current frame, then looks for the updater executable in the working
    /// directory. If the executable starts, the app quits at once. A launch exception or a missing
    /// file instead shows a message whose callback quits.
    /// </summary>
    public IEnumerator PCUpdate()
    {
        yield return new WaitForEndOfFrame();
        Process p = new Process();

        string path = System.Environment.CurrentDirectory + "//" + General.InstanceGeneralClasss.UpdateExeName;

        if (System.IO.File.Exists(path))
        {

            try
            {
                p.StartInfo.FileName = path;
                p.Start();
                Application.Quit();
            }
            catch (System.Exception)
            {
                Global.GlobalSC.ShowMessage("启动更新程序失败，可能需要关闭360等阻止程序！", 0f, true, delegate()
                {
                    Application.Quit();
                }, false, null);
            }
        }
        else
        {
            Global.GlobalSC.ShowMessage("没有找到更新文件", 0f, true, delegate()
            {
                Application.Quit();
            }, false, null);
        }
    }

    /// <summary>
    /// Shows the progress UI and calls Download on the current Unity activity. The URL passed is
    /// the update base URL with the URL-encoded APK file name appended. Completeprogress then
    /// starts polling.
    /// </summary>
    public void AndroidUpdate()
    {
        Global.GlobalSC.ShowProgress();

        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Download",new object[]{ General.InstanceGeneralClasss.UpdateURL + WebServers.Instance().UrlEncode("视知觉学习治疗软件趣味版.apk", "UTF-8")});
        StartCoroutine(Completeprogress());
    }

    /// <summary>
    /// Every 0.5 s this reads an integer percent from the activity's ReturnPercent and scales it to
    /// 0–1 (for example 45 becomes 0.45). It then starts a fresh copy of itself, so polling
    /// continues until the component's coroutines are stopped.
    /// </summary>
    IEnumerator Completeprogress()
    {
        yield return new WaitForSeconds(0.5f);


        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        int progerss = jo.Call<int>("ReturnPercent");
        Global.GlobalSC.SetProgress(progerss / 100f);
        
        StartCoroutine(Completeprogress());
    }

    void UpdateFail()
    {
        Application.Quit();
    }
}
