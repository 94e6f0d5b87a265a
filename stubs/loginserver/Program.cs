// Stand-in for the login service that App.apiurl names, which can't be had here. It listens on this machine:
// dotnet run --project stubs/loginserver -- PREFIX ACCOUNT:USERNAME:PASSWORD:USERNO ...
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

var listener = new HttpListener();
listener.Prefixes.Add(args[0]);
listener.Start();
var accounts = args.Skip(1).Select(account => account.Split(':')).ToList();
while (true)
{
    var context = listener.GetContext();
    var json = new StreamReader(context.Request.InputStream).ReadToEnd();
    Console.WriteLine(context.Request.Url.AbsolutePath + " " + json);
    if (context.Request.Url.AbsolutePath != new Uri(args[0]).AbsolutePath + "login")
    {
        context.Response.StatusCode = 404;
        context.Response.Close();
        continue;
    }
    var login = JObject.Parse(json);
    var found = accounts.FirstOrDefault(a => a[0] == (string)login["account"] && a[1] == (string)login["username"] && a[2] == (string)login["password"]);
    var result = found == null
        ? new JObject { ["status"] = "fail", ["msg"] = "帳號或密碼錯誤" }
        : new JObject { ["status"] = "ok", ["checkCode"] = Guid.NewGuid().ToString("N"), ["userNo"] = found[3] };
    context.Response.Close(Encoding.UTF8.GetBytes(new JObject { ["loginResult"] = result }.ToString(Formatting.None)), false);
}
