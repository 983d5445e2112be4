/*
 * Holds the bindable state of the contact list page: the observable collection of contacts it
 * shows, the contact picked for a call, and two captions that the view model fills from
 * translations.
 */
using MvvmCross.ViewModels;
using Mobile.Shared.Norravo.Model.DataView;

namespace Mobile.Shared.Norravo.ViewModel.PhoneCall
{
    public class MvxPhoneCallContactsPage : MvxNotifyPropertyChanged
    {
        public MvxPhoneCallContactsPage()
        {
            PhoneContactList = new MvxObservableCollection<PhoneContactEntity>();
        }

        private MvxObservableCollection<PhoneContactEntity> _phoneContactList;
        public MvxObservableCollection<PhoneContactEntity> PhoneContactList { get { return _phoneContactList; } set { SetProperty(ref _phoneContactList, value); } }

        private PhoneContactEntity _phoneContactToCall;
        /// <summary>
        /// Plain assignment with no change notification; the view sees the selection through each
        /// entry's IsSelected flag.
        /// </summary>
        public PhoneContactEntity PhoneContactToCall { get { return _phoneContactToCall; } set { _phoneContactToCall = value; } }

        public string CallButtonCaption { get; set; }
        public string PageLabel { get; set; }

    }

}
