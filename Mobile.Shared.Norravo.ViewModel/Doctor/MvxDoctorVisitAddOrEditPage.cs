/*
 * Holds the bound state of a doctor visit add or edit page: two captions and the meeting rule
 * being edited. It starts with a new empty rule. Only replacing the rule raises a change
 * notification; the captions are plain properties.
 */
using Mobile.Shared.Norravo.Model.DataView;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Doctor
{
    public class MvxDoctorVisitAddOrEditPage : MvxNotifyPropertyChanged
    {
        private DoctorMeetingRemindRule _doctorMeetingRemindRule;

        public MvxDoctorVisitAddOrEditPage()
        {
            DoctorMeetingRemindRule = new DoctorMeetingRemindRule(); 
        }

        public string SaveButtonCaption { get; set; }

        public string PageLabel { get; set; }

        public DoctorMeetingRemindRule DoctorMeetingRemindRule
        {
            get
            {
                return _doctorMeetingRemindRule;
            }
            set {
                _doctorMeetingRemindRule = value;
                RaisePropertyChanged(() => DoctorMeetingRemindRule);
            }
        }
    }
}
