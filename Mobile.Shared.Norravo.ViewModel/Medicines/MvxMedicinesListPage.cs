/*
 * Holds the medicine list page's bound state: two captions and the reminder rule collection, which
 * the list view model fills each time it prepares the page.
 */
using Mobile.Shared.Norravo.Model.DataView;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Medicines
{
    public class MvxMedicinesListPage : MvxNotifyPropertyChanged
    {
       #region Properties
        /// <summary>
        /// Both captions are set from translations in the list view model's OnPrepare.
        /// </summary>
        public string AddButtonCaption { get; set; }
        public string PageLabel { get; set; }

        public MvxObservableCollection<MedicineRemindRule> MedicineRemindRules { get; set; }

        #endregion

        #region Constructors
        public MvxMedicinesListPage()
        {
            // Created up front so ReloadData can clear and fill the same collection.
            this.MedicineRemindRules = new MvxObservableCollection<MedicineRemindRule>();
        }

        #endregion
    }
}
