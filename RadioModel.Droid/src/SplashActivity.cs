using Android.App;
using Android.Content;
using Android.OS;
using RadioModel.Services;

namespace RadioModel.Droid
{
    /// <summary>
    /// The activity the launcher starts; it hands over to MainActivity and leaves the back stack.
    /// </summary>
    [Activity(Label = RadioService.AppName, Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StartActivity(new Intent(this, typeof(MainActivity)));
            Finish();
        }
    }
}
