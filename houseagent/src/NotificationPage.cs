using Xamarin.Forms;

namespace houseagent
{
    /// <summary>
    /// A WebView showing url
    /// </summary>
    public class NotificationPage : ContentPage
    {
        public NotificationPage(string url)
        {
            Content = new WebView { Source = url };
        }
    }
}
