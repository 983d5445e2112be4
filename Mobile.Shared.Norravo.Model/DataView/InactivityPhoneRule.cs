/*
 * A stored rule pairing a phone number with an hour count. TimeSpan converts the count, so 36
 * gives one day and twelve hours.
 */
using System;
using SQLite;

namespace Mobile.Shared.Norravo.Model.DataView
{
    public class InactivityPhoneRule
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public InactivityPhoneRule()
        {
        }

        public int HoursTimeSpan { get; set; }
        public string PhoneNumber { get; set; }

        [Ignore]
        public string HoursTimeSpanText => HoursTimeSpan.ToString();

        [Ignore]
        public TimeSpan TimeSpan => new TimeSpan(HoursTimeSpan, 0, 0);
    }
}
