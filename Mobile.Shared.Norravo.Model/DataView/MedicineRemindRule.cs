/*
 * A stored medicine reminder. SQLite keeps Id, MedicineName and InvocationTime, and the [Ignore]
 * members are display text derived from them plus a command set by a caller. Only the time of day
 * from InvocationTime appears in the texts.
 */
using System;
using System.Windows.Input;
using SQLite;

namespace Mobile.Shared.Norravo.Model.DataView
{
    public class MedicineRemindRule
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public MedicineRemindRule()
        {
            // Defaults to the current hour with minutes and seconds cleared, so 14:37 becomes
            // 14:00.
            InvocationTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
        }

        public string MedicineName { get; set; }

        public DateTime InvocationTime { get; set; }

        [Ignore]
        public ICommand RemoveCommand { get; set; }

        [Ignore]
        public string DisplayText {
            get {
                // The medicine name goes on the first line, and the second line holds a fixed
                // prefix followed by the HH:mm time.
                return $"{MedicineName}{Environment.NewLine}Przypomnij o {InvocationTimeText}";
            }
        }


        [Ignore]
        public string InvocationTimeText {
            get {
                return InvocationTime.ToString("HH:mm");
            }
        }


        [Ignore]
        public string InvocationTimeHourText
        {
            get { return string.Format("{0:00}", InvocationTime.Hour); }
        }

        [Ignore]
        public string InvocationTimeMinuteText
        {
            get { return string.Format("{0:00}", InvocationTime.Minute); }
        }

    }
}
