/*
 * Gives shared code access to the current phone call: the caller's number, the call state, and
 * answer and hang-up actions. The call itself lives in the static CurrentCall set by
 * DialingInCallService. State changes arrive through that service's static CallStateChanged event,
 * which each instance subscribes to in its constructor. Every change updates DialingCallState,
 * starts the ringing vibration loop again and raises DialingCallStateChanged.
 */
using Android.Net;
using Android.Telecom;
using Mobile.Droid.Norravo.Helpers;
using Mobile.Shared.Plugin.PhoneContactSupport.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Mobile.Droid.Norravo.Services
{
    public class DroidDialingManagerService : IDialingManagerService
    {
        public static Call CurrentCall { get; set; }
        /// <summary>
        /// Takes the SchemeSpecificPart of the handle URI, so "tel:123" gives "123"; null when
        /// there is no call or no handle.
        /// </summary>
        public string CallerNumber => CurrentCall?.Details?.Handle?.SchemeSpecificPart;
        public DialingCallStateEnum DialingCallState { get; private set; }
        public EventHandler<DialingCallStateEnum> DialingCallStateChanged { get; set; }

        public DroidDialingManagerService()
        {
            DialingInCallService.CallStateChanged += (object s, ObjectCallbackEventArgs e) =>
            {
                DialingCallState = CallStateHelper.ToShared(e.CallState);
                Vibrate();
                DialingCallStateChanged?.Invoke(this, DialingCallState);
            };
            // The constructor starts one loop as well, which ends after its first second unless
            // the state is already Ringing.
            Vibrate();
        }

        public void Accept()
        {
            // Has no null check, so Accept must only be called while a call is present.
            CurrentCall.Answer(VideoProfileState.AudioOnly);
        }

        public void Disconnect()
        {
            CurrentCall?.Disconnect();
        }

        /// <summary>
        /// After one second, vibrates every second while the state is still Ringing; the loop ends
        /// only once a state change arrives.
        /// </summary>
        public void Vibrate() => Task.Run(() =>
        {
            Thread.Sleep(1000);
            while (DialingCallState == DialingCallStateEnum.Ringing)
            {
                Vibration.Vibrate(500);
                Thread.Sleep(1000);
            }
        });
    }
}
