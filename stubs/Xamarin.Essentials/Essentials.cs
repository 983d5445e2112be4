// Stand-in for Xamarin.Essentials: Preferences kept in memory, Vibration that only counts, and an
// Accelerometer whose readings the stand-in phone feeds.
using System;
using System.Collections.Generic;
using System.Numerics;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static string Get(string key, string defaultValue) => Get<string>(key, defaultValue);

        public static bool Get(string key, bool defaultValue) => Get<bool>(key, defaultValue);

        public static void Set(string key, string value) { lock (_values) _values[key] = value; }

        public static void Set(string key, bool value) { lock (_values) _values[key] = value; }

        public static void Clear() { lock (_values) _values.Clear(); }

        private static T Get<T>(string key, T defaultValue)
        {
            lock (_values) return _values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }
    }

    public static class Vibration
    {
        public static int Count { get; private set; }

        public static void Vibrate() => Count++;

        /// <summary>
        /// The duration is ignored and only Count grows, whereas Xamarin.Essentials vibrates the
        /// device for that length.
        /// </summary>
        public static void Vibrate(double duration) => Count++;

        /// <summary>
        /// Does nothing here, while Xamarin.Essentials stops a running vibration.
        /// </summary>
        public static void Cancel() { }
    }

    public enum SensorSpeed
    {
        Default,
        UI,
        Game,
        Fastest
    }

    public readonly struct AccelerometerData
    {
        public AccelerometerData(float x, float y, float z)
        {
            Acceleration = new Vector3(x, y, z);
        }

        public Vector3 Acceleration { get; }
    }

    public class AccelerometerChangedEventArgs : EventArgs
    {
        public AccelerometerChangedEventArgs(AccelerometerData reading)
        {
            Reading = reading;
        }

        public AccelerometerData Reading { get; }
    }

    public static class Accelerometer
    {
        public static event EventHandler<AccelerometerChangedEventArgs> ReadingChanged;

        public static bool IsMonitoring { get; private set; }

        /// <summary>
        /// Only sets IsMonitoring and ignores the speed, whereas Xamarin.Essentials starts the
        /// device sensor at that rate; here readings arrive only through Feed.
        /// </summary>
        public static void Start(SensorSpeed sensorSpeed) => IsMonitoring = true;

        /// <summary>
        /// A new reading from the sensor; raised only while monitoring, as on a device.
        /// </summary>
        public static void Feed(float x, float y, float z)
        {
            if (IsMonitoring)
                ReadingChanged?.Invoke(null, new AccelerometerChangedEventArgs(new AccelerometerData(x, y, z)));
        }

        public static void Reset()
        {
            ReadingChanged = null;
            IsMonitoring = false;
        }
    }
}
