/*
 * Holds the state bound by the inactivity rule edit page: two captions and the rule being edited.
 * It starts with a new empty rule. Only replacing the rule raises a change notification; the
 * captions are plain properties that notify nothing when set.
 */
using Mobile.Shared.Norravo.Model.DataView;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Activity
{
    public class MvxActivityEditPage : MvxNotifyPropertyChanged
    {
        private InactivityPhoneRule _inactivityPhoneRule;

        public MvxActivityEditPage()
        {
            InactivityPhoneRule = new InactivityPhoneRule(); 
        }

        public string SaveButtonCaption { get; set; }

        public string PageLabel { get; set; }

        public InactivityPhoneRule InactivityPhoneRule
        {
            get
            {
                return _inactivityPhoneRule;
            }
            set {
                _inactivityPhoneRule = value;
                RaisePropertyChanged(() => InactivityPhoneRule);
            }
        }
    }
}
