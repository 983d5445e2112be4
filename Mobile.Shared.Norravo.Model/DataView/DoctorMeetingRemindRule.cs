/*
 * A stored doctor-appointment reminder. SQLite persists Id, Location, Doctor and
 * InvocationDateTime, while the [Ignore] members are computed text and a bound command that are
 * kept out of the table. Every text property derives from InvocationDateTime, so setting that one
 * value updates all of the display strings.
 */
using System;
using System.Windows.Input;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using SQLite;

namespace Mobile.Shared.Norravo.Model.DataView
{
    public class DoctorMeetingRemindRule
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public DoctorMeetingRemindRule()
        {
            // Starts at the current hour with minutes and seconds cleared, so a rule created at
            // 14:37 defaults to 14:00 today.
            InvocationDateTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
            // Empty rather than null, so callers can read these strings without null checks.
            Location = string.Empty;
            Doctor = string.Empty;
        }

        public string Location { get; set; }

        public string Doctor { get; set; }

        public DateTime InvocationDateTime { get; set; }

        [Ignore]
        public ICommand RemoveCommand { get; set; }

        [Ignore]
        public string DisplayText
        {
            get
            {
                // The location goes on one line and the time and date go on the next, separated by
                // " | ". The month abbreviation follows the current culture.
                return $"{Location}{Environment.NewLine}{InvocationDateTime.ToString("HH:mm")} | {InvocationDateTime.ToString("dd MMM yyyy")}";
            }
        }


        [Ignore]
        public string InvocationDateTimeHourText
        {
            // Zero-pads to two digits, so hour 7 gives "07".
            get { return string.Format("{0:00}", InvocationDateTime.Hour); }
        }

        [Ignore]
        public string InvocationDateTimeMinuteText
        {
            get { return string.Format("{0:00}", InvocationDateTime.Minute); }
        }

        [Ignore]
        public string InvocationDateTimeDayText
        {
            get { return string.Format("{0:dd}", InvocationDateTime); }
        }

        [Ignore]
        public string InvocationDateTimeMonthText
        {
            get { return string.Format("{0:MMM}", InvocationDateTime); }
        }

        [Ignore]
        public string InvocationDateTimeYearText
        {
            get { return string.Format("{0:yyyy}", InvocationDateTime); }
        }

    }
}
