using System.Linq;
using Android.Views;
using Android.Widget;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Service.Activity;
using Mobile.Shared.Norravo.Service.DataBase;
using Norravo.Example;
using StandIn;
using Xunit;

namespace Norravo.Tests
{
    public class CallTests : PhoneTest
    {
        /// <summary>
        /// SetUpAsDefaultApp waits for the settings page, ticks the default dialer and SMS boxes,
        /// grants the permissions and returns to WelcomePageView; without it the test would still
        /// be on the settings page.
        /// </summary>
        public CallTests()
        {
            SetUpAsDefaultApp();
        }

        [Fact]
        public void DialerCallsTheTypedNumberAsDialingWithItsPrefixUpToFifteenCharacters()
        {
            Do("tap btnWelcomePhoneCall");
            UntilPage("PhoneCallDialerPageView");
            foreach (var key in "600100200")
                Do("tap btnDialer" + key);
            // The dialer already holds the prefix, so the nine typed digits show as
            // "+48600100200".
            Until(() => View<TextView>("txtDialerNumber").Text == "+48600100200", "typed number");

            Do("tap btnDialerCall");
            // The number placed is the displayed one, prefix included.
            Until(() => Phone.LastCall == "+48600100200", "call placed");
            UntilPage("PhoneCallDuringCallPageView");
            // An outgoing call shows the dialing state: no Accept button, and the other button
            // reads ANULUJ rather than ROZŁĄCZ.
            Until(() => Phone.Top.Title == "POŁĄCZENIE" && View<TextView>("txtCallState").Text == "Wybieranie numeru"
                && View<Button>("btnCallAccept").Visibility == ViewStates.Gone && View<Button>("btnCallCancel").Text == "ANULUJ", "outgoing call");
            // After the "answer" command the same page switches its title to TRWA ROZMOWA.
            Do("answer");
            Until(() => Phone.Top.Title == "TRWA ROZMOWA", "answered call");
            Do("hangup");

            // Hanging up returns to the dialer, where the previous number is still shown.
            UntilPage("PhoneCallDialerPageView");
            foreach (var key in "123456789")
                Do("tap btnDialer" + key);
            // "+48600100200" is 12 characters, so of the nine new digits only "123" fit under the
            // 15-character limit and "456789" are dropped.
            Until(() => View<TextView>("txtDialerNumber").Text == "+48600100200123", "number cut at 15 characters");
        }

        [Fact]
        public void ContactsStoreTheStarAndNeedASelectionToCall()
        {
            Start.AddContact("Jan Kowalski", "600300400");
            Start.AddContact("Anna Nowak", "600100200");
            Do("tap btnWelcomePhoneCall");
            Do("tap btnDialerContacts");
            UntilPage("PhoneCallContactsPageView");
            // Anna Nowak is the first row even though she was added second.
            Assert.Equal("Anna Nowak", View<TextView>("txtContactName").Text);

            Do("tap btnPhoneCallContactsCall");
            // With no row chosen, Call only shows a snackbar and places no call.
            Until(() => Phone.Snackbar?.Text == "BRAK WYBRANEGO KONTAKTU", "no selection message");
            Assert.Null(Phone.LastCall);

            // Stars the first row, Anna Nowak.
            Do("tap imgContactFavourite 0");
            Until(() => View<ImageView>("imgContactFavourite").Source == "@mipmap/favorite_yes", "star");
            Do("menu menuItem_base_back");
            UntilPage("PhoneCallDialerPageView");
            Do("tap btnDialerContacts");
            // Leaving and reopening the list reloads it, so the star must come from storage. The
            // ?. covers rows that are not built yet while the wait polls.
            Until(() => Page == "PhoneCallContactsPageView" && View<ImageView>("imgContactFavourite", 0)?.Source == "@mipmap/favorite_yes"
                && View<ImageView>("imgContactFavourite", 1)?.Source == "@mipmap/favorite_no", "star after reload");
            // Every cursor the contact screens opened has been closed again.
            Assert.Equal(0, Phone.ContentResolver.OpenCursors);

            Do("tap lstPhoneCallContacts 1");
            Do("tap btnPhoneCallContactsCall");
            // Row 1 is Jan Kowalski; a contact is called with its stored number, without the
            // dialer's prefix.
            Until(() => Phone.LastCall == "600300400", "selected contact called");
        }

