/*
 * A phone contact used for entry. It exposes the base DisplayName and Number under other names and
 * adds a grouped form of the number for display.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using SQLite;

namespace Mobile.Shared.Norravo.Model.DataView
{
    public class EntryPhoneContact : PhoneContact
    {
        public EntryPhoneContact() : base()
        {
            PhoneNumber = _getPrefix();
        }

        private string _getPhoneNumberText()
        {
            var result = string.Empty;

            // Adds a space after every third character, so "123456789" becomes "123 456 789 " with
            // a trailing space. PhoneNumber must not be null here.
            for (var i = 0; i < PhoneNumber.Length; i++)
            {
                result += PhoneNumber[i];

                if ((i % 3) == 2)
                {
                    result += " ";
                }
            }

            return result;
        }


        public string ContactName
        {
            get { return DisplayName; }
            set { DisplayName = value; }
        }

        public string PhoneNumber
        {
            get { return Number; }
            set { Number = value; }
        }

        public string PhoneNumberText
        {
            get { return _getPhoneNumberText(); }
        }
    }
}
