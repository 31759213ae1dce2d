// Stand-ins for the Android halves of plugins the Droid head starts (not served here): the media
// plugin's player service and video renderer, and the carousel renderer. Renderers draw, and
// nothing is drawn here, so their Init has nothing to register.
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.MediaManager
{
    [Service]
    public class MediaPlayerService : Service
    {
        public override IBinder OnBind(Intent intent) => new Binder();
    }
}

namespace Plugin.MediaManager.Forms.Android
{
    public static class VideoViewRenderer
    {
        public static void Init()
        {
        }
    }
}

namespace CarouselView.FormsPlugin.Android
{
    public static class CarouselViewRenderer
    {
        public static void Init()
        {
        }
    }
}
