/*
 * Drives the home screen. OnPrepare builds a localized MvxWelcomePage, and Initialize reads the
 * inactivity rule to arm the AppMonitor idle limit and request permissions. Every button command
 * and the settings action pass through the overridden InvokeAction, which checks all permissions
 * before navigating or placing a call. The Friend, SMS and SOS paths then run a second, narrower
 * permission check. ViewAppeared uses the first-launch flag to send a new user to settings.
 */
using Mobile.Shared.Norravo.Model;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.ViewModel.Friend;
using Mobile.Shared.Norravo.ViewModel.PhoneCall;
using Mobile.Shared.Norravo.ViewModel.SMS;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;

namespace Mobile.Shared.Norravo.ViewModel.Welcome
{
    /// <summary>
    /// Home screen: each button goes through InvokeAction, so nothing opens until all permissions
    /// are granted.
    /// </summary>
    public class WelcomePageViewModel : MvxSharedViewModel<MvxWelcomePage, IWelcomePageService>
                                      , ISettingsMovableViewModel
                                      , IPermissionConfirmableViewModel
    {
        /// <summary>
        /// Supplies the inactivity rule, which is read twice: once in Initialize for the idle
        /// limit, and again on each SOS press for the emergency number.
        /// </summary>
        private readonly IActivityPageService _activityPageService;
        /// <summary>
        /// Used only by ShowSOSPage to place the emergency call.
        /// </summary>
        private readonly IPhoneContactService _phoneContactService;

        /// <summary>
        /// SetProperty raises a change notification, so replacing the page object in OnPrepare
        /// updates bindings to the new MvxWelcomePage and its clock.
        /// </summary>
        public MvxWelcomePage MvxWelcomePage
        {
            get => _mvxPage;
            set => SetProperty(ref _mvxPage, value);
        }

        public System.Windows.Input.ICommand GoToPhoneCallCommand
        {
            // Commands are built through InitComand keyed by name, so each getter call reuses the
            // stored command.
            get => InitComand(
                nameof(GoToPhoneCallCommand),
                new Action(() =>
                {
                    // Calls the permission-gated InvokeAction override below, so these lambdas
                    // inherit its check, warning and re-request.
                    InvokeAction(ShowPhoneCallPage);
                })
            );
        }

        public System.Windows.Input.ICommand GoToFriendCommand
        {
            get => InitComand(
                nameof(GoToFriendCommand),
                new Action(() =>
                {
                    InvokeAction(ShowFriendPage);
                })
            );
        }

        public System.Windows.Input.ICommand GoToSMSCommand
        {
            get => InitComand(
                nameof(GoToSMSCommand),
                new Action(() =>
                {
                    InvokeAction(ShowSMSListPage);
                })
            );
        }

        public System.Windows.Input.ICommand GoToSOSCommand
        {
            get => InitComand(
                nameof(GoToSOSCommand),
                new Action(() =>
                {
                    // SOS passes two gates: all permissions via InvokeAction, then phone
                    // permissions inside ShowSOSPage.
                    InvokeAction(ShowSOSPage);
                })
            );
        }

        public System.Windows.Input.ICommand GoToActivityCommand
        {
            get => InitComand(
                nameof(GoToActivityCommand),
                new Action(() =>
                {
                    InvokeAction(ShowActivityPage);
                })
            );
        }

        public System.Windows.Input.ICommand GoToDoctorCommand
        {
            get => InitComand(
                nameof(GoToDoctorCommand),
                new Action(() =>
                {
                    InvokeAction(ShowDoctorPage);
                })
            );
        }

        public System.Windows.Input.ICommand GoToMedicinesCommand
        {
            get => InitComand(
                nameof(GoToMedicinesCommand),
                new Action(() =>
                {
                    InvokeAction(ShowMedicinesPage);
                })
            );
        }

        /// <summary>
        /// Resolved here so the fields are ready before OnPrepare and Initialize run.
        /// </summary>
        public WelcomePageViewModel(IWelcomePageService pageService)
        {
            PageService = pageService;
            ResolveService(out _activityPageService);
            ResolveService(out _phoneContactService);
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();
            // Only TimeTextMask is localized; DateTextMask stays "{0}" and shows the raw date.
            MvxWelcomePage = new MvxWelcomePage()
            {
                TimeTextMask = _languageService.GetValue(TranslationKeys.WELCOME_TIME_TEXT_MASK),
                PageLabel = _languageService.GetValue(TranslationKeys.WELCOME_PAGE_CAPTION),
                PhoneCallButtonCaption = _languageService.GetValue(TranslationKeys.WELCOME_PHONECALL_BUTTON_CAPTION),
                FriendButtonCaption = _languageService.GetValue(TranslationKeys.WELCOME_FRIEND_BUTTON_CAPTION),
                SMSButtonCaption = _languageService.GetValue(TranslationKeys.WELCOME_SMS_BUTTON_CAPTION),
                SOSButtonCaption = _languageService.GetValue(TranslationKeys.WELCOME_SOS_BUTTON_CAPTION),
                ActivityButtonCaption = _languageService.GetValue(TranslationKeys.WELCOME_ACTIVITY_BUTTON_CAPTION),
                DoctorButtonCaption = _languageService.GetValue(TranslationKeys.WELCOME_DOCTOR_BUTTON_CAPTION),
                MedicinesButtonCaption = _languageService.GetValue(TranslationKeys.WELCOME_MEDICINES_BUTTON_CAPTION)
            };
        }

        public async override Task Initialize()
        {
            await base.Initialize();

            // With no inactivity rule, both the idle limit and the permission request are skipped
            // on this launch.
            InactivityPhoneRule inactivityPhoneRule = _activityPageService.GetInactivityPhoneRule();
            // Only the rule's presence is checked here. Its TimeSpan is handed on unchanged, and
            // the zero-or-negative case is handled in AppMonitor.
            if (inactivityPhoneRule == null)
            {
                return;
            }

            // Assigning starts the idle timer; a rule with a zero span leaves the reminder off.
            AppMonitor.LimitedNoActivityTimeSpan = inactivityPhoneRule.TimeSpan;

            // Permissions are requested only after the idle timer is armed. When there is no rule,
            // the first request comes only from a button press or from the first-launch settings
            // jump, both via InvokeAction.
            _permissionService.RequestAllPermissions();
        }

        /// <summary>
        /// Runs the action only when every permission is held; otherwise warns, asks again and
        /// drops the action.
        /// </summary>
        public override void InvokeAction(Action action)
        {
            // Checked on every press, so a permission revoked while the app runs blocks the next
            // action.
            if(!_permissionService.CheckAllPermissions())
            {
                _informationDialogService.Show(Model.Enumerators.InformationTypeEnum.Warning, _languageService.GetValue(TranslationKeys.NO_PERMISSION_FOR_REQUIRED_PERMISSIONS));
                // The action is not queued. After granting permissions, the user must press the
                // button again.
                _permissionService.RequestAllPermissions();

                return;
            }

            // The null-conditional call means a null action passes the gate and does nothing.
            action?.Invoke();
        }

        /// <summary>
        /// The dialer, activity, doctor and medicines pages rely only on the all-permissions gate.
        /// Friend, SMS and SOS add a specific validation first.
        /// </summary>
        private void ShowPhoneCallPage()
        {
            _navigationService.Navigate<PhoneCallDialerPageViewModel>();
        }

        private void ShowFriendPage()
        {
            // A failed phone validation simply skips navigation. Any message comes from the base
            // validation method.
            if (!ValidatePhonePermissions())
            {
                return;
            }

            _navigationService.Navigate<FriendContactsPageViewModel>();
        }

        private void ShowActivityPage()
        {
            _navigationService.Navigate<Activity.ActivityEditPageViewModel>();
        }

        private void ShowDoctorPage()
        {
            _navigationService.Navigate<Doctor.DoctorVisitListPageViewModel>();
        }

        private void ShowMedicinesPage()
        {
            _navigationService.Navigate<Medicines.MedicinesListPageViewModel>();
        }

        private void ShowSMSListPage()
        {
            // The SMS list page is reached only when SMS permissions pass.
            if (!ValidateSMSPermissions())
            {
                return;
            }

            _navigationService.Navigate<SMSListPageViewModel>();
        }

        private void ShowSOSPage()
        {
            if (!ValidatePhonePermissions())
            {
                return;
            }

            // The emergency number comes from the inactivity rule; without a rule or number it
            // falls back to 112.
            string phoneNumber = _activityPageService.GetInactivityPhoneRule()?.PhoneNumber;
            // Null and empty strings are treated alike, so a rule whose PhoneNumber is "" still
            // dials 112.
            if (string.IsNullOrEmpty(phoneNumber))
            {
                _phoneContactService.MakePhoneCall("112");
                // Returning here makes each SOS press place exactly one call, either to the
                // fallback or to the rule's number.
                return;
            }

            _phoneContactService.MakePhoneCall(phoneNumber);
        }

        public void OnSettingsPressed()
        {
            // Settings is gated like the buttons, so a user without all permissions cannot reach
            // settings from here either.
            InvokeAction(() =>
            {
                _navigationService.Navigate<Settings.SettingsPageViewModel>();
            });
        }

        /// <summary>
        /// Intentionally empty: a permission change needs no refresh here.
        /// </summary>
        public void OnPermissionChanged()
        {
            
        }

        public override void ViewAppeared()
        {
            // Runs on every appearance, including returns from other pages. Only the first-launch
            // check limits the settings jump to once.
            base.ViewAppeared();

            // On first launch it opens settings once. The launch is marked even when permissions
            // block navigation, so settings are not forced again.
            if (_defaultApplicationService.CheckApplicationFirstLaunch())
            {
                InvokeAction(() => {
                    _navigationService.Navigate<Settings.SettingsPageViewModel>();
                });

                // Marked after the InvokeAction attempt, so the check is true only on the first
                // appearance and later appearances skip this block.
                _defaultApplicationService.MarkApplicationFirstLaunch();                
            }
        }
    }
}
