/*
 * Runs the inherited SMS handling for SMS_DELIVER broadcasts. Only senders holding BROADCAST_SMS
 * can deliver them.
 */
using Android.App;
using Android.Content;

namespace Mobile.Droid.Norravo.Receivers.SmsDefaultApp
{
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = "android.permission.BROADCAST_SMS")]
    [IntentFilter(new[] { "android.provider.Telephony.SMS_DELIVER" })]
    public class SmsDeliveReceiver : BaseSMSReceiver
    {
    }
}
