/*
 * Bindable state of the edit page. Only MedicineRemindRule raises change notifications; the two
 * captions are plain properties set before the page is shown. The constructor puts in a new empty
 * rule, so the rule starts non-null.
 */
using Mobile.Shared.Norravo.Model.DataView;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Medicines
{
    public class MvxMedicinesAddOrEditPage : MvxNotifyPropertyChanged
    {
        #region Members
        private MedicineRemindRule _medicineRemindRule;
        #endregion

        #region Properties
        public string SaveButtonCaption { get; set; }

        public string PageLabel { get; set; }
           
        public MedicineRemindRule MedicineRemindRule
        {
            get => _medicineRemindRule;
            set { _medicineRemindRule = value; RaisePropertyChanged(nameof(MedicineRemindRule)); }
        }

        #endregion

        #region Constructors
        public MvxMedicinesAddOrEditPage()
        {
            this.MedicineRemindRule = new MedicineRemindRule();
        }

        #endregion
    }
}
