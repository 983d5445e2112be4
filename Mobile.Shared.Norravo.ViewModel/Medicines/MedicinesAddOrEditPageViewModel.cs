/*
 * Edits one medicine reminder rule. OnPrepare builds a fresh page model and takes the rule left in
 * the static PARAMETER_MedicineRemindRule, or keeps the model's new empty rule. When the text
 * entry page was last committed for this type, OnPrepare copies the entered name into the rule and
 * clears that page's static parameters. The hour and minute commands only pick the unit that the
 * increase and decrease commands step. Save writes the rule through the page service and then goes
 * to the list; a failed save shows an error and stays here.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.ViewModel.Entry;
using MvvmCross;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Medicines
{
    public class MedicinesAddOrEditPageViewModel : MvxSharedViewModel<MvxMedicinesAddOrEditPage, IMedicinesPageService>, IReturnableViewModel
    {
        #region Properties

        /// <summary>
        /// Hand-off slot read by OnPrepare, and null means a new rule. The list page sets it before
        /// Add or Edit, and ChangeMedicineName sets it before opening the text entry page;
        /// OnPrepare does not reset it.
        /// </summary>
        public static MedicineRemindRule PARAMETER_MedicineRemindRule = default;

        public MvxMedicinesAddOrEditPage MvxMedicinesAddOrEditPage
        {
            get => _mvxPage;
            set { SetProperty(ref _mvxPage, value); }
        }

        public IHostService HostService { get; set; }

        public ICommand SaveCommand => InitComand(nameof(SaveCommand), () => { InvokeAction(Save); });

        public ICommand ChangeMedicineNameCommand => InitComand(nameof(ChangeMedicineNameCommand), () => { InvokeAction(ChangeMedicineName); });

        /// <summary>
        /// Increase and decrease step InvocationTime by one unit of the current IncreaseType; see
        /// ChangeTime.
        /// </summary>
        public ICommand IncreaseTimeCommand => InitComand(nameof(IncreaseTimeCommand), () => { InvokeAction(() => { ChangeTime(true); }); });

        public ICommand DecreaseTimeCommand => InitComand(nameof(DecreaseTimeCommand), () => { InvokeAction(() => { ChangeTime(false); }); });

        public ICommand SetActiveHoursCommand => InitComand(nameof(SetActiveHoursCommand), () => { IncreaseType = IncreaseTypeEnum.Hour; });

        public ICommand SetActiveMinutesCommand => InitComand(nameof(SetActiveMinutesCommand), () => { IncreaseType = IncreaseTypeEnum.Minute; });

        #endregion

        #region Members

        private enum IncreaseTypeEnum
        {
            Hour,
            Minute
        }

        /// <summary>
        /// Starts as Hour, the enum's first member, so the time buttons step hours until the
        /// minutes command is used.
        /// </summary>
        private IncreaseTypeEnum IncreaseType { get; set; }

        #endregion

        #region Constructors

        public MedicinesAddOrEditPageViewModel() : base()
        {
            PageService = Mvx.IoCProvider.Resolve<IMedicinesPageService>();
            HostService = Mvx.IoCProvider.Resolve<IHostService>();
        }

        #endregion

        #region Methods

        protected override void OnPrepare()
        {
            base.OnPrepare();
            _mvxPage = new MvxMedicinesAddOrEditPage();
            // The ?? keeps the new empty rule from the page constructor when the parameter is
            // null, as after Add.
            _mvxPage.MedicineRemindRule = PARAMETER_MedicineRemindRule ?? _mvxPage.MedicineRemindRule;
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.MEDICINES_EDIT_PAGE_CAPTION);
            _mvxPage.SaveButtonCaption = _languageService.GetValue(TranslationKeys.MEDICINES_EDIT_SAVE_BUTTON_CAPTION);

            // Only text committed for this view model is applied; arriving from the list page
            // leaves the rule as it was loaded.
            if (EntryTextPageViewModel.PARAMETER_CommitableViewModel == typeof(MedicinesAddOrEditPageViewModel))
            {
                switch (EntryTextPageViewModel.PARAMETER_PropertyName)
                {
                    case "MedicineName":
                        _mvxPage.MedicineRemindRule.MedicineName = EntryTextPageViewModel.PARAMETER_EntryText;
                        break;
                }

                // Reset so a later visit from the list does not apply the same name again.
                EntryTextPageViewModel.PARAMETER_EntryText = string.Empty;
                EntryTextPageViewModel.PARAMETER_CommitableViewModel = default;
                EntryTextPageViewModel.PARAMETER_ReturnableViewModel = default;
                EntryTextPageViewModel.PARAMETER_PropertyName = string.Empty;
            }
        }

        /// <summary>
        /// Hour mode moves by one hour and Minute mode by five minutes: from 08:00, decrease in
        /// Minute mode gives 07:55 and increase in Hour mode gives 09:00.
        /// </summary>
        private void ChangeTime(bool increase)
        {
            switch (IncreaseType)
            {
                case IncreaseTypeEnum.Hour:
                    _mvxPage.MedicineRemindRule.InvocationTime = _mvxPage.MedicineRemindRule.InvocationTime.AddHours(increase ? 1 : -1);
                    break;
                case IncreaseTypeEnum.Minute:
                    _mvxPage.MedicineRemindRule.InvocationTime = _mvxPage.MedicineRemindRule.InvocationTime.AddMinutes(increase ? 5 : -5);
                    break;
            }

            // Notifies on the whole page model so bindings re-read the rule's time.
            RaisePropertyChanged(nameof(MvxMedicinesAddOrEditPage));
        }

        private void Save()
        {
            // A false result means the save failed; the dialog is shown and the page is kept, so
            // the edits stay on screen.
            if (!this.PageService.SaveMedicineRemindRule(_mvxPage.MedicineRemindRule))
            {
                this._informationDialogService.Show(InformationTypeEnum.Error, "Błąd zapisu danych!");
                return;
            }

            _navigationService.Navigate<MedicinesListPageViewModel>();
        }

        /// <summary>
        /// Passes the current name and marks this view model as both the committer and the return
        /// target, so OnPrepare picks the text up again for the same rule.
        /// </summary>
        private void ChangeMedicineName()
        {
            // Storing the rule lets OnPrepare restore it, with any unsaved time change, when the
            // entry page returns here, before the new name is set.
            PARAMETER_MedicineRemindRule = _mvxPage.MedicineRemindRule;
            EntryTextPageViewModel.PARAMETER_EntryText = _mvxPage.MedicineRemindRule.MedicineName;
            EntryTextPageViewModel.PARAMETER_PropertyName = "MedicineName";
            EntryTextPageViewModel.PARAMETER_CommitableViewModel = typeof(MedicinesAddOrEditPageViewModel);
            EntryTextPageViewModel.PARAMETER_ReturnableViewModel = typeof(MedicinesAddOrEditPageViewModel);
            _navigationService.Navigate<EntryTextPageViewModel>();
        }

        /// <summary>
        /// Leaves without saving; the list loads its rules from the service again in its own
        /// OnPrepare.
        /// </summary>
        public void OnBackPressed()
        {
            _navigationService.Navigate<MedicinesListPageViewModel>();
        }
        #endregion

    }
}
