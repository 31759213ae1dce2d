/*
 * Stops the media player's notifications when the user removes the app's task, so none stay behind
 * once the activity is gone. MainActivity starts this service, and a bound client can get the
 * service instance back from TaskEndServiceBinder.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Plugin.MediaManager;

namespace RadioModel.Droid
{
    [Service(Label = "NotificationServices")]
    [IntentFilter(new String[] { "com.peltaren.Old_Hindi_Songs" })]
    public class NotificationServices : Android.App.Service
    {
        IBinder binder;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // NotSticky means Android does not recreate the service after killing it unless it is
            // started again.
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            // Each bind creates a new binder that overwrites the stored one.
            binder = new TaskEndServiceBinder(this);
            return binder;
        }

        public override void OnTaskRemoved(Intent rootIntent)
        {
            CrossMediaManager.Current.MediaNotificationManager.StopNotifications();
            base.OnTaskRemoved(rootIntent);
        }
    }

    public class TaskEndServiceBinder : Binder
    {
        readonly NotificationServices service;

        public TaskEndServiceBinder(NotificationServices service)
        {
            this.service = service;
        }

        public NotificationServices GetTaskEndService()
        {
            return service;
        }
    }
}
