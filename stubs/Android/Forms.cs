// Stand-in for Xamarin.Forms' Android platform (no Android here): Forms.Init does the platform's
// part for the shared Forms code, and FormsAppCompatActivity shows the application's pages. It
// renders nothing: pages are marked shown and get their appearing calls, dialogs go to Phone,
// which answers them with what a user queued, and animations finish at once.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static readonly object dialogs = new object();

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(dialogs, Page.AlertSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(dialogs, Page.AlertSignalName, (page, alert) =>
            {
                var dialog = Phone.Show(alert.Title, alert.Message, alert.Accept, alert.Cancel);
                // A message with one button has one answer; a question waits for the user's.
                if (alert.Accept == null)
                    alert.SetResult(false);
                else if (dialog.Answer != null)
                    alert.SetResult((bool)dialog.Answer);
            });
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(dialogs, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(dialogs, Page.ActionSheetSignalName, (page, sheet) =>
            {
                var dialog = Phone.Show(sheet.Title, null, sheet.Buttons.Append(sheet.Cancel).ToArray());
                if (dialog.Answer != null)
                    sheet.SetResult((string)dialog.Answer);
            });
        }

        class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => false;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Always Light in this stub, whatever theme the phone is set to.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            /// <summary>
            /// Runs the action at once on the calling thread, while Forms on Android posts it to
            /// the main looper to run later; IsInvokeRequired is likewise always false here.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => new PhoneTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            /// <summary>
            /// Sizes come from a fixed formula, 10 plus twice the NamedSize value (Default 0 gives
            /// 10, Large 4 gives 18), not from Android's text sizes.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 10 + 2 * (int)size;
            /// <summary>
            /// Every name gives Color.Default in this stub, while Forms on Android resolves known
            /// system colour names.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
            /// <summary>
            /// Throws in this stub, while Forms on Android returns the app's isolated storage.
            /// </summary>
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => Phone.OpenedUris.Enqueue(uri);
            public void StartTimer(TimeSpan interval, Func<bool> callback) => Phone.StartTimer(interval, callback);
            public void QuitApplication() => Phone.Activities.Clear();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }

        // With the system ticker off, Forms completes every animation at once.
        class PhoneTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer() => throw new NotSupportedException();

            protected override void DisableTimer() => throw new NotSupportedException();
        }

        class PhoneDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(application.MainPage);
            };
            Show(application.MainPage);
            application.SendStart();
        }

        // The back button goes to the top popup first, as the popup plugin routes it, then to the
        // page; what no one handles closes the activity.
        public override void OnBackPressed()
        {
            var popups = PopupNavigation.PopupStack;
            if (popups.Count > 0)
            {
                var popup = popups[popups.Count - 1];
                if (!popup.SendBackButtonPressed())
                    PopupNavigation.RemovePageAsync(popup);
            }
            else if (!Application.Current.MainPage.SendBackButtonPressed())
                base.OnBackPressed();
        }

        static void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            page.SendAppearing();
            if (page is NavigationPage navigation)
            {
                var shown = navigation.CurrentPage;
                EventHandler<NavigationEventArgs> changed = (sender, e) =>
                {
                    shown.SendDisappearing();
                    shown = navigation.CurrentPage;
                    shown.IsPlatformEnabled = true;
                    shown.SendAppearing();
                };
                navigation.Pushed += changed;
                navigation.Popped += changed;
                navigation.PoppedToRoot += changed;
            }
        }
    }
}
