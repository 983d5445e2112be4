/*
 * Registers for SMS_RECEIVED broadcasts but handles none of them.
 */
using Android.App;
using Android.Content;
using Android.Provider;

namespace Mobile.Droid.Norravo.Receivers.SmsDefaultApp
{
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = "android.permission.RECEIVE_SMS")]
    [IntentFilter(new[] { "android.provider.Telephony.SMS_RECEIVED" })]
    public class SmsReceiveReceiver : BaseSMSReceiver
    {
        // The empty override means the inherited inbox insert and list notification never run for
        // this action.
        public override void OnReceive(Context context, Intent intent)
        {
        }
    }
}
