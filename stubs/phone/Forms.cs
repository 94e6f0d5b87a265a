// Stand-in for Xamarin.Forms' Android platform: Forms.Init gives Forms this machine's services;
// LoadApplication is the screen, as text lines (see the README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle)
        {
            var services = new PlatformServices();
            Device.PlatformServices = services;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(services);
            var assembly = activity.GetType().Assembly;
            var designer = assembly.GetCustomAttribute<global::Android.Runtime.ResourceDesignerAttribute>();
            RuntimeHelpers.RunClassConstructor(assembly.GetType(designer.FullName).TypeHandle);
        }
    }

    class PlatformServices : IPlatformServices, IIsolatedStorageFile, ISystemResourcesProvider
    {
        public string RuntimePlatform => Device.Android;
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        /// <summary>
        /// Runs the action at once on the calling thread in this stub, unlike Xamarin.Forms on
        /// Android, which posts it to the UI thread.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public IIsolatedStorageFile GetUserStoreForApplication() => this;
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        public Ticker CreateTicker() => null;
        public string GetHash(string input) => null;
        public string GetMD5Hash(string input) => null;
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => null;
        public void OpenUriAction(Uri uri) { }
        /// <summary>
        /// Never calls the callback in this stub, unlike Xamarin.Forms, which calls it each
        /// interval until it returns false.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) { }
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        public Task CreateDirectoryAsync(string path) => null;
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(true);
        public Task<bool> GetFileExistsAsync(string path) => null;
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => null;
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => null;
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => null;
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        static Application app;
        static List<View> views;

        protected void LoadApplication(Application application)
        {
            app = application;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(typeof(Page), Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Page), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + " | " + alert.Message + " | " + (alert.Accept ?? alert.Cancel));
                // Answers every alert at once in this stub, while Xamarin.Forms shows a dialog and
                // waits for the user.
                alert.SetResult(true);
            });
            Show();
            string line;
            // Unlike Xamarin.Forms, LoadApplication here blocks and reads commands until standard
            // input ends.
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ' }, 2);
                if (line == "back") app.MainPage.SendBackButtonPressed();
                else if (int.TryParse(words[0], out int n) && n >= 1 && n <= views.Count)
                {
                    var view = views[n - 1];
                    if (view is Entry entry) entry.Text = words.Length > 1 ? words[1] : "";
                    else if (view is Button button) ((IButtonController)button).SendClicked();
                    else foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view);
                }
                Show();
            }
        }

        static void Show()
        {
            var page = app.MainPage is NavigationPage navigation ? navigation.CurrentPage : app.MainPage;
            page.IsPlatformEnabled = true;
            Console.WriteLine("== " + page.GetType().Name);
            views = new List<View>();
            Walk(page);
        }

        static void Walk(Element element)
        {
            string text = element switch
            {
                Image image => "image " + image.Source,
                Entry entry => "entry " + entry.Placeholder + ": " + (entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text),
                Button button => "button " + button.Text,
                Label label => "label " + label.Text,
                WebView web => "webview " + (web.Source as UrlWebViewSource)?.Url,
                _ => null
            };
            if (text != null)
            {
                views.Add((View)element);
                Console.WriteLine(views.Count + ". " + text);
            }
            foreach (var child in ((IElementController)element).LogicalChildren) Walk(child);
        }
    }
}
