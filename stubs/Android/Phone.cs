// Stand-in phone (not part of Android): the small phone the app runs on. It keeps the back stack
// of activities and runs them on one UI thread, places and rings calls, delivers SMS and
// broadcasts, keeps the default apps and permissions, and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Telecom;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Phone
    {
        public const string PackageName = "com.dorrorio.norravo";
        public const string SystemDialer = "com.android.dialer";
        public const string SystemSms = "com.android.messaging";

        private static readonly List<Activity> _stack = new List<Activity>();
        private static readonly HashSet<string> _granted = new HashSet<string>();
        private static BlockingCollection<Action> _queue;
        private static Thread _uiThread;
        private static int _busy;
        private static Dictionary<string, Java.Lang.Object> _services;
        private static InCallService _inCallService;

        public static Assembly App { get; private set; }
        public static ResourceTable Resources { get; private set; }
        public static ContentResolver ContentResolver { get; private set; }
        public static PackageManager PackageManager { get; } = new StandInPackageManager();
        public static string DefaultDialer { get; set; }
        public static string DefaultSms { get; set; }
        public static string DefaultHome { get; set; }
        public static Snackbar Snackbar { get; private set; }
        public static Call CurrentCall { get; private set; }
        public static string LastCall { get; private set; }
        public static List<string> SentSms { get; } = new List<string>();

        public static Activity Top
        {
            get { lock (_stack) return _stack.LastOrDefault(); }
        }

        public static IReadOnlyList<Activity> Activities
        {
            get { lock (_stack) return _stack.ToList(); }
        }

        /// <summary>
        /// A new phone with the app installed: nothing running, no data, the system's own apps
        /// as the defaults, no permissions granted.
        /// </summary>
        public static void Boot(Assembly app, Type resource, string resourceFolder)
        {
            Shutdown();
            // The app's background loops each keep a pool thread; a phone has threads enough.
            ThreadPool.SetMinThreads(64, 64);
            App = app;
            Resources = new ResourceTable(resource, resourceFolder);
            ContentResolver = new ContentResolver();
            _services = new Dictionary<string, Java.Lang.Object>
            {
                [Context.NotificationService] = new NotificationManager(),
                [Context.AlarmService] = new AlarmManager(),
                [Context.PowerService] = new Android.OS.PowerManager(),
                [Context.TelecomService] = new TelecomManager()
            };
            lock (_stack) _stack.Clear();
            lock (_granted) _granted.Clear();
            SentSms.Clear();
            PendingIntent.Reset();
            DefaultDialer = SystemDialer;
            DefaultSms = SystemSms;
            DefaultHome = null;
            Snackbar = null;
            CurrentCall = null;
            LastCall = null;
            _inCallService = null;
            _queue = new BlockingCollection<Action>();
            var queue = _queue;
            _uiThread = new Thread(() => Loop(queue)) { IsBackground = true, Name = "main" };
            _uiThread.Start();
        }

        public static void Shutdown()
        {
            _queue?.CompleteAdding();
            _queue = null;
        }

        public static T Service<T>(string name) where T : Java.Lang.Object => (T)_services[name];

        public static Java.Lang.Object GetSystemService(string name) => _services.TryGetValue(name, out var service) ? service : null;

        #region UI thread

        private static void Loop(BlockingCollection<Action> queue)
        {
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("FATAL EXCEPTION: main " + (e is TargetInvocationException t ? t.InnerException : e));
                }
                finally
                {
                    Interlocked.Decrement(ref _busy);
                }
            }
        }

        public static bool IsUiThread => Thread.CurrentThread == _uiThread;

        /// <summary>
        /// Queues the action for the UI thread, as a handler post does.
        /// </summary>
        public static void Post(Action action)
        {
            var queue = _queue;
            if (queue == null)
                return;
            Interlocked.Increment(ref _busy);
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException)
            {
                Interlocked.Decrement(ref _busy);
            }
        }

        /// <summary>
        /// Runs the action on the UI thread and waits for it; an exception comes back here.
        /// </summary>
        public static void Run(Action action)
        {
            if (IsUiThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw error is TargetInvocationException t ? t.InnerException : error;
        }

        public static T Run<T>(Func<T> function)
        {
            var result = default(T);
            Run(() => { result = function(); });
            return result;
        }

        /// <summary>
        /// Waits until the UI thread has nothing left to do and nothing new came for a while.
        /// </summary>
        public static void Idle(int quietMilliseconds = 300)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < deadline)
            {
                if (Volatile.Read(ref _busy) > 0)
                    quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMilliseconds)
                    return;
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Waits until the condition holds on the UI thread, for some seconds at most.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 10)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < deadline)
            {
                var holds = false;
                Run(() => holds = condition());
                if (holds)
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        #endregion

        #region Activities

        public static View Inflate(Context context, int layoutId) => Resources.Inflate(context, layoutId);

        /// <summary>
        /// Starts what the intent names, later on the UI thread as Android does: an activity of
        /// the app, a call, or one of the system's screens for the default apps.
        /// </summary>
        public static void StartActivity(Intent intent, Activity caller, int requestCode) => Post(() => Launch(intent, caller, requestCode));

        private static void Launch(Intent intent, Activity caller, int requestCode)
        {
            switch (intent.Action)
            {
                // The call is placed whether or not CALL_PHONE was granted through Grant; Android
                // throws a SecurityException for ACTION_CALL without that permission.
                case Intent.ActionCall when intent.Data?.Scheme == "tel":
                    PlaceCall(intent.Data.SchemeSpecificPart);
                    return;
                // The default dialer changes at once to whatever package the extra names, and the
                // caller gets Result.Ok; Android shows a dialog first, where the person may
                // decline, and the caller then gets Canceled.
                case TelecomManager.ActionChangeDefaultDialer:
                    DefaultDialer = intent.GetStringExtra(TelecomManager.ExtraChangeDefaultDialerPackageName);
                    Answer(caller, requestCode);
                    return;
                // As with the dialer, the default SMS app switches with no dialog and the answer
                // is always Ok.
                case Android.Provider.Telephony.Sms.Intents.ActionChangeDefault:
                    DefaultSms = intent.GetStringExtra("package");
                    Answer(caller, requestCode);
                    return;
                case Android.Provider.Settings.ActionManageDefaultApps:
                    // The person picks this app as the home screen there.
                    DefaultHome = PackageName;
                    Answer(caller, requestCode);
                    return;
            }

            var type = intent.Component ?? AppTypes<Activity>().FirstOrDefault(t => Matches(t, intent))
                ?? throw new ActivityNotFoundException("No Activity found to handle " + intent.Action);
            var options = type.GetCustomAttribute<ActivityAttribute>();

            // An existing activity of the type and everything above it are destroyed and a fresh
            // instance is created; for singleTask, Android keeps the existing instance, brings it
            // to the front and hands it the intent through OnNewIntent.
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop) || options?.LaunchMode == LaunchMode.SingleTask)
            {
                var existing = Activities.LastOrDefault(a => a.GetType() == type);
                if (existing != null)
                    foreach (var above in Activities.SkipWhile(a => a != existing).Reverse())
                        Remove(above);
            }

            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Caller = caller;
            activity.RequestCode = requestCode;

            var previous = Top;
            previous?.PerformPause();
            lock (_stack) _stack.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            if (previous != null && Activities.Contains(previous))
            {
                previous.PerformStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    Remove(previous);
            }
        }

        /// <summary>
        /// The system's screen answers yes; the caller is paused under it and gets the result.
        /// </summary>
        private static void Answer(Activity caller, int requestCode)
        {
            if (caller == null)
                return;
            caller.PerformPause();
            caller.PerformActivityResult(requestCode, Result.Ok, null);
            caller.PerformResume();
        }

        public static void Finish(Activity activity) => Post(() => Remove(activity));

        private static void Remove(Activity activity)
        {
            bool wasTop;
            lock (_stack)
            {
                if (!_stack.Contains(activity))
                    return;
                wasTop = _stack.Last() == activity;
                _stack.Remove(activity);
            }
            if (wasTop)
            {
                activity.PerformPause();
                var below = Top;
                if (below != null)
                {
                    below.PerformRestart();
                    below.PerformStart();
                    below.PerformResume();
                }
                activity.PerformStop();
            }
            activity.PerformDestroy();
        }

        /// <summary>
        /// The back key: the top activity decides what it does.
        /// </summary>
        public static void Back() => Run(() => Top?.OnBackPressed());

        /// <summary>
        /// A menu item of the top activity's options menu is chosen.
        /// </summary>
        public static bool Menu(int itemId)
        {
            var handled = false;
            Run(() =>
            {
                var top = Top;
                // OnCreateOptionsMenu fills a new menu on each choice and OnPrepareOptionsMenu is
                // never called; Android creates the menu once and prepares it before showing it.
                var menu = new OptionsMenu();
                if (top == null || !top.OnCreateOptionsMenu(menu))
                    return;
                var item = menu.Items.FirstOrDefault(i => i.ItemId == itemId);
                if (item != null)
                    handled = top.OnOptionsItemSelected(item);
            });
            return handled;
        }

        /// <summary>
        /// Every category of the intent must be in the filter, but CATEGORY_DEFAULT is not added to
        /// implicit activity starts as Android's startActivity does, so filters without it still
        /// match here.
        /// </summary>
        internal static bool Matches(Type type, Intent intent)
            => type.GetCustomAttributes<Android.App.IntentFilterAttribute>().Any(f =>
                f.Actions.Contains(intent.Action)
                && intent.Categories.All(c => f.Categories?.Contains(c) == true)
                && (intent.Data == null ? f.DataSchemes == null : f.DataSchemes?.Contains(intent.Data.Scheme) == true));

        public static IEnumerable<Type> AppTypes<T>()
            => App.GetTypes().Where(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract);

        private class OptionsMenu : IMenu
        {
            private readonly List<IMenuItem> _items = new List<IMenuItem>();

            public IReadOnlyList<IMenuItem> Items => _items;

            public IMenuItem Add(int itemId, string title)
            {
                var item = new MenuItem(itemId, title);
                _items.Add(item);
                return item;
            }
        }

        private class MenuItem : IMenuItem
        {
            public MenuItem(int itemId, string title)
            {
                ItemId = itemId;
                Title = title;
            }

            public int ItemId { get; }
            public string Title { get; }
        }

        #endregion

        #region Permissions, messages, broadcasts

        public static bool IsGranted(string permission)
        {
            lock (_granted) return _granted.Contains(permission);
        }

        public static void Grant(params string[] permissions)
        {
            lock (_granted)
                foreach (var permission in permissions)
                    _granted.Add(permission);
        }

        public static void ShowSnackbar(Snackbar snackbar) => Snackbar = snackbar;

        /// <summary>
        /// Sends the broadcast to the app's receivers that it names or whose filter takes it, on
        /// the UI thread.
        /// </summary>
        public static void SendBroadcast(Intent intent)
        {
            // Receivers get the broadcast with no permission check; Android delivers SMS_RECEIVED
            // only to apps holding RECEIVE_SMS.
            foreach (var type in AppTypes<BroadcastReceiver>().Where(t => t == intent.Component || intent.Component == null && Matches(t, intent)).ToList())
                Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Android.App.Application.Context, intent));
        }

        public static void SmsSent(string to, string text)
        {
            lock (SentSms) SentSms.Add($"{to}: {text}");
        }

        /// <summary>
        /// An SMS comes from the network. Only the default SMS app gets SMS_DELIVER and stores it;
        /// otherwise the system's SMS app does.
        /// </summary>
        public static void ReceiveSms(string from, string text)
        {
            // A text longer than one SMS comes as several parts.
            var pdus = Android.Telephony.SmsManager.Default.DivideMessage(text).Select(part => Java.Lang.Object.Wrap(Android.Telephony.SmsMessage.ToPdu(from, part))).ToArray();
            var received = new Intent(Android.Provider.Telephony.Sms.Intents.SmsReceivedAction);
            received.Extras.Put("pdus", pdus);
            SendBroadcast(received);
            if (DefaultSms != PackageName)
            {
                var values = new ContentValues();
                values.Put("address", from);
                values.Put("body", text);
                ContentResolver.Insert(Android.Provider.Telephony.Sms.Inbox.ContentUri, values);
                return;
            }
            var intent = new Intent(Android.Provider.Telephony.Sms.Intents.SmsDeliverAction);
            intent.Extras.Put("pdus", pdus);
            intent.Extras.PutString("format", "3gpp");
            SendBroadcast(intent);
        }

        #endregion

        #region Calls

        private static InCallService InCallUi()
        {
            if (DefaultDialer != PackageName)
                return null;
            if (_inCallService == null)
            {
                var type = AppTypes<InCallService>().FirstOrDefault(t => Matches(t, new Intent("android.telecom.InCallService")));
                if (type == null)
                    return null;
                _inCallService = (InCallService)Activator.CreateInstance(type);
                _inCallService.OnCreate();
            }
            return _inCallService;
        }

        /// <summary>
        /// An outgoing call; the default dialer's in-call service gets it while it connects, and
        /// then hears that it is dialing, after the page that the service starts.
        /// </summary>
        public static void PlaceCall(string number)
        {
            LastCall = number;
            var call = CurrentCall = new Call(number, CallState.Connecting);
            InCallUi()?.OnCallAdded(call);
            Post(() => call.SetState(CallState.Dialing));
        }

        public static void Ring(string number) => Run(() =>
        {
            CurrentCall = new Call(number, CallState.Ringing);
            InCallUi()?.OnCallAdded(CurrentCall);
        });

        /// <summary>
        /// The other side answers the outgoing call.
        /// </summary>
        public static void RemoteAnswer() => Run(() =>
        {
            if (CurrentCall?.State == CallState.Dialing)
                CurrentCall.SetState(CallState.Active);
        });

        public static void RemoteHangUp() => Run(() =>
        {
            if (CurrentCall != null)
                EndCall(CurrentCall);
        });

        public static void EndCall(Call call) => Run(() =>
        {
            if (call.State == CallState.Disconnected)
                return;
            call.SetState(CallState.Disconnected);
            if (CurrentCall == call)
                CurrentCall = null;
            InCallUi()?.OnCallRemoved(call);
        });

        #endregion

        #region Screen

        /// <summary>
        /// What the person sees: the top activity's title and views, a snackbar, and the phone's
        /// last call, SMS sent and notifications.
        /// </summary>
        public static string Screen()
        {
            var text = new StringBuilder();
            Run(() =>
            {
                var top = Top;
                text.AppendLine($"== {top?.GetType().Name ?? "(home)"}: {top?.Title}");
                if (top?.ContentView != null)
                    Describe(top.ContentView, 1, text);
                if (Snackbar != null)
                    text.AppendLine($"snackbar [{Snackbar.View.BackgroundColor}]: {Snackbar.Text}");
                if (LastCall != null)
                    text.AppendLine($"last call: {LastCall}{(CurrentCall != null ? " (" + CurrentCall.State + ")" : "")}");
                lock (SentSms)
                    if (SentSms.Count > 0)
                        text.AppendLine("last SMS sent: " + SentSms.Last());
                var shown = Service<NotificationManager>(Context.NotificationService).Shown;
                for (var i = 0; i < shown.Count; i++)
                    text.AppendLine($"notification {i}: {shown[i].Title} | {shown[i].Text}");
            });
            return text.ToString();
        }

        private static void Describe(View view, int depth, StringBuilder text)
        {
            var id = view.Id != 0 ? Resources.NameOf("Id", view.Id) : null;
            var shown = view.Visibility == ViewStates.Visible ? "" : " (" + view.Visibility.ToString().ToLowerInvariant() + ")";
            var content = ViewText(view)?.Replace("\r\n", " / ").Replace("\n", " / ");
            if (id != null || content != null)
            {
                var state = view is CompoundButton button ? (button.Checked ? " [x]" : " [ ]") : view.Selected ? " [selected]" : "";
                text.AppendLine($"{new string(' ', depth * 2)}{id ?? "-"} {view.GetType().Name}{state}{shown}: {content}");
            }
            if (view.Visibility == ViewStates.Gone)
                return;
            var childDepth = id != null || content != null ? depth + 1 : depth;
            for (var i = 0; i < view.Children.Count; i++)
            {
                if (view is ListView)
                    text.AppendLine($"{new string(' ', childDepth * 2)}[{i}]{(view.Children[i].Selected ? " [selected]" : "")}");
                Describe(view.Children[i], childDepth + (view is ListView ? 1 : 0), text);
            }
        }

        private static string ViewText(View view)
        {
            if (view is ImageView image)
                return image.Source;
            if (!(view is TextView textView))
                return null;
            if (!string.IsNullOrEmpty(textView.Text))
                return textView.Text;
            var drawn = view.DrawAt(300, 100).Texts;
            return drawn.Count > 0 ? string.Join(" ", drawn) : null;
        }

        #endregion

        private class StandInPackageManager : PackageManager
        {
            /// <summary>
            /// The flags are ignored; the system dialer answers only ACTION_DIAL and the system SMS
            /// app only the messaging category.
            /// </summary>
            public override IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags)
            {
                var found = new List<ResolveInfo>();
                if (intent.Action == Intent.ActionDial)
                    found.Add(Info(SystemDialer));
                if (intent.Categories.Contains(Intent.CategoryAppMessaging))
                    found.Add(Info(SystemSms));
                found.AddRange(AppTypes<Activity>().Where(t => Matches(t, intent)).Select(t => Info(PackageName)));
                return found;
            }

            /// <summary>
            /// Only a home intent with a default home set resolves to that package; every other
            /// intent resolves to the android package, where Android would give the single matching
            /// activity, the chooser, or null when nothing matches.
            /// </summary>
            public override ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags)
                => intent.Categories.Contains(Intent.CategoryHome) && DefaultHome != null ? Info(DefaultHome) : Info("android");

            private static ResolveInfo Info(string package) => new ResolveInfo { ActivityInfo = new ActivityInfo { PackageName = package } };
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
