/*
 * Shows a reminder for one doctor meeting rule, identified by the id handed over through Provide.
 * Provide stores the id on the page and loads the rule from the doctor page service on a
 * background task. It copies the doctor name and meeting text, which notify bindings. OnPrepare
 * and Initialize fill the captions and message texts, and Cancel returns to the welcome page.
 */
using System;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using System.Windows.Input;
using System.Threading.Tasks;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using Mobile.Shared.Norravo.Model.Enumerators;

namespace Mobile.Shared.Norravo.ViewModel.Doctor
{
    public class DoctorVisitReminderPageViewModel : MvxSharedViewModel<MvxDoctorVisitReminderPage, Model.ModuleInterfaces.IDoctorPageService>, IProvidable
    {
        public MvxDoctorVisitReminderPage MvxDoctorVisitReminderPage
        {
            get { return _mvxPage; }
            set
            {
                SetProperty(ref _mvxPage, value, nameof(MvxDoctorVisitReminderPage));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return InitComand("CancelCommand", () => InvokeAction(OnCancel));
            }
        }

        /// <summary>
        /// The page service arrives through the constructor here, unlike in the activity pages. The
        /// page object is also created here, so it exists whichever of Provide, Prepare or
        /// Initialize runs first.
        /// </summary>
        public DoctorVisitReminderPageViewModel(Model.ModuleInterfaces.IDoctorPageService pageService)
        {
            PageService = pageService;
            _mvxPage = new MvxDoctorVisitReminderPage();
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();

            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_REMINDER_PAGE_CAPTION);
            _mvxPage.CancelButtonCaption = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_REMINDER_CANCEL_BUTTON_CAPTION);
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            _mvxPage.MessageCaption = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_REMINDER_PAGE_MESSAGE_CAPTION);
            _mvxPage.MessageText = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_REMINDER_PAGE_MESSAGE_TEXT);
        }

        private async Task RefreshDoctorMeetingRemindRuleInformation()
        {
            await Task.Run(() =>
            {
                // Runs through Task.Run, so the lookup and the property updates happen off the
                // calling thread.
                var message = PageService.GetDoctorMeetingRemindRuleById(_mvxPage.DoctorMeetingRemindRuleId);

                // If no rule exists for the id, the name and text stay as they were.
                if (message == null)
                    return;

                _mvxPage.DoctorName = message.Doctor;
                _mvxPage.MeetingDetailsText = message.DisplayText;
            });
        }

        public async void Provide(object obj)
        {
            // The argument must be a boxed int; anything else makes the cast throw, and nothing is
            // loaded.
            _mvxPage.DoctorMeetingRemindRuleId = (int)obj;
            await RefreshDoctorMeetingRemindRuleInformation();
        }

        private void OnCancel()
        {
            _navigationService.Navigate<WelcomePageViewModel>();
        }
    }
}
