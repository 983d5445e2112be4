/*
 * Models one SMS record: raw string fields for id, dates and address, plus derived display
 * properties. DateText and GetDateText build on GetDate, which reads RawDate as Unix epoch
 * milliseconds and shifts it by the current local UTC offset. DisplayName falls back to Address,
 * and DisplayMessage shortens long text for display.
 */
using System;

namespace Mobile.Shared.Plugin.PhoneSMSSupport.Model
{
    public enum PhoneSMSTypeEnum
    {
        Inbox, Sent, Draft
    }

    public class PhoneSMS
    {
        public PhoneSMS()
        {
            // Starting with an empty Message keeps DisplayMessage's Length check from throwing on
            // a new instance.
            Message = string.Empty;
        }

        public string RawId { get; set; }

        /// <summary>
        /// Based on Address chack if is most propable in phone number.
        /// Pure detection is little more complex so this solution is accepted.
        /// </summary>
        public bool IsAddressLooksLikePhoneNumber
        {
            get
            {
                return CheckIfAddressLooksLikePhoneNumber();
            }
        }

        public bool IsInbox => PhoneSMSTypeEnum == PhoneSMSTypeEnum.Inbox;

		public string RawDate { get; set; }
		public string RawSendDate { get; set; }

        public PhoneSMSTypeEnum PhoneSMSTypeEnum { get; set; }

        public string DisplayName
        {
            get
            {
                // A null or empty display name falls back to Address.
                if (!string.IsNullOrEmpty(displayName))
                    return displayName;
                return Address;
            }
            set
            {
                displayName = value;
            }
        }
		public string Address { get; set; }
		public string Message { get; set; }
        public bool IsUnread { get; set; }

        string displayName;
		int DISPLAY_MESSAGE_CHAR_LIMIT = 30;
		public string DisplayMessage
		{
			get
			{
				if (Message.Length > DISPLAY_MESSAGE_CHAR_LIMIT)
				{
					// With the limit of 30, a 40-character message becomes its first 27 characters
					// plus "...", which is 30 characters in all. A message of exactly 30
					// characters is returned unchanged.
					return Message.Substring(0, DISPLAY_MESSAGE_CHAR_LIMIT - 3) + "...";
				}
				else
					return Message;
			}
		}

		public DateTime? GetDate()
		{
			long numDate;
			var hasDate = long.TryParse(RawDate, out numDate);

			// A null or non-numeric RawDate gives null, and GetDateText then returns an empty
			// string.
			if (!hasDate)
				return null;

			var timeSpan = TimeSpan.FromMilliseconds(numDate);
			var unixEpoch = new DateTime(1970, 1, 1);
			// The offset is taken for the current moment, not the message's own date. For example,
			// RawDate "86400000" gives 2 Jan 1970 00:00 plus that offset, with Unspecified kind.
			var timeZoneOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
			return unixEpoch + timeSpan + timeZoneOffset;
		}

		public string GetDateText()
		{
			DateTime? date = GetDate();

            if (!date.HasValue)
                return string.Empty;
            
			var result = date.Value.ToString("dd MMM yyyy HH:mm");
            // Today's messages show "dzisiaj" and the time only. Every result is wrapped in square
            // brackets.
            var isToday = date.Value.Date == DateTime.Now.Date;
            if (isToday)
                result = "dzisiaj " + date.Value.ToString("HH:mm");

			return "[" + result + "]";
        }

        private bool CheckIfAddressLooksLikePhoneNumber()
        {
            if (string.IsNullOrEmpty(Address))
                return false;
            if (Address.Length <= 0)
                return false;

            // Returns true as soon as any single character parses as an integer, i.e. any digit.
            // So "Bank1" counts as a phone number and "Bank" does not.
            foreach (var item in Address)
            {
                int iChar;
                var hasNum = int.TryParse(item.ToString(), out iChar);
                if (hasNum)
                    return true;
            }

            return false;
        }

        public string DateText
        {
            get { return GetDateText(); }
        }
    }
}
