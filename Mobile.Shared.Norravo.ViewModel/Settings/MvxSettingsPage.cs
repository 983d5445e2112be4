/*
 * Holds the settings page state: three flags telling whether the app is the default SMS app,
 * dialer and launcher, each raising a notification when it changes, plus the page label.
 */
using MvvmCross.ViewModels;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using MvvmCross.Commands;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.ViewModel.Settings
{
    public class MvxSettingsPage : MvxNotifyPropertyChanged
    {
        private bool isDefaultSMS;
        public bool IsDefaultSMS { get { return isDefaultSMS; } set { SetProperty(ref isDefaultSMS,value); } }

        private bool isDefaultDialer;
        public bool IsDefaultDialer { get { return isDefaultDialer; } set { SetProperty(ref isDefaultDialer, value); } }

        private bool isDefaultLauncher;
        public bool IsDefaultLauncher { get { return isDefaultLauncher; } set { SetProperty(ref isDefaultLauncher, value); } }
        /// <summary>
        /// A plain auto-property, so later changes to it raise no notification.
        /// </summary>
        public string PageLabel { get; set; }
    }
}
