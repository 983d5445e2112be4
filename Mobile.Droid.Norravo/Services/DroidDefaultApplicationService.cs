/*
 * Checks whether this app holds the default dialer, SMS or home role, and asks Android to grant or
 * hand back the first two. Each Check method compares the current default package with this app's
 * own; when they differ, it stores the other package under a preferences key and returns false, so
 * the previous default is remembered before this app takes over. From Android 10 on, the Request
 * methods only open the system default-apps settings. Below that, they ask the system to switch
 * the role to this app when it is not the default; otherwise they hand it back to the remembered
 * package or, with none stored, to the first other capable app found.
 */
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Telecom;
using Mobile.Droid.Norravo.Services.SmsDefaultApp;
using Mobile.Shared.Norravo.Model.Interfaces;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System.Linq;
using Xamarin.Essentials;

namespace Mobile.Droid.Norravo.Services
{
    public class DroidDefaultApplicationService : IDefaultApplicationService
    {
        /// <summary>
        /// Resolved on each use, so every call works against whatever activity is on top at that
        /// moment.
        /// </summary>
        private Android.App.Activity TopActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        private void SetForeignDefaultSMSInformation(string foreignDefaultSmsName)
        {
            Preferences.Set("foreign_sms_name", foreignDefaultSmsName);
        }

        private void SetForeignDefaultDialerInformation(string foreignDefaultDialerName)
        {
            Preferences.Set("foreign_dialer_name", foreignDefaultDialerName);
        }

        /// <summary>
        /// Prefers the package stored by CheckChangeDefaultSMS and searches only when none is
        /// stored; the result is an empty string when nothing is found either way.
        /// </summary>
        private string GetForeignDefaultSMSInformation(string ourDefaultSMSAppName)
        {
            string foreignDefaultApp = Preferences.Get("foreign_sms_name", string.Empty);

            if (string.IsNullOrEmpty(foreignDefaultApp))
            {
                foreignDefaultApp = TryFindAnotherDefaultSMS(ourDefaultSMSAppName);
            }

            return foreignDefaultApp;
        }

        /// <summary>
        /// Same fallback as for SMS, using the package stored by CheckChangeDefaultDialer.
        /// </summary>
        private string GetForeignDefaultDialerInformation(string ourDefaultDialerName)
        {
            string foreignDefaultApp = Preferences.Get("foreign_dialer_name", string.Empty);

            if (string.IsNullOrEmpty(foreignDefaultApp))
            {
                foreignDefaultApp = TryFindAnotherDefaultDialer(ourDefaultDialerName);
            }

            return foreignDefaultApp;
        }

        /// <summary>
        /// Lists activities in the messaging app category, drops entries without activity info and
        /// those in our own package, and takes the first one left. A null at any step ends in an
        /// empty string. Among several candidates, the pick follows the order the package manager
        /// returns.
        /// </summary>
        private string TryFindAnotherDefaultSMS(string ourDefaultSMSAppName)
        {
            string foreignDefaultApp = string.Empty;

            Android.Content.PM.PackageManager packageManager = TopActivity.PackageManager;
            Intent intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryAppMessaging);

            var packages = packageManager.QueryIntentActivities(intent, 0)?.ToList();
            var foreigns = packages?.Where(x => x.ActivityInfo != null && x.ActivityInfo.PackageName != ourDefaultSMSAppName)?.ToList();
            foreignDefaultApp = foreigns?.FirstOrDefault()?.ActivityInfo?.PackageName ?? string.Empty;

            return foreignDefaultApp;
        }

        /// <summary>
        /// Same search as for SMS, over apps that answer the dial action.
        /// </summary>
        private string TryFindAnotherDefaultDialer(string ourDefaultDialerName)
        {
            string foreignDefaultApp = string.Empty;

            Android.Content.PM.PackageManager packageManager = TopActivity.PackageManager;
            Intent intent = new Intent(Intent.ActionDial);

            var packages = packageManager.QueryIntentActivities(intent, 0)?.ToList();
            var foreigns = packages?.Where(x => x.ActivityInfo != null && x.ActivityInfo.PackageName != ourDefaultDialerName)?.ToList();
            foreignDefaultApp = foreigns?.FirstOrDefault()?.ActivityInfo?.PackageName ?? string.Empty;

            return foreignDefaultApp;
        }

