// Stand-in for Mono.Android: Android.Content, over the stand-in phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using StandIn;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryAppMessaging = "android.intent.category.APP_MESSAGING";

        public Intent() { }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            // The packageContext is ignored, and the component is the activity or receiver type
            // itself. Android instead builds a ComponentName from the context's package and the
            // class name.
            Component = type;
        }

        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Component = other.Component;
            Flags = other.Flags;
            Categories.AddRange(other.Categories);
            Extras = new Bundle(other.Extras);
        }

        public string Action { get; set; }
        public Net.Uri Data { get; set; }
        public Type Component { get; set; }
        public ActivityFlags Flags { get; set; }
        /// <summary>
        /// Categories are kept as a list, so a category added twice stays twice and FilterEquals
        /// compares them in order. Android holds categories as a set.
        /// </summary>
        public List<string> Categories { get; } = new List<string>();
        public Bundle Extras { get; private set; } = new Bundle();

        public Intent PutExtra(string name, string value)
        {
            Extras.PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name) => Extras.GetString(name);

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            Categories.Add(category);
            return this;
        }

        public Intent SetData(Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// Equal as Android compares intents for pending intents: action, data, component and
        /// categories, not the extras.
        /// </summary>
        public bool FilterEquals(Intent other)
            => other != null && Action == other.Action && Equals(Data, other.Data) && Component == other.Component
               && Categories.SequenceEqual(other.Categories);
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";
        public const string PowerService = "power";
        public const string TelecomService = "telecom";

        public virtual Context ApplicationContext => App.Application.Context;

        public virtual string PackageName => Phone.PackageName;

        public virtual PM.PackageManager PackageManager => Phone.PackageManager;

        public virtual ContentResolver ContentResolver => Phone.ContentResolver;

        public virtual Res.Resources.Theme Theme { get; } = new Res.Resources.Theme();

        public virtual Java.Lang.Object GetSystemService(string name) => Phone.GetSystemService(name);

        public virtual void StartActivity(Intent intent) => Phone.StartActivity(intent, null, -1);

        public virtual void SendBroadcast(Intent intent) => Phone.SendBroadcast(intent);
    }

    public class ContextWrapper : Context
    {
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void Put(string key, string value) => Values[key] = value;

        /// <summary>
        /// Booleans are stored as 1 and 0, as SQLite on Android keeps them.
        /// </summary>
        public void Put(string key, bool value) => Values[key] = value ? 1L : 0L;

        public void Put(string key, long value) => Values[key] = value;
    }

    public static class ContentUris
    {
        public static Net.Uri WithAppendedId(Net.Uri contentUri, long id) => Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MatchDefaultOnly = 0x10000
    }

    public class ActivityInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Name { get; set; }
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public abstract class PackageManager : Java.Lang.Object
    {
        public abstract IList<ResolveInfo> QueryIntentActivities(Intent intent, int flags);

        public abstract ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags);
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>
        /// Its ObtainStyledAttributes reads values only from the layout element and ignores
        /// defStyleAttr, defStyleRes and the theme, whereas Android falls back to these.
        /// </summary>
        public class Theme : Java.Lang.Object
        {
            /// <summary>
            /// Reads the styleable's attributes from a layout element: index i of the result is
            /// the attribute whose id is attrs[i].
            /// </summary>
            public TypedArray ObtainStyledAttributes(Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
                => new TypedArray(attrs.Select(id => set?.GetAttributeValue(Phone.Resources.NameOf("Attribute", id))).ToArray());
        }
    }

    public class TypedArray : Java.Lang.Object
    {
        private readonly string[] _values;

        internal TypedArray(string[] values)
        {
            _values = values;
        }

        public string GetString(int index) => _values[index];

        public int GetInteger(int index, int defValue) => int.TryParse(_values[index], out var value) ? value : defValue;

        public Graphics.Drawables.Drawable GetDrawable(int index)
            => _values[index] == null ? null : new Graphics.Drawables.Drawable(_values[index]);

        /// <summary>
        /// Recycle does nothing, so the array can still be read or recycled again afterwards.
        /// Android throws once a recycled TypedArray is used.
        /// </summary>
        public void Recycle() { }
    }
}
