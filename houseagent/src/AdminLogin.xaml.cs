/*
 * Admin sign-in page that restores the saved account, user name and password, posts them with a
 * device identifier and platform code to the login endpoint, and on success hands control to the
 * main navigation page. The constructor fills the fields from Preferences and SecureStorage.
 * Submitting serialises the fields into JSON and starts the request without awaiting it. The
 * entered values are then written back to storage straight away, so they are kept whether or not
 * the login later succeeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using houseagent.Resources;
using Plugin.DeviceInfo;

namespace houseagent
{
    [DesignTimeVisible(true)]
    public partial class AdminLogin : ContentPage
    {
        private string account = "";               
        private string username = "";              
        private string password = "";          
        private int logintype = 0;
        private string deviceType = "";            
        private string deviceID = "";               

        /// <summary>
        /// Admin Login
        /// </summary>
        public AdminLogin(int _logintype)
        {
            InitializeComponent();

            logintype = _logintype;

            account = Preferences.Get("id", "");
            username = Preferences.Get("user", "");
            deviceType = "";                        
            deviceID = Preferences.Get("deviceID", "");


            entry_id.Text = account;
            entry_user.Text = username;
            // Runs asynchronously without being awaited, so the password may appear after the
            // constructor has returned.
            loadPassword();

            if (deviceID.Equals("")) { deviceID = CrossDeviceInfo.Current.Id; }

            // Platforms other than Android and iOS leave deviceType as an empty string in the
            // request.
            switch (Device.RuntimePlatform)
            {
                case "Android":
                    deviceType = "G";
                    break;
                case "iOS":
                    deviceType = "A";
                    break;
            }

            App.identity = 0;

            // The page's default logo is kept unless the app has a non-empty logo URL.
            if (App.logo_url != "")
            {               
                logo_url.Source = App.logo_url;
            }
        }

        #region Login
        private void btn_submit_Clicked(object sender, EventArgs e)
        {
            loginProcess();
        }

        private void loginProcess()
        {
            Dictionary<string, string> jsonDictionary = new Dictionary<string, string>() {
                {"account", entry_id.Text},
                {"username", entry_user.Text},
                {"password", entry_pass.Text},
                {"deviceType", deviceType},
                {"deviceID", deviceID},
                {"brand",App.brand }//推播廠牌
            };
            // Call serializer  
            string json = JsonConvert.SerializeObject(jsonDictionary);
            // Not awaited: the Preferences writes below run before the server has answered.
            api_LoginAsync(json);           
            Preferences.Set("id", entry_id.Text);
            Preferences.Set("user", entry_user.Text);
            savePassword(entry_pass.Text);
            Preferences.Set("deviceType", deviceType);
            Preferences.Set("deviceID", deviceID);
        }

        private async void loadPassword()
        {
            string stored = null;
            // Any SecureStorage failure is swallowed and treated like a missing value, which falls
            // back to the plain Preferences copy.
            try { stored = await SecureStorage.GetAsync("pass"); } catch (Exception) { }
            if (stored == null)
            {
                stored = Preferences.Get("pass", "");
                if (stored != "")
                {
                    try
                    {
                        await SecureStorage.SetAsync("pass", stored);
                        // The Preferences copy is removed only after SecureStorage accepts the
                        // value, so a failed migration keeps the old copy for the next attempt.
                        Preferences.Remove("pass");
                    }
                    catch (Exception) { }
                }
            }
            password = stored;
            // The user may already have typed a password while the await was pending, and that
            // input is not overwritten.
            if (string.IsNullOrEmpty(entry_pass.Text)) { entry_pass.Text = password; }
        }

        private async void savePassword(string value)
        {
            try
            {
                // A null entry is stored as "", so the next load finds an empty string rather than
                // falling back to Preferences.
                await SecureStorage.SetAsync("pass", value ?? "");
                Preferences.Remove("pass");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 登入
        /// </summary>
        /// <param name="json"></param>
        private async void api_LoginAsync(string json)
        {
            try
            {
                // Created on first use and shared through App.client for later requests.
                if (App.client == null) { App.client = new HttpClient(); }

                var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                HttpResponseMessage response = await App.client.PostAsync(App.apiurl + "login", content);

                if (response.IsSuccessStatusCode)
                {

                    var responseResult = await response.Content.ReadAsStringAsync();
                    responseResult = responseResult.Trim();
                    // Only a body that looks like a JSON object is parsed; any other successful
                    // response is ignored with no message.
                    if (responseResult.StartsWith("{") && responseResult.EndsWith("}"))
                    {
                        JObject jsonObject = JObject.Parse(responseResult);
                        if (jsonObject.ContainsKey("loginResult"))
                        {
                            JObject ret = jsonObject["loginResult"] as JObject;

                            if (ret.ContainsKey("status") && ret["status"].ToString().Equals("ok"))
                            {
                                // If checkCode or userNo is missing, ToString on null throws, and
                                // the catch below shows that exception's message.
                                App.key = ret["checkCode"].ToString();
                                App.userNo = ret["userNo"].ToString();
                                App._MainNavPage = new MainNavPage();
                                // Replacing MainPage removes the login page from navigation, so
                                // Back cannot return to it.
                                Application.Current.MainPage = new NavigationPage(App._MainNavPage);
                                App._MainNavPage.loadURL();

                            }
                            else if (ret.ContainsKey("status") && ret["status"].ToString().Equals("fail"))
                            {
                                await DisplayAlert("錯誤", ret["msg"].ToString(), "確定");
                            }
                        }
                    }

                }
                else
                {
                    await DisplayAlert("錯誤", "回應:" + response.StatusCode, "OK");
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("錯誤", ex.Message, "OK");
            }
        }
        #endregion

        private void forget_Tapped(object sender, EventArgs e)
        {
            Navigation.PushAsync(new NotificationPage("https://es.portal.example/forget.aspx"));
        }
    }
}
