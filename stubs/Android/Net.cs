// Stand-in for Mono.Android: Android.Net.Uri, Android.Database, Android.OS.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string text) => new Uri(text);

        public string Scheme => _text.Contains(":") ? _text.Substring(0, _text.IndexOf(':')) : null;

        public string SchemeSpecificPart => _text.Contains(":") ? System.Uri.UnescapeDataString(_text.Substring(_text.IndexOf(':') + 1)) : _text;

        /// <summary>
        /// Takes the text after the last '/', so with no path the authority comes back, and a
        /// trailing slash gives an empty string; Android uses only non-empty path segments and
        /// gives null when there are none.
        /// </summary>
        public string LastPathSegment => _text.Split('/').Last();

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is Uri other && other._text == _text;

        public override int GetHashCode() => _text.GetHashCode();
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        int ColumnCount { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetColumnName(int columnIndex);
        string GetString(int columnIndex);
        void Close();
    }

    public class ContentObserver : Java.Lang.Object
    {
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }

        public Bundle(Bundle bundle)
        {
            foreach (var pair in bundle._values)
                _values[pair.Key] = pair.Value;
        }

        public Java.Lang.Object Get(string key) => _values.TryGetValue(key, out var value) ? Java.Lang.Object.Wrap(value) : null;

        public string GetString(string key) => _values.TryGetValue(key, out var value) ? value as string : null;

        public void PutString(string key, string value) => _values[key] = value;

        public void Put(string key, object value) => _values[key] = value;
    }

    public enum BuildVersionCodes
    {
        M = 23,
        O = 26,
        P = 28,
        Q = 29
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The stand-in phone runs Android 9, where the apps ask for the default roles by
            /// the change intents.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public static class SystemClock
    {
        private static readonly System.Diagnostics.Stopwatch _clock = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>
        /// Milliseconds since boot; the stand-in phone moves it forward when it fires an alarm.
        /// </summary>
        public static long ElapsedRealtime() => _clock.ElapsedMilliseconds + Offset;

        public static long Offset { get; set; }
    }

    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public enum WakeLockFlags
    {
        Partial = 1
    }

    public class PowerManager : Java.Lang.Object
    {
        public int HeldWakeLocks { get; private set; }

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(this);

        public class WakeLock : Java.Lang.Object
        {
            private readonly PowerManager _owner;
            private bool _held;

            internal WakeLock(PowerManager owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// The timeout is ignored and a lock counts once however often it is acquired, unlike
            /// Android, whose reference-counted lock releases itself when the timeout runs out.
            /// </summary>
            public void Acquire(long timeout)
            {
                if (!_held) _owner.HeldWakeLocks++;
                _held = true;
            }

            public void Release()
            {
                if (_held) _owner.HeldWakeLocks--;
                _held = false;
            }
        }
    }
}
