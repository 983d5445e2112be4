/*
 * Drives the settings page: it shows whether the app is the default SMS app, dialer and launcher,
 * and offers a command for each that asks the default application service for the change. The
 * request methods do not touch the flags; they are read in Initialize and read again in
 * OnPermissionChanged. Back returns to the welcome page.
 */
using MvvmCross.Commands;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using MvvmCross.Base;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Mobile.Shared.Plugin.PhoneContactSupport.Interfaces;
using MvvmCross;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.Welcome;

namespace Mobile.Shared.Norravo.ViewModel.Settings
{
    public class SettingsPageViewModel : MvxSharedViewModel<MvxSettingsPage, ISettingsPageService>,
        IReturnableViewModel , IPermissionConfirmableViewModel
    {
        public MvxSettingsPage MvxSettingsPage
        {
            get
            {
                return _mvxPage;
            }
            set { SetProperty(ref _mvxPage, value); }
        }

        public ICommand SetDefaultDialerCommand {
            get { return InitComand("SetDefaultDialerCommand", () => InvokeAction(() => SetDefaultDialer())); }
        }

        public ICommand SetDefaultLauncherCommand {
            get { return InitComand("SetDefaultLauncherCommand", () => InvokeAction(() => SetDefaultLauncher())); }
        }

        public ICommand SetDefaultSMSCommand
        {
            get { return InitComand("SetDefaultSMS", () => InvokeAction(() => SetDefaultSMS())); }
        }

        /// <summary>
        /// Only stores the page service; the page object is created in OnPrepare.
        /// </summary>
        public SettingsPageViewModel(ISettingsPageService pageService) {
            PageService = pageService;
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();
            // Initialize and OnPermissionChanged write the flags on this object, so it has to
            // exist before they run.
            MvxSettingsPage = new MvxSettingsPage();
            MvxSettingsPage.PageLabel = _languageService.GetValue(TranslationKeys.SETTINGS_PAGE_CAPTION);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            MvxSettingsPage.IsDefaultSMS = _defaultApplicationService.CheckChangeDefaultSMS();
            MvxSettingsPage.IsDefaultDialer = _defaultApplicationService.CheckChangeDefaultDialer();
            MvxSettingsPage.IsDefaultLauncher = _defaultApplicationService.CheckChangeDefaultLauncher();
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<WelcomePageViewModel>();
        }

        /// <summary>
        /// Only asks for the change; the SMS flag is refreshed later by OnPermissionChanged.
        /// </summary>
        private void SetDefaultSMS()
        {
            _defaultApplicationService.RequestChangeDefaultSMS();
        }

        private void SetDefaultDialer()
        {
            _defaultApplicationService.RequestChangeDefaultDialer();
        }

        private void SetDefaultLauncher()
        {
            _defaultApplicationService.RequestChangeDefaultLauncher();
        }

        /// <summary>
        /// Re-reads all three flags with the same checks as Initialize, so the page reflects the
        /// outcome of any change request.
        /// </summary>
        public void OnPermissionChanged()
        {
            MvxSettingsPage.IsDefaultSMS= _defaultApplicationService.CheckChangeDefaultSMS();
            MvxSettingsPage.IsDefaultDialer= _defaultApplicationService.CheckChangeDefaultDialer();
            MvxSettingsPage.IsDefaultLauncher = _defaultApplicationService.CheckChangeDefaultLauncher();
        }
    }

}
