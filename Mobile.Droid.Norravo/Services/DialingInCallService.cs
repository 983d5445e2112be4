/*
 * Acts as the system in-call service: the attributes register it for the telecom in-call
 * interface, including ringing calls, and only callers holding the bind permission can bind it.
 * Each added call is stored in DroidDialingManagerService.CurrentCall, gets the shared
 * ObjectCallback, and opens the during-call page. State changes reported through that callback are
 * re-raised on the static CallStateChanged event, which DroidDialingManagerService subscribes to.
 */
using Android.App;
using Android.Content;
using Android.Telecom;
using MvvmCross;
using Mobile.Droid.Norravo.Helpers;
using Mobile.Droid.Norravo.Views;
using System;

namespace Mobile.Droid.Norravo.Services
{
    [Service(Name = "com.dorrorio.DialingInCallService", Permission = "android.permission.BIND_INCALL_SERVICE")]
    [IntentFilter(new[] { "android.telecom.InCallService" })]
    [MetaData("android.telecom.IN_CALL_SERVICE_UI", Value = "true")]
    [MetaData("android.telecom.IN_CALL_SERVICE_RINGING", Value = "true")]
    public class DialingInCallService : InCallService
    {
        // One callback instance serves every call, so OnCallRemoved unregisters the same object
        // that OnCallAdded registered.
        private ObjectCallback ObjectCallback { get; set; } = new ObjectCallback();
        public static EventHandler<ObjectCallbackEventArgs> CallStateChanged { get; set; }

        public DialingInCallService()
        {
            ObjectCallback.CallStateChanged += ObjectCallback_OnCallStateChanged;
        }

        public override void OnCallAdded(Call call)
        {
            base.OnCallAdded(call);

            DroidDialingManagerService.CurrentCall = call;
            call.RegisterCallback(this.ObjectCallback);

            Intent intent = new Intent(this, typeof(PhoneCallDuringCallPageView));
            // NewTask is needed to start an activity from a service context; the call's handle URI
            // goes along as the intent data.
            intent.SetFlags(ActivityFlags.NewTask);
            intent.SetData(call.Details.Handle);
            StartActivity(intent);
        }

        public override void OnCallRemoved(Call call)
        {
            // CurrentCall is cleared only when it is the call that ended.
            base.OnCallRemoved(call);

            call.UnregisterCallback(this.ObjectCallback);
            if (DroidDialingManagerService.CurrentCall == call) DroidDialingManagerService.CurrentCall = null;
        }

        public void ObjectCallback_OnCallStateChanged(object sender, ObjectCallbackEventArgs e)
        {
            CallStateChanged?.Invoke(sender, e);
        }
    }
}
