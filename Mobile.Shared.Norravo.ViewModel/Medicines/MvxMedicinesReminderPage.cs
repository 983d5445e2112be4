/*
 * Bindable state of the reminder page. MedicinesName and MedicinesTimeText raise change
 * notifications, since the view model fills them on a background thread after display. The
 * captions, the message texts and the rule id are plain properties set while the page is prepared
 * or provided.
 */
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Medicines
{
    public class MvxMedicinesReminderPage : MvxNotifyPropertyChanged
    {
        #region Members
        private string _medicinesName;
        private string _medicinesTimeText;
        #endregion

        #region Properties

        public string MessageCaption { get; set; }

        public string MessageText { get; set; }

        public string MedicinesName
        {
            get => _medicinesName;
            set { _medicinesName = value; RaisePropertyChanged(nameof(MedicinesName)); }
        }

        public string MedicinesTimeText
        {
            get => _medicinesTimeText;
            set { _medicinesTimeText = value; RaisePropertyChanged(nameof(MedicinesTimeText)); }
        }

         public string CancelButtonCaption { get; set; }

        public string PageLabel { get; set; }

        /// <summary>
        /// Stays 0 until Provide sets it to the id of the rule to look up.
        /// </summary>
        public int MedicineRemindRuleId { get; set; }

        #endregion

        #region Constructors
        public MvxMedicinesReminderPage()
        {
        }

        #endregion
    }
}
