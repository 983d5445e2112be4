// Stand-in for the Android support libraries (v4, v7 AppCompat, Design).
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using StandIn;

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TitleTextColor { get; private set; }

        public int SubtitleTextColor { get; private set; }

        public void SetTitleTextColor(int color) => TitleTextColor = color;

        public void SetSubtitleTextColor(int color) => SubtitleTextColor = color;
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Activity
    {
        public V7.Widget.Toolbar SupportActionBar { get; private set; }

        public void SetSupportActionBar(V7.Widget.Toolbar toolbar) => SupportActionBar = toolbar;
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// The context is ignored; the colour is looked up in Phone.Resources by the id's name in
        /// the Resource class.
        /// </summary>
        public static int GetColor(Context context, int id) => Phone.Resources.Color(id);

        public static Permission CheckSelfPermission(Context context, string permission)
            => Phone.IsGranted(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        /// <summary>
        /// The system asks the person, who allows every permission asked for.
        /// </summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => Phone.Grant(permissions);
    }

    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification;

            public Builder(Context context, string channelId)
            {
                _notification = new Notification { ChannelId = channelId };
            }

            /// <summary>
            /// These five setters ignore their arguments and return the builder, whereas Android's
            /// builder records them in the notification.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetDefaults(int defaults) => this;
            public Builder SetLights(int argb, int onMs, int offMs) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetPriority(int priority) => this;

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            /// <summary>
            /// Every call returns the same Notification, so setters used after Build still change
            /// it; Android builds a new one each call.
            /// </summary>
            public Notification Build() => _notification;
        }
    }
}

namespace Android.Support.Design.Widget
{
    /// <summary>
    /// A message at the bottom of the screen; it stays until another one is shown.
    /// </summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthLong = 0;

        private Snackbar(View parent, string text)
        {
            Text = text;
            View = new View(parent.Context);
        }

        public string Text { get; }

        public View View { get; }

        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text);

        public Snackbar SetAction(string text, View.IOnClickListener listener) => this;

        public void Show() => Phone.ShowSnackbar(this);
    }
}