        [Fact]
        public void FriendsAreTheFavouritesAndTheChosenOneIsCalled()
        {
            Start.AddContact("Anna Nowak", "600100200");
            Start.AddContact("Jan Kowalski", "600300400");
            Do("tap btnWelcomePhoneCall");
            Do("tap btnDialerContacts");
            UntilPage("PhoneCallContactsPageView");
            // Row 1 is Jan Kowalski here, since the order matches the previous test.
            Do("tap imgContactFavourite 1");
            Until(() => View<ImageView>("imgContactFavourite", 1).Source == "@mipmap/favorite_yes", "star");
            Start.Home();

            Do("tap btnWelcomeFriend");
            UntilPage("FriendContactsPageView");
            // Reads every contact name on the friends page on the UI thread; only the starred Jan
            // Kowalski is listed.
            Assert.Equal(new[] { "Jan Kowalski" }, Phone.Run(() => Phone.Top.ContentView.Descendants().OfType<TextView>()
                .Where(v => v.Id == Phone.Resources.Value("Id", "txtContactName")).Select(v => v.Text).ToList()));
            Do("tap lstFriendContacts 0");
            Do("tap btnFriendContactsCall");
            Until(() => Phone.LastCall == "600300400", "friend called");
        }

        [Fact]
        public void SosCallsTheInactivityRuleNumberElseTheEmergencyNumber()
        {
            Do("tap btnWelcomeSOS");
            // With no inactivity rule saved, SOS calls 112.
            Until(() => Phone.LastCall == "112", "emergency number");
            Do("hangup");

            // Saves the rule straight through the service, bypassing the editing page; the next
            // SOS press must read it.
            new ActivityPageService(new SqlService()).SaveInactivityPhoneRule(new InactivityPhoneRule { HoursTimeSpan = 2, PhoneNumber = "600500600" });
            Start.Home();
            Do("tap btnWelcomeSOS");
            Until(() => Phone.LastCall == "600500600", "rule's number");
        }

        [Fact]
        public void IncomingCallShowsTheCallerAndClosesWhenTheOtherSideHangsUp()
        {
            Start.AddContact("Anna Nowak", "600100200");
            // The caller's number has a prefix and a space, yet it is matched to the contact
            // stored as "600100200".
            Do("call +48 600100200");
            UntilPage("PhoneCallDuringCallPageView");
            Until(() => View<TextView>("txtCallName").Text == "Anna Nowak" && View<TextView>("txtCallState").Text == "Przychodzące połączenie", "incoming call");
            Assert.Equal(ViewStates.Visible, View<Button>("btnCallAccept").Visibility);

            Do("tap btnCallAccept");
            Until(() => View<Button>("btnCallAccept").Visibility == ViewStates.Gone && View<Button>("btnCallCancel").Text == "ROZŁĄCZ", "active call");
            // One second into the call, the duration fills the "{0} minuty {1} sekund" mask as 0
            // and 1.
            Until(() => View<TextView>("txtCallState").Text == "0 minuty 1 sekund", "duration");

            Do("hangup");
            // When the other side hangs up, the call page closes back to the page underneath, here
            // the home page.
            UntilPage("WelcomePageView");

            Do("call 700800900");
            // A number with no contact shows "Nieznany", and the lookup still closes its cursor.
            Until(() => Page == "PhoneCallDuringCallPageView" && View<TextView>("txtCallName").Text == "Nieznany", "unknown caller");
            Assert.Equal(0, Phone.ContentResolver.OpenCursors);
        }
    }
}
