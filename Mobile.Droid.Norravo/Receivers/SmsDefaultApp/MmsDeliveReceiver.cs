/*
 * Runs the inherited SMS handling for WAP push deliveries of MMS messages. Only senders holding
 * BROADCAST_WAP_PUSH can deliver them.
 */
using Android.App;
using Android.Content;

namespace Mobile.Droid.Norravo.Receivers.SmsDefaultApp
{
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = "android.permission.BROADCAST_WAP_PUSH")]
    [IntentFilter(new[] { "android.provider.Telephony.WAP_PUSH_DELIVER" }, DataMimeTypes = new[] { "application/vnd.wap.mms-message" })]
    public class MmsDeliveReceiver : BaseSMSReceiver
    {
    }
}
