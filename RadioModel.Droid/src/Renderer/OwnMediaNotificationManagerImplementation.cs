/*
 * Shows the media player's notification for the file being played. Starting and every status
 * update build one notification and post it under the same fixed id, so each post replaces the one
 * before, and stopping removes it. A tap on it starts the service type given to the constructor.
 */
using System;
using Android.App;
using Android.Content;
using Plugin.MediaManager.Abstractions;
using RadioModel.Services;

namespace RadioModel.Droid.Renderer
{
    /// <summary>
    /// The playback notification: the playing station, kept while it plays; a tap goes to the
    /// player's service.
    /// </summary>
    public class OwnMediaNotificationManagerImplementation : IMediaNotificationManager
    {
        /// <summary>
        /// One id for every post, so each Notify replaces the shown notification and the Cancel in
        /// StopNotifications removes it.
        /// </summary>
        const int NotificationId = 1;
        readonly Context context;
        readonly Type serviceType;

        public OwnMediaNotificationManagerImplementation(Context context, Type serviceType)
        {
            this.context = context;
            this.serviceType = serviceType;
        }

        NotificationManager Manager => (NotificationManager)context.GetSystemService(Context.NotificationService);

        /// <summary>
        /// Starting is an update with the Playing status, so a newly started file always gets an
        /// ongoing notification.
        /// </summary>
        public void StartNotification(MediaFile mediaFile) => UpdateNotifications(mediaFile, MediaPlayerStatus.Playing);

        public void UpdateNotifications(MediaFile mediaFile, MediaPlayerStatus status)
        {
            // Ongoing only while playing, so the user can swipe the notification away once
            // playback is paused or stopped.
            var notification = new Notification.Builder(context)
                .SetContentTitle(mediaFile.Title)
                .SetContentText(RadioService.AppName)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetOngoing(status == MediaPlayerStatus.Playing)
                .SetContentIntent(PendingIntent.GetService(context, 0, new Intent(context, serviceType), 0))
                .Build();
            Manager.Notify(NotificationId, notification);
        }

        public void StopNotifications() => Manager.Cancel(NotificationId);
    }
}
