/*
 * Exposes the platform's registered media manager through a static property that asks the
 * dependency service for it on every read.
 */
using Plugin.MediaManager;
using Xamarin.Forms;

namespace RadioModel.Services
{
    public static class MediaManagerService
    {
        public static Plugin.MediaManager.Abstractions.IMediaManager MediaManager
        {
            get { return DependencyService.Get<Plugin.MediaManager.Abstractions.IMediaManager>(); }
        }
    }
}
