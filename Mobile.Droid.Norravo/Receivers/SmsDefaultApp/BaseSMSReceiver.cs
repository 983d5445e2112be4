using System;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Java.Lang;
using MvvmCross;
using Xamarin.Essentials;
using Uri = Android.Net.Uri;

namespace Mobile.Droid.Norravo.Receivers.SmsDefaultApp
{
    /// <summary>
    /// Shared handler for the messaging receivers: it stores each incoming text in the phone's
    /// inbox, then tells listeners the list changed.
    /// </summary>
    public class BaseSMSReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // The "pdus" extra holds one raw PDU per message part. A missing extra or bundle means
            // there is nothing to store, so the method returns early.
            var pduArray = (Java.Lang.Object[])intent.Extras?.Get("pdus");

            if (pduArray == null)
            {
                return;
            }

            var messageBody = string.Empty;
            for (int i = 0; i < pduArray.Length; i++)
            {
                // Each PDU is parsed on its own; the parts of a long text are joined and written
                // as one inbox row after the last part.
                var currentMessage = GetIncomingMessage(pduArray[i], intent.Extras);
                messageBody += currentMessage.MessageBody;
                if (i < pduArray.Length - 1) continue;

                //Write the new SMS to the SMS table
                ContentValues cv = new ContentValues();
                cv.Put("address", currentMessage.OriginatingAddress);
                cv.Put("body", messageBody);
                // New rows start as unread and unseen, so they count as new in the inbox.
                cv.Put("read", false);
                cv.Put("seen", false);

                // Two vibrations 500 ms apart for each message. Sleep blocks the broadcast thread,
                // so it delays the insert and the notification.
                Vibration.Vibrate();
                Thread.Sleep(500);
                Vibration.Vibrate();

                // Each row is written only after its vibration has finished.
                context.ContentResolver.Insert(Telephony.Sms.Inbox.ContentUri, cv);
            }

            // Listeners are notified once after all parts are stored, not once per part. A missing
            // service or handler is skipped.
            var serv = Mvx.IoCProvider.Resolve<Shared.Plugin.PhoneSMSSupport.Model.IPhoneSMSService>();

            serv?.SMSListChanged?.Invoke(serv, null);
        }

        /// <summary>
        /// Parses one PDU. From API 23 the format from the intent bundle ("3gpp" or "3gpp2") is
        /// passed along. Older levels use the format-less overload.
        /// </summary>
        public SmsMessage GetIncomingMessage(Java.Lang.Object pdu, Android.OS.Bundle bundle)
        {
            SmsMessage currentSMS;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                string format = bundle.GetString("format");
                currentSMS = SmsMessage.CreateFromPdu((byte[])pdu, format);

            }
            else
            {
                currentSMS = SmsMessage.CreateFromPdu((byte[])pdu);
            }

            return currentSMS;
        }

    }
}
