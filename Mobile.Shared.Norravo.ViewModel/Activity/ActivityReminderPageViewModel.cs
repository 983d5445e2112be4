/*
 * Counts down before calling a phone number after the user has been inactive. OnPrepare fills the
 * message texts, showing the configured inactivity span in whole hours. It then starts a
 * one-second timer that advances the page's elapsed-second count and refreshes the countdown text.
 * When no seconds remain, the timer is stopped and the rule's phone number is dialled, or a fixed
 * fallback number if the rule has none. Cancel stops the timer and goes back to the welcome page.
 */
using System.Windows.Input;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using System.Timers;
using Mobile.Shared.Norravo.ViewModel.Welcome;

namespace Mobile.Shared.Norravo.ViewModel.Activity
{
    public class ActivityReminderPageViewModel : MvxSharedViewModel<MvxActivityReminderPage, IActivityPageService>
    {
        private IPhoneContactService _phoneContactService;

        /// <summary>
        /// Created and started in OnPrepare. OnAlarmInvoke and OnCancel both stop it behind a null
        /// check, so they do nothing if the timer was never created.
        /// </summary>
        private Timer Timer { get; set; }

        public MvxActivityReminderPage MvxActivityReminderPage
        {
            get { return _mvxPage; }
            set
            {
                SetProperty(ref _mvxPage, value, nameof(MvxActivityReminderPage));
            }
        }

        public IHostService HostService { get; set; }

        public ICommand CancelCommand
        {
            get
            {
                return InitComand("CancelCommand", () => InvokeAction(OnCancel));
            }
        }

        public ActivityReminderPageViewModel()
        {
            _phoneContactService = MvvmCross.Mvx.IoCProvider.Resolve<IPhoneContactService>();

            PageService = MvvmCross.Mvx.IoCProvider.Resolve<IActivityPageService>();
            HostService = MvvmCross.Mvx.IoCProvider.Resolve<IHostService>();
        }

        protected override void OnPrepare()

       
        {
            base.OnPrepare();

            _mvxPage = new MvxActivityReminderPage();

            _mvxPage.MessageCaption = _languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_REMINDER_NO_ACTIVITY_TIMESPAN_CAPTION);

            // Value is read with no null check, so LimitedNoActivityTimeSpan must be set before
            // this page opens. Whole hours are shown: 1 day 2 hours shows 26.
            _mvxPage.MessageText = string.Format(_languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_REMINDER_NO_ACTIVITY_TIMESPAN_TEXT_MASK), (int)AppMonitor.LimitedNoActivityTimeSpan.Value.TotalHours);

            // Shows the starting count before the first tick: 30, while ElapsedSecondCount is 0.
            _mvxPage.MessageActionText = string.Format(_languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_REMINDER_SEND_ALARM_TEXT_MASK), _mvxPage.RemainedSecondCount);
            Timer = new Timer(1000);
            // With no synchronizing object set, System.Timers.Timer raises Elapsed on a
            // thread-pool thread, so this handler runs apart from the UI thread. Trace: after the
            // 30th tick, ElapsedSecondCount is 30, RemainedSecondCount is 0 and the alarm fires.
            Timer.Elapsed += (s, e) =>
            {
                // A tick queued before the timer was stopped does nothing.
                if (!Timer.Enabled) return;
                _mvxPage.ElapsedSecondCount++;
                _mvxPage.MessageActionText = string.Format(_languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_REMINDER_SEND_ALARM_TEXT_MASK), _mvxPage.RemainedSecondCount);

                if (_mvxPage.RemainedSecondCount <= 0)
                {
                    OnAlarmInvoke();
                }
            };
            Timer.Start();

            _mvxPage.PageLabel = _languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_REMINDER_PAGE_CAPTION);
            _mvxPage.CancelButtonCaption = _languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_REMINDER_CANCEL_BUTTON_CAPTION);
        }

        private void OnAlarmInvoke()
        {
            // Stopping first keeps later ticks, which would also find 0 seconds remaining, from
            // dialling again.
            Timer?.Stop();

            var phoneNumber = PageService.GetInactivityPhoneRule()?.PhoneNumber;

            // A missing rule and an empty number both lead to the fixed number.
            if (string.IsNullOrEmpty(phoneNumber))
            {
                _phoneContactService.MakePhoneCall("112");

                return;
            }

            _phoneContactService.MakePhoneCall(phoneNumber);
        }

        private void OnCancel()
        {
            Timer?.Stop();
            _navigationService.Navigate<WelcomePageViewModel>();
        }
    }
}
