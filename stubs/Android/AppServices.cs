// Stand-in for Mono.Android: alarms, pending intents and notifications of the stand-in phone.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using StandIn;

namespace Android.App
{
    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000
    }

    /// <summary>
    /// As on Android, an equal intent (component, action, data) of the same kind with the same
    /// request code gives back the pending intent that exists already, with its first extras,
    /// unless a flag says otherwise. A one-shot one ends when it is sent.
    /// </summary>
    public class PendingIntent : Java.Lang.Object
    {
        private static readonly List<PendingIntent> _live = new List<PendingIntent>();

        private PendingIntent(bool broadcast, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            IsBroadcast = broadcast;
            RequestCode = requestCode;
            Intent = new Intent(intent);
            Flags = flags;
        }

        public bool IsBroadcast { get; }
        public int RequestCode { get; }
        public Intent Intent { get; private set; }
        public PendingIntentFlags Flags { get; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(true, requestCode, intent, flags);

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(false, requestCode, intent, flags);

        private static PendingIntent Get(bool broadcast, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (_live)
            {
                var existing = _live.FirstOrDefault(p => p.IsBroadcast == broadcast && p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
                if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent))
                {
                    _live.Remove(existing);
                    existing = null;
                }
                if (existing != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                        existing.Intent = new Intent(intent);
                    return existing;
                }
                if (flags.HasFlag(PendingIntentFlags.NoCreate))
                    return null;

                var created = new PendingIntent(broadcast, requestCode, intent, flags);
                _live.Add(created);
                return created;
            }
        }

        public void Cancel()
        {
            lock (_live) _live.Remove(this);
        }

        public void Send()
        {
            if (Flags.HasFlag(PendingIntentFlags.OneShot))
                Cancel();

            if (IsBroadcast)
                Phone.SendBroadcast(new Intent(Intent));
            else
                Phone.StartActivity(new Intent(Intent).AddFlags(ActivityFlags.NewTask), null, -1);
        }

        internal static void Reset()
        {
            lock (_live) _live.Clear();
        }
    }

    public enum AlarmType
    {
        ElapsedRealtimeWakeup = 2
    }

    public class AlarmManager : Java.Lang.Object
    {
        private readonly List<(long At, PendingIntent Operation)> _alarms = new List<(long, PendingIntent)>();

        /// <summary>
        /// Setting an alarm for a pending intent that has one already replaces it.
        /// </summary>
        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            // The alarm type is not read, and every time is taken as elapsed realtime in
            // milliseconds. Nothing here fires by itself: an alarm goes off only when FireNext is
            // called, and Android's AlarmManager has no such method.
            lock (_alarms)
            {
                _alarms.RemoveAll(a => a.Operation == operation);
                _alarms.Add((triggerAtMillis, operation));
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_alarms) _alarms.RemoveAll(a => a.Operation == operation);
        }

        public IReadOnlyList<(long At, PendingIntent Operation)> Alarms
        {
            get { lock (_alarms) return _alarms.OrderBy(a => a.At).ToList(); }
        }

        /// <summary>
        /// Fires the next alarm: the clock moves on to its time and its intent is sent. Nothing
        /// holds the pending intent of a fired alarm any more, so the system forgets it.
        /// </summary>
        public bool FireNext()
        {
            (long At, PendingIntent Operation) next;
            lock (_alarms)
            {
                if (_alarms.Count == 0)
                    return false;
                next = _alarms.OrderBy(a => a.At).First();
                _alarms.Remove(next);
            }
            OS.SystemClock.Offset += Math.Max(0, next.At - OS.SystemClock.ElapsedRealtime());
            next.Operation.Cancel();
            next.Operation.Send();
            return true;
        }
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4
    }

    public enum NotificationPriority
    {
        Default = 0,
        High = 1
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public bool Vibration { get; private set; }
        public bool Lights { get; private set; }
        public Net.Uri Sound { get; private set; }
        public long[] VibrationPattern { get; private set; }

        public void EnableVibration(bool vibration) => Vibration = vibration;

        public void EnableLights(bool lights) => Lights = lights;

        public void SetSound(Net.Uri sound, Media.AudioAttributes audioAttributes) => Sound = sound;

        public void SetVibrationPattern(long[] vibrationPattern) => VibrationPattern = vibrationPattern;
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public bool AutoCancel { get; set; }
        public PendingIntent ContentIntent { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();
        private readonly List<(int Id, Notification Notification)> _shown = new List<(int, Notification)>();

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (_channels) return _channels.TryGetValue(channelId, out var channel) ? channel : null;
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // A channel whose id exists already is replaced whole, importance, sound and vibration
            // included. Android instead keeps the existing channel's settings on a repeated create
            // and updates little more than its name and description.
            lock (_channels) _channels[channel.Id] = channel;
        }

        /// <summary>
        /// A notification with the id of one shown already takes its place.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (_shown)
            {
                _shown.RemoveAll(n => n.Id == id);
                _shown.Add((id, notification));
            }
        }

        public IReadOnlyList<Notification> Shown
        {
            get { lock (_shown) return _shown.Select(n => n.Notification).ToList(); }
        }

        /// <summary>
        /// The person taps the notification: its intent is sent, and an auto-cancel one goes.
        /// </summary>
        public void Open(int index)
        {
            Notification notification;
            lock (_shown)
            {
                // Open has no Android counterpart. The index counts in the order of Shown, where a
                // replaced notification has moved to the end, and an index out of range throws
                // ArgumentOutOfRangeException from the list.
                notification = _shown[index].Notification;
                if (notification.AutoCancel)
                    _shown.RemoveAt(index);
            }
            notification.ContentIntent?.Send();
        }
    }
}
