/*
 * Shows the SMS thread linked to one message passed in through a static parameter, newest first,
 * and marks any unread messages in it as read each time it rebuilds. The page object and captions
 * are built in OnPrepare, the list is first filled in Initialize, and while the view is shown a
 * handler on the SMS service keeps it current. Reply hands the sender's name and address to the
 * SMS page; back returns to the SMS list.
 */
using MvvmCross.Commands;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.ViewModel.SMS
{
    public class SMSReadPageViewModel : MvxSharedViewModel<MvxSMSReadPage, ISMSReadPageService>, Model.Interfaces.IReturnableViewModel
    {
        public MvxSMSReadPage MvxSMSReadPage { get { return _mvxPage; } set { SetProperty(ref _mvxPage, value); } }
        /// <summary>
        /// Must be set before this view model is prepared; OnPrepare, every refresh and ReplySMS
        /// read it, and being static it is shared by every instance.
        /// </summary>
        public static PhoneSMS PARAMETER_PhoneSMS { get; set; }
        public ICommand ReplySMSCommand { get { return InitComand("ReplySMSCommand", () => InvokeAction(() => ReplySMS())); } }


        private readonly IPhoneSMSService _phoneSMSService;

        public SMSReadPageViewModel(ISMSReadPageService pageService)
        {
            PageService = pageService;
            this.ResolveService(out _phoneSMSService);
        }

        private void OnSMSListChange(object sender, EventArgs e)
        {
            RefreshSMSList();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // While the page is shown, any change to the SMS store rebuilds the thread, which also
            // marks newly arrived messages in it as read; changes made while it was hidden are
            // read now.
            _phoneSMSService.SMSListChanged += OnSMSListChange;
            RefreshSMSList();
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();
            // Paired with the subscription in ViewAppearing, so a hidden page no longer refreshes
            // or marks messages as read.
            _phoneSMSService.SMSListChanged -= OnSMSListChange;
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();
            // Assigned to the field directly, so no change notification is raised for the new page
            // object.
            _mvxPage = new MvxSMSReadPage();
            _mvxPage.ContactDisplayText = PARAMETER_PhoneSMS.DisplayName + " " + PARAMETER_PhoneSMS.DateText;
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.SMS_READ_PAGE_CAPTION);
            _mvxPage.ReplySMSButtonCaption = _languageService.GetValue(TranslationKeys.SMS_REPLY_BUTTON_CAPTION);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            RefreshSMSList();
        }

        private void RefreshSMSList()
        {
            List<PhoneSMS> currentSMSList = _phoneSMSService.GetAllLinkedSMSBySMS(PARAMETER_PhoneSMS)
                .OrderByDescending(x => x.RawDate).ToList();

            // The service is only called when at least one message in the thread is unread, and
            // then once for all of them.
            if (currentSMSList.Any(x => x.IsUnread))
                _phoneSMSService.MarkSMSAsRead(currentSMSList.Where(x => x.IsUnread).ToArray());

            _mvxPage.SMSList.Clear();
            _mvxPage.SMSList.AddRange(new MvxObservableCollection<PhoneSMS>(currentSMSList));
        }

        private void ReplySMS()
        {
            // Both values go through static parameters of the SMS page and are set before
            // navigating so they are in place when it opens.
            SMSPageViewModel.PARAMETER_DisplayName = PARAMETER_PhoneSMS.DisplayName;
            SMSPageViewModel.PARAMETER_Address = PARAMETER_PhoneSMS.Address;
            _navigationService.Navigate<SMSPageViewModel>();
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<SMSListPageViewModel>();
        }
    }
}
