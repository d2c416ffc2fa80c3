// Stand-in for the real-name verification service at FcmProxy.Realname: checks the auth MD5 and tells adults from minors by the birth date in the ID.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("REALNAME_PORT") ?? "5080");
new realname.RealNameService().Start(port);
Console.WriteLine("realname service on http://127.0.0.1:" + port + "/");
Thread.Sleep(Timeout.Infinite);

namespace realname
{
    public class RealNameService
    {
        public const string Salt = "AUTH_SALT_PLACEHOLDER";
        HttpListener listener;

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Loop);
        }

        public void Stop() => listener.Close();

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var form = HttpUtility.ParseQueryString("");
                if (ctx.Request.ContentType?.StartsWith("multipart/") == true)
                    foreach (Match m in Regex.Matches(body, "name=\"([^\"]+)\"[^\\r]*\\r\\n(?:[^\\r\\n]+\\r\\n)*\\r\\n(.*?)\\r\\n--", RegexOptions.Singleline)) form[m.Groups[1].Value] = m.Groups[2].Value;
                else form = HttpUtility.ParseQueryString(body);
                Console.WriteLine("realname " + form["uid"] + " " + form["realname"] + " " + form["idcard"]);
                var (code, msg, adult) = Check(form["idcard"] ?? "", form["auth"]);
                byte[] bytes = Encoding.UTF8.GetBytes("{\"code\":" + code + ",\"data\":{\"msg\":\"" + msg + "\",\"adult\":" + adult + "}}");
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(bytes);
                ctx.Response.Close();
            }
        }

        public static (int code, string msg, int adult) Check(string id, string auth)
        {
            if (auth != Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(id + Salt)))) return (401, "认证失败", 0);
            string d = id.Length == 18 ? id.Substring(6, 8) : id.Length == 15 ? "19" + id.Substring(6, 6) : "";
            var today = DateTime.Today;
            if (!DateTime.TryParseExact(d, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var birth) || birth > today)
                return (400, "身份证号码无效", 0);
            int age = today.Year - birth.Year - (today.Month * 100 + today.Day < birth.Month * 100 + birth.Day ? 1 : 0);
            return (200, "认证成功", age >= 18 ? 0 : 1);
        }
    }
}
