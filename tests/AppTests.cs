/*
 * Runs the whole app from end to end. Each test first clears the stored values. It then points
 * App.client at this handler, so every HTTP call lands in SendAsync, which records the request and
 * its body and answers with the preset status and reply. Finally it feeds typed commands through
 * the console to the launcher and checks the text screen, the page left on top and the saved
 * values.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace houseagent.Tests
{
    // The app started by the phone's launcher, typed on; this handler plays the login service.
    public class AppTests : HttpMessageHandler
    {
        HttpStatusCode status = HttpStatusCode.OK;
        string reply = "";
        HttpRequestMessage request;
        string json;
        StringWriter screen = new StringWriter();

        /// <summary>
        /// xUnit builds a new instance for each test, so the storage folder is wiped before every
        /// test and no saved value carries over from an earlier one.
        /// </summary>
        public AppTests()
        {
            var storage = Path.Combine(AppContext.BaseDirectory, "storage");
            if (Directory.Exists(storage)) Directory.Delete(storage, true);
        }

        /// <summary>
        /// Keeps the last request and its body for the asserts, then replies with whatever status
        /// and reply the test has set.
        /// </summary>
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            this.request = request;
            json = await request.Content.ReadAsStringAsync();
            return new HttpResponseMessage(status) { Content = new StringContent(reply) };
        }

        Page Run(string lines)
        {
            // Has to be set before Launcher.Main, because Main keeps reading input until the given
            // lines run out and sends the login while it does.
            App.client = new HttpClient(this);
            Console.SetIn(new StringReader(lines));
            Console.SetOut(screen);
            Launcher.Main();
            // Main has returned by now, so this is the page left on top after every command has
            // been handled.
            return ((NavigationPage)Application.Current.MainPage).CurrentPage;
        }

        [Fact]
        public async Task StartShowsLoginPageWithSavedValues()
        {
            Preferences.Set("id", "ACME");
            Preferences.Set("user", "alice");
            Preferences.Set("pass", "secret");

            Assert.IsType<AdminLogin>(Run(""));
            // Six stars stand for the six letters of the saved password "secret".
            Assert.Contains("File: bg.png\n2. image Uri: https://hq.portal.example/images/app_png/2.png\n3. entry 公司代號: ACME\n4. entry 帳號: alice\n5. entry 密碼: ******\n6. button 登入\n7. label 忘記密碼", screen.ToString());
            Assert.Equal("secret", await SecureStorage.GetAsync("pass"));
            // Startup moves the saved password out of Preferences into SecureStorage, leaving
            // Preferences without it.
            Assert.Null(Preferences.Get("pass", null));
        }

        [Fact]
        public void LoginOkOpensUserPageAndSaves()
        {
            reply = "{'loginResult':{'status':'ok','checkCode':'K9','userNo':'1001'}}";
            Run("3 ACME\n4 alice\n5 secret\n6\n");
            // The login reply is handled asynchronously, so this waits up to 5000 ms for the user
            // page's WebView to get a source.
            Assert.True(SpinWait.SpinUntil(() => App._MainNavPage?.Content is WebView web && web.Source != null, 5000));

            Assert.Equal(HttpMethod.Post + " " + App.apiurl + "login", request.Method + " " + request.RequestUri);
            // Swapping double quotes for single keeps the expected JSON readable; the device ID is
            // the machine name that the DeviceInfo stub gives.
            Assert.Equal("{'account':'ACME','username':'alice','password':'secret','deviceType':'G','deviceID':'" + Environment.MachineName + "','brand':'FCM'}", json.Replace('"', '\''));
            Assert.Same(App._MainNavPage, ((NavigationPage)Application.Current.MainPage).RootPage);
            Assert.Equal(App.apiurl + "main?userNo=1001&checkCode=K9", ((UrlWebViewSource)((WebView)App._MainNavPage.Content).Source).Url);
            Assert.Equal("ACME alice G " + Environment.MachineName, string.Join(" ", Preferences.Get("id", ""), Preferences.Get("user", ""), Preferences.Get("deviceType", ""), Preferences.Get("deviceID", "")));
        }

        [Theory]
        [InlineData(HttpStatusCode.OK, "{'loginResult':{'status':'fail','msg':'帳號或密碼錯誤'}}", "alert: 錯誤 | 帳號或密碼錯誤 | 確定")]
        [InlineData(HttpStatusCode.NotFound, "", "alert: 錯誤 | 回應:NotFound | OK")]
        [InlineData(HttpStatusCode.OK, "{bad}", "alert: 錯誤 | Invalid")]
        public async Task LoginFailureShowsAlert(HttpStatusCode status, string reply, string alert)
        {
            // A saved device ID is sent in place of the machine name.
            Preferences.Set("deviceID", "saved-device");
            (this.status, this.reply) = (status, reply);

            Assert.IsType<AdminLogin>(Run("3 ACME\n4 alice\n5 wrong\n6\n"));
            Assert.True(SpinWait.SpinUntil(() => screen.ToString().Contains(alert), 5000), screen.ToString());
            Assert.Equal("saved-device", (string)JObject.Parse(json)["deviceID"]);
            Assert.Equal("wrong", await SecureStorage.GetAsync("pass"));
        }

        [Fact]
        public void ForgetOpensPageAndBackReturns()
        {
            // Command 7 taps the seventh listed view, the 忘記密碼 label, which opens
            // NotificationPage; "back" then pops it, leaving AdminLogin on top.
            Assert.IsType<AdminLogin>(Run("7\nback\n"));
            Assert.Contains("== NotificationPage\n1. webview https://es.portal.example/forget.aspx", screen.ToString());
        }
    }
}
