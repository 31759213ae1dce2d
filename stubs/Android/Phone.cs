// Stand-in for the phone itself (no Android here): it starts the app as Android does, from the
// activity marked MainLauncher, runs activities and services, offers the user's actions (back
// button, a tap outside a popup, swiping the app away, answering a dialog) and keeps what the app
// asked of the system and of other apps: opened links, sent intents, notifications, dialogs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Rg.Plugins.Popup.Services;

namespace Android
{
    public static class Phone
    {
        // Each pending timer, as the action that fires it once.
        static readonly List<Action> timers = new List<Action>();

        public static List<Activity> Activities { get; } = new List<Activity>();
        public static List<Service> Services { get; } = new List<Service>();
        public static HashSet<string> InstalledPackages { get; } = new HashSet<string>();
        public static AudioManager Audio { get; } = new AudioManager();
        public static NotificationManager Notifications { get; } = new NotificationManager();
        public static ConcurrentQueue<Uri> OpenedUris { get; } = new ConcurrentQueue<Uri>();
        public static List<Intent> SentIntents { get; } = new List<Intent>();
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();
        // What the user will answer to the next questions: true / false for an alert, a button's
        // text for an action sheet.
        public static Queue<object> Answers { get; } = new Queue<object>();

        public class Dialog
        {
            public string Title { get; set; }
            public string Message { get; set; }
            public string[] Buttons { get; set; }
            public object Answer { get; set; }
        }

        // Starts the app in a new process: nothing of an earlier run is left but what it saved.
        public static void Launch(Assembly app)
        {
            foreach (var popup in PopupNavigation.PopupStack.ToList())
                PopupNavigation.RemovePageAsync(popup, false);
            lock (timers)
                timers.Clear();
            Activities.Clear();
            Services.Clear();
            SentIntents.Clear();
            Dialogs.Clear();
            OpenedUris.Clear();
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            StartActivity(new Intent(Application.Context, launcher));
        }

        public static void Back() => Activities.Last().OnBackPressed();

        public static void TapOutsidePopup() => PopupNavigation.PopupStack.Last().SendBackgroundClick();

        public static void SwipeAway()
        {
            foreach (var service in Services.ToList())
                service.OnTaskRemoved(new Intent(Application.Context, Activities.FirstOrDefault()?.GetType()));
            Activities.Clear();
        }

        public static IBinder Bind(Type serviceType) =>
            Services.First(s => s.GetType() == serviceType).OnBind(new Intent(Application.Context, serviceType));

        // Runs every pending timer's callback now, as if its time had come.
        public static void FireTimers()
        {
            Action[] pending;
            lock (timers)
                pending = timers.ToArray();
            foreach (var fire in pending)
                fire();
        }

        internal static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            Action fire = null;
            fire = () =>
            {
                lock (timers)
                {
                    if (timers.Contains(fire) && callback())
                        return;
                    timers.Remove(fire);
                    timer.Dispose();
                }
            };
            lock (timers)
            {
                timers.Add(fire);
                timer = new Timer(_ => fire(), null, interval, interval);
            }
        }

        internal static Dialog Show(string title, string message, params string[] buttons)
        {
            var dialog = new Dialog { Title = title, Message = message, Buttons = buttons };
            lock (Dialogs)
            {
                Dialogs.Add(dialog);
                if (buttons.Length > 1 && Answers.Count > 0)
                    dialog.Answer = Answers.Dequeue();
            }
            return dialog;
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Component == null)
            {
                lock (SentIntents)
                    SentIntents.Add(intent);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            Activities.Add(activity);
            activity.Create(null);
        }

        internal static void StartService(Intent intent)
        {
            var service = (Service)Activator.CreateInstance(intent.Component);
            Services.Add(service);
            service.OnStartCommand(intent, 0, Services.Count);
        }
    }
}
