/*
 * Holds the bound state of the inactivity reminder page and its countdown. Only MessageActionText
 * raises a change notification, so the countdown reaches the view through that text and not
 * through the counts.
 */
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.Activity
{
    public class MvxActivityReminderPage : MvxNotifyPropertyChanged
    {
        private string _messageActionText;

        public string MessageCaption { get; set; }
        public string MessageText { get; set; }

        public string MessageActionText
        {
            get { return _messageActionText; }
            set
            {
                _messageActionText = value;
                RaisePropertyChanged(() => MessageActionText);
            }
        }

        public string CancelButtonCaption { get; set; }

        public string PageLabel { get; set; }

        public int ElapsedSecondCount { get; set; }

        /// <summary>
        /// Fixed countdown length, in seconds.
        /// </summary>
        private int invocationSecondCount { get { return 30; } }

        /// <summary>
        /// Clamped at zero: 12 elapsed gives 18 remaining, and 31 elapsed gives 0.
        /// </summary>
        public int RemainedSecondCount { get { return invocationSecondCount >= ElapsedSecondCount ? invocationSecondCount - ElapsedSecondCount : 0; } }
    }
}
