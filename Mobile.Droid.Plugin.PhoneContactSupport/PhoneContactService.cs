/*
 * Serves phone contact lookups and calls on Android by resolving the current top activity from the
 * MvvmCross container on each call. It hands that activity to PhoneContactHelper's queries or uses
 * it to start a call intent. The full contact list is read once and kept in a field, so later
 * calls return that same sequence.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Net;
using Android.Telephony;
using MvvmCross;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using MvvmCross.Platforms.Android;

namespace Mobile.Droid.Plugin.PhoneContactSupport
{
    public class PhoneContactService : IPhoneContactService
    {
        /// <summary>
        /// Stays null until the first GetPhoneContacts call fills it, and nothing in this class
        /// clears it afterwards.
        /// </summary>
        private IEnumerable<IPhoneContact> cachedPhoneContacts = null;

        public IPhoneContact GetPhoneContactByNumber(string number)
        {
            var topActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            return topActivity.Activity.GetPhoneContactByNumber(number);
        }

        public IEnumerable<IPhoneContact> GetPhoneContacts()
        {
            return _getPhoneContacts();
        }

        public void MakePhoneCall(string number)
        {
            var topActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            // The number is formatted, then wrapped in a "tel:" URI. ActionCall places the call
            // directly rather than opening the dialer, and on Android that needs the CALL_PHONE
            // permission.
            var numberToCall = PhoneNumberUtils.FormatNumber(number);
            var intent = new Intent(Intent.ActionCall, Uri.Parse("tel:" + numberToCall));
            intent.SetFlags(ActivityFlags.NewTask);
            topActivity.Activity.StartActivity(intent);
        }

        public void MakePhoneCall(IPhoneContact phoneContact)
        {
            MakePhoneCall(phoneContact.Number);
        }

        private IEnumerable<IPhoneContact> _getPhoneContacts(bool resetCache = false)
        {
            // The provider is queried only while the cache is empty, so contacts added later are
            // not seen through this method.
            if (cachedPhoneContacts == null)
            {
                var topActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
                cachedPhoneContacts = topActivity.Activity.GetPhoneContacts();
            }
            return cachedPhoneContacts;
        }

        public Dictionary<string, IPhoneContact> GetPhoneContactByNumbers(List<string> numbers)
        {
            var topActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            // This lookup is not cached, so each call queries the provider again.
            return PhoneContactHelper.GetPhoneContactsByNumbers(topActivity.Activity, numbers);
        }
    }
}
