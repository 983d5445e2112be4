/*
 * Provides a phone keypad as twelve bindable commands, one for each digit plus star and hash. Each
 * command passes its character to the SetAction callback supplied by the owner. A command is
 * created on the first read of its property and stored in its own field, so later reads return the
 * same instance. Every press runs inside a try/catch that writes any exception to the console and,
 * when a dialog service was given, shows its message there.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.BaseModel
{
    public class MvxPhoneDialer
    {
        /// <summary>
        /// Either argument may be null. A null SetAction makes presses do nothing, and a null
        /// dialog service leaves errors on the console only.
        /// </summary>
        public MvxPhoneDialer(Action<char> setAction, IInformationDialogService informationDialogService)
        {
            SetAction = setAction;
            _informationDialogService = informationDialogService;
        }

        /// <summary>
        /// The field is passed by ref so the first call writes the new command into it. After that
        /// the stored command is returned and the action passed in is ignored.
        /// </summary>
        protected virtual ICommand InitComand(ref ICommand iCommand, Action action)
        {
            if (iCommand == null)
            {
                iCommand = new MvxCommand(() => RunActionWithDialogService(action));
            }
            return iCommand;
        }

        /// <summary>
        /// Exceptions stop here, so a failing callback never reaches the command's caller. The
        /// message is shown, or an empty string if there is none.
        /// </summary>
        private void RunActionWithDialogService(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);

                _informationDialogService?.Show(InformationTypeEnum.Error, ex?.Message ?? string.Empty);
            }
        }

        private ICommand _press_1;

        private ICommand _press_2;

        private ICommand _press_3;

        private ICommand _press_4;

        private ICommand _press_5;

        private ICommand _press_6;

        private ICommand _press_7;

        private ICommand _press_8;

        private ICommand _press_9;

        private ICommand _press_0;

        private ICommand _press_Star;

        private ICommand _press_Hash;

        private IInformationDialogService _informationDialogService { get;  }

        /// <summary>
        /// Read at press time inside each lambda, so assigning a new callback also changes commands
        /// that already exist.
        /// </summary>
        public Action<char> SetAction { get; set; }

        public ICommand PressCommand_1
        {
            get
            {
                // The lambda becomes a command only on the first read; on later reads it is built
                // and then discarded.
                return InitComand(ref _press_1, () => { SetAction?.Invoke('1'); });
            }
        }

        public ICommand PressCommand_2
        {
            get
            {
                return InitComand(ref _press_2, () => { SetAction?.Invoke('2'); });
            }
        }

        public ICommand PressCommand_3
        {
            get
            {
                return InitComand(ref _press_3, () => { SetAction?.Invoke('3'); });
            }
        }

        public ICommand PressCommand_4
        {
            get
            {
                return InitComand(ref _press_4, () => { SetAction?.Invoke('4'); });
            }
        }

        public ICommand PressCommand_5
        {
            get
            {
                return InitComand(ref _press_5, () => { SetAction?.Invoke('5'); });
            }
        }

        public ICommand PressCommand_6
        {
            get
            {
                return InitComand(ref _press_6, () => { SetAction?.Invoke('6'); });
            }
        }

        public ICommand PressCommand_7
        {
            get
            {
                return InitComand(ref _press_7, () => { SetAction?.Invoke('7'); });
            }
        }

        public ICommand PressCommand_8
        {
            get
            {
                return InitComand(ref _press_8, () => { SetAction?.Invoke('8'); });
            }
        }

        public ICommand PressCommand_9
        {
            get
            {
                return InitComand(ref _press_9, () => { SetAction?.Invoke('9'); });
            }
        }

        public ICommand PressCommand_0
        {
            get
            {
                return InitComand(ref _press_0, () => { SetAction?.Invoke('0'); });
            }
        }

        public ICommand PressCommand_Star
        {
            get
            {
                return InitComand(ref _press_Star, () => { SetAction?.Invoke('*'); });
            }
        }

        public ICommand PressCommand_Hash
        {
            get
            {
                return InitComand(ref _press_Hash, () => { SetAction?.Invoke('#'); });
            }
        }
    }
}
