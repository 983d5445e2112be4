/*
 * Declares an SMS service contract: listing messages, the newest per address, messages linked to a
 * given message, sending with an error out-parameter, marking messages read, and a change handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Mobile.Shared.Plugin.PhoneSMSSupport.Model
{
    public interface IPhoneSMSService
    {
        IEnumerable<PhoneSMS> GetSMSs();
        IEnumerable<PhoneSMS> GetDistinctNewestSMSPerAddress();
        IEnumerable<PhoneSMS> GetAllLinkedSMSBySMS(PhoneSMS sms);
        bool SendSms(string messageText, string destinationAddress, out string error);
        void MarkSMSAsRead(params PhoneSMS[] smsList);
        EventHandler SMSListChanged { get; set; }
    }
}
