/*
 * Drives the in-call page. PreparePage builds the page model with the caller number, accept-button
 * visibility, state captions and contact name, then runs a watch loop on a background thread. The
 * loop polls every 250 ms: a Disconnected state calls OnCancel, and while the state is Active and
 * the stopwatch runs it writes the elapsed minutes and seconds into CallStateText. The stopwatch
 * is started by OnAccept or by the first Active state seen in SetTranslationByCallState. OnCancel
 * stops timing, disconnects, closes the page and ends the loop.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Plugin.PhoneContactSupport.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Interfaces;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using MvvmCross;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.PhoneCall
{
    public class PhoneCallDuringCallPageViewModel : MvxSharedViewModel<MvxPhoneCallDuringCallPage, IPhoneContactService>
    {
        #region Members
        /// <summary>
        /// Set by OnCancel so the watch loop calls OnCancel at most once for a disconnect it
        /// observes, and ends after a local cancel.
        /// </summary>
        private bool _isDisconnected;
        #endregion

        #region Properties

        public MvxPhoneCallDuringCallPage MvxPhoneCallDuringCallPage
        {
            get => _mvxPage;
            set { SetProperty(ref _mvxPage, value); }
        }

        public IHostService HostService { get; set; }
        public ILanguageService _languageService { get; set; }
        public IDialingCallStateService DialingCallStateService { get; set; }
        public IDialingManagerService DialingManagerService { get; set; }
        public ICommand AcceptCommand => InitComand(nameof(AcceptCommand), OnAccept);
        public ICommand CancelCommand => InitComand(nameof(CancelCommand), OnCancel);
        /// <summary>
        /// Measures the call duration shown while the call is Active; OnCancel resets it.
        /// </summary>
        public Stopwatch CallStopwatch { get; set; } = new Stopwatch();
        #endregion
        #region Constructors

        public PhoneCallDuringCallPageViewModel() : base()
        {
            PageService = Mvx.IoCProvider.Resolve<IPhoneContactService>();
            HostService = Mvx.IoCProvider.Resolve<IHostService>();
            _languageService = Mvx.IoCProvider.Resolve<ILanguageService>();
            DialingCallStateService = Mvx.IoCProvider.Resolve<IDialingCallStateService>();
            DialingManagerService = Mvx.IoCProvider.Resolve<IDialingManagerService>();
            // Subscribed until the view is destroyed; each state change retranslates captions
            // and recomputes accept-button visibility.
            DialingManagerService.DialingCallStateChanged += async (object s, DialingCallStateEnum e) => await DialingManagerService_DialingCallStateChanged(s, e);
        }

        #endregion

        #region Methods

        protected async override void PreparePage()
        {
            base.PreparePage();
            _mvxPage = new MvxPhoneCallDuringCallPage();
            _mvxPage.PhoneNumber = DialingManagerService.CallerNumber;
            _mvxPage.IsAcceptButtonVisible = DialingCallStateService.GetAcceptButtonVisibility(DialingManagerService.DialingCallState);
            await SetTranslationByCallState(DialingManagerService.DialingCallState);
            await GetAddressName();
            // Awaiting the loop keeps this async void method pending for the whole call.
            await WatchTimer();
        }

        private async Task WatchTimer()
        {
            await Task.Run(() =>
            {
                try
                {
                    while (!_isDisconnected)
                    {
                        // A disconnect observed here runs OnCancel once and leaves the loop.
                        if (!_isDisconnected && DialingManagerService?.DialingCallState == DialingCallStateEnum.Disconnected)
                        {
                            OnCancel();
                            break;
                        }

                        if (CallStopwatch.IsRunning && DialingManagerService?.DialingCallState == DialingCallStateEnum.Active)
                        {
                            // TimeSpan.Minutes is the 0–59 component: 83500 ms shows 1 minute and
                            // 23 seconds, and 61 minutes shows as 1.
                            var stopWatchTime = TimeSpan.FromMilliseconds(CallStopwatch.ElapsedMilliseconds);
                            // The Active translation is used as a format string with minutes and
                            // seconds as its arguments.
                            var timerText = _languageService.GetValue(DialingCallStateService.GetCallStateTranslation(DialingCallStateEnum.Active));
                            _mvxPage.CallStateText = string.Format(timerText, stopWatchTime.Minutes, stopWatchTime.Seconds);
                            // Sleeping 250 ms gives about four text updates per second.
                            Thread.Sleep(250);
                            continue;
                        }

                        Thread.Sleep(250);
                    }
                }
                catch (Exception)
                {
                }

            });

        }

        private void OnCancel()
        {
            // Set first so the watch loop stops on its next check; this runs from the cancel
            // command and from the loop.
            _isDisconnected = true;
            CallStopwatch.Stop();
            CallStopwatch.Reset();
            DialingManagerService.Disconnect();
            _navigationService.Close(this);
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);
            // Assigning null drops every handler, including the one the constructor added.
            DialingManagerService.DialingCallStateChanged = null;
        }

        private void OnAccept()
        {
            // Restart zeroes and starts the stopwatch, so the shown time counts from acceptance.
            CallStopwatch.Restart();
            DialingManagerService.Accept();
        }

        private async Task DialingManagerService_DialingCallStateChanged(object sender, DialingCallStateEnum state)
        {
            await SetTranslationByCallState(state);
            lock (nameof(DialingManagerService_DialingCallStateChanged))
            {
                // Visibility follows the service's current state, which may differ from the state
                // passed with the event.
                _mvxPage.IsAcceptButtonVisible = DialingCallStateService.GetAcceptButtonVisibility(DialingManagerService.DialingCallState);
            }
        }

        private async Task SetTranslationByCallState(DialingCallStateEnum state)
        {
            // Starts timing when a call becomes Active without OnAccept, and leaves a running
            // stopwatch untouched.
            if (!CallStopwatch.IsRunning && state == DialingCallStateEnum.Active)
            {
                CallStopwatch.Start();
            }

            await Task.Run(() =>
            {
                // Each ?? keeps the earlier text when the lookup yields null.
                _mvxPage.CallStateText = _languageService.GetValue(DialingCallStateService.GetCallStateTranslation(state)) ?? _mvxPage.CallStateText;
                _mvxPage.CancelButtonCaption = _languageService.GetValue(DialingCallStateService.GetCancelButtonTranslation(state))  ?? _mvxPage.CancelButtonCaption;
                _mvxPage.AcceptButtonCaption = _languageService.GetValue(DialingCallStateService.GetAcceptButtonTranslation(state)) ?? _mvxPage.AcceptButtonCaption;
                _mvxPage.PageLabel = _languageService.GetValue(DialingCallStateService.GetWindowTextTranslation(state)) ?? _mvxPage.PageLabel;
            });
        }

        private async Task GetAddressName()
        {
            await Task.Run(() =>
            {
                // Without a number no lookup is made and Name stays unset.
                if (string.IsNullOrEmpty(_mvxPage.PhoneNumber))
                {
                    return;
                }

                IPhoneContact contact = PageService.GetPhoneContactByNumber(_mvxPage.PhoneNumber);
                // A number with no contact, or a contact with no display name, gets the fixed
                // fallback literal.
                _mvxPage.Name = contact?.DisplayName ?? "Nieznany";
            });
        }
        #endregion
    }
}
