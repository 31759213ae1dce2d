/*
 * Android side of the share service, registered with the Xamarin.Forms dependency service. It
 * hands a station's name and link, or a recording's file, to the system share chooser, and
 * launches other apps by package name. Every start goes through the application context, which is
 * not an activity, hence the NewTask flag on each intent.
 */
using System.Threading.Tasks;
using Android.Content;
using RadioModel.Droid;
using RadioModel.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(ShareService))]
namespace RadioModel.Droid
{
    public class ShareService : IShareService
    {
        static Context Context => Android.App.Application.Context;

        public void ShareApp(string name, string url) =>
            Share(new Intent(Intent.ActionSend).SetType("text/plain").PutExtra(Intent.ExtraSubject, name).PutExtra(Intent.ExtraText, $"{name} {url}"), name);

        /// <summary>
        /// The recording goes out as a file URI built from its local path.
        /// </summary>
        public void ShareFile(string title, string path) =>
            Share(new Intent(Intent.ActionSend).SetType("audio/mpeg").PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + path)), title);

        /// <summary>
        /// Opens the app with that package; false when the phone can't launch it.
        /// </summary>
        public Task<bool> OpenTvApp(string packageName)
        {
            // Null when the package has no launchable activity, for example when the app isn't
            // installed.
            var intent = Context.PackageManager.GetLaunchIntentForPackage(packageName);
            if (intent == null)
                return Task.FromResult(false);
            Context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
            return Task.FromResult(true);
        }

        /// <summary>
        /// A titled chooser, so the user picks the target app each time.
        /// </summary>
        static void Share(Intent intent, string title) =>
            Context.StartActivity(Intent.CreateChooser(intent, title).AddFlags(ActivityFlags.NewTask));
    }
}
