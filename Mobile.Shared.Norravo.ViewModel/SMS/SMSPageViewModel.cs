/*
 * Drives the compose page: the user types into a phone keyboard buffer and sends its text to a
 * recipient chosen earlier. OnPrepare rebuilds the page and clears the buffer. It then takes the
 * recipient from the contact picker's static results when the picker was opened for this page;
 * otherwise it keeps the page's own static PARAMETER_ fields as they were last set. A successful
 * send returns to the SMS list with a flag set; a failure shows the service's error message and
 * stays on the page.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.ViewModel.Entry;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using System;

namespace Mobile.Shared.Norravo.ViewModel.SMS
{
    public class SMSPageViewModel : MvxSharedViewModel<MvxSMSPage, ISMSPageService>
                                    , IReturnableViewModel
    {
        private readonly IPhoneSMSService _phoneSMSService;

        public MvxSMSPage MvxSMSPage
        {
            get => _mvxPage;
            set => SetProperty(ref _mvxPage, value);
        }

        public MvxPhoneKeyboard MvxPhoneKeyboard { get; set; }

        public IHostService HostService { get; set; }

        public System.Windows.Input.ICommand SendSMSCommand
        {
            get => InitComand(
                nameof(SendSMSCommand),
                new Action(() =>
                {
                    InvokeAction(SendSMS);
                })
            );
        }

        /// <summary>
        /// Kept between openings; e.g. after contact X is picked, opening this page again without
        /// the picker still addresses X.
        /// </summary>
        public static string PARAMETER_DisplayName { get; set; }
        public static string PARAMETER_Address { get; set; }

        public SMSPageViewModel(ISMSPageService pageService)
        {
            PageService = pageService;
            ResolveService(out _phoneSMSService);
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();
            _mvxPage = new MvxSMSPage();
            MvxPhoneKeyboard = new MvxPhoneKeyboard();

            MvxSMSPage.PageLabel = _languageService.GetValue(TranslationKeys.SMS_PAGE_CAPTION);
            MvxSMSPage.SendSMSButtonCaption = _languageService.GetValue(TranslationKeys.SMS_SEND_BUTTON_CAPTION);

            MvxPhoneKeyboard.KeyboardBuffer = string.Empty;

            // Only a pick made for this page is taken, and clearing the type fields keeps the same
            // result from being applied again.
            if (SelectionPhoneContactPageViewModel.PARAMETER_CommitableViewModel == typeof(SMSPageViewModel))
            {
                SelectionPhoneContactPageViewModel.PARAMETER_CommitableViewModel = null;
                SelectionPhoneContactPageViewModel.PARAMETER_ReturnableViewModel = null;

                PARAMETER_DisplayName = SelectionPhoneContactPageViewModel.PARAMETER_DisplayName;
                PARAMETER_Address = SelectionPhoneContactPageViewModel.PARAMETER_PhoneNumber;
            }

            // The name shown comes from the static field, so it matches the address the message
            // will be sent to.
            _mvxPage.ContactDisplayText = PARAMETER_DisplayName;
        }

        private void SendSMS()
        {
            // A null or empty buffer sends nothing and shows no message.
            if (string.IsNullOrEmpty(MvxPhoneKeyboard.KeyboardBuffer))
            {
                return;
            }

            // SendSms reports failure through its return value, and errorMessage is shown to the
            // user as given.
            if(!_phoneSMSService.SendSms(MvxPhoneKeyboard.KeyboardBuffer, PARAMETER_Address, out string errorMessage))
            {
                _informationDialogService.Show(Model.Enumerators.InformationTypeEnum.Error, errorMessage);
                return;
            }

            // Set before Navigate so the list page sees the flag when it opens.
            SMSListPageViewModel.PARAMETER_SleepRecomended = true;
            _navigationService.Navigate<SMSListPageViewModel>();

        }

        public void OnBackPressed()
        {
            // Leaves the draft behind; the buffer is emptied the next time OnPrepare runs.
            _navigationService.Navigate<SMSListPageViewModel>();
        }
    }
}
