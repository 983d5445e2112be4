/*
 * Exposes the SMS helper to shared code through IPhoneSMSService, resolving the current top
 * Android activity from the MvvmCross container on every call. Each read re-queries all three
 * folders, then filters or groups the results in memory. SendSms reports failure through a bool
 * and an error message, and raises SMSListChanged only after a send succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace Mobile.Droid.Plugin.PhoneSMSSupport
{
    public class PhoneSMSService : IPhoneSMSService
    {
        public EventHandler SMSListChanged { get; set; }

        /// <summary>
        /// Returns every message sharing the given message's address, ordered by RawDate, which is
        /// compared as text rather than as a number.
        /// </summary>
        public IEnumerable<PhoneSMS> GetAllLinkedSMSBySMS(PhoneSMS sms)
        {
            return GetSMSs().ToList().Where(x => x.Address == sms.Address).OrderBy(x=>x.RawDate);
        }

        /// <summary>
        /// Iterator method, so nothing is queried until it is enumerated. The list is fetched once;
        /// for each distinct address, including null, the message with the greatest RawDate is
        /// yielded.
        /// </summary>
        public IEnumerable<PhoneSMS> GetDistinctNewestSMSPerAddress()
        {
            var smss = GetSMSs();
            foreach (var addr in smss.Select(x => x.Address).Distinct().ToList())
                yield return smss.Where(x => x.Address == addr).OrderByDescending(x => x.RawDate).FirstOrDefault();
        }

        public IEnumerable<PhoneSMS> GetSMSs()
        {
            return PhoneSMSHelper.GetSMSs(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity);
        }

        public void MarkSMSAsRead(params PhoneSMS[] smsList)
        {
            PhoneSMSHelper.MarkSMSAsRead(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity, smsList);
        }

        public bool SendSms(string messageText, string destinationAddress, out string error)
        {
            error = "";
            try
            {
                PhoneSMSHelper.SendSms(Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity.ApplicationContext, messageText, destinationAddress);
                // Raised with null event args, only when the helper returned without throwing.
                SMSListChanged?.Invoke(this, null);
                return true;
            }
            catch (Exception e)
            {
                // Exceptions from resolving the activity or from sending are returned as text
                // instead of propagating to the caller.
                error = e.Message;
                return false;
            }
        }
    }
}
