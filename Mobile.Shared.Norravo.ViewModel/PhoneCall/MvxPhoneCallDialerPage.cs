/*
 * Holds the dialer page state: an entry contact whose phone number grows by one character per
 * AddChar call, up to DIALER_CHAR_LIMIT, and is emptied by ClearPhoneNumber. Both methods change
 * the number inside the entry and then raise a notification for the entry itself.
 */
using Mobile.Shared.Norravo.Model.DataView;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.PhoneCall
{
    public class MvxPhoneCallDialerPage : MvxNotifyPropertyChanged
    {
        /// <summary>
        /// Example: at 15 characters AddChar returns early, so a 16th key press leaves the number
        /// as it was.
        /// </summary>
        private const int DIALER_CHAR_LIMIT = 15;

        public MvxPhoneCallDialerPage()
        {
            EntryPhoneContact = new Model.DataView.EntryPhoneContact();
        }

        public void ClearPhoneNumber()
        {
            EntryPhoneContact.PhoneNumber = string.Empty;
            RaisePropertyChanged(nameof(EntryPhoneContact)); //Aktualizuje textbox
        }

        public void AddChar(char character)
        {
            // PhoneNumber must not be null here, as its Length is read; ClearPhoneNumber resets it
            // to an empty string.
            if (EntryPhoneContact.PhoneNumber.Length >= DIALER_CHAR_LIMIT) //Zabezpieczenie przed zbyt długim ciągiem znaków
                return;
            EntryPhoneContact.PhoneNumber = EntryPhoneContact.PhoneNumber + character;
            RaisePropertyChanged(nameof(EntryPhoneContact)); //Aktualizuje textbox
        }

        private EntryPhoneContact _entryPhoneContact;
        public EntryPhoneContact EntryPhoneContact { get { return _entryPhoneContact; } set { SetProperty(ref _entryPhoneContact, value); } }

        public string CallButtonCaption { get; set; }
        public string PageLabel { get; set; }

    }
}
