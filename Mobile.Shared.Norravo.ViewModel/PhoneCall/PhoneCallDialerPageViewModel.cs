/*
 * Drives the dialer page: key presses from an MvxPhoneDialer are appended to the page's number
 * through its AddChar, one command dials that number and another opens the contact list. Both
 * commands check phone permissions first and do nothing when the check fails. Back returns to the
 * welcome page.
 */
using MvvmCross.Commands;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Plugin.PhoneContactSupport.Interfaces;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using MvvmCross;
using System.Windows.Input;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.Welcome;

namespace Mobile.Shared.Norravo.ViewModel.PhoneCall
{
    public class PhoneCallDialerPageViewModel : MvxSharedViewModel<MvxPhoneCallDialerPage, IPhoneCallPageService>,
        IReturnableViewModel
    {
        
        public MvxPhoneCallDialerPage MvxPhoneCallDialerPage
        {
            get { return _mvxPage; }
            set { SetProperty(ref _mvxPage, value); }
        }

        private MvxPhoneDialer _mvxPhoneDialer;
        public MvxPhoneDialer MvxPhoneDialer { get { return _mvxPhoneDialer; } set { SetProperty(ref _mvxPhoneDialer, value); } }
        
        private readonly IPhoneContactService _phoneContactService;

        public ICommand ShowContactListCommand { get { return InitComand("ShowContactListCommand", () => ShowContactList()); } }
        public ICommand MakeCallCommand { get { return InitComand("MakeCallCommand", () => MakeCall()); } }

        public IDialingCallStateService DialingCallStateService { get; set; }
        public IDialingManagerService DialingManagerService { get; set; }

        public PhoneCallDialerPageViewModel(IPhoneCallPageService phoneCallPageService)
        {
            PageService = phoneCallPageService;
            // The page service is passed in, while the contact service is resolved from the
            // container.
            this.ResolveService(out _phoneContactService);
            this.MvxPhoneCallDialerPage = new MvxPhoneCallDialerPage();
            // The page object has to exist first, because its AddChar is handed to the dialer as
            // the key callback, so each key press extends the entry up to its 15-character limit.
            MvxPhoneDialer = new MvxPhoneDialer(MvxPhoneCallDialerPage.AddChar, _informationDialogService);
        }

        protected override void PreparePage()
        {
            base.PreparePage();
            // Captions are plain properties on the page, so they are set here without change
            // notifications.
            MvxPhoneCallDialerPage.CallButtonCaption = _languageService.GetValue(TranslationKeys.CONTACT_CALL_BUTTON_CAPTION);
            MvxPhoneCallDialerPage.PageLabel = _languageService.GetValue(TranslationKeys.CONTACT_CALL_PAGE_CAPTION);
        }

        private void ShowContactList()
        {
            if (!ValidatePhonePermissions()) return;
            _navigationService.Navigate<PhoneCallContactsPageViewModel>();
        }

        private void MakeCall()
        {
            if (!ValidatePhonePermissions()) return;
            _phoneContactService.MakePhoneCall(MvxPhoneCallDialerPage.EntryPhoneContact.Number);
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<WelcomePageViewModel>();
        }
    }

}
