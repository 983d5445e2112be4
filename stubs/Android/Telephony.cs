// Stand-in for Mono.Android: providers' names, telephony, telecom and media of the stand-in phone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using StandIn;

namespace Android.Provider
{
    public static class ContactsContract
    {
        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://com.android.contacts/data/phones");
            }
        }
    }

    public static class Telephony
    {
        public static class Sms
        {
            public static string GetDefaultSmsPackage(Context context) => StandIn.Phone.DefaultSms;

            public static class Inbox
            {
                public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://sms/inbox");
            }

            public static class Sent
            {
                public static Net.Uri ContentUri { get; } = Net.Uri.Parse("content://sms/sent");
            }

            public static class Intents
            {
                public const string ActionChangeDefault = "android.provider.Telephony.ACTION_CHANGE_DEFAULT";
                public const string SmsDeliverAction = "android.provider.Telephony.SMS_DELIVER";
                public const string SmsReceivedAction = "android.provider.Telephony.SMS_RECEIVED";
            }
        }
    }

    public static class Settings
    {
        public const string ActionManageDefaultApps = "android.settings.MANAGE_DEFAULT_APPS_SETTINGS";
    }
}

namespace Android.Telephony
{
    /// <summary>
    /// One SMS of the stand-in network holds 160 characters; a longer text goes as parts of 153.
    /// </summary>
    public class SmsManager : Java.Lang.Object
    {
        private const int SingleLength = 160;
        private const int PartLength = 153;

        public static SmsManager Default { get; } = new SmsManager();

        /// <summary>
        /// The network refuses a text longer than one SMS, so it is not delivered.
        /// </summary>
        public void SendTextMessage(string destinationAddress, string scAddress, string text, App.PendingIntent sentIntent, App.PendingIntent deliveryIntent)
        {
            if (string.IsNullOrEmpty(destinationAddress))
                throw new ArgumentException("Invalid destinationAddress");
            if (string.IsNullOrEmpty(text))
                throw new ArgumentException("Invalid message body");
            // A longer text is dropped without an exception, and scAddress, sentIntent and
            // deliveryIntent are never used, whereas Android reports the result through
            // sentIntent.
            if (text.Length <= SingleLength)
                Phone.SmsSent(destinationAddress, text);
        }

        public IList<string> DivideMessage(string text)
        {
            if (text.Length <= SingleLength)
                return new List<string> { text };
            // Parts are cut by UTF-16 characters whatever the alphabet: 161 characters give (161 +
            // 152) / 153 = 2 parts, of 153 and 8 characters.
            return Enumerable.Range(0, (text.Length + PartLength - 1) / PartLength)
                .Select(i => text.Substring(i * PartLength, Math.Min(PartLength, text.Length - i * PartLength))).ToList();
        }

        /// <summary>
        /// The parts travel as one message, which the receiving phone joins again.
        /// </summary>
        public void SendMultipartTextMessage(string destinationAddress, string scAddress, IList<string> parts, IList<App.PendingIntent> sentIntents, IList<App.PendingIntent> deliveryIntents)
        {
            if (parts.Count == 1)
                SendTextMessage(destinationAddress, scAddress, parts[0], null, null);
            else if (string.IsNullOrEmpty(destinationAddress))
                throw new ArgumentException("Invalid destinationAddress");
            else
                Phone.SmsSent(destinationAddress, string.Concat(parts));
        }
    }

    /// <summary>
    /// Reads the stand-in network's PDU: the sender's length in one byte, the sender and the body,
    /// both UTF-8.
    /// </summary>
    public class SmsMessage : Java.Lang.Object
    {
        public string OriginatingAddress { get; private set; }

        public string MessageBody { get; private set; }

        /// <summary>
        /// The format argument is ignored.
        /// </summary>
        public static SmsMessage CreateFromPdu(byte[] pdu, string format) => CreateFromPdu(pdu);

