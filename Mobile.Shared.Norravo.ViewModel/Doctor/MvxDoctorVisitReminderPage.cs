/*
 * Holds the bound state of the doctor visit reminder page. Only DoctorName and MeetingDetailsText
 * raise change notifications; these are the values the view model fills after the rule loads. The
 * id and the captions are plain properties.
 */
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Doctor
{
    public class MvxDoctorVisitReminderPage : MvxNotifyPropertyChanged
    {
        private string _doctorName;
        private string _meetingDetailsText;

        public string PageLabel { get; set; }
        public string CancelButtonCaption { get; set; }

        public string MessageCaption { get; set; }
        public string MessageText { get; set; }

        /// <summary>
        /// Set by the view model's Provide and used to look up the rule.
        /// </summary>
        public int DoctorMeetingRemindRuleId { get; set; }

        public string DoctorName
        {
            get { return _doctorName; }
            set
            {
                _doctorName = value;
                RaisePropertyChanged(() => DoctorName);
            }
        }

        public string MeetingDetailsText
        {
            get { return _meetingDetailsText;}
            set
            {
                _meetingDetailsText = value;
                RaisePropertyChanged(() => MeetingDetailsText);
            }
        }
    }
}
