/*
 * Hosts the Xamarin.Forms app in an Android activity and prepares the shared media player before
 * the app loads. It starts NotificationServices and swaps the player's notification and volume
 * managers for the app's own. It then registers that player as a singleton and initializes the
 * video and carousel renderers before Forms.Init and LoadApplication.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

using Xamarin.Forms.Platform.Android;

using Plugin.MediaManager;
using RadioModel.Droid.Renderer;

namespace RadioModel.Droid
{
    [Activity(Label = "Old Hindi Songs", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            // These are assigned before base.OnCreate so the toolbar and tab layouts are set when
            // the base activity builds its views.
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(bundle);
      
            // NotificationServices clears the player's notifications when the app's task is
            // removed.
            StartService(new Intent(this, typeof(NotificationServices)));

            Plugin.MediaManager.Forms.Android.VideoViewRenderer.Init();
            CrossMediaManager.Current.MediaNotificationManager = new OwnMediaNotificationManagerImplementation(Android.App.Application.Context, typeof(MediaPlayerService));
            CrossMediaManager.Current.VolumeManager = new OwnVolumeManagerImplementation();
            // The shared code reaches this same player through DependencyService.
            Xamarin.Forms.DependencyService.RegisterSingleton(CrossMediaManager.Current);

            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();

            // Forms must be initialized before LoadApplication creates App.
            Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());
        }

        public override void FinishAndRemoveTask()
        {
            base.FinishAndRemoveTask();
        }
    }
}