        public static SmsMessage CreateFromPdu(byte[] pdu) => new SmsMessage
        {
            OriginatingAddress = Encoding.UTF8.GetString(pdu, 1, pdu[0]),
            MessageBody = Encoding.UTF8.GetString(pdu, 1 + pdu[0], pdu.Length - 1 - pdu[0])
        };

        public static byte[] ToPdu(string address, string body)
        {
            var sender = Encoding.UTF8.GetBytes(address);
            return new[] { (byte)sender.Length }.Concat(sender).Concat(Encoding.UTF8.GetBytes(body)).ToArray();
        }
    }

    public static class PhoneNumberUtils
    {
        /// <summary>
        /// Numbers of the stand-in network keep the form they are typed in.
        /// </summary>
        public static string FormatNumber(string source) => source;
    }
}

namespace Android.Telecom
{
    public enum CallState
    {
        New = 0,
        Dialing = 1,
        Ringing = 2,
        Holding = 3,
        Active = 4,
        Disconnected = 7,
        SelectPhoneAccount = 8,
        Connecting = 9,
        Disconnecting = 10,
        PullingCall = 11
    }

    public enum VideoProfileState
    {
        AudioOnly = 0
    }

    public class CallDetails : Java.Lang.Object
    {
        public Net.Uri Handle { get; internal set; }
    }

    /// <summary>
    /// A call of the stand-in network; its callbacks hear every change of state.
    /// </summary>
    public class Call : Java.Lang.Object
    {
        public abstract class Callback : Java.Lang.Object
        {
            public virtual void OnStateChanged(Call call, CallState state) { }
        }

        private readonly List<Callback> _callbacks = new List<Callback>();

        internal Call(string number, CallState state)
        {
            Details = new CallDetails { Handle = Net.Uri.Parse("tel:" + number) };
            State = state;
        }

        public CallDetails Details { get; }

        public CallState State { get; private set; }

        public void RegisterCallback(Callback callback)
        {
            lock (_callbacks) _callbacks.Add(callback);
        }

        public void UnregisterCallback(Callback callback)
        {
            lock (_callbacks) _callbacks.Remove(callback);
        }

        public void Answer(VideoProfileState videoState)
        {
            if (State == CallState.Ringing)
                SetState(CallState.Active);
        }

        public void Disconnect()
        {
            if (State != CallState.Disconnected)
                Phone.EndCall(this);
        }

        internal void SetState(CallState state)
        {
            State = state;
            List<Callback> callbacks;
            // The copy lets a callback unregister itself while being notified; callbacks run at
            // once on the calling thread, whereas Android posts them through a handler.
            lock (_callbacks) callbacks = _callbacks.ToList();
            foreach (var callback in callbacks)
                callback.OnStateChanged(this, state);
        }
    }

    public abstract class InCallService : App.Service
    {
        public virtual void OnCallAdded(Call call) { }

        public virtual void OnCallRemoved(Call call) { }

        /// <summary>
        /// Returns null, whereas Android's InCallService returns the binder the telecom system
        /// connects through.
        /// </summary>
        public override OS.IBinder OnBind(Intent intent) => null;
    }

    public class TelecomManager : Java.Lang.Object
    {
        public const string ActionChangeDefaultDialer = "android.telecom.action.CHANGE_DEFAULT_DIALER";
        public const string ExtraChangeDefaultDialerPackageName = "android.telecom.extra.CHANGE_DEFAULT_DIALER_PACKAGE_NAME";

        public string DefaultDialerPackage => Phone.DefaultDialer;
    }
}

namespace Android.Media
{
    public enum AudioUsageKind
    {
        Alarm = 4
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public AudioUsageKind Usage { get; private set; }

        public class Builder : Java.Lang.Object
        {
            private AudioUsageKind _usage;

            public Builder SetUsage(AudioUsageKind usage)
            {
                _usage = usage;
                return this;
            }

            public AudioAttributes Build() => new AudioAttributes { Usage = _usage };
        }
    }

    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4
    }

    public static class RingtoneManager
    {
        public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant());
    }
}
