using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using static global;
using System;

public class LoadAssets
{

    public static LoadAssets m_myself = null;

    private string platform = string.Empty; //平台

    public Dictionary<string, AssetInfo> assetInfoList = new Dictionary<string, AssetInfo>(); //资源信息列表

    public Dictionary<string, AssetBundle> assetBundleList = new Dictionary<string, AssetBundle>(); //资产列表

    private LoadAssets()
    {
        platform = "PC_";
#if UNITY_ANDROID
        platform = "android_";
#elif UNITY_IPHONE
        platform = "IOS_";
#elif UNITY_WEBGL
        platform = "WEBGL_";
#elif UNITY_STANDALONE_WIN
        platform = "PC_";
#endif
    }


    public static LoadAssets Instence()
    {
        if (m_myself == null)
        {
            m_myself = new LoadAssets();
        }
        return m_myself;
    }

    /// <summary>
    /// 是否有AssetBundle
    /// </summary>
    /// <returns><c>true</c>, if asset bundle was ised, <c>false</c> otherwise.</returns>
    /// <param name="name">AssetBundle名字.</param>
    public bool IsHaveAssetBundle(string name)
    {
        if (assetBundleList.ContainsKey(name) == true && assetBundleList[name] != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 加载recName表中的AssetBundle
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="resoucesName">AssetBundle名.</param>
    /// <param name="action">回调函数.</param>
    public IEnumerator GetAssetBundle(string resoucesName, Action<AssetBundle> action)
    {
        AssetBundle assetBundle = null;
        AssetInfo info;
        if (assetInfoList.TryGetValue(resoucesName, out info) == false)
        {
            Debug.Log("resoucesName:" + resoucesName);
            yield break;
        }

        if (assetBundleList.ContainsKey(info.AssetName) == true && assetBundleList[info.AssetName] != null)
        {
            assetBundleList[info.AssetName].Unload(false);
        }

        WWW www = WWW.LoadFromCacheOrDownload(info.Url + info.FileName, info.Version, info.Crc); //下载AssetBundle信息
        //加载进度
        global.Global.GlobalSC.ShowProgress(www);

        yield return www;
        if (www.error != null)
        {
            Debug.Log("www.error :" + www.error);
            Caching.CleanCache();

            MsgManager.instance.PostMessage(Msg.MSG_DOWNLOAD_ERROR, resoucesName);
            yield break;
        }
        
        assetBundle = www.assetBundle;

        if (assetBundleList.ContainsKey(info.AssetName) == true)
        {
            assetBundleList[info.AssetName] = assetBundle;
        }
        else
        {
            assetBundleList.Add(info.AssetName, assetBundle);
        }

        if (action != null)
        {
            action(assetBundle);
        }


    }

    /// <summary>
    /// 加载AssetBundle信息
    /// </summary>
    /// <returns>IEnumerator.</returns>
    /// <param name="url">URL.</param>
    /// <param name="action">回调函数.</param>
    public IEnumerator LoadAssetInfo(string url, Action action)
    {
        WWW www = new WWW(url); //下载信息获取

        yield return www;

        if (www.error != null)
        {
            www.Dispose();
            global.Global.GlobalSC.ShowMessage("获取AssetInfo失败,请关闭软件重新打开");
            yield break;
        }

        ParseXML(www.text);
        www.Dispose();

        if (action != null)
        {
            action();
        }

    }

    /// <summary>
    /// 解析AssetBundle信息
    /// </summary>
    /// <param name="xml">Xml.</param>
    private void ParseXML(string xml)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;

        xmlDoc.LoadXml(xml);
        XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("list").SelectSingleNode(platform + "list").ChildNodes;

        foreach (XmlElement xmlNode in xmlNodeList)
        {
            AssetInfo assetInfo = new AssetInfo();
            assetInfo.FileName = xmlNode.GetAttribute("fileName");
            assetInfo.AssetName = xmlNode.GetAttribute("assetName");
            assetInfo.Url = xmlNode.GetAttribute("url");
            assetInfo.Crc = uint.Parse(xmlNode.GetAttribute("crc"));
            assetInfo.Version = int.Parse(xmlNode.GetAttribute("version"));
            assetInfo.Type = xmlNode.GetAttribute("type");

            if (assetInfoList.ContainsKey(assetInfo.AssetName) == true)
            {
                assetInfoList[assetInfo.AssetName] = assetInfo;
            }
            else
            {
                assetInfoList.Add(assetInfo.AssetName, assetInfo);
            }
        }
    }
}
