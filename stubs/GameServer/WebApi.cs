// Stand-in for the game's HTTP server: the API endpoint WebServers calls (the method field picks
// the call), the AssetInfo.xml and asset bundles LoadAssets fetches, and the TTS audio
// PlayStoryVoice fetches. Every reply is computed from the request and Program.State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    static class WebApi
    {
        // "2000" is OK and "5035" a good login (what the client checks); any other code is an error
        // whose message the client shows.
        const string Ok = "2000", LoginOk = "5035", LoginFailed = "5036", NoAuth = "4001", NotFound = "4004";

        /// <summary>auth_code issued at login -> the account it stands for.</summary>
        static readonly Dictionary<string, JObject> Logins = new Dictionary<string, JObject>();

        // The fields WebServers.UpdateUserInfoMain and UpGameInfo send.
        static readonly string[] UserFields = { "urname", "ulname", "uage", "usex", "uphone", "uemail",
            "uamblyopiatype", "uleftcva", "urightcva", "uleftneva", "urightneva", "uaddress" };
        static readonly string[] GameFields = new[] { "ugold", "upackage", "uarmslevel1", "uarmslevel2", "uarmslevel3" }
            .Concat(Enumerable.Range(1, 7).SelectMany(i => new[] { "upethealth" + i, "upetlevel" + i })).ToArray();

        public static void Run(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        static void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath, note = string.Empty, type = "application/json; charset=utf-8";
            byte[] body = null;
            try
            {
                Dictionary<string, string> p = Params(request);
                if (path == "/api")
                {
                    JObject reply;
                    lock (Program.Gate)
                        reply = Call(p, request.Headers["auth_code"]);
                    note = Get(p, "method") + " -> " + reply["code"];
                    body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                }
                else if (path == "/AssetInfo.xml")
                {
                    body = AssetInfo(request.Url.GetLeftPart(UriPartial.Authority) + "/bundles/");
                    type = "text/xml; charset=utf-8";
                }
                else if (path.StartsWith("/bundles/") && path.EndsWith(".unity3d"))
                {
                    JToken assets;
                    lock (Program.Gate)
                        assets = Program.State["bundles"][path.Substring(9, path.Length - 9 - 8)];
                    // The .unity3d served here is the bundle's image names as UTF-8 text, one per
                    // line, not a Unity asset bundle archive, which is a binary format.
                    if (assets != null)
                        body = Encoding.UTF8.GetBytes(string.Join("\n", assets.Values<string>()) + "\n");
                    type = "application/octet-stream";
                }
                else if ((path == "/tts" || path == "/text2audio") && Get(p, "text") != string.Empty)
                {
                    // Unlike a text-to-speech reply, this audio carries no speech; only its length
                    // follows the text.
                    body = SilentWav(Get(p, "text").Length);
                    type = "audio/wav";
                }
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                {
                    context.Response.ContentType = type;
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                note = ex.Message;
            }
            Console.WriteLine("HTTP {0} {1} {2} {3}", request.HttpMethod, path, context.Response.StatusCode, note);
            context.Response.Close();
        }

        /// <summary>The query string and the url-encoded form body, as one set of fields.</summary>
        static Dictionary<string, string> Params(HttpListenerRequest request)
        {
            string raw = request.RawUrl, query = raw.Contains("?") ? raw.Substring(raw.IndexOf('?') + 1) : string.Empty;
            if (request.HasEntityBody)
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    query += "&" + reader.ReadToEnd();
            var p = new Dictionary<string, string>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                p[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : string.Empty;
            }
            return p;
        }

        static string Decode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }

        static string Get(Dictionary<string, string> p, string key)
        {
            string value;
            return p.TryGetValue(key, out value) ? value : string.Empty;
        }

        static JObject Reply(string code, JToken data, string message)
        {
            return new JObject { ["code"] = code, ["message"] = message, ["data"] = data };
        }

        static JObject Call(Dictionary<string, string> p, string authCode)
        {
            JObject state = Program.State, account;
            string method = Get(p, "method");
            switch (method)
            {
                case "core.versionnumber.get":
                    // type 01 asks for the version; the others (Help tabs 0-4, start notice 005) a notice.
                    int type;
                    JToken text = Get(p, "type") == "01" ? state["version"]
                        : int.TryParse(Get(p, "type"), out type) ? state["notices"][type.ToString()] : null;
                    return text == null ? Reply(NotFound, null, "没有此公告") : Reply(Ok, text, "成功");
                case "core.signw.bypwd.get":
                    return Login(p);
                case "core.iphonedistance.bymodelnumber.get":
                    JToken phone = state["iphones"].FirstOrDefault(x => (string)x["uModelNumber"] == Get(p, "modelNumber"));
                    return phone == null ? Reply(NotFound, null, "没有此型号") : Reply(Ok, phone, "成功");
            }
            // Every other call carries the auth_code that login issued, in the header auth_code.
            // A refused update's data says it was not made, as an update's reply does.
            if (authCode == null || !Logins.TryGetValue(authCode, out account))
                return Reply(NoAuth, method.EndsWith(".update") ? (JToken)false : null, "登录已失效，请重新登录");
            switch (method)
            {
                case "core.oneeyetask.byself.get":
                    return Reply(Ok, account["singletask"], "成功");
                case "core.account.balance":
                    return Reply(Ok, account["purchase"], "成功");
                case "core.umwuser.bycurrent.get":
                    return Reply(Ok, account["user"], "成功");
                case "core.umwuser.bycurrent.update":
                    return Update((JObject)account["user"], p, UserFields);
                case "core.uvgamedata.bycurrent.get":
                    return Reply(Ok, account["game"], "成功");
                case "core.uvgamedata.bycurrent.update":
                    return Update((JObject)account["game"], p, GameFields);
                case "core.newtaskinfo.byself.get":
                    return Reply(Ok, account["newtask"], "成功");
                case "core.taskinfo.byself.today.list":
                    // The trainings the socket game server recorded today.
                    string today = DateTime.Now.ToString("yyyy-MM-dd");
                    var list = new JArray(account["today"].Where(r => ((string)r["ucreate"]).StartsWith(today)));
                    return Reply(Ok, new JObject { ["dataList"] = list, ["total"] = list.Count }, "成功");
                case "core.uvusertrainresult.bytypesandself.get":
                    string[] types = Get(p, "types").Split(',');
                    return Reply(Ok, new JArray(account["scores"].Where(s => types.Contains((string)s["uType"]))), "成功");
            }
            return Reply(NotFound, null, "没有此方法：" + method);
        }

        static JObject Login(Dictionary<string, string> p)
        {
            JObject account = Program.Account(Get(p, "uaccount"));
            if (account == null || (string)account["upassword"] != Get(p, "upassword"))
                return Reply(LoginFailed, null, "账号或密码错误");
            string code = Guid.NewGuid().ToString("N");
            long timestamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
            Logins[code] = account;
            string sign;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(code)))
                sign = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(account["uucode"] + "@" + timestamp)));
            return Reply(LoginOk, new JObject { ["uucode"] = account["uucode"], ["uappcode"] = Get(p, "uappcode"),
                ["auth_code"] = code, ["timestamp"] = timestamp, ["auth_sign"] = sign }, "登录成功");
        }

        static JObject Update(JObject target, Dictionary<string, string> p, string[] fields)
        {
            foreach (string field in fields.Where(p.ContainsKey))
                target[field] = p[field];
            return Reply(Ok, true, "修改成功");
        }

        /// <summary>The list LoadAssets.ParseXML reads: one entry per bundle, under PC_list.</summary>
        static byte[] AssetInfo(string url)
        {
            var xml = new StringBuilder("<list><PC_list>");
            lock (Program.Gate)
                foreach (JProperty bundle in ((JObject)Program.State["bundles"]).Properties())
                    xml.AppendFormat("<item fileName=\"{0}.unity3d\" assetName=\"{0}\" url=\"{1}\" crc=\"0\" version=\"1\" type=\"image\" />",
                        bundle.Name, url);
            return Encoding.UTF8.GetBytes(xml.Append("</PC_list></list>").ToString());
        }

        /// <summary>A silent 16 kHz mono 16-bit WAV, a tenth of a second a character, at most 3 s.</summary>
        static byte[] SilentWav(int characters)
        {
            int bytes = 2 * 1600 * Math.Min(characters, 30);
            var stream = new MemoryStream();
            using (var w = new BinaryWriter(stream))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + bytes); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(16000); w.Write(32000); w.Write((short)2); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(bytes); w.Write(new byte[bytes]);
            }
            return stream.ToArray();
        }
    }
}
