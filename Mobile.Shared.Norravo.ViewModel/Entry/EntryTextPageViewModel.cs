/*
 * Collects text on an entry page through an on-screen multi-tap keyboard and passes it on through
 * static parameters. The PARAMETER_ values are static, so they outlive any one instance and are
 * read when this page is prepared. OnPrepare seeds MvxPhoneKeyboard.KeyboardBuffer from
 * PARAMETER_EntryText, and each key command edits that buffer. Commit copies the buffer back
 * before navigating to the committable view model type, while OnBackPressed clears every parameter
 * and navigates to the returnable type. Keys with several characters cycle through them when
 * pressed again within one second, and Shift toggles the case of later characters.
 */
using Mobile.Shared.Norravo.Model.Entry;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Entry
{
    /// <summary>
    /// The page model and keyboard are rebuilt in OnPrepare, so values from an earlier visit
    /// survive only through the static parameters.
    /// </summary>
    public class EntryTextPageViewModel : MvxSharedViewModel<MvxEntryTextPage, IEntryTextService>, IReturnableViewModel
    {
        public MvxEntryTextPage MvxEntryTextPage
        {
            set { SetProperty(ref _mvxPage, value); }
            get { return _mvxPage; }
        }

        /// <summary>
        /// Shared by every instance and kept across navigations: read in OnPrepare, overwritten by
        /// Commit and set to null by OnBackPressed.
        /// </summary>
        public static string PARAMETER_EntryText { get; set; }
        /// <summary>
        /// PARAMETER_PropertyName and PARAMETER_Buffer are touched here only by OnBackPressed,
        /// which sets them to null.
        /// </summary>
        public static string PARAMETER_PropertyName { get; set; }
        public static object PARAMETER_Buffer { get; set; }
        /// <summary>
        /// Navigation targets, given as types: OnBackPressed uses PARAMETER_ReturnableViewModel and
        /// Commit uses PARAMETER_CommitableViewModel.
        /// </summary>
        public static Type PARAMETER_ReturnableViewModel { get; set; }
        public static Type PARAMETER_CommitableViewModel { get; set; }

        /// <summary>
        /// Recreated on every OnPrepare through the parameterless constructor; Commit reads its
        /// buffer.
        /// </summary>
        public MvxPhoneKeyboard MvxPhoneKeyboard { get; set; }

        public ICommand CommitCommand
        {
            get
            {
                return InitComand(nameof(CommitCommand), () =>
                {
                    InvokeAction(Commit);
                });
            }
        }

        public EntryTextPageViewModel(IEntryTextService pageService)
        {
            PageService = pageService;
        }

        /// <summary>
        /// Builds a fresh page model and keyboard, then fills the captions from the language
        /// service. A null PARAMETER_EntryText becomes an empty buffer, because the delete key
        /// reads KeyboardBuffer.Length, which would throw on null.
        /// </summary>
        protected override void OnPrepare()
        {
            base.OnPrepare();

            _mvxPage = new MvxEntryTextPage();
            MvxPhoneKeyboard = new MvxPhoneKeyboard();

            _mvxPage.CommitButtonCaption = _languageService.GetValue(TranslationKeys.ENTRY_TEXT_COMMIT_BUTTON_CAPTION);
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.ENTRY_TEXT_PAGE_CAPTION);

            MvxPhoneKeyboard.KeyboardBuffer = string.IsNullOrEmpty(PARAMETER_EntryText) ? string.Empty : PARAMETER_EntryText;
        }

        /// <summary>
        /// Writes the typed text back into PARAMETER_EntryText, then navigates to
        /// PARAMETER_CommitableViewModel. Unlike OnBackPressed, it leaves the other parameters set.
        /// </summary>
        private void Commit()
        {
            PARAMETER_EntryText = MvxPhoneKeyboard.KeyboardBuffer;
            _navigationService.Navigate(PARAMETER_CommitableViewModel);
        }

        /// <summary>
        /// Clears all five static parameters so that a later visit starts without old values. It
        /// then navigates to the type that PARAMETER_ReturnableViewModel held before the clear;
        /// reading that property after the clear would give null.
        /// </summary>
        public void OnBackPressed()
        {
            var returnableViewModel = PARAMETER_ReturnableViewModel; // schowaj zmienność obiektu
            PARAMETER_EntryText = null;
            PARAMETER_PropertyName = null;
            PARAMETER_Buffer = null;
            PARAMETER_ReturnableViewModel = null;
            PARAMETER_CommitableViewModel = null;

            _navigationService.Navigate(returnableViewModel);
        }
    }

    /// <summary>
    /// Caption holder for the entry page. Its properties are plain auto-properties, so assigning
    /// them raises no PropertyChanged; they are filled in OnPrepare.
    /// </summary>
    public class MvxEntryTextPage : MvxNotifyPropertyChanged
    {
        public MvxEntryTextPage()
        {

        }

        public string PageLabel { get; set; }
        public string CommitButtonCaption { get; set; }
    }

    /// <summary>
    /// Multi-tap keyboard model. Each key command appends one of its characters to KeyboardBuffer,
    /// cycling among them on quick repeats, and DEL removes the last character.
    /// </summary>
    public class MvxPhoneKeyboard : MvxNotifyPropertyChanged
    {
        private string _keyboardBuffer;
        /// <summary>
        /// Window after a press during which pressing the same multi-character key again replaces
        /// the character instead of adding a new one.
        /// </summary>
        private const int PRESS_COMMAND_INVOCATION_DELAY_IN_MILISECONDS = 1000;

        /// <summary>
        /// True means lowercase output. PressCommand_SHIFT flips it, and it stays flipped until
        /// Shift is pressed again.
        /// </summary>
        private bool isShiftInactive = true;

        #region Properties

        /// <summary>
        /// Async commands cached by property name, so each getter returns the same command instance
        /// on every read.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, MvvmCross.Commands.MvxAsyncCommand> _dictionaryMvxAsyncCommand { get; set; } = new System.Collections.Generic.Dictionary<string, MvvmCross.Commands.MvxAsyncCommand>();

        #endregion Properties

        #region Constructor

        public MvxPhoneKeyboard()
        {
            KeyboardBuffer = string.Empty;
        }

        #region Private

        private IInformationDialogService _informationDialogService { get; }
        #endregion
        #endregion
        #region SetMethods
        /// <summary>
        /// Stores the dialog service used by RunActionWithDialogService and starts with an empty
        /// buffer.
        /// </summary>
        public MvxPhoneKeyboard(Action<string> setAction, Action deleteAction, IInformationDialogService informationDialogService)
        {
            _informationDialogService = informationDialogService;
            KeyboardBuffer = string.Empty;
        }
        #endregion
        /// <summary>
        /// Creates the command on first use and stores it in the caller's field through ref, so
        /// later calls reuse it; the command runs its action through RunActionWithDialogService.
        /// </summary>
        protected virtual ICommand InitComand(ref ICommand iCommand, Action action)
        {
            if (iCommand == null)
            {
                iCommand = new MvvmCross.Commands.MvxCommand(() => { RunActionWithDialogService(action); });
            }

            return iCommand;
        }

        #region Private methods

        /// <summary>
        /// Turns any exception from the action into a console write plus an error dialog. With no
        /// dialog service, as after the parameterless constructor, only the console write happens.
        /// </summary>
        private void RunActionWithDialogService(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                _informationDialogService?.Show(Model.Enumerators.InformationTypeEnum.Error, ex?.Message ?? string.Empty);
            }
        }

        #endregion Private methods
        /// <summary>
        /// Text typed so far; SetProperty raises a change notification on each edit. Key actions
        /// change it from inside Task.Run.
        /// </summary>
        public string KeyboardBuffer
        {
            get { return _keyboardBuffer; }
            set { SetProperty(ref _keyboardBuffer, value); }
        }

        /// <summary>
        /// Each key passes its own property name as the action name, which is how repeated presses
        /// of the same key are recognised.
        /// </summary>
        public ICommand PressCommand_QW
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_QW), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_QW), "Q", "W");
                });
            }
        }

        public ICommand PressCommand_ER
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_ER), async () =>
                {
                    // With three characters, quick repeats give e, r, ę and then e again, all
                    // lowercase while Shift is off.
                    await DefaultSetAction(nameof(PressCommand_ER), "E", "R", "Ę");
                });
            }
        }

        public ICommand PressCommand_TY
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_TY), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_TY), "T", "Y");
                });
            }
        }

        public ICommand PressCommand_UI
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_UI), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_UI), "U", "I");
                });
            }
        }

        public ICommand PressCommand_OP
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_OP), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_OP), "O", "P", "Ó");
                });
            }
        }

        public ICommand PressCommand_AS
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_AS), async () =>
                {
                    // With four characters, quick repeats cycle a, s, ą, ś before wrapping back to
                    // a.
                    await DefaultSetAction(nameof(PressCommand_AS), "A", "S", "Ą", "Ś");
                });
            }
        }

        public ICommand PressCommand_DF
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_DF), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_DF), "D", "F");
                });
            }
        }

        public ICommand PressCommand_GH
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_GH), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_GH), "G", "H");
                });
            }
        }

        public ICommand PressCommand_JK
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_JK), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_JK), "J", "K");
                });
            }
        }

        public ICommand PressCommand_LDot
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_LDot), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_LDot), "L", ".", "Ł");
                });
            }
        }

        /// <summary>
        /// Toggles case without touching the multi-tap state. For example, QW, then SHIFT, then QW
        /// within a second removes q and appends W.
        /// </summary>
        public ICommand PressCommand_SHIFT
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_SHIFT), async () =>
                {
                    await System.Threading.Tasks.Task.Run(() => isShiftInactive = !isShiftInactive);
                });
            }
        }

        public ICommand PressCommand_ZX
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_ZX), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_ZX), "Z", "X", "Ż", "Ź");
                });
            }
        }

        public ICommand PressCommand_CV
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_CV), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_CV), "C", "V", "Ć");
                });
            }
        }

        public ICommand PressCommand_BN
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_BN), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_BN), "B", "N", "Ń");
                });
            }
        }

        public ICommand PressCommand_MComma
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_MComma), async () =>
                {
                    await DefaultSetAction(nameof(PressCommand_MComma), "M", ",");
                });
            }
        }

        public ICommand PressCommand_DEL
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_DEL), async () =>
                {
                    await DefaultDeleteAction();
                });
            }
        }

        public ICommand PressCommand_SPACE
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_SPACE), async () =>
                {
                    // A single-character key always appends on repeats, because DefaultSetAction
                    // removes a character only for keys with several characters.
                    await DefaultSetAction(nameof(PressCommand_SPACE), " ");
                });
            }
        }

        public ICommand PressCommand_ENTER
        {
            get
            {
                return InitComandAsync(nameof(PressCommand_ENTER), async () =>
                {
                    // Appends Environment.NewLine through the same single-character path as SPACE.
                    await DefaultSetAction(nameof(PressCommand_ENTER), Environment.NewLine);
                });
            }
        }

        #region Private methods
        /// <summary>
        /// Shared multi-tap state. lastInvocationState pairs the last multi-character key with
        /// whether its window is still open. invocationGuid marks the latest press, so only that
        /// press's timer may close the window. lastActionName and lastActionIteration record which
        /// character of which key was typed last.
        /// </summary>
        private KeyValuePair<string, bool> lastInvocationState { get; set; }
        private Guid invocationGuid { set; get; }
        private string lastActionName { set; get; }
        private int lastActionIteration { set; get; }

        /// <summary>
        /// Runs on a pool thread. A press of the same multi-character key inside the window removes
        /// the previous character and advances lastActionIteration, wrapping to 0 past the end; any
        /// other press appends chars[0]. With Q and W: the first press gives q, a press 0.5 s later
        /// gives w, another gives q, and a press after more than a second appends a new q.
        /// </summary>
        private async System.Threading.Tasks.Task DefaultSetAction(string actionName, params string[] chars)
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                bool isMultiple = chars.Length > 1;
                // Short-circuit: single-character keys never call CheckAndRefreshInvocation, so
                // they neither open nor extend a window.
                bool needToRemoveFormerChar = isMultiple && CheckAndRefreshInvocation(actionName);

                if (lastActionName == actionName)
                {
                    if (!isMultiple)
                    {
                        // A repeated single-character key clears lastActionName, so its next press
                        // takes the else branch again; either way it only appends.
                        ResetInvocation();
                    }
                    // Advances only while another character remains and the window is still open;
                    // otherwise it restarts at the first character, for example after a timeout or
                    // past the last character.
                    if (chars.Length - 1 >= (lastActionIteration + 1) && needToRemoveFormerChar)
                    {
                        lastActionIteration++;
                    }
                    else
                    {
                        lastActionIteration = 0;
                    }
                    if (needToRemoveFormerChar)
                    {
                        _removeLastChar();
                    }
                }
                else
                {
                    // Switching to a different key never removes anything, even though
                    // CheckAndRefreshInvocation returns true for a new key.
                    lastActionName = actionName;
                    lastActionIteration = 0;
                }

                // Case follows isShiftInactive at the moment of typing; on '.', ',' and space the
                // case change has no effect.
                this.KeyboardBuffer += isShiftInactive
                    ? chars[lastActionIteration].ToLower()
                    : chars[lastActionIteration].ToUpper();
            });
        }

        /// <summary>
        /// Reports whether the previous press of this key is still inside its window, then opens a
        /// new window for this press. It returns the stored flag when this key was pressed last,
        /// and true for a first or different key; DefaultSetAction ignores that true because
        /// lastActionName differs.
        /// </summary>
        private bool CheckAndRefreshInvocation(string actionName)
        {
            Guid newInvocationGuid = Guid.NewGuid();

            System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(PRESS_COMMAND_INVOCATION_DELAY_IN_MILISECONDS);
            stopWatch.Start();

            // Background timer that polls every 100 ms until one second has passed, then closes
            // the window. It does so only if no later press has replaced invocationGuid, so the
            // window always runs from the most recent press.
            System.Threading.Tasks.Task.Run(() =>
            {
                while (stopWatch.Elapsed < timeSpan)
                {
                    System.Threading.Thread.Sleep(100);
                }

                // Uses the same interned string as the other state updates, so this check and
                // reset cannot interleave with a new press.
                lock ("lastInvocationState")
                {
                    if (invocationGuid == newInvocationGuid && lastInvocationState.Key == actionName)
                    {
                        lastInvocationState = new KeyValuePair<string, bool>(lastInvocationState.Key, false);
                    }
                }
            });

            lock ("lastInvocationState")
            {
                // Replacing the guid makes every timer started by earlier presses do nothing.
                this.invocationGuid = newInvocationGuid;

                if (lastInvocationState.Key == actionName)
                {
                    stopWatch.Restart();
                    bool toReturn = lastInvocationState.Value;
                    lastInvocationState = new KeyValuePair<string, bool>(actionName, true);
                    return toReturn;
                }
                else
                {
                    lastInvocationState = new KeyValuePair<string, bool>(actionName, true);
                    return true;
                }
            }
        }

        /// <summary>
        /// Clears the key state and issues a new guid so any pending timer does nothing; the next
        /// press of any key then starts a fresh character.
        /// </summary>
        private void ResetInvocation()
        {
            lock ("lastInvocationState")
            {
                this.lastInvocationState = new KeyValuePair<string, bool>();
                invocationGuid = Guid.NewGuid();
                lastActionName = String.Empty;
            }
        }

        /// <summary>
        /// Resets the multi-tap state before deleting, so a following press of the same key appends
        /// instead of replacing.
        /// </summary>
        private async System.Threading.Tasks.Task DefaultDeleteAction()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                ResetInvocation();
                _removeLastChar();
            });
        }

        /// <summary>
        /// Does nothing on an empty buffer.
        /// </summary>
        private void _removeLastChar()
        {
            if (KeyboardBuffer.Length > 0)
            {
                KeyboardBuffer = KeyboardBuffer.Remove(KeyboardBuffer.Length - 1);
            }
        }
        #endregion

        #region Protected

        /// <summary>
        /// Returns the cached command for this name and creates it from funcTask only on the first
        /// request; any later delegate for the same name is ignored.
        /// </summary>
        protected virtual MvvmCross.Commands.MvxAsyncCommand InitComandAsync(string nameOfFunc, Func<System.Threading.Tasks.Task> funcTask)
        {
            MvvmCross.Commands.MvxAsyncCommand returningMvxAsyncCommand;
            if (!_dictionaryMvxAsyncCommand.TryGetValue(nameOfFunc, out returningMvxAsyncCommand))
            {
                returningMvxAsyncCommand = new MvvmCross.Commands.MvxAsyncCommand(funcTask);
                _dictionaryMvxAsyncCommand[nameOfFunc] = returningMvxAsyncCommand;
            }

            return returningMvxAsyncCommand;
        }

        #endregion Protected
    }

    /// <summary>
    /// Page model for choosing a phone contact. The constructor gives it an empty list, so
    /// PhoneContactList is non-null until replaced; only that property raises a change
    /// notification.
    /// </summary>
    public class MvxSelectionPhoneContactPage : MvxNotifyPropertyChanged
    {
        private MvxObservableCollection<Model.DataView.PhoneContactEntity> _phoneContactList;

        public string PageLabel { get; set; }

        public string CommitButtonCaption { get; set; }

        public  MvvmCross.ViewModels.MvxObservableCollection<Model.DataView.PhoneContactEntity> PhoneContactList
        {
            get { return _phoneContactList; } 
            set { SetProperty(ref _phoneContactList, value); }
        }

        public Model.DataView.PhoneContactEntity SelectedPhoneContact { get; set; }
        public MvxSelectionPhoneContactPage()
        {
            PhoneContactList = new MvxObservableCollection<Model.DataView.PhoneContactEntity>();
        }
    }

}
