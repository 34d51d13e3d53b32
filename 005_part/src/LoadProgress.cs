/*
 * Shows a spinning load animation, then loads a named scene additively in the background and runs
 * a caller's callback once the load completes. LoadLoginScene starts the animation and a
 * one-second delay coroutine, which hands off to load. The spinner is left running until
 * HideAnimation or the caller turns it off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

public class LoadProgress : MonoBehaviour
{

    /// <summary>  
    /// 场景异步加载状态  
    /// </summary>  
    AsyncOperation async = null;

    /// <summary>
    /// 菊花转
    /// </summary>
    public Animator ani_img_LoadProgress;

    private void Awake()
    {
        // The spinner stays hidden and its Animator disabled until LoadLoginScene turns both on.
        ani_img_LoadProgress.gameObject.SetActive(false);
        ani_img_LoadProgress.enabled = false;
    }

    // Use this for initialization  
    void Start()
    {

    }

    // Update is called once per frame  
    void Update()
    {

    }

    /// <summary>
    /// 加载进度动画
    /// </summary>
    public void LoadLoginScene(string seneName,Action action)
    {
        ani_img_LoadProgress.gameObject.SetActive(true);
        ani_img_LoadProgress.enabled = true;
        ani_img_LoadProgress.Play("LoadingAnimation");
        StartCoroutine(DelayLoad(seneName,action));
    }

    IEnumerator DelayLoad(string sceneName,Action action)
    {
        yield return new WaitForSeconds(1f);
        StartCoroutine(load(sceneName, action));
    }

    /// <summary>
    /// 隐藏加载进度条
    /// </summary>
    public void HideAnimation()
    {
        ani_img_LoadProgress.Stop();
        ani_img_LoadProgress.gameObject.SetActive(false);
        ani_img_LoadProgress.enabled = false;
    }

    /// <summary>
    /// 加载全局场景
    /// </summary>
    void LoadGlobalScene()
    {
        if (global.Global.GlobalSC == null)
        {
            // Without the global scene, it is loaded first, and the timeout timer starts only
            // after that load finishes.
            StartCoroutine(load("GlobalDefSceen", ShowGetNetOutTime));
        }
        else
        {
            global.Global.GlobalSC.GetConfigInfo();
        }
    }

    /// <summary>
    /// 延时触发网络超时提示
    /// </summary>
    public void ShowGetNetOutTime()
    {
        // Any pending call is cancelled first, so repeated calls restart the wait rather than
        // stacking calls.
        if (IsInvoking("GetNetOutTime"))
            CancelInvoke("GetNetOutTime");
        Invoke("GetNetOutTime", General.InstanceGeneralClasss.NetworkTimeoutTime);
    }

    IEnumerator load(string sceenName, Action action = null)
    {
        Debug.Log("加载场景名 ：" + sceenName);
        //LoadSceneMode.Additive 加载直接进入场景， async加载还要跳转
        async = SceneManager.LoadSceneAsync(sceenName, LoadSceneMode.Additive);
        // Yielding the AsyncOperation resumes this coroutine once the scene load has finished; the
        // callback may be null and is then skipped.
        yield return async;
        if (async.isDone)
        {
            async = null;
            Debug.Log("加载场景结束的场景名 ：" + sceenName);
            if (action != null)
            {
                action();
            }
        }
    }
}
