/*
 * Bindable page models for the three SMS screens: the conversation list, the compose page and the
 * read page. Captions and labels are plain auto-properties that raise no change notification, so
 * they must be set before the view binds. SMSList and the read page's ContactDisplayText notify
 * through SetProperty when they are replaced.
 */
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.SMS
{
    public class MvxSMSListPage : MvxNotifyPropertyChanged
    {

        public MvxSMSListPage()
        {
            // Starts non-null so the list view model can lock on it and refill it in place.
            SMSList = new MvxObservableCollection<PhoneSMS>();
        }

        public string PageLabel { get; set; }

        public string WriteSMSButtonCaption { get; set; }

        private MvxObservableCollection<PhoneSMS> smsList;
        public MvxObservableCollection<PhoneSMS> SMSList
        {
            get => smsList;
            set => SetProperty(ref smsList, value);
        }
    }

    public class MvxSMSPage : MvxNotifyPropertyChanged
    {
        public string SendSMSButtonCaption { get; set; }
        public string PageLabel { get; set; }
        /// <summary>
        /// Unlike on the read page, this raises no notification, so a change after binding is not
        /// shown.
        /// </summary>
        public string ContactDisplayText { get; set; }
    }

    public class MvxSMSReadPage : MvxNotifyPropertyChanged
    {
        public MvxSMSReadPage()
        {
            SMSList = new MvxObservableCollection<PhoneSMS>();
        }

        public string ReplySMSButtonCaption { get; set; }

        public string PageLabel { get; set; }

        private string _contactDisplayText;
        public string ContactDisplayText
        {
            get => _contactDisplayText;
            set => SetProperty(ref _contactDisplayText, value);
        }

        private MvxObservableCollection<PhoneSMS> smsList;
        public MvxObservableCollection<PhoneSMS> SMSList
        {
            get => smsList;
            set => SetProperty(ref smsList, value);
        }
    }
}