        /// <summary>
        /// Reads the default dialer package from TelecomManager; on a mismatch it records that
        /// package for a later hand-back and returns false.
        /// </summary>
        public bool CheckChangeDefaultDialer()
        {
            TelecomManager defaultDialer = (TelecomManager)TopActivity.GetSystemService(Android.Content.Context.TelecomService);
            if (!TopActivity.PackageName.Equals(defaultDialer.DefaultDialerPackage))
            {
                SetForeignDefaultDialerInformation(defaultDialer.DefaultDialerPackage);
                return false;
            }

            return true;
        }

        public void RequestChangeDefaultDialer()
        {
            if(Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                ShowDefaultAppSystemSettings();
                return;
            }

            // Calling the check here also records the current default before any switch is
            // requested.
            bool isDefaultDialer = CheckChangeDefaultDialer();
            if (isDefaultDialer)
            {
                string foreignDefaultApp = GetForeignDefaultDialerInformation(TopActivity.PackageName);
                Intent intent = new Intent(TelecomManager.ActionChangeDefaultDialer).PutExtra(TelecomManager.ExtraChangeDefaultDialerPackageName, foreignDefaultApp);
                // Request code 0 marks a hand-back request and 1 a take-over request, so the
                // returned results can be told apart.
                TopActivity.StartActivityForResult(intent, 0);
            }
            else
            {
                Intent intent = new Intent(TelecomManager.ActionChangeDefaultDialer).PutExtra(TelecomManager.ExtraChangeDefaultDialerPackageName, TopActivity.PackageName);
                TopActivity.StartActivityForResult(intent, 1);
            }
        }


        /// <summary>
        /// Request code 2 is shared by every request to open the default-apps settings.
        /// </summary>
        private void ShowDefaultAppSystemSettings()
        {
            var intent = new Intent(Android.Provider.Settings.ActionManageDefaultApps);

            TopActivity.StartActivityForResult(intent, 2);
        }

        /// <summary>
        /// Opens the same default-apps settings on every Android version.
        /// </summary>
        public void RequestChangeDefaultLauncher()
        {
            ShowDefaultAppSystemSettings();
        }

        /// <summary>
        /// Resolves the home-screen intent with MatchDefaultOnly and compares the resulting package
        /// with ours.
        /// </summary>
        public bool CheckChangeDefaultLauncher()
        {
            Android.Content.PM.PackageManager packageManager = TopActivity.PackageManager;

            Intent intent = new Intent(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryHome);
            intent.AddCategory(Intent.CategoryDefault);
            Android.Content.PM.ResolveInfo launcherResolveInfo = packageManager.ResolveActivity(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);

            return launcherResolveInfo.ActivityInfo?.PackageName == TopActivity.PackageName;
        }

        public void MarkApplicationFirstLaunch()
        {
            Preferences.Set("MarkApplicationFirstLaunch", false);
        }

        /// <summary>
        /// Reads true until MarkApplicationFirstLaunch stores false; nothing here sets it back.
        /// </summary>
        public bool CheckApplicationFirstLaunch()
        {
            return Preferences.Get("MarkApplicationFirstLaunch", true);
        }

        public bool CheckChangeDefaultSMS()
        {
            // The default SMS package comes from the Telephony provider; a mismatch records it for
            // a later hand-back.
            string defaultSMSAppName = Android.Provider.Telephony.Sms.GetDefaultSmsPackage(TopActivity.ApplicationContext);
            if (!TopActivity.PackageName.Equals(defaultSMSAppName))
            {
                SetForeignDefaultSMSInformation(defaultSMSAppName);
                return false;
            }

            return true;
        }

        public void RequestChangeDefaultSMS()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                ShowDefaultAppSystemSettings();
                return;
            }

            bool isDefaultSMS = CheckChangeDefaultSMS();
            if (isDefaultSMS)
            {
                string foreignDefaultApp = GetForeignDefaultSMSInformation(TopActivity.PackageName);
                Intent intent = new Intent(Android.Provider.Telephony.Sms.Intents.ActionChangeDefault).PutExtra("package", foreignDefaultApp);
                // Request codes 10 and 11 keep SMS results apart from the dialer's 0 and 1.
                TopActivity.StartActivityForResult(intent, 10);
            }
            else
            {
                Intent intent = new Intent(Android.Provider.Telephony.Sms.Intents.ActionChangeDefault).PutExtra("package", TopActivity.PackageName);
                TopActivity.StartActivityForResult(intent, 11);
            }
        }
    }
}
