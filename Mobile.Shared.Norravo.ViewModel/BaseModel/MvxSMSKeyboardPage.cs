/*
 * Keeps the text typed on an SMS keyboard, starting empty, with append, remove-last and clear
 * operations. Every change goes through KeyboardValue, so each one raises a change notification.
 */
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel.BaseModel
{
    public class MvxSMSKeyboardPage: MvxNotifyPropertyChanged
    {
        private string _keyboardValue;
        private const int VALUE_CHAR_LIMIT = 2000;

        public MvxSMSKeyboardPage()
        {
            KeyboardValue = string.Empty;
        }

        public void Clear()
        {
            KeyboardValue = string.Empty;
        }

        public void AddChar(string character)
        {
            // Only the current length is checked, and the argument is appended whole. At 1999
            // characters, adding "ab" gives 2001; at 2000, nothing is added.
            if (KeyboardValue.Length >= VALUE_CHAR_LIMIT)
                return;

            KeyboardValue += character;
        }

        public void RemoveChar()
        {
            // On an empty value there is nothing to remove.
            if (KeyboardValue.Length <= 0)
                return;

            KeyboardValue = KeyboardValue.Substring(0, KeyboardValue.Length - 1);
        }

        public string KeyboardValue
        {
            get { return _keyboardValue;}
            set { SetProperty(ref _keyboardValue, value, nameof(KeyboardValue)); }
        }
    }
}
