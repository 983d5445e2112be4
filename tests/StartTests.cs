/*
 * Checks start-up behaviour. This covers settings opening on first launch, the home page clock,
 * captions and date, the default-app switches, and snackbar colours for each information type.
 * Each test first waits for SettingsPageView, since a fresh launch shows settings before anything
 * else. The first test also builds two custom widgets from a zero handle and checks that a welcome
 * page nothing refers to gets garbage collected.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.App;
using Android.Runtime;
using Android.Widget;
using Mobile.Droid.Norravo.CustomWidgets;
using Mobile.Droid.Norravo.Services;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using Norravo.Example;
using StandIn;
using Xamarin.Essentials;
using Xunit;

namespace Norravo.Tests
{
    public class StartTests : PhoneTest
    {
        [Fact]
        public void HomePageShowsClockAndCaptionsAndSettingsOpenOnlyOnFirstLaunch()
        {
            UntilPage("SettingsPageView");
            GoHome();

            // The clock line must start with "Jest " and carry more text after it.
            Until(() => View<TextView>("txtWelcomeTime").Text.StartsWith("Jest ") && View<TextView>("txtWelcomeTime").Text.Length > 5, "time");
            var screen = Phone.Screen();
            Assert.Contains("WelcomePageView: WITAJ", screen);
            foreach (var caption in new[] { "POŁĄCZENIA", "PRZYJACIEL", "WIADOMOŚĆ SMS", "POŁĄCZENIE SOS", "AKTYWNOŚĆ", "LEKARZ", "LEKI" })
                Assert.Contains(caption, screen);
            // Formatted with the test's current culture, so it matches only if the app formats the
            // date the same way.
            Assert.Contains(DateTime.Now.ToString("dd MMM yyyy"), screen);

            // Going home after setup must land on the welcome page and still be there 500 ms
            // later, not reopen settings.
            Start.Home();
            UntilPage("WelcomePageView");
            Phone.Idle(500);
            Assert.Equal("WelcomePageView", Page);

            // Building these widgets from a zero handle that is not owned must not throw.
            Phone.Run(() => new CustomImageButton(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
            Phone.Run(() => new CustomKeyboardButton(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));

            var clockPage = NewWelcomePage();
            Thread.Sleep(1500);
            // Runs up to 30 collection rounds 100 ms apart after the 1.5 s wait, about 4.5 s in
            // all, and stops early once the page is gone.
            for (var i = 0; i < 30 && clockPage.IsAlive; i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                Thread.Sleep(100);
            }
            Assert.False(clockPage.IsAlive, "a welcome page nothing holds is collected");
        }

        /// <summary>
        /// NoInlining keeps the only strong reference to the page in this helper's frame, so
        /// nothing in the test method's frame keeps it alive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference NewWelcomePage() => new WeakReference(new MvxWelcomePage());

        [Fact]
        public void DefaultAppButtonsChangeWhatTheSettingsPageShows()
        {
            UntilPage("SettingsPageView");
            Assert.False(View<CheckBox>("chkSettingsDefaultSMS").Checked);

            Do("tap chkSettingsDefaultSMS");
            Do("tap chkSettingsDefaultLauncher");

            Until(() => View<CheckBox>("chkSettingsDefaultSMS").Checked && View<CheckBox>("chkSettingsDefaultLauncher").Checked, "defaults");
            Assert.False(View<CheckBox>("chkSettingsDefaultDialer").Checked);
            // Ticking the boxes makes this package the default SMS app and the default home app.
            Assert.Equal(Phone.PackageName, Phone.DefaultSms);
            Assert.Equal(Phone.PackageName, Phone.DefaultHome);

            // With this preference set to an empty string, unticking hands the SMS role back to
            // the system app.
            Preferences.Set("foreign_sms_name", string.Empty);
            Do("tap chkSettingsDefaultSMS");
            Until(() => !View<CheckBox>("chkSettingsDefaultSMS").Checked, "SMS app given back");
            Assert.Equal(Phone.SystemSms, Phone.DefaultSms);
        }

        [Fact]
        public void InformationIsShownInTheColourOfItsType()
        {
            UntilPage("SettingsPageView");
            var dialog = new DroidInformationDialogService();
            // Each information type is paired with the ARGB background string expected on the
            // snackbar.
            var colours = new[] { (InformationTypeEnum.Information, "#FF388E3C"), (InformationTypeEnum.Warning, "#FFD32F2F"), (InformationTypeEnum.Error, "#FF1976D2") };

            foreach (var (type, colour) in colours)
            {
                // The snackbar is read right after Show, so it must already carry this message.
                Phone.Run(() => dialog.Show(type, "BŁĄD " + type));
                Assert.Equal("BŁĄD " + type, Phone.Snackbar.Text);
                Assert.Equal(colour, Phone.Snackbar.View.BackgroundColor.ToString());
            }
        }
    }
}
