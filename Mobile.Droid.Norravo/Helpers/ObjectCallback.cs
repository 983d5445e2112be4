/*
 * Bridges Android's Call.Callback to a .NET handler. Each state change on a call this callback is
 * registered with is forwarded, along with the call and its new state, to CallStateChanged.
 */
using System;
using Android.Telecom;

namespace Mobile.Droid.Norravo.Helpers
{
    public class ObjectCallback : Call.Callback
    {
        public EventHandler<ObjectCallbackEventArgs> CallStateChanged { get; set; }

        public override void OnStateChanged(Call call, CallState newState)
        {
            base.OnStateChanged(call, newState);

            // With no handler assigned, the change is dropped.
            CallStateChanged?.Invoke(this, new ObjectCallbackEventArgs(call, newState));
        }
    }

    public class ObjectCallbackEventArgs
    {
        public ObjectCallbackEventArgs(Call call, CallState newState)
        {
            Call = call;
            CallState = newState;
        }

        public CallState CallState { get; set; }
        public Call Call { get; set; }
    }
}
