/*
 * Declares the service Android expects a default SMS app to provide for replying to a call with a
 * message. Only callers holding the send-respond-via-message permission can bind it, and it
 * accepts sms, smsto, mms and mmsto data. Binding returns a HeadlessSmsSendBinder created in
 * OnCreate, which Android runs before OnBind, so Binder is set by then.
 */
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Mobile.Droid.Norravo.Helpers;

namespace Mobile.Droid.Norravo.Services.SmsDefaultApp
{
    [Service(Name = "com.dorrorio.HeadlessSmsSendService", Enabled = true, Exported = true, Permission = Manifest.Permission.SendRespondViaMessage)]
    [IntentFilter(new[] { "android.intent.action.RESPOND_VIA_MESSAGE" }, Categories = new[] { Intent.CategoryDefault }, DataSchemes = new[] { "sms", "smsto", "mms", "mmsto" })]
    public class HeadlessSmsSendService : Service
    {
        public IBinder Binder { get; private set; }

        public HeadlessSmsSendService()
        {

        }

        public override void OnCreate()
        {
            Binder = new HeadlessSmsSendBinder(this);
        }

        public override IBinder OnBind(Intent intent)
        {
            return Binder;
        }
    }
}
