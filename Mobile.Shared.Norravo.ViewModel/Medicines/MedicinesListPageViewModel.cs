/*
 * Lists the stored medicine reminder rules with the latest InvocationTime first, and passes a
 * chosen rule to the edit page through its static PARAMETER_MedicineRemindRule. OnPrepare creates
 * the page model and an empty collection, loads the rules, then sets the captions. ReloadData
 * attaches to every rule a RemoveCommand that deletes it through the page service and reloads the
 * list.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Medicines
{
    public class MedicinesListPageViewModel : MvxSharedViewModel<MvxMedicinesListPage, IMedicinesPageService>, IReturnableViewModel
    {
        #region Properties

        public MvxMedicinesListPage MvxMedicinesListPage
        {
            get => _mvxPage;
            set { SetProperty(ref _mvxPage, value); }
        }

        public ICommand AddCommand => InitComand(nameof(AddCommand), () => { InvokeAction(Add); });

        public ICommand EditCommand => InitComand(nameof(EditCommand), (MedicineRemindRule item) => { InvokeAction(() => { Edit(item); }); });

        #endregion

        #region Constructors

        public MedicinesListPageViewModel(IMedicinesPageService pageService) : base()
        {
            this.PageService = pageService;
        }

        #endregion

        #region Methods

        protected override void OnPrepare()
        {
            base.OnPrepare();
            _mvxPage = new MvxMedicinesListPage();
            // Must exist before ReloadData, which clears and refills this same collection.
            _mvxPage.MedicineRemindRules = new MvxObservableCollection<MedicineRemindRule>();

            this.ReloadData();
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.MEDICINES_LIST_PAGE_CAPTION); 
            _mvxPage.AddButtonCaption = _languageService.GetValue(TranslationKeys.MEDICINES_LIST_ADD_BUTTON_CAPTION);
        }

        private void Edit(MedicineRemindRule item)
        {
            MedicinesAddOrEditPageViewModel.PARAMETER_MedicineRemindRule = item;
            _navigationService.Navigate<MedicinesAddOrEditPageViewModel>();
        }

        private void Add()
        {
            // Null tells the edit page to start from a new empty rule.
            MedicinesAddOrEditPageViewModel.PARAMETER_MedicineRemindRule = default;
            _navigationService.Navigate<MedicinesAddOrEditPageViewModel>();
        }

        private void Remove(MedicineRemindRule item)
        {
            // On a false result the error dialog is shown and the list keeps its current items.
            if (!this.PageService.DeleteMedicineRemindRule(item))
            {
                this._informationDialogService.Show(InformationTypeEnum.Error, "Błąd zapisu danych!");
                return;
            }

            this.ReloadData();
        }

        private void ReloadData()
        {
            var models = this.PageService
                .GetMedicineRemindRules();
         
            // Each command captures its own rule, and the sort below keeps the same objects, so
            // every command still matches its row.
            models.ForEach(x => x.RemoveCommand = new MvxCommand(() => Remove(x)));
            // Descending order: times 07:00, 21:00 and 12:00 are shown as 21:00, 12:00, 07:00.
            models = models.OrderByDescending(x => x.InvocationTime).ToList();
            // Cleared and refilled in place, so the bound collection object stays the same.
            _mvxPage.MedicineRemindRules.Clear();
            _mvxPage.MedicineRemindRules.AddRange(new ObservableCollection<MedicineRemindRule>(models));
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<Welcome.WelcomePageViewModel>();
        }
        #endregion

    }
}
