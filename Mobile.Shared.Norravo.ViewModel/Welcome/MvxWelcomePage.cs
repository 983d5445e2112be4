using MvvmCross.ViewModels;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Mobile.Shared.Norravo.ViewModel.Welcome
{
    /// <summary>
    /// Bindable home screen state: button captions plus a clock refreshed every second on a
    /// background task.
    /// </summary>
    public class MvxWelcomePage : MvxNotifyPropertyChanged
    {
        public string PhoneCallButtonCaption { get; set; }
        public string FriendButtonCaption { get; set; }
        public string SMSButtonCaption { get; set; }
        public string SOSButtonCaption { get; set; }
        public string ActivityButtonCaption { get; set; }
        public string DoctorButtonCaption { get; set; }
        public string MedicinesButtonCaption { get; set; }

        private string _time;
        public string Time
        {
            // The mask wraps the raw value; with mask "{0}" and "09:05" the getter returns
            // "09:05". A mask lacking {0} hides the time.
            get => string.Format(TimeTextMask, _time);
            set => SetProperty(ref _time, value);
        }

        private string _date;
        public string Date
        {
            get => string.Format(DateTextMask, _date);
            set => SetProperty(ref _date, value);
        }

        public string PageLabel { get; set; }

        public string TimeTextMask { get; set; } = "{0}";

        public string DateTextMask { get; set; } = "{0}";

        public MvxWelcomePage()
        {
            // The loop starts on construction and holds the page weakly, so the page can be
            // collected; the loop ends with it.
            var page = new WeakReference<MvxWelcomePage>(this);
            Task.Run(() => StartClock(page));
        }

        /// <summary>
        /// The flag is set when the object is collected.
        /// </summary>
        ~MvxWelcomePage()
        {
            _disposed = true;
        }

        private bool _disposed = false;

        private static void StartClock(WeakReference<MvxWelcomePage> page)
        {
            while (ShowClock(page))
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Sets the time and date of a page still alive; the page is held only for this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool ShowClock(WeakReference<MvxWelcomePage> page)
        {
            if (!page.TryGetTarget(out var target) || target._disposed)
                return false;

            target.Time = DateTime.Now.ToString("HH:mm");
            // Format follows the current culture's month names, e.g. "05 Mar 2024".
            target.Date = DateTime.Now.ToString("dd MMM yyyy");
            return true;
        }
    }
}
