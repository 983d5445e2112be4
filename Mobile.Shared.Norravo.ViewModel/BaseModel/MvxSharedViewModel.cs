/*
 * Base for the app's page view models, pairing a bindable page state object with a service for the
 * page's module. The constructor resolves the language, dialog, navigation, permission and
 * default-app services from the MvvmCross IoC container, and each derived class assigns the page
 * service itself. Prepare runs OnPrepare, which calls the empty PreparePage hook, inside a handler
 * that shows exceptions in a dialog. InitComand builds each command once, caches it by name and
 * wraps it in the same handler. Two checks gate calling and messaging features on the default-app
 * role and on permissions.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.BaseModel
{
    public class MvxSharedViewModel<TMvxT, TPageService> : MvxViewModel where TMvxT : MvxNotifyPropertyChanged
    {
        #region Settings

        /// <summary>
        /// Derived classes create and fill this object, usually in OnPrepare, and expose it through
        /// a bindable property of their own.
        /// </summary>
        protected TMvxT _mvxPage;

        protected readonly IInformationDialogService _informationDialogService;

        // Typ serwisu służącego komunikacji z odpowiednim modułem UI.
        protected TPageService PageService;

        protected readonly ILanguageService _languageService;

        protected readonly IMvxNavigationService _navigationService;

        protected readonly IPermissionService _permissionService;

        protected readonly IDefaultApplicationService _defaultApplicationService;

        #endregion

        /// <summary>
        /// Keyed by command name and kept for the view model's lifetime. The plain and generic
        /// InitComand overloads share it.
        /// </summary>
        protected Dictionary<string, IMvxCommand> MvxCommandDictionary { get; set; } = new Dictionary<string, IMvxCommand>();

        #region Constructors

        /// <summary>
        /// Runs before a derived constructor's body, so the services already exist when that body
        /// assigns PageService.
        /// </summary>
        public MvxSharedViewModel() : base()
        {
            ResolveService(out _languageService);
            ResolveService(out _informationDialogService);
            ResolveService(out _navigationService);
            ResolveService(out _permissionService);
            ResolveService(out _defaultApplicationService);
        }

        protected void ResolveService<TService>(out TService service) where TService : class
        {
            service = MvvmCross.Mvx.IoCProvider.Resolve<TService>();
        }

        #endregion

        #region Methods

        public override void Prepare()
        {
            base.Prepare();
            // An exception from OnPrepare or any override is shown as an error dialog instead of
            // leaving Prepare.
            RunActionWithDialogService(OnPrepare);
        }

        /// <summary>
        /// The overrides in these view models call base first, so PreparePage runs before their own
        /// setup.
        /// </summary>
        protected virtual void OnPrepare()
        {
            PreparePage();
        }

        protected virtual void PreparePage()
        {

        }

        protected virtual ICommand InitComand(string actionName, Action action)
        {
            // The first action registered under a name wins. A later call with the same name but a
            // different action gets the cached command.
            if (MvxCommandDictionary.ContainsKey(actionName))
                return MvxCommandDictionary[actionName];

            MvxCommandDictionary.Add(actionName, new MvxCommand(() => RunActionWithDialogService(action)));

            return MvxCommandDictionary[actionName];
        }

        protected virtual ICommand InitComand<T>(string actionName, Action<T> action)
        {
            if (MvxCommandDictionary.ContainsKey(actionName))
                return MvxCommandDictionary[actionName];

            // The parameter from the command is passed on to the action through the handler.
            MvxCommandDictionary.Add(actionName, new MvxCommand<T>((t) => RunActionWithDialogService(action, t)));

            return MvxCommandDictionary[actionName];
        }

        /// <summary>
        /// Without a name the calling property's name keys the command.
        /// </summary>
        protected ICommand InitComand(Action action, [CallerMemberName] string actionName = null)
        {
            return InitComand(actionName, action);
        }

        /// <summary>
        /// Generic counterpart of the overload above, keyed the same way by the calling member's
        /// name.
        /// </summary>
        protected ICommand InitComand<T>(Action<T> action, [CallerMemberName] string actionName = null)
        {
            return InitComand<T>(actionName, action);
        }

        /// <summary>
        /// The console gets the full exception; the dialog gets only its message, or an empty
        /// string.
        /// </summary>
        private void RunActionWithDialogService(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);

                _informationDialogService?.Show(InformationTypeEnum.Error, ex?.Message ?? string.Empty);
            }
        }

        private void RunActionWithDialogService<T>(Action<T> action, T t)
        {
            try
            {
                action.Invoke(t);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);

                _informationDialogService?.Show(InformationTypeEnum.Error, ex?.Message ?? string.Empty);
            }
        }

        /// <summary>
        /// Runs the action directly, with no handling of its own, and does nothing for a null
        /// action. Commands still get the handler from InitComand.
        /// </summary>
        public virtual void InvokeAction(Action action)
        {
            action?.Invoke();
        }

        public virtual void InvokeAction<T>(Action<T> action, T t)
        {
            action?.Invoke(t);
        }

        public bool ValidatePhonePermissions()
        {
            // The default-app check runs first, so a missing permission is reported only once the
            // role is held.
            if (_defaultApplicationService.CheckChangeDefaultDialer() == false)
            {
                _informationDialogService.Show(InformationTypeEnum.Error, _languageService.GetValue(TranslationKeys.NO_DEFAULT_DIALER_APP_CONFIGURED));
                return false;
            }

            if (_permissionService.CheckPhonePermissions() == false)
            {
                _informationDialogService.Show(InformationTypeEnum.Error, _languageService.GetValue(TranslationKeys.NO_PERMISSION_FOR_REQUIRED_PERMISSIONS));
                // Asks for the permissions but still returns false, so the user must trigger the
                // action again after granting them.
                _permissionService.RequestPhonePermissions();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same two-step check as ValidatePhonePermissions, applied to SMS.
        /// </summary>
        public bool ValidateSMSPermissions()
        {
            if (_defaultApplicationService.CheckChangeDefaultSMS() == false)
            {
                _informationDialogService.Show(InformationTypeEnum.Error, _languageService.GetValue(TranslationKeys.NO_DEFAULT_SMS_APP_CONFIGURED));
                return false;
            }

            if (_permissionService.CheckSMSPermissions() == false)
            {
                _informationDialogService.Show(InformationTypeEnum.Error, _languageService.GetValue(TranslationKeys.NO_PERMISSION_FOR_REQUIRED_PERMISSIONS));
                _permissionService.RequestSMSPermissions();
                return false;
            }

            return true;
        }

        #endregion
    }
}
