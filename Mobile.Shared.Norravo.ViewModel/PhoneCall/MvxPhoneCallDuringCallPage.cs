/*
 * Holds the bindable state of the in-call page: name and number of the other party, a text
 * describing the call state, captions for the cancel and accept buttons and the page, and whether
 * the accept button is visible. Every property has its own field and is set through SetProperty,
 * so bindings follow each change.
 */
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.PhoneCall
{
    public class MvxPhoneCallDuringCallPage : MvxNotifyPropertyChanged
    {
        private string _name;
        public string Name { get { return _name; } set { SetProperty(ref _name, value); } }

        private string _phoneNumber;
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set { SetProperty(ref _phoneNumber, value); }
        }

        private string _callStateText;
        public string CallStateText { get { return _callStateText; } set { SetProperty(ref _callStateText, value); } }

        private string _cancelButtonCaption;
        public string CancelButtonCaption { get { return _cancelButtonCaption; } set { SetProperty(ref _cancelButtonCaption, value); } }

        private string _acceptButtonCaption;
        public string AcceptButtonCaption { get { return _acceptButtonCaption; } set { SetProperty(ref _acceptButtonCaption, value); } }

        private string _pageLabel;
        public string PageLabel
        {
            get { return _pageLabel; }
            set { SetProperty(ref _pageLabel, value); }
        }

        private bool _isAcceptButtonVisible;
        public bool IsAcceptButtonVisible { get { return _isAcceptButtonVisible; } set { SetProperty(ref _isAcceptButtonVisible, value); } }
    }
}
