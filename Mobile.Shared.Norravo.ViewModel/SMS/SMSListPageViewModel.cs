/*
 * Drives the SMS list screen, which shows the newest message per address, newest first, with
 * contact names filled in where a phone number matches a contact. Initialize builds the list on a
 * worker thread, and the service's SMSListChanged event rebuilds it until the view is destroyed.
 * Other pages get their data through static PARAMETER_ properties that must be set before Navigate
 * is called. Back always leads to the welcome page.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.ViewModel.Entry;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Mobile.Shared.Norravo.ViewModel.SMS
{
    public class SMSListPageViewModel : MvxSharedViewModel<MvxSMSListPage, ISMSListPageService>
                                        , IReturnableViewModel
    {
        private readonly IPhoneSMSService _phoneSMSService;
        private readonly IPhoneContactService _phoneContactService;

        public MvxSMSListPage MvxSMSListPage
        {
            get => _mvxPage;
            set => SetProperty(ref _mvxPage, value);
        }

        public System.Windows.Input.ICommand WriteSMSCommand
        {
            get => InitComand(
                nameof(WriteSMSCommand),
                new Action(() =>
                {
                    InvokeAction(WriteSMS);
                })
            );
        }

        public System.Windows.Input.ICommand OpenSMSCommand
        {
            get => InitComand<PhoneSMS>(
                nameof(OpenSMSCommand),
                new Action<PhoneSMS>((PhoneSMS sms) =>
            {
                    InvokeAction(OpenSMS, sms);
                })
            );
        }

        /// <summary>
        /// Set to true by SMSPageViewModel after a successful send, before it navigates here.
        /// </summary>
        public static bool PARAMETER_SleepRecomended { get; set; }

        public SMSListPageViewModel(ISMSListPageService pageService)
        {
            PageService = pageService;
            ResolveService(out _phoneSMSService);
            ResolveService(out _phoneContactService);

            // The handler keeps this view model reachable from the service until the view is
            // destroyed.
            _phoneSMSService.SMSListChanged += OnSMSListChange;
        }

        private void OnSMSListChange(object sender, EventArgs e)
        {
            RefreshSMSList();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Without this, later SMS changes would keep refilling the list of a destroyed page.
            _phoneSMSService.SMSListChanged -= OnSMSListChange;
        }

        protected override void PreparePage()
        {
            base.PreparePage();

            _mvxPage = new MvxSMSListPage();
            // The captions are set once; they raise no notification, so they must be in place
            // before the view binds.
            _mvxPage.WriteSMSButtonCaption = _languageService.GetValue(TranslationKeys.SMS_WRITE_BUTTON_CAPTION);
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.SMS_LIST_PAGE_CAPTION);
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            // Runs off the calling thread because the SMS and contact services are queried
            // synchronously.
            await Task.Run(RefreshSMSList);
        }

        private void RefreshSMSList()
        {
            // Covers a page whose list was replaced with null through the SMSList setter.
            if (_mvxPage.SMSList == null)
            {
                _mvxPage.SMSList = new MvxObservableCollection<PhoneSMS>();
            }

            // One message per address, sorted by RawDate; e.g. A's latest at 10:05 and B's at
            // 09:30 give A first, then B.
            var smsList = _phoneSMSService.GetDistinctNewestSMSPerAddress().OrderByDescending(x => x.RawDate).ToList();

            // If the contact lookup fails, the messages are still shown, some or all of them
            // without contact names.
            try
            {
                // Only addresses that look like phone numbers go to the contact lookup.
                var phoneAddresses = smsList.Where(x => x.IsAddressLooksLikePhoneNumber).Select(x => x.Address).ToList();
                var phoneContacts = _phoneContactService.GetPhoneContactByNumbers(phoneAddresses);

                smsList.ForEach(x =>
                {
                    // Matching is by exact address key; a message without a matching contact keeps
                    // the DisplayName it came with.
                    if (phoneContacts.ContainsKey(x.Address))
                    {
                        x.DisplayName = phoneContacts[x.Address].DisplayName;
                    }
                });
            }
            catch (Exception)
            {

            }

            // The list is cleared and refilled in place so bindings keep the same collection
            // instance; one refresh at a time, so two refreshes do not interleave.
            lock (_mvxPage.SMSList)
            {
                _mvxPage.SMSList.Clear();
                _mvxPage.SMSList.AddRange(new MvxObservableCollection<PhoneSMS>(smsList));
            }
        }

        private void WriteSMS()
        {
            // Stops here when ValidateSMSPermissions returns false, so the picker never opens.
            if (!ValidateSMSPermissions()) return;

            // SMSPageViewModel reads the commit type when it opens, clears both type fields and
            // takes the picked name and number.
            SelectionPhoneContactPageViewModel.PARAMETER_CommitableViewModel = typeof(SMSPageViewModel);
            SelectionPhoneContactPageViewModel.PARAMETER_ReturnableViewModel = typeof(SMSListPageViewModel);
            // Cleared so a number left over from an earlier pick is not carried into this one.
            SelectionPhoneContactPageViewModel.PARAMETER_PhoneNumber = null;

            _navigationService.Navigate<SelectionPhoneContactPageViewModel>();
        }

        private void OpenSMS(PhoneSMS sms)
        {
            // The read page takes the message from this static, so it is set before Navigate.
            SMSReadPageViewModel.PARAMETER_PhoneSMS = sms;
            _navigationService.Navigate<SMSReadPageViewModel>();
        }

        /// <summary>
        /// Back does not pop the stack; it always navigates to the welcome page.
        /// </summary>
        public void OnBackPressed()
        {
            _navigationService.Navigate<Welcome.WelcomePageViewModel>();
        }
    }
}
