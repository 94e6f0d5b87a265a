using Xamarin.Forms;

namespace houseagent
{
    /// <summary>
    /// The page after login: the user's page in a WebView
    /// </summary>
    public class MainNavPage : ContentPage
    {
        private WebView webView = new WebView();

        public MainNavPage()
        {
            Content = webView;
        }

        public void loadURL()
        {
            webView.Source = App.apiurl + "main?userNo=" + App.userNo + "&checkCode=" + App.key;
        }
    }
}
