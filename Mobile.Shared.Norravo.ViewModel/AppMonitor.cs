/*
 * Tracks how long the app has gone without navigation and sends the user to a reminder page once a
 * set limit is passed. InitializeNavigationViewModel records the target view model type and hooks
 * navigation so that each navigation stamps the activity time through PingActivity. Setting
 * LimitedNoActivityTimeSpan replaces the one-second timer, and each tick compares the idle span
 * with the limit. All state is static and shared by every caller.
 */
using Mobile.Shared.Norravo.ViewModel.Activity;
using MvvmCross;
using MvvmCross.ViewModels;
using System;
using System.Timers;

namespace Mobile.Shared.Norravo.ViewModel
{
    public static class AppMonitor
    {
        private static Type _activityReminderType;
        private static bool _initialized;

        private static DateTime? _lastActivityDateTime;
        private static TimeSpan? _limitedNoActivityTimeSpan;
        private static bool _limitedNoActivityEventRaised;

        public static void InitializeNavigationViewModel<T>() where T : IMvxViewModel
        {
            var navigationService = Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>();
            // Without a navigation service nothing is recorded, so _initialized stays false and
            // the reminder never navigates.
            if(navigationService == null)
            {
                return;
            }

            _activityReminderType = typeof(T);
            _initialized = true;

            navigationService.BeforeNavigate += (s, e) =>
            {
                PingActivity();
            };


        }

        public static void PingActivity()
        {
            _lastActivityDateTime = DateTime.Now;
        }

        /// <summary>
        /// Null until the first PingActivity; e.g. a last ping at 10:00:00 read at 10:02:30 gives
        /// 2.5 minutes.
        /// </summary>
        public static TimeSpan? NoActivityTimeSpan
        {
            get
            {
                if (_lastActivityDateTime != null)
                {
                    return DateTime.Now - _lastActivityDateTime;
                }

                return null;
            }
        }

        public static TimeSpan? LimitedNoActivityTimeSpan
        {
            get => _limitedNoActivityTimeSpan;
            set
            {
                InitTimer();
                _limitedNoActivityTimeSpan = value;
            }
        }

        public static Timer Timer { get; set; }

        /// <summary>
        /// The old timer is stopped and disposed first, so only one timer ticks after each change
        /// of the limit.
        /// </summary>
        private static void InitTimer()
        {
            Timer?.Stop();
            Timer?.Dispose();

            Timer = new Timer(1000);
            Timer.Start();

            // Reset so the new limit can trigger one navigation; after that the flag blocks
            // repeats until the limit is set again.
            _limitedNoActivityEventRaised = false;
            Timer.Elapsed += (s, e) =>
            {
                if (!_limitedNoActivityEventRaised)
                {
                    // A zero or negative limit turns the check off.
                    if (LimitedNoActivityTimeSpan.Value.Ticks > 0)
                    {
                        // Lifted comparison: while no activity has been recorded,
                        // NoActivityTimeSpan is null, the result is false and nothing happens.
                        if (NoActivityTimeSpan > LimitedNoActivityTimeSpan)
                        {
                            NavigateToActivityReminder();
                        }
                    }
                    
                }
            };
        }

        private static void NavigateToActivityReminder()
        {
            // Returning before setting the flag lets later ticks try again once initialization has
            // happened.
            if (!_initialized) return;

            _limitedNoActivityEventRaised = true;

            var navigationService = Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>();
            if (navigationService == null)
            {
                return;
            }

            navigationService.Navigate(_activityReminderType);
        }
    }
}
