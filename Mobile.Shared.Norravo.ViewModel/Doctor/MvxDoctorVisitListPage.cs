/*
 * Holds the bound state of the doctor visit list page: captions and a rule list that starts empty.
 * The collection notifies on its own changes, but assigning a new collection raises nothing.
 */
using Mobile.Shared.Norravo.Model.DataView;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Doctor
{
    public class MvxDoctorVisitListPage : MvxNotifyPropertyChanged
    {
        public MvxDoctorVisitListPage()
        {
            DoctorMeetingRemindRules = new MvxObservableCollection<DoctorMeetingRemindRule>();
        }

        public string AddButtonCaption { get; set; }

        public string PageLabel { get; set; }

        public MvxObservableCollection<DoctorMeetingRemindRule> DoctorMeetingRemindRules { get; set; }
    }
}
