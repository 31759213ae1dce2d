// Stand-in for the Android types the Droid head calls (no Android here). Activities and services
// run their life cycle through Phone; what is meant for the system or other apps (notifications,
// the audio stream's volume, share and launch intents) is kept on Phone for a reader to see.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.OS
{
    public class Bundle
    {
    }

    public interface IBinder
    {
    }

    public class Binder : IBinder
    {
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public class PackageManager
    {
        // Null, as on a phone, for a package that is not installed there.
        public Intent GetLaunchIntentForPackage(string packageName) =>
            Phone.InstalledPackages.Contains(packageName) ? new Intent(Intent.ActionMain) { Package = packageName } : null;
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class Context
    {
        public const string NotificationService = "notification";
        public const string AudioService = "audio";

        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// Any name other than AudioService gives the notification manager in this stub, while
        /// Android gives null for a name that is not a system service.
        /// </summary>
        public object GetSystemService(string name) => name == AudioService ? Phone.Audio : Phone.Notifications;

        public void StartActivity(Intent intent) => Phone.StartActivity(intent);

        public void StartService(Intent intent) => Phone.StartService(intent);
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent(string action) => Action = action;

        public Intent(Context context, System.Type component) => Component = component;

        public string Action { get; }
        public System.Type Component { get; }
        public string Package { get; set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string uri;

        Uri(string uri) => this.uri = uri;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => uri;
    }
}

namespace Android.Media
{
    public enum Stream { Music = 3 }

    public enum Adjust { Mute = -100, Unmute = 100 }

    [Flags]
    public enum VolumeNotificationFlags { ShowUi = 1 }

    // The phone's music stream: its volume steps and mute state.
    public class AudioManager
    {
        /// <summary>
        /// Fixed at 15 steps in this stub, while on Android the music stream's maximum depends on
        /// the device; the volume starts at the middle step, 7.
        /// </summary>
        const int MaxMusicVolume = 15;
        int volume = MaxMusicVolume / 2;
        bool muted;

        public int GetStreamVolume(Stream streamType) => volume;

        public int GetStreamMaxVolume(Stream streamType) => MaxMusicVolume;

        public void SetStreamVolume(Stream streamType, int index, VolumeNotificationFlags flags) => volume = Math.Clamp(index, 0, MaxMusicVolume);

        public void AdjustStreamVolume(Stream streamType, Adjust direction, VolumeNotificationFlags flags) => muted = direction == Adjust.Mute;

        public bool IsStreamMute(Stream streamType) => muted;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Label { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;

        public string[] Actions { get; }
    }

    public static class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Activity : Context
    {
        internal void Create(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Phone.Activities.Remove(this);

        public virtual void FinishAndRemoveTask() => Phone.Activities.Clear();
    }

    public enum StartCommandResult { Sticky = 1, NotSticky = 2 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : Context
    {
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnTaskRemoved(Intent rootIntent)
        {
        }
    }

    public class PendingIntent
    {
        PendingIntent(Intent intent) => Intent = intent;

        public Intent Intent { get; }

        /// <summary>
        /// The request code and flags are ignored, and each call wraps the given intent in a new
        /// object, while Android may return an existing pending intent for an equal intent and
        /// request code and acts on flags such as update-current or no-create.
        /// </summary>
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, int flags) => new PendingIntent(intent);
    }

    public class Notification
    {
        public string Title { get; private set; }
        public string Text { get; private set; }
        public int SmallIcon { get; private set; }
        public bool Ongoing { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title) => With(() => notification.Title = title);
            public Builder SetContentText(string text) => With(() => notification.Text = text);
            public Builder SetSmallIcon(int icon) => With(() => notification.SmallIcon = icon);
            public Builder SetOngoing(bool ongoing) => With(() => notification.Ongoing = ongoing);
            public Builder SetContentIntent(PendingIntent intent) => With(() => notification.ContentIntent = intent);
            /// <summary>
            /// Build hands out the builder's single Notification, so setters called after Build
            /// change notifications already built; Android's Build gives a new Notification each
            /// time.
            /// </summary>
            public Notification Build() => notification;

            Builder With(Action set)
            {
                set();
                return this;
            }
        }
    }

    // The notification shade: what is shown there, by id.
    public class NotificationManager
    {
        public ConcurrentDictionary<int, Notification> Shown { get; } = new ConcurrentDictionary<int, Notification>();

        public void Notify(int id, Notification notification) => Shown[id] = notification;

        public void Cancel(int id) => Shown.TryRemove(id, out _);
    }
}
