/*
 * Sends the app's server requests and plays spoken story text. Each request coroutine builds a
 * parameter dictionary, sorts it by key and signs it with an HMAC-SHA256 over the request verb and
 * the parameters. It then sends the pairs as a POST form or a GET query to General's server URL
 * and passes the parsed JSON reply to a callback. Around each request a named delayed Invoke acts
 * as a watchdog, and a reply whose error contains "Timed out" restarts the same coroutine. Speech
 * is downloaded into two alternating MP3 files and played through Windows MCI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Linq;
using static @global;
using System.IO;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// The coroutines and the Invoke watchdogs below belong to this component, so destroying it ends
/// pending requests and their timeout messages together. Awake must run before any call, because it
/// registers the instance that Instance() returns. GetConfigInfo must run before PlayStoryVoice,
/// because it sets the folder that PlayStoryVoice writes to.
/// </summary>
public class WebServers : MonoBehaviour
{
    [DllImport("winmm.dll", EntryPoint = "PlaySound")]
    public static extern Int64 PlaySound(string fileName, Int64 a, Int64 b);
    /// <summary>
    /// Sends the textual MCI commands used by StopStoryVoice and PlayStoryVoice. Every call here
    /// passes a reply size of 0, so no reply text is read back.
    /// </summary>
    [DllImport("winmm.dll", EntryPoint = "mciSendString")]
    private static extern Int64 mciSendString(string command, string returnString, Int32 returnSize, IntPtr hwndCallback);
    public static uint SND_ASYNC = 0x0001;
    public static uint SND_FILENAME = 0x00020000;
    /// <summary>
    /// Folder that story audio files are written to and deleted from. It stays empty until
    /// GetConfigInfo fills it with the UrlEncode form of General's FilePath. For a path made only
    /// of ASCII bytes that form equals FilePath unchanged.
    /// </summary>
    private string fileFolderPath = string.Empty;
    /// <summary>
    /// Set in Awake. Before any Awake has run, Instance() returns null. If several instances exist,
    /// it returns the one whose Awake ran last.
    /// </summary>
    static WebServers _webServers;
    public static WebServers Instance()
    {
        return _webServers;
    }

    /// <summary>
    /// Picks which of Story0.mp3 and Story1.mp3 the next speech download goes to. It is saved under
    /// the PlayerPrefs key "_soundIndex" and restored by GetConfigInfo.
    /// </summary>
    int _soundIndex = 0;
    /// <summary>
    /// Runs before the Start methods of the objects loaded with it, so FilePath and the instance
    /// already exist when those scripts call in. Closing the temp_music alias here stops any audio
    /// still open under that alias.
    /// </summary>
    void Awake()
    {
        // Files go to a DoubleEye subfolder of the platform's persistent data path. The trailing
        // slash lets later code append file names by plain concatenation, as in FilePath +
        // "Story0.mp3".
        General.InstanceGeneralClasss.FilePath = Application.persistentDataPath + "/DoubleEye/";
        _webServers = this;
        StopStoryVoice();
    }

    /// <summary>
    /// Passed as the callback of several error message boxes. The null check lets it run even when
    /// no GlobalSC exists; in that case only the scene load and the cleanup happen.
    /// </summary>
    void ReturnStartPage()
    {
        if (Global.GlobalSC != null)
        {
            Global.GlobalSC.HideMessage(false);
            Global.GlobalSC.HideToast();
            Global.GlobalSC.CloseBackGroundSound();
        }
        // The load is asynchronous, so this method returns while the old scene is still active.
        SceneManager.LoadSceneAsync("StartPageScene");
        // Unloads assets that nothing references any more and forces a garbage collection. Both
        // run right after the async load has started, not after it has finished.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    /// <summary>
    /// Handles a version reply. A code that differs from rightCode cancels any pending
    /// NoticeWebNetBad invoke, hides the toast and shows the server's message with ReturnStartPage
    /// as its callback. A matching code hides the toast, may show the one-time notice and may start
    /// the update coroutine.
    /// </summary>
    private void GetVersionBack(umVersionBack back)
    {
        if (back.code != General.InstanceGeneralClasss.rightCode)
        {
            CancelInvoke("NoticeWebNetBad");
        }
        Global.GlobalSC.HideToast();
        if (back.code != General.InstanceGeneralClasss.rightCode)
        {
            Global.GlobalSC.ShowMessage(back.message,0, true, ReturnStartPage);
            return;
        }
        // The default "No1" means the key was never written. Writing "NoNo1" afterwards makes this
        // notice appear only once, until PlayerPrefs are cleared.
        if (PlayerPrefs.GetString("No1", "No1").Equals("No1"))
        {
            Global.GlobalSC.ShowMessage("为保证训练顺利，请卸载或关闭360等检测工具！");
            PlayerPrefs.SetString("No1", "NoNo1");
        }
        // An empty local Version never starts an update. Any other difference starts one, not only
        // a higher server version: server "1.2" against local "1.3" also starts GameUpdate's
        // PCUpdate.
        if (back.data != General.InstanceGeneralClasss.Version && General.InstanceGeneralClasss.Version!=string.Empty)
        {
            StartCoroutine(GameUpdate.Instance().PCUpdate());
        }
    }
    private void Start()
    {
    }

    /// <summary>
    /// Startup entry point. It fixes the audio folder, starts the GET version request whose reply
    /// goes to action, restores the alternating audio index and deletes both audio slots left from
    /// an earlier run. The request runs as a coroutine, so the deletions below finish before any
    /// reply arrives.
    /// </summary>
    public void GetConfigInfo(Action<umVersionBack> action)
    {
        // The folder path goes through UrlEncode, so any bytes of 128 or more in it become %xx
        // escapes. The later file calls use that escaped string as the folder name.
        fileFolderPath = UrlEncode(General.InstanceGeneralClasss.FilePath);
        Debug.Log("<><><><>+" + Instance().UrlEncode("视知觉学习治疗软件趣味版.apk", "UTF-8"));
        StartCoroutine(GetVisionNumInfo("GET", action));
        // Restores the slot counter saved by PlayStoryVoice, or 0 on first run, so downloads
        // continue alternating across sessions.
        _soundIndex = PlayerPrefs.GetInt("_soundIndex",0);
        // Both slot files are removed at startup. The first download after launch therefore always
        // writes a fresh file, whichever slot the restored index picks.
        if (File.Exists(fileFolderPath + string.Format("Story{0}.mp3",0)))
        {
            File.Delete(fileFolderPath + string.Format("Story{0}.mp3", 0));
        }
        if (File.Exists(fileFolderPath + string.Format("Story{0}.mp3", 1)))
        {
            File.Delete(fileFolderPath + string.Format("Story{0}.mp3", 1));
        }
    }

    /// <summary>
    /// Escapes only non-ASCII bytes. Bytes below 128 are copied as characters, including spaces and
    /// reserved characters such as &amp; or =. A byte of 128 or more is written as a lowercase
    /// two-digit escape, and the byte after it is escaped too and skipped. Example in UTF-8: "é" is
    /// C3 A9 and becomes "%c3%a9", while "a b" stays "a b".
    /// </summary>
    public string UrlEncode(string url, string format = "UTF-8")
    {
        // Encoding.GetEncoding throws for an unknown format name. PlayStoryVoice uses the UTF-8
        // default, matching the ie=UTF-8 it declares in its query.
        byte[] bytes = Encoding.GetEncoding(format).GetBytes(url);

        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++)
        {
            if (bytes[i] < 128)
            {
                builder.Append((char)bytes[i]);
            }
            else
            {
                // The i++ here consumes the current byte, so the next statement can escape the
                // byte after it in the same pass. The bound check keeps a high byte at the very
                // end of the array from reading past it.
                builder.Append("%" + bytes[i++].ToString("x").PadLeft(2, '0'));
                if (i < bytes.Length)
                {
                    builder.Append("%" + bytes[i].ToString("x").PadLeft(2, '0'));
                }
            }
        }
        return builder.ToString();
    }
    public string JavaUrlEncode(string url, string format = "UTF-8")
    {
        string newUrl = WWW.EscapeURL(url);
        newUrl  = newUrl.Replace("~", "%7E").Replace("(", "%28").Replace(")", "%29").Replace("*", "%2A");
        return newUrl;
    }

    /// <summary>
    /// Closes the MCI device opened under temp_music, which ends any story audio still playing
    /// through it.
    /// </summary>
    public void StopStoryVoice()
    {
        mciSendString("close temp_music", " ", 0, System.IntPtr.Zero);
    }
    /// <summary>
    /// Downloads speech for content from a text-to-speech endpoint and saves it to the current slot
    /// file. When the story switch is on it also plays the file through MCI, and finally it deletes
    /// the other slot's file. Download errors are only logged, and the caller gets no result either
    /// way.
    /// </summary>
    public IEnumerator PlayStoryVoice(string content = "")
    {
        // An empty content ends the coroutine before any request or file work.
        if (content == string.Empty) yield break;
        string url = string.Empty;
        // The endpoint comes from the EYE_TTS_URL environment variable when it is set, otherwise
        // from a built-in default. The text passes through UrlEncode, so non-ASCII characters such
        // as Chinese text are percent-escaped, while the fixed parameters declare UTF-8 input.
        url = (Environment.GetEnvironmentVariable("EYE_TTS_URL") ?? "http://tts.baidu.com/text2audio") + "?lan=zh&pid=101&ie=UTF-8&text=" + UrlEncode(content);
        WWW w = new WWW(url);
        // Waits for the whole download. The watchdog timers used by the server requests are not
        // set here, so a slow download shows no timeout message.
        yield return w;
        if (w.error != null)
        {
            Debug.Log(w.error);
        }
        else
        {
            // Creates the folder on first use. CreateDirectory also creates any missing parent
            // folders.
            if (!Directory.Exists(fileFolderPath))
            {
                Directory.CreateDirectory(fileFolderPath);
            }
            // Worked trace: with _soundIndex 0 the file is Story0, the index becomes 1 and
            // tempFilePath names Story1. On the next call, index 1 gives Story1, the index becomes
            // 2 and tempFilePath names Story0 (2 % 2). The two slots therefore alternate.
            string filePath = fileFolderPath + string.Format("Story{0}.mp3", _soundIndex++ % 2);
            string tempFilePath = fileFolderPath + string.Format("Story{0}.mp3", _soundIndex  % 2);
            // Wraps 2 back to 0 before saving. Starting from 0 or 1, the value stored here is
            // therefore 0 or 1 again.
            _soundIndex = _soundIndex == 2 ? 0 : _soundIndex;
            PlayerPrefs.SetInt("_soundIndex", _soundIndex);
            _soundIndex = _soundIndex == 10 ? 0 : _soundIndex;
            // The bytes are written one at a time inside a using block, which disposes the stream
            // even if a write throws.
            using (var aFile = new FileStream(filePath, FileMode.OpenOrCreate))
            {
                foreach (byte b in w.bytes)
                    aFile.WriteByte(b);
                aFile.Close();
            }
            // The download and the file write happen whether or not the story switch is on. Only
            // playback depends on it.
            if (Global.GlobalSC.GetStorySwitch())
            {
                try
                {
                    // The alias is closed first because MCI will not open a second device under an
                    // alias that is still open. The new file is then opened under temp_music and
                    // played.
                    mciSendString("close temp_music", " ", 0, System.IntPtr.Zero);
                    mciSendString("open " + filePath + " alias temp_music", " ", 0, System.IntPtr.Zero);
                    mciSendString("play temp_music", " ", 0, System.IntPtr.Zero);
                    // The volume is set after play has started. MCI volumes run from 0 to 1000, so
                    // a volume value of 0.5 is sent as 500.
                    mciSendString("setaudio temp_music volume to " + Global.GlobalSC.GetVolumeValue() * 1000, string.Empty, 0, System.IntPtr.Zero);
                    string durLength = string.Empty;
                    durLength = durLength.PadLeft(128, Convert.ToChar("a"));
                }
                catch (System.Exception)
                {
                }
            }
            // Deletes the slot that the next download will reuse, leaving only the file just
            // written on disk.
            if (File.Exists(tempFilePath))
            {
                File.Delete(tempFilePath);
            }
        }
    }
    void ShowNetworkTimeout()
    {
        Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请返回主界面重新开始任务\n此情况不影响治疗，请放心使用！");
    }
    void ShowNetworkTimeoutOnLoader()
    {
        Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请返回主界面重新开始任务\n此情况不影响治疗，请放心使用！");
    }
    void ShowNetworkTimeoutOnDoubleEyeLader()
    {
        // Confirming this message cancels resource loading, posts OnExitStortyPage, and stops
        // every coroutine on this component, including requests still waiting. It then posts
        // OnSingleHistoryToggle with false. StopAllCoroutines does not cancel pending Invoke
        // timers.
        Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请返回主界面重新开始任务\n此情况不影响治疗，请放心使用！", 0, true, () =>
         {
             Global.GlobalSC.CancelloadResouce();
             MsgManager.instance.PostMessage(MessageType.OnExitStortyPage);
             this.StopAllCoroutines();
             MsgManager.instance.PostMessage(MessageType.OnSingleHistoryToggle, false);
         });
    }
    /// <summary>
    /// Timer target of the unauthenticated requests: version check, notices, start notice and the
    /// iPhone lookup. It is scheduled with Invoke by its name as a string, so renaming the method
    /// silently breaks those timers.
    /// </summary>
    void ShowNetworkTimeoutOnGetVision()
    {
        Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请退出游戏稍后重新登录！", 0, true, ReturnStartPage);
    }
    /// <summary>
    /// Timer target shared by login and every authenticated request. All of them schedule and
    /// cancel this one name, so a reply to any of them also cancels the timer of others still
    /// running.
    /// </summary>
    void ShowNetworkTimeoutOnLogin()
    {
        Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请退出游戏稍后重新登录！", 0, true, ReturnStartPage);
    }
    void ShowNetworkTimeoutOnLoadUserInfo()
    {
        // Confirming returns to the start page only when no active object named PlazaPanel exists.
        // If that panel is active, no further action is taken.
        Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请退出游戏稍后重新登录！", 0, true, () => { GameObject plaza = GameObject.Find("PlazaPanel"); if (plaza == null || !plaza.activeSelf) { ReturnStartPage(); } });
    }
    void ShowNetworkTimeoutOnGetPutMessage()
    {
        Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请稍后重新开始！");
    }
    /// <summary>
    /// Shows the given text, or a fixed network message when ex is the empty string. A null
    /// argument is not equal to string.Empty, so it takes the second branch.
    /// </summary>
    void ShowException(string ex = "")
    {
        if (ex == string.Empty)
        {
            Global.GlobalSC.ShowMessage("您好，当前网络不稳定\n请返回主界面重新开始任务\n此情况不影响治疗，请放心使用!*");
        }
        else
        {
            Global.GlobalSC.ShowMessage(ex);
        }
    }
    private string EscapeURL(string url)
    {
        char[] chars = url.ToCharArray();
        StringBuilder stb = new StringBuilder();
        for (int i = 0; i < chars.Length; i++)
        {
            if ((chars[i] == '{') || (chars[i] == '}') || (chars[i] == '"'))
            {
                stb.Append(WWW.EscapeURL(chars[i].ToString()));

            }
            else
            {
                stb.Append(chars[i]);
            }
        }
        return stb.ToString();
    }

    /// <summary>
    /// Returns the HMAC-SHA256 of message, keyed by the UTF-8 bytes of secret, as Base64. A null
    /// secret becomes an empty key. The hash is 32 bytes, so the result is always 44 characters
    /// ending in one '='.
    /// </summary>
    private static string CreateToken(string message, string secret)
    {
        secret = secret ?? "";
        var encoding = new System.Text.UTF8Encoding();
        byte[] keyByte = encoding.GetBytes(secret);
        byte[] messageBytes = encoding.GetBytes(message);
        using (var hmacsha256 = new HMACSHA256(keyByte))
        {
            byte[] hashmessage = hmacsha256.ComputeHash(messageBytes);
            return Convert.ToBase64String(hashmessage);
        }
    }

    /// <summary>
    /// 签名
    /// </summary>
    /// <param name="dictionary"></param>
    /// <param name="resquestType"></param>
    /// <returns></returns>
    private string SignParams(Dictionary<string, string> dictionary, string resquestType)
    {
        // ReadXmlNode.GetNewParameters turns the sorted dictionary into a string. The verb and "@"
        // are put in front, for example "GET@" plus that string, and the result is signed with
        // General's AppScrect.
        string par = string.Empty;
        par = ReadXmlNode.GetNewParameters(dictionary);
        string para = resquestType + "@" + par;
        // The Base64 token is URL-escaped here, so its '+', '/' and '=' characters reach the
        // request in percent form.
        string token = WWW.EscapeURL(CreateToken(para, General.InstanceGeneralClasss.AppScrect));
        return token;
    }

    /// <summary>
    /// Adds app_sign to the caller's dictionary after it has been signed, so the signature never
    /// covers itself. Every pair is then copied into a WWWForm field. Calling this twice with the
    /// same dictionary throws, because Dictionary.Add rejects the duplicate key.
    /// </summary>
    private WWWForm AddToForm(Dictionary<string, string> dictionary, string appsign)
    {
        dictionary.Add("app_sign", appsign);
        List<KeyValuePair<string, string>> dicSoft = new List<KeyValuePair<string, string>>();
        dicSoft = dictionary.ToList();
        WWWForm wwwForm = new WWWForm();
        for (int i = 0; i < dicSoft.Count; i++)
        {
            wwwForm.AddField(dicSoft[i].Key, dicSoft[i].Value);
        }
        return wwwForm;
    }
    /// <summary>
    /// Makes the same change as AddToForm for the GET path. The signed dictionary gains app_sign
    /// and is returned for ReadXmlNode.GetParameters to add to the server URL.
    /// </summary>
    private Dictionary<string, string> AddToParams(Dictionary<string, string> dictionary, string appsign)
    {
        dictionary.Add("app_sign", appsign);
        return dictionary;
    }

    //添加请求头
    private Dictionary<string, string> GetHeadDictionary()
    {

        // Builds the extra HTTP headers for authenticated POSTs. It holds auth_code from the
        // stored login data when that value is non-empty, otherwise it is an empty dictionary. No
        // GET request in this class sends these headers.
        Dictionary<string, string> headDictionaty = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(General.InstanceGeneralClasss.AccreditData.auth_code))
        {
            headDictionaty.Add("auth_code", General.InstanceGeneralClasss.AccreditData.auth_code);
        }
        return headDictionaty;
    }

    /// <summary>
    /// 获取公告
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator GetNoticeInfo(string requsetType, Help type, Action<umVersionBack, Help> action)
    {
        // Asks for a notice through core.versionnumber.get, sending the Help value as its integer
        // text: a member with value 3 is sent as type "3". The reply and the original type both go
        // to action, so one callback can serve several notice kinds.
        umNotice uumNotice = new umNotice();
        uumNotice.ucode = ((int)type).ToString();
        umVersionBack backData = null;

        Dictionary<string, string> paramsTemp = new Dictionary<string, string>();
        paramsTemp.Add("type", uumNotice.ucode);
        paramsTemp.Add("method", "core.versionnumber.get");
        paramsTemp.Add("uappcode", "YOUR_UAPPCODE");
        // Sorting fixes the key order both for signing and for sending. Here the three keys come
        // out as method, type, uappcode.
        Dictionary<string, string> dicAsc = paramsTemp.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);

        // Any timer of this name already pending is cancelled, even one set by another request,
        // and a new one is set for NetworkTimeoutTime seconds. The reply cancels it again. For a
        // verb other than POST or GET neither branch runs, so the timeout message follows.
        if (IsInvoking("ShowNetworkTimeoutOnGetVision"))
        {
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
        }
        Invoke("ShowNetworkTimeoutOnGetVision", General.InstanceGeneralClasss.NetworkTimeoutTime);
        // POST sends the signed pairs through WWW(url, form), without the auth_code headers that
        // the authenticated requests add.
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            string url = General.InstanceGeneralClasss.severURL;
            Debug.Log("获取公告  " + url);
            WWW w = new WWW(url, form);
            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
              
                Debug.Log("错误" + w.error);
                // Errors are sorted by their text. "Network unreachable" leads back to the start
                // page through TipNetStateError. "Timed out" restarts this coroutine with the same
                // arguments, with no attempt count. Any other error passes a made-up reply with
                // code "1" to action.
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetNoticeInfo(requsetType, type, action));
                }
                else
                {
                    backData = new umVersionBack();
                    backData.code = "1";
                    backData.message = "请求失败";
                    Debug.Log(w.text);
                    action(backData, type);
                }
                yield break;
            }
            else
            {
                // action runs inside the try, so an exception thrown by the callback itself is
                // also caught and reported as a parse error through TipAnalyzeError.
                try
                {
                    backData = JsonConvert.DeserializeObject<umVersionBack>(w.text);
                    Debug.Log(w.text);
                    action(backData, type);
                }
                catch (System.Exception)
                {
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            // GET puts every signed parameter, app_sign included, into the query string built by
            // ReadXmlNode.GetParameters. No custom headers are sent.
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取公告  " + url);
            WWW w = new WWW(url);

            yield return w;


            Debug.Log(url);
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                     StartCoroutine(GetNoticeInfo(requsetType, type,action));
                }
                else
                {
                    // In the GET branch the made-up failure reply sets only code. message keeps
                    // the new object's default, while the POST branch also sets a message.
                    backData = new umVersionBack();
                    backData.code = "1";
                    action(backData, type);
                }
                yield break;
            }
            else
            {
                try
                {
                    backData = JsonConvert.DeserializeObject<umVersionBack>(w.text);
                    Debug.Log(w.text);
                    action(backData, type);
                }
                catch (System.Exception)
                {
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
    }
    /// <summary>
    /// 获取当前版本号-
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator GetVisionNumInfo(string requsetType, Action<umVersionBack> action)
    {
        // Follows the same flow as GetNoticeInfo with the fixed type "01", and the callback
        // receives only the reply. GetConfigInfo starts it with GET at startup.
        umNotice uumNotice = new umNotice();
        umVersionBack backData = null;
        uumNotice.ucode = "01";

        Dictionary<string, string> paramsTemp = new Dictionary<string, string>();
        paramsTemp.Add("type", uumNotice.ucode);
        paramsTemp.Add("method", "core.versionnumber.get");
        paramsTemp.Add("uappcode", "YOUR_UAPPCODE");
        Dictionary<string, string> dicAsc = paramsTemp.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnGetVision"))
        {
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
        }
        Invoke("ShowNetworkTimeoutOnGetVision", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            string url = General.InstanceGeneralClasss.severURL;
            Debug.Log("获取版本号  " + url);
            WWW w = new WWW(url, form);
            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
              
                Debug.Log("错误" + w.error);
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                    // A timed-out version check restarts itself. The new coroutine sets the
                    // watchdog again, so the timeout message appears only if the retry also
                    // stalls.
                    StartCoroutine(GetVisionNumInfo(requsetType, action));
                }
                else
                {
                    backData = new umVersionBack();
                    backData.code = "1";
                    backData.message = "请求失败";
                    Debug.Log(w.text);
                    action(backData);
                }
                yield break;
            }
            else
            {
                try
                {
                    backData = JsonConvert.DeserializeObject<umVersionBack>(w.text);
                    Debug.Log(w.text);
                    action(backData);
                }
                catch (System.Exception)
                {
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            // The GET branch logs the full signed URL, including app_sign, before sending.
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取版本号  " + url);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetVisionNumInfo(requsetType, action));
                }
                else
                {
                    backData = new umVersionBack();
                    backData.code = "1";
                    action(backData);
                }
                yield break;
            }
            else
            {

                try
                {
                    backData = JsonConvert.DeserializeObject<umVersionBack>(w.text);
                    Debug.Log(w.text);
                    action(backData);
                }
                catch (System.Exception ex)
                {
                    // Only this branch logs the exception message before TipAnalyzeError, which
                    // helps spot replies that fail to parse as umVersionBack.
                    Debug.Log("获取版本号错误信息：" + ex.Message);
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
    }
    /// <summary>
    /// 客户端登录请求
    /// </summary>
    /// <param name="uaccount"></param>
    /// <param name="upassWord"></param>
    /// <returns></returns>
    public IEnumerator LoginClientRequeset(string uaccount, string upassWord, string requsetType, Action<loginAccreditBack> action = null)
    {

        SafeRequestInfo uSafeRequestInfo = new SafeRequestInfo();
        uSafeRequestInfo.uappcode = SystemInfo.deviceUniqueIdentifier + SystemInfo.graphicsDeviceID;
        uSafeRequestInfo.method = "core.signw.bypwd.get";
        // The uappcode that is sent and signed is General's AppCode. The four keys sort to method,
        // uaccount, uappcode, upassword.
        uSafeRequestInfo.uappcode = General.InstanceGeneralClasss.AppCode;
        uSafeRequestInfo.upassword = upassWord;
        uSafeRequestInfo.uaccount = uaccount;
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("uappcode", uSafeRequestInfo.uappcode);
        dic.Add("upassword", uSafeRequestInfo.upassword);
        dic.Add("method", "core.signw.bypwd.get");
        dic.Add("uaccount", uSafeRequestInfo.uaccount);

        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        // Login uses the ShowNetworkTimeoutOnLogin timer. action may be null, and then replies and
        // generic failures produce no callback at all.
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            // The login POST goes without the auth_code headers that the requests made after login
            // attach.
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form);
            Debug.Log("登录客户端请求  " + General.InstanceGeneralClasss.severURL);

            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(LoginClientRequeset(uaccount, upassWord, requsetType, action));
                }
                else if (action != null)
                {
                    loginAccreditBack back = new loginAccreditBack();
                    back.code = "1";
                    back.message = "请求失败";
                    action(back);
                }
                yield break;
            }
            else
            {
                try
                {
                    loginAccreditBack back = JsonConvert.DeserializeObject<loginAccreditBack>(w.text);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(back);
                    }

                }
                catch (System.Exception)
                {
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            // Logs only the base server URL, not the query built from the parameters.
            Debug.Log("登录客户端请求  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(LoginClientRequeset(uaccount, upassWord, requsetType, action));
                }
                else if (action != null)
                {
                    loginAccreditBack back = new loginAccreditBack();
                    back.code = "1";
                    back.message = "请求失败";
                    action(back);
                }
                yield break;
            }
            else
            {
                try
                {
                    loginAccreditBack back = JsonConvert.DeserializeObject<loginAccreditBack>(w.text);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(back);
                    }

                }
                catch (System.Exception)
                {
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
    }
    /// <summary>
    /// 获取用户信息
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator GetUserInfoMain(string requsetType, Action<uLoadUserInfoBack> action = null)
    {
        // Authenticated request: auth_sign, uappcode, uucode and timestamp are read from
        // AccreditData and signed together with the method name. AccreditData must already be set,
        // or reading its fields throws before any request.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        // timestamp is the value stored in AccreditData, not the current time, so every
        // authenticated request reuses the same value.
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.umwuser.bycurrent.get");
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            // Posts the raw form bytes together with the headers from GetHeadDictionary, through
            // the WWW overload that takes a header dictionary.
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());
            Debug.Log("获取用户信息  " + General.InstanceGeneralClasss.severURL);

            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetUserInfoMain(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取用户信息失败");
                }
                yield break;
            }
            else
            {
                try
                {
                    // Logs the reply before parsing it, so the raw text stays visible even when
                    // parsing fails. The catch also logs the stack trace.
                    Debug.Log(w.text);
                    uLoadUserInfoBack back = JsonConvert.DeserializeObject<uLoadUserInfoBack>(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message + ex.StackTrace);
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取用户信息  " + url);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    TipNetStateError();
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetUserInfoMain(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取用户信息失败");
                }
                yield break;
            }
            else
            {
                try
                {
                    uLoadUserInfoBack back = JsonConvert.DeserializeObject<uLoadUserInfoBack>(w.text);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception)
                {
                    TipAnalyzeError();
                    yield break;
                }
            }
        }
    }
    /// <summary>
    /// 修改用户信息
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator UpdateUserInfoMain(string requsetType, UserInfo uerInfo, Action<uUpLoadUserInfoBack> action = null)
    {
        // Sends only the profile fields that have values: empty strings are left out, uage falls
        // back to "0", and uamblyopiatype is sent only when it is 0 or more. Each key added here
        // is signed, so the signed string changes with the set of filled fields.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.umwuser.bycurrent.update");
        if (!string.IsNullOrEmpty(uerInfo.urname))
        {
            dic.Add("urname", uerInfo.urname);
        }
        if (!string.IsNullOrEmpty(uerInfo.ulname))
        {
            dic.Add("ulname", uerInfo.ulname);
        }
        // Example: uage "" is sent as "0", and uage "12" is sent as "12". The uage key is
        // therefore always present in this request.
        if (!string.IsNullOrEmpty(uerInfo.uage))
        {
            dic.Add("uage", uerInfo.uage);
        }
        else
        {
            dic.Add("uage", "0");
        }
        if (!string.IsNullOrEmpty(uerInfo.usex))
        {
            dic.Add("usex", uerInfo.usex);
        }
        if (!string.IsNullOrEmpty(uerInfo.uphone))
        {
            dic.Add("uphone", uerInfo.uphone);
        }
        if (!string.IsNullOrEmpty(uerInfo.uemail))
        {
            dic.Add("uemail", uerInfo.uemail);
        }
        // A negative uamblyopiatype keeps the key out of the request.
        if (uerInfo.uamblyopiatype >= 0)
        {
            dic.Add("uamblyopiatype", uerInfo.uamblyopiatype.ToString());
        }
        if (!string.IsNullOrEmpty(uerInfo.uleftcva))
        {
            dic.Add("uleftcva", uerInfo.uleftcva);
        }
        if (!string.IsNullOrEmpty(uerInfo.urightcva))
        {
            dic.Add("urightcva", uerInfo.urightcva);
        }
        if (!string.IsNullOrEmpty(uerInfo.uleftneva))
        {
            dic.Add("uleftneva", uerInfo.uleftneva);
        }
        if (!string.IsNullOrEmpty(uerInfo.urightneva))
        {
            dic.Add("urightneva", uerInfo.urightneva);
        }
        if (!string.IsNullOrEmpty(uerInfo.uaddress))
        {
            dic.Add("uaddress", uerInfo.uaddress);
        }
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        // The timer and the request go out only after every optional field has been added and
        // sorted. The signature therefore covers exactly the keys that are sent.
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            Debug.Log("上传用户信息  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());

            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
             
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    // Unlike the startup and login paths, an unreachable network here only shows a
                    // message and stays on the current page.
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(UpdateUserInfoMain(requsetType, uerInfo, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("上传用户信息失败");
                }
                yield break;
            }
            else
            {
                try
                {
                    Debug.Log(w.error);
                    Debug.Log(w.text);
                    uUpLoadUserInfoBack uLoadUserInfoBack = JsonConvert.DeserializeObject<uUpLoadUserInfoBack>(w.text);
                    if (action != null)
                    {
                        action(uLoadUserInfoBack);
                    }
                }
                catch (System.Exception)
                {
                    // A parse failure, or an exception thrown by action, shows a message asking
                    // the user to return to the main screen but does not switch scenes.
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("上传用户信息  " + url);
            WWW w = new WWW(url);

            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(UpdateUserInfoMain(requsetType, uerInfo, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("上传用户信息失败");
                }
                yield break;
            }
            else
            {
                try
                {
                    uUpLoadUserInfoBack uLoadUserInfoBack = JsonConvert.DeserializeObject<uUpLoadUserInfoBack>(w.text);
                    Debug.Log(w.error);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(uLoadUserInfoBack);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// 获取当前单眼任务信息
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator GetSingleTaskInfo(string requsetType, Action<SingleTaskInfoBack> action = null)
    {
        // Fetches the single-eye task through core.oneeyetask.byself.get with the standard
        // authenticated fields. Failures show messages and never call action, so a caller waiting
        // on the callback receives nothing.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.oneeyetask.byself.get");
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            Debug.Log("获取单眼任务信息  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());
            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetSingleTaskInfo(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取单眼任务训练信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    Debug.Log(w.error);
                    Debug.Log(w.text);
                    SingleTaskInfoBack singleTaskData = JsonConvert.DeserializeObject<SingleTaskInfoBack>(w.text);
                    if (action != null)
                    {
                        action(singleTaskData);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log("获取单眼任务信息" + ex.Message);
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取单眼任务信息  " + url);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetSingleTaskInfo(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取单眼任务训练信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    // The GET branch parses before it logs, so after a parse error the raw reply
                    // is not in the log.
                    SingleTaskInfoBack singleTaskData = JsonConvert.DeserializeObject<SingleTaskInfoBack>(w.text);
                    Debug.Log(w.error);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(singleTaskData);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// 获取游戏信息
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator GetGameInfo(string requsetType, Action<uvLoadGameDataInfoBack> action = null)
    {
        // Loads the current game data through core.uvgamedata.bycurrent.get. The flow matches
        // GetUserInfoMain, including the shared login timer and the null check on action.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.uvgamedata.bycurrent.get");
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            Debug.Log("获取用户信息  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());

            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetGameInfo(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取游戏信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    Debug.Log(w.text);
                    uvLoadGameDataInfoBack back = JsonConvert.DeserializeObject<uvLoadGameDataInfoBack>(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message);
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取用户信息  " + url);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetGameInfo(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取游戏信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    uvLoadGameDataInfoBack back = JsonConvert.DeserializeObject<uvLoadGameDataInfoBack>(w.text);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message);
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }
    /// <summary>
    /// 修改游戏信
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator UpGameInfo(string requsetType, Action<uvUpGameInfoBack, object> action = null, object obj = null, int getGlod = 0)
    {
        // Builds the outgoing game state from Global.PlayerInfo. Gold is local gold plus getGlod,
        // floored at zero: 120 + 30 is sent as "150", and 10 + (-25) as "0". upackage is the pet
        // count, and the weapon levels read item_lvl[0] to [2], so item_lvl needs at least three
        // entries.
        GameDataInfo msg = new GameDataInfo();
        msg.ugold = (Global.PlayerInfo.gold.Num + getGlod) > 0 ? (Global.PlayerInfo.gold.Num + getGlod).ToString() : "0";//更改金币
        msg.upackage = Global.PlayerInfo.pet.Count.ToString();
        msg.uarmslevel1 = Global.PlayerInfo.item_lvl[0].Num.ToString();
        msg.uarmslevel2 = Global.PlayerInfo.item_lvl[1].Num.ToString();
        msg.uarmslevel3 = Global.PlayerInfo.item_lvl[2].Num.ToString();
        // Pet fields are filled by property name: upethealth1 and upetlevel1 for the first pet,
        // and so on. If no property has that name, GetProperty returns null, SetValue throws, and
        // the catch logs the error and moves to the next pet.
        Type htype = typeof(GameDataInfo);
        for (int i = 0; i < Global.PlayerInfo.pet.Count; i++)
        {
            try
            {
                htype.GetProperty("upethealth" + (i + 1)).SetValue(msg, Global.PlayerInfo.pet[i].hp.ToString(), null);
                htype.GetProperty("upetlevel" + (i + 1)).SetValue(msg, Global.PlayerInfo.pet[i].lvl.ToString(), null);
            }
            catch (System.Exception ex)
            {
                Debug.Log(ex.Message);
            }
        }
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.uvgamedata.bycurrent.update");
        // Each field is sent only when non-empty. Only pet fields 1 to 7 are copied into the
        // request, so pets after the seventh are never sent.
        if (!string.IsNullOrEmpty(msg.ugold))
        {
            dic.Add("ugold", msg.ugold);
        }
        if (!string.IsNullOrEmpty(msg.upackage))
        {
            dic.Add("upackage", msg.upackage);
        }
        if (!string.IsNullOrEmpty(msg.uarmslevel1))
        {
            dic.Add("uarmslevel1", msg.uarmslevel1);
        }
        if (!string.IsNullOrEmpty(msg.uarmslevel2))
        {
            dic.Add("uarmslevel2", msg.uarmslevel2);
        }
        if (!string.IsNullOrEmpty(msg.uarmslevel3))
        {
            dic.Add("uarmslevel3", msg.uarmslevel3);
        }
        if (!string.IsNullOrEmpty(msg.upethealth1))
        {
            dic.Add("upethealth1", msg.upethealth1);
        }
        if (!string.IsNullOrEmpty(msg.upethealth2))
        {
            dic.Add("upethealth2", msg.upethealth2);
        }
        if (!string.IsNullOrEmpty(msg.upethealth3))
        {
            dic.Add("upethealth3", msg.upethealth3);
        }
        if (!string.IsNullOrEmpty(msg.upethealth4))
        {
            dic.Add("upethealth4", msg.upethealth4);
        }
        if (!string.IsNullOrEmpty(msg.upethealth5))
        {
            dic.Add("upethealth5", msg.upethealth5);
        }
        if (!string.IsNullOrEmpty(msg.upethealth6))
        {
            dic.Add("upethealth6", msg.upethealth6);
        }
        if (!string.IsNullOrEmpty(msg.upethealth7))
        {
            dic.Add("upethealth7", msg.upethealth7);
        }
        if (!string.IsNullOrEmpty(msg.upetlevel1))
        {
            dic.Add("upetlevel1", msg.upetlevel1);
        }
        if (!string.IsNullOrEmpty(msg.upetlevel2))
        {
            dic.Add("upetlevel2", msg.upetlevel2);
        }
        if (!string.IsNullOrEmpty(msg.upetlevel3))
        {
            dic.Add("upetlevel3", msg.upetlevel3);
        }
        if (!string.IsNullOrEmpty(msg.upetlevel4))
        {
            dic.Add("upetlevel4", msg.upetlevel4);
        }
        if (!string.IsNullOrEmpty(msg.upetlevel5))
        {
            dic.Add("upetlevel5", msg.upetlevel5);
        }
        if (!string.IsNullOrEmpty(msg.upetlevel6))
        {
            dic.Add("upetlevel6", msg.upetlevel6);
        }
        if (!string.IsNullOrEmpty(msg.upetlevel7))
        {
            dic.Add("upetlevel7", msg.upetlevel7);
        }
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            Debug.Log("上传游戏信息  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());

            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    // A retry keeps the same getGlod and obj but rebuilds msg from the player's
                    // state at that moment, so any gold change made in the meantime is included.
                    StartCoroutine(UpGameInfo(requsetType, action, obj, getGlod));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取游戏信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    Debug.Log(w.error);
                    Debug.Log(w.text);
                    uvUpGameInfoBack back = JsonConvert.DeserializeObject<uvUpGameInfoBack>(w.text);
                    // Local gold changes only after the server confirms, with code equal to
                    // rightCode and data true. getGlod is then added and UpAccountInfo is posted.
                    // obj is handed back to action unchanged, which lets callers tag each upload.
                    if (back.code.Equals(General.InstanceGeneralClasss.rightCode) && back.data)
                    {
                        Global.PlayerInfo.gold.Num += getGlod;
                        MsgManager.instance.PostMessage(MessageType.UpAccountInfo, null);
                    }
                    if (action != null)
                    {
                        action(back, obj);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log("上传游戏信息" + ex.Message);
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("上传游戏信息  " + url);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(UpGameInfo(requsetType, action, obj, getGlod));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取游戏信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    uvUpGameInfoBack back = JsonConvert.DeserializeObject<uvUpGameInfoBack>(w.text);
                    Debug.Log(w.text);
                    // The GET branch applies the same confirmation rule before adding getGlod to
                    // local gold.
                    if (back.code.Equals(General.InstanceGeneralClasss.rightCode) && back.data)
                    {
                        Global.PlayerInfo.gold.Num += getGlod;
                        MsgManager.instance.PostMessage(MessageType.UpAccountInfo, null);
                    }
                    if (action != null)
                    {
                        action(back, obj);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// 请求开始公告
    /// </summary>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator RequestStartNotice(string requsetType, Action<string> action = null)
    {
        // Fetches the start notice with type "005". The callback receives only the reply's data
        // string. An unreachable network or a parse error shows a message without leaving the
        // scene.
        umNotice uumNotice = new umNotice();
        umVersionBack backData = null;
        uumNotice.ucode = "005";

        Dictionary<string, string> paramsTemp = new Dictionary<string, string>();
        paramsTemp.Add("type", uumNotice.ucode);
        paramsTemp.Add("method", "core.versionnumber.get");
        paramsTemp.Add("uappcode", "YOUR_UAPPCODE");
        Dictionary<string, string> dicAsc = paramsTemp.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnGetVision"))
        {
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
        }
        Invoke("ShowNetworkTimeoutOnGetVision", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            Debug.Log("请求开始公告  " + General.InstanceGeneralClasss.severURL);
            string url = General.InstanceGeneralClasss.severURL;
            WWW w = new WWW(url, form);
            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
                Debug.Log("错误 " + w.error);
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                    // Each error branch here ends the coroutine itself. The last yield break
                    // covers only the generic failure.
                    yield break;
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(RequestStartNotice(requsetType, action));
                    yield break;
                }
                else
                {
                    backData = new umVersionBack();
                    backData.code = "1";
                    backData.message = "请求失败";
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        // On a generic failure, action receives data from a new umVersionBack,
                        // whatever value that type starts with.
                        action(backData.data);
                    }
                }
                yield break;
            }
            else
            {
                try
                {
                    backData = JsonConvert.DeserializeObject<umVersionBack>(w.text);
                    Debug.Log(w.error);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(backData.data);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("请求开始公告  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(url);

            yield return w;


            Debug.Log(url);
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                    yield break;
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(RequestStartNotice(requsetType, action));
                    yield break;
                }
                else
                {
                    backData = new umVersionBack();
                    backData.code = "1";
                    if (action != null)
                    {
                        action(backData.data);
                    }
                }
                yield break;
            }
            else
            {
                try
                {
                    backData = JsonConvert.DeserializeObject<umVersionBack>(w.text);
                    Debug.Log(w.error);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(backData.data);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// 获取苹果手机的数据
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator GetIphoneDistance(string requsetType, string modelNumber, Action<GetIphponeNUMInfoBack> action)
    {
        // Looks up a value for modelNumber through core.iphonedistance.bymodelnumber.get. Like the
        // version check it is unauthenticated and uses the GetVision timer. action is called
        // without a null check, so it must not be null.
        GetIphponeNUMInfoBack backData = null;
        Dictionary<string, string> paramsTemp = new Dictionary<string, string>();
        paramsTemp.Add("method", "core.iphonedistance.bymodelnumber.get");
        paramsTemp.Add("modelNumber", modelNumber);
        paramsTemp.Add("uappcode", "YOUR_UAPPCODE");
        // The keys sort to method, modelNumber, uappcode, because "me" comes before "mo" and both
        // come before "u".
        Dictionary<string, string> dicAsc = paramsTemp.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnGetVision"))
        {
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
        }
        Invoke("ShowNetworkTimeoutOnGetVision", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            string url = General.InstanceGeneralClasss.severURL;
            Debug.Log("获取公告  " + url);
            WWW w = new WWW(url, form);
            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                    yield break;
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetIphoneDistance(requsetType, modelNumber, action));
                    yield break;
                }
                else
                {
                    backData = new GetIphponeNUMInfoBack();
                    backData.code = "1";
                    backData.message = "请求失败";
                    Debug.Log(w.text);
                    action(backData);
                }
                yield break;
            }
            else
            {
                try
                {
                    backData = JsonConvert.DeserializeObject<GetIphponeNUMInfoBack>(w.text);
                    Debug.Log(w.text);
                    action(backData);
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取苹果信息  " + url);
            WWW w = new WWW(url);
            yield return w;
            Debug.Log(url);
            CancelInvoke("ShowNetworkTimeoutOnGetVision");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                    yield break;
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetIphoneDistance(requsetType, modelNumber, action));
                    yield break;
                }
                else
                {
                    backData = new GetIphponeNUMInfoBack();
                    backData.code = "1";
                    action(backData);
                }
                yield break;
            }
            else
            {
                try
                {
                    backData = JsonConvert.DeserializeObject<GetIphponeNUMInfoBack>(w.text);
                    Debug.Log(w.text);
                    action(backData);
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }
    /// <summary>
    /// 获取单眼视功能信息
    /// </summary>
    /// <param name="requsetType"></param>
    /// <param name="action"></param>
    /// <returns></returns>
    public IEnumerator GetLatelyScoreValue(string requsetType, Action<GetLatelyScoreResultBack> action = null)
    {
        // Requests recent training results for the fixed type list "1,2,4,5,6", which is sent and
        // signed as one comma-separated value.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.uvusertrainresult.bytypesandself.get");
        dic.Add("types", "1,2,4,5,6");
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            Debug.Log("获取用户信息  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());

            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetLatelyScoreValue(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取单眼视功能指标失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    Debug.Log(w.text);
                    GetLatelyScoreResultBack back = JsonConvert.DeserializeObject<GetLatelyScoreResultBack>(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message);
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取用户信息  " + url);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetLatelyScoreValue(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取单眼视功能指标失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    GetLatelyScoreResultBack back = JsonConvert.DeserializeObject<GetLatelyScoreResultBack>(w.text);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message);
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }



    /// <summary>
    /// Passes ReturnStartPage as the message callback, so this error leads back to StartPageScene.
    /// The startup and login requests use it, while the later requests show their own messages
    /// instead.
    /// </summary>
    void TipNetStateError()
    {
        Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试", 0, true, ReturnStartPage);
    }

    /// <summary>
    /// Shared by the startup and login requests when a reply cannot be parsed or their callback
    /// throws. It passes ReturnStartPage as the callback.
    /// </summary>
    void TipAnalyzeError()
    {
        Global.GlobalSC.ShowMessage("解析数据错误！", 0, true, ReturnStartPage);
    }
    /// <summary>
    /// 单眼训练时获取最新训练信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetNewTaskInfo(string requsetType, Action<GetNewTaskInfoBack> action = null)
    {
        // Fetches the latest task info through core.newtaskinfo.byself.get. Neither branch logs
        // the URL, and successful replies are logged through General.CustomDebug.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.newtaskinfo.byself.get");
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());
            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetNewTaskInfo(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取单眼视功能指标失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    // w.error is null at this point, so this line logs the label without an error
                    // text.
                    General.CustomDebug("www.error = " + w.error);
                    General.CustomDebug("获取最新训练信息++++++++++++++" + w.text);
                    GetNewTaskInfoBack back = JsonConvert.DeserializeObject<GetNewTaskInfoBack>(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析最新训练信息数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetNewTaskInfo(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取单眼视功能指标失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    GetNewTaskInfoBack back = JsonConvert.DeserializeObject<GetNewTaskInfoBack>(w.text);
                    General.CustomDebug(w.error);
                    General.CustomDebug(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析最新训练信息数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }
    /// <summary>
    /// 获取用户购买信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetUserPurchaseInfo(string requsetType, string version, Action<PurchaseInfoBack> action = null)
    {
        // Queries the account balance (core.account.balance) for the given version string, which
        // is signed with the authenticated fields. The keys sort to auth_sign, method, timestamp,
        // uappcode, uucode, version.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("version", version);
        dic.Add("method", "core.account.balance");
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);

        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());
            yield return w;
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetUserPurchaseInfo(requsetType, version, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("解析用户购买疗程数据错误失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    // Parses before logging, so a parse error leaves no log of the raw reply.
                    PurchaseInfoBack back = JsonConvert.DeserializeObject<PurchaseInfoBack>(w.text);
                    General.CustomDebug("用户的购买疗程：" + w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析用户购买疗程数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetUserPurchaseInfo(requsetType, version, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取单眼视功能指标失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    PurchaseInfoBack back = JsonConvert.DeserializeObject<PurchaseInfoBack>(w.text);
                    General.CustomDebug(w.error);
                    General.CustomDebug(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析用户购买疗程数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }


    public IEnumerator GetUserTraninInfo(string requsetType, Action<HistoryRecordInfoBack> action = null)
    {
        // Lists today's training records through core.taskinfo.byself.today.list. It uses the same
        // authenticated flow, and failures only show messages without calling action.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("auth_sign", General.InstanceGeneralClasss.AccreditData.auth_sign);
        dic.Add("uappcode", General.InstanceGeneralClasss.AccreditData.uappcode);
        dic.Add("uucode", General.InstanceGeneralClasss.AccreditData.uucode);
        dic.Add("timestamp", General.InstanceGeneralClasss.AccreditData.timestamp.ToString());
        dic.Add("method", "core.taskinfo.byself.today.list");
        //排序
        Dictionary<string, string> dicAsc = dic.OrderBy(p => p.Key).ToDictionary(p => p.Key, p => p.Value);
        string app_sign = SignParams(dicAsc, requsetType);
        if (IsInvoking("ShowNetworkTimeoutOnLogin"))
        {
            CancelInvoke("ShowNetworkTimeoutOnLogin");
        }
        Invoke("ShowNetworkTimeoutOnLogin", General.InstanceGeneralClasss.NetworkTimeoutTime);
        if (requsetType.Equals("POST"))
        {
            WWWForm form = new WWWForm();
            form = AddToForm(dicAsc, app_sign);
            Debug.Log("获取用户训练信息  " + General.InstanceGeneralClasss.severURL);
            WWW w = new WWW(General.InstanceGeneralClasss.severURL, form.data, GetHeadDictionary());

            yield return w;
            // The timer is cancelled as soon as the reply arrives, before its error is checked, so
            // a failed reply never also shows the timeout message.
            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetUserTraninInfo(requsetType, action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取训练信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    Debug.Log(w.text);
                    HistoryRecordInfoBack back = JsonConvert.DeserializeObject<HistoryRecordInfoBack>(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
        else if (requsetType.Equals("GET"))
        {
            string url = ReadXmlNode.GetParameters(General.InstanceGeneralClasss.severURL, AddToParams(dicAsc, app_sign));
            Debug.Log("获取用户训练信息  " + url);
            WWW w = new WWW(url);
            yield return w;

            CancelInvoke("ShowNetworkTimeoutOnLogin");
            if (w.error != null)
            {
                Debug.Log("错误" + w.error);
                //网络不通时
                if (w.error.Contains("Network unreachable"))
                {
                    Global.GlobalSC.ShowMessage("您目前网络不可用，请检查网络并重试");
                }
                else if (w.error.Contains("Timed out"))
                {
                    StartCoroutine(GetUserTraninInfo(requsetType,action));
                }
                else
                {
                    Global.GlobalSC.ShowMessage("获取训练信息失败，请重试");
                }
                yield break;
            }
            else
            {
                try
                {
                    HistoryRecordInfoBack back = JsonConvert.DeserializeObject<HistoryRecordInfoBack>(w.text);
                    Debug.Log(w.text);
                    if (action != null)
                    {
                        action(back);
                    }
                }
                catch (System.Exception)
                {
                    Global.GlobalSC.ShowMessage("解析数据错误！请返回主界面重试");
                    yield break;
                }
            }
        }
    }
    IEnumerator TestDelay0()
    {
        System.DateTime dataTimeTemp0 = System.DateTime.Now;
        yield return new WaitForSeconds(10f);
        System.DateTime dataTimeTemp1 = System.DateTime.Now;
        Debug.Log("第一次等待++++++++++++++++++++++++++++++++++++++" + (dataTimeTemp1 - dataTimeTemp0).Ticks);
    }
    IEnumerator TestDelay1()
    {
        yield return 10;
        Debug.Log("第一次等待");
        yield return 0;
    }
}
