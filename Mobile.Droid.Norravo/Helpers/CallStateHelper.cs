/*
 * Extension method that converts an Android Telecom call state into the shared enum, so shared
 * code can work with call states without the Android type.
 */
using System;
using Android.Telecom;
using Mobile.Shared.Plugin.PhoneContactSupport.Enumerators;
using Java.Lang;
using Exception = System.Exception;

namespace Mobile.Droid.Norravo.Helpers
{
    public static class CallStateHelper
    {
        /// <summary>
        /// Ten platform states each map to the shared member of the same name.
        /// </summary>
        public static DialingCallStateEnum ToShared(this CallState callState)
        {
            switch (callState)
            {
                case CallState.Active:
                    return DialingCallStateEnum.Active;
                case CallState.PullingCall:
                    return DialingCallStateEnum.PullingCall;
                case CallState.Connecting:
                    return DialingCallStateEnum.Connecting;
                case CallState.Dialing:
                    return DialingCallStateEnum.Dialing;
                case CallState.Disconnected:
                    return DialingCallStateEnum.Disconnected;
                case CallState.Disconnecting:
                    return DialingCallStateEnum.Disconnecting;
                case CallState.Holding:
                    return DialingCallStateEnum.Holding;
                case CallState.SelectPhoneAccount:
                    return DialingCallStateEnum.SelectPhoneAccount;
                case CallState.Ringing:
                    return DialingCallStateEnum.Ringing;
                case CallState.New:
                    return DialingCallStateEnum.New;
                // Any other value throws NotImplementedException, with the state's numeric value
                // in brackets in the message.
                default:
                    throw new System.NotImplementedException($"Not found CallState for android [{(int)callState}].");
            }
        }
    }
}
