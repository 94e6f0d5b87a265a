using System;
using System.Net.Http;
using Xamarin.Forms;

namespace houseagent
{
    public class App : Application
    {
        // Base of the login service; HOUSEAGENT_APIURL points it elsewhere, such as a stand-in on this machine.
        public static string apiurl = Environment.GetEnvironmentVariable("HOUSEAGENT_APIURL") ?? "https://hq.portal.example/api/";
        public static HttpClient client;
        public static string brand = "FCM";//推播廠牌
        public static string logo_url = "";
        public static int identity = 0;
        public static string key;
        public static string userNo;
        public static MainNavPage _MainNavPage;

        public App()
        {
            MainPage = new NavigationPage(new AdminLogin(0));
        }
    }
}
