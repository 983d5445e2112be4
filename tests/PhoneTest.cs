using System;
using System.IO;
using System.Linq;
using Android.Views;
using Norravo.Example;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norravo.Tests
{
    /// <summary>
    /// Each test runs the app on a new stand-in phone, started and driven as the start does.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        private readonly string _data = Path.Combine(Path.GetTempPath(), "norravo-test-" + Guid.NewGuid().ToString("N"));

        protected PhoneTest()
        {
            Start.Boot(_data);
        }

        public void Dispose()
        {
            Phone.Shutdown();
            try { Directory.Delete(_data, true); } catch (IOException) { }
        }

        protected static string Do(string line) => Start.Execute(line);

        protected static string Page => Phone.Top?.GetType().Name;

        protected static void Until(Func<bool> condition, string what)
            => Assert.True(Phone.WaitFor(condition), what + "\n" + Phone.Screen());

        protected static void UntilPage(string page) => Until(() => Page == page, "page " + page);

        protected static T View<T>(string id, int index = 0) where T : View
        {
            T view = null;
            Phone.Run(() => view = Phone.Top.ContentView.Descendants().OfType<T>()
                .Where(v => v.Id == Phone.Resources.Value("Id", id)).ElementAtOrDefault(index));
            return view;
        }

        /// <summary>
        /// On the first launch's settings page the person makes the app the default dialer and
        /// SMS app, allows what it asks for, and goes home.
        /// </summary>
        protected static void SetUpAsDefaultApp()
        {
            UntilPage("SettingsPageView");
            Do("tap chkSettingsDefaultDialer");
            Do("tap chkSettingsDefaultSMS");
            Phone.Grant(Android.Manifest.Permission.ReadPhoneState, Android.Manifest.Permission.ReadContacts, Android.Manifest.Permission.CallPhone,
                Android.Manifest.Permission.ReadSms, Android.Manifest.Permission.ReceiveSms, Android.Manifest.Permission.SendSms, "android.permission.WRITE_SMS");
            GoHome();
        }

        /// <summary>
        /// From the first launch's settings page back to the home page.
        /// </summary>
        protected static void GoHome()
        {
            Do("menu menuItem_base_back");
            UntilPage("WelcomePageView");
        }
    }
}
