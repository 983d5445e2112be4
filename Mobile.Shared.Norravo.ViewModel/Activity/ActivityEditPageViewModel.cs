/*
 * Edits the stored inactivity phone rule: the hour span after which inactivity counts, and the
 * phone number tied to it. OnPrepare loads the rule from the page service. When the user comes
 * back from the contact selection page, it applies the number picked there. That round trip runs
 * through static parameters on SelectionPhoneContactPageViewModel, which ChangePhoneNumber sets
 * and OnPrepare clears. The plus and minus commands change the hour count in place, and Save
 * persists the rule, passes its span to AppMonitor and opens the welcome page.
 */
using System.Windows.Input;
using System;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using MvvmCross;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using Mobile.Shared.Norravo.ViewModel.Entry;

namespace Mobile.Shared.Norravo.ViewModel.Activity
{
    public class ActivityEditPageViewModel : MvxSharedViewModel<MvxActivityEditPage, IActivityPageService>, IReturnableViewModel
    {
        public MvxActivityEditPage MvxActivityEditPage
        {
            get { return _mvxPage; }
            set
            {
                SetProperty(ref _mvxPage, value, nameof(MvxActivityEditPage));
            }
        }

        public IHostService HostService { get; set; }

        public ICommand SaveCommand
        {
            get
            {
                // InitComand builds each command once and caches it under its name, so repeated
                // binding reads return the same instance. An exception from the action is caught
                // and shown as an error dialog.
                return InitComand("SaveCommand", () => InvokeAction(Save));
            }
        }

        public ICommand ChangePhoneNumberCommand
        {
            get
            {
                return InitComand("ChangePhoneNumberCommand", () => InvokeAction(ChangePhoneNumber));
            }
        }

        public ICommand IncreaseTimeCommand
        {
            get
            {
                return InitComand("IncreaseTimeCommand", () => InvokeAction(() => ChangeTime(true)));
            }
        }

        public ICommand DecreaseTimeCommand
        {
            get
            {
                return InitComand("DecreaseTimeCommand", () => InvokeAction(() => ChangeTime(false)));
            }
        }

        public ActivityEditPageViewModel()
        {
            PageService = MvvmCross.Mvx.IoCProvider.Resolve<IActivityPageService>();
            HostService = MvvmCross.Mvx.IoCProvider.Resolve<IHostService>();
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();

            // Assigned to the field, not the property, so no change notification fires here. Each
            // prepare replaces any earlier page object with a fresh one.
            _mvxPage = new MvxActivityEditPage();
            _mvxPage.InactivityPhoneRule = PageService.GetInactivityPhoneRule();

            _mvxPage.PageLabel = _languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_SETTINGS_PAGE_CAPTION);

            _mvxPage.SaveButtonCaption = _languageService.GetValue(Model.Enumerators.TranslationKeys.ACTIVITY_SETTINGS_SAVE_BUTTON_CAPTION);

            // The picked number is applied only when this type started the selection. The three
            // parameters are then cleared so a later open of this page does not apply the same
            // number again. The number replaces the loaded one in memory only, until Save.
            if (SelectionPhoneContactPageViewModel.PARAMETER_CommitableViewModel == typeof(ActivityEditPageViewModel))
            {
                _mvxPage.InactivityPhoneRule.PhoneNumber = SelectionPhoneContactPageViewModel.PARAMETER_PhoneNumber;

                SelectionPhoneContactPageViewModel.PARAMETER_PhoneNumber = null;
                SelectionPhoneContactPageViewModel.PARAMETER_CommitableViewModel = null;
                SelectionPhoneContactPageViewModel.PARAMETER_ReturnableViewModel = null;
            }
        }

        private void ChangeTime(Boolean increase)
        {
            if (increase)
                _mvxPage.InactivityPhoneRule.HoursTimeSpan++;
            else
            {
                // Decreasing stops at zero: at 0 the count stays 0, and at 3 it becomes 2.
                if (_mvxPage.InactivityPhoneRule.HoursTimeSpan > 0)
                    _mvxPage.InactivityPhoneRule.HoursTimeSpan--;
            }

            // HoursTimeSpan changes inside the rule object, so the whole page property is raised
            // for bindings to re-read it.
            RaisePropertyChanged(() => MvxActivityEditPage);
        }

        private void Save()
        {
            var result = PageService.SaveInactivityPhoneRule(_mvxPage.InactivityPhoneRule);

            if (result == false)
            {
                _informationDialogService.Show(Model.Enumerators.InformationTypeEnum.Error, "Błąd zapisu danych!");
                return;
            }

            // Runs only after a successful save. The reminder page reads this value with no null
            // check.
            AppMonitor.LimitedNoActivityTimeSpan = _mvxPage.InactivityPhoneRule.TimeSpan;

            _navigationService.Navigate<WelcomePageViewModel>();           
        }

        private void ChangePhoneNumber()
        {
            // Without the default dialer role and phone permissions nothing is navigated;
            // ValidatePhonePermissions has already shown the error.
            if (ValidatePhonePermissions() == false)
                return;

            // OnPrepare checks for this commitable type on return. PhoneNumber is reset so a
            // number left over from an earlier pick is not read back.
            SelectionPhoneContactPageViewModel.PARAMETER_CommitableViewModel = typeof(ActivityEditPageViewModel);
            SelectionPhoneContactPageViewModel.PARAMETER_ReturnableViewModel = typeof(ActivityEditPageViewModel);
            SelectionPhoneContactPageViewModel.PARAMETER_PhoneNumber = null;
            _navigationService.Navigate<SelectionPhoneContactPageViewModel>();
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<WelcomePageViewModel>();
        }
    }
}
