/*
 * Drives the app's SMS screens end to end on a simulated phone. Each test injects incoming
 * messages with "sms" commands, taps views by id and waits for pages. It then checks both the text
 * the views render and the rows written to the SMS content provider. Before every test the
 * constructor makes the app the default SMS handler and saves one contact, so lists and threads
 * can show that contact's name in place of its number. Texts reads what is on screen and Stored
 * reads what was saved.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using MvvmCross;
using Norravo.Example;
using StandIn;
using Xunit;

namespace Norravo.Tests
{
    public class SmsTests : PhoneTest
    {
        public SmsTests()
        {
            // xUnit builds a new instance for each test, so this setup runs before every test.
            SetUpAsDefaultApp();
            Start.AddContact("Anna Nowak", "600100200");
        }

        /// <summary>
        /// Gathers the text of every TextView under the top page whose id matches the named
        /// resource, in view-tree order. List rows therefore come back in display order, which the
        /// callers compare with SequenceEqual.
        /// </summary>
        private static List<string> Texts(string id) => Phone.Run(() => Phone.Top.ContentView.Descendants().OfType<TextView>()
            .Where(v => v.Id == Phone.Resources.Value("Id", id)).Select(v => v.Text).ToList());

        /// <summary>
        /// Returns the address, body and read columns of each row in the given SMS box ("inbox" or
        /// "sent") in cursor order. Read comes back as a string such as "0" or "1".
        /// </summary>
        private static List<(string Address, string Body, string Read)> Stored(string box)
        {
            var rows = new List<(string, string, string)>();
            var cursor = Phone.ContentResolver.Query(Android.Net.Uri.Parse("content://sms/" + box), new[] { "address", "body", "read" }, null, null, null);
            while (cursor.MoveToNext())
                rows.Add((cursor.GetString(0), cursor.GetString(1), cursor.GetString(2)));
            // Closed here so this helper leaves no open cursor behind.
            cursor.Close();
            return rows;
        }

        [Fact]
        public void ListShowsTheNewestMessagePerAddressWithContactNames()
        {
            // Two messages from the saved contact, with a different number in between. The list
            // should keep only the newest message per address.
            Do("sms 600100200 Pierwsza");
            Do("sms 700800900 Reklama");
            Do("sms 600100200 Druga wiadomość od Anny, dłuższa niż trzydzieści znaków");

            Do("tap btnWelcomeSMS");
            UntilPage("SMSListPageView");
            // The contact's thread comes first because its last message is the newest. The other
            // number has no contact, so it is shown as a raw number.
            Until(() => Texts("txtSMSName").SequenceEqual(new[] { "Anna Nowak", "700800900" }), "two conversations, newest first");
            // The long body is cut to its first 27 characters plus "..." (30 in total), while the
            // short one is shown whole.
            Assert.Equal(new[] { "Druga wiadomość od Anny, dł...", "Reklama" }, Texts("txtSMSMessage"));
            // Loading the list must leave no cursor open.
            Assert.Equal(0, Phone.ContentResolver.OpenCursors);
        }

        [Fact]
        public void OpeningAThreadMarksItsMessagesRead()
        {
            Do("sms 600100200 Pierwsza");
            Do("sms 600100200 Druga");
            Do("sms 700800900 Reklama");
            Do("tap btnWelcomeSMS");
            UntilPage("SMSListPageView");

            // Row 1 is the contact's thread, because the other number sent last and so sits at row
            // 0.
            Do("tap lstSMS 1");
            UntilPage("SMSReadPageView");
            Until(() => Texts("txtSMSThreadMessage").SequenceEqual(new[] { "Druga", "Pierwsza" }), "thread newest first");
            Assert.StartsWith("Anna Nowak [", View<TextView>("txtSMSReadContact").Text);
            // Only the opened thread's two messages are flagged read, and the third message stays
            // "0".
            Assert.Equal(new[] { "1", "1", "0" }, Stored("inbox").Select(r => r.Read));

            Do("menu menuItem_base_back");
            UntilPage("SMSListPageView");
            // After leaving the thread, a new message from the same contact must stay unread. The
            // idle gives any pending handling time to run before the check.
            Do("sms 600100200 Trzecia");
            Phone.Idle(300);
            Assert.Equal("0", Stored("inbox").Last().Read);
        }

        [Fact]
        public void ComposedMessageIsSentAndStoredAsSentButAnEmptyOneIsNot()
        {
            Do("tap btnWelcomeSMS");
            Do("tap btnSMSWrite");
            UntilPage("SelectionPhoneContactPageView");
            Do("tap lstSelectionContacts 0");
            Do("tap btnSelectionCommit");
            UntilPage("SMSPageView");

            // Sending with nothing typed must keep the compose page and send nothing.
            Do("tap btnSMSSend");
            Phone.Idle(300);
            Assert.Equal("SMSPageView", Page);
            Assert.Empty(Phone.SentSms);

            Do("tap key_a");
            Do("tap key_f");
            Do("tap key_a");
            // Any trailing '|' characters are trimmed from the field text before it is compared.
            Until(() => View<TextView>("entryEditText").Text.TrimEnd('|') == "ala", "typed text");
            Do("tap btnSMSSend");

            UntilPage("SMSListPageView");
            // SentSms records each send as "number: body", and the stored sent copy carries read
            // "1".
            Assert.Equal(new[] { "600100200: ala" }, Phone.SentSms);
            Assert.Equal(new[] { ("600100200", "ala", "1") }, Stored("sent"));
            Until(() => Texts("txtSMSMessage").SequenceEqual(new[] { "ala" }), "reply listed");

            // Twenty 12-character greetings joined by spaces make 259 characters, longer than one
            // SMS segment, so this checks the service still reports success and sends the body
            // whole.
            var longText = string.Join(" ", Enumerable.Repeat("Dzień dobry,", 20));
            // Calls the service directly on the phone, bypassing the UI, and discards its out
            // value.
            Assert.True(Phone.Run(() => Mvx.IoCProvider.Resolve<IPhoneSMSService>().SendSms(longText, "600100200", out _)));
            Assert.Equal("600100200: " + longText, Phone.SentSms.Last());
        }

        [Fact]
        public void DeliveredMessageLandsInTheInboxAndTheOpenListShowsIt()
        {
            Do("tap btnWelcomeSMS");
            UntilPage("SMSListPageView");
            // No messages exist yet, so the list starts empty.
            Assert.Empty(Texts("txtSMSName"));

            Do("sms 600100200 Cześć");

            // An incoming message is stored straight away as unread.
            Assert.Equal(new[] { ("600100200", "Cześć", "0") }, Stored("inbox"));
            // The list that is already open must refresh by itself and show the unread marker.
            Until(() => Texts("txtSMSName").SequenceEqual(new[] { "Anna Nowak" }), "list refreshed");
            Assert.Equal(ViewStates.Visible, View<TextView>("txtSMSUnread").Visibility);

            var longText = string.Join(" ", Enumerable.Repeat("Dzień dobry,", 20));
            Do("sms 600100200 " + longText);
            // The 259-character body is stored whole as a single inbox row.
            Assert.Equal(("600100200", longText, "0"), Stored("inbox").Last());
        }

        [Fact]
        public void SelectionHandsTheChosenContactToThePageThatAskedAndBackReturnsWithout()
        {
            // Adds a second entry to the selection list. The test expects row 1 to be this
            // contact.
            Start.AddContact("Jan Kowalski", "600300400");
            Do("tap btnWelcomeSMS");
            Do("tap btnSMSWrite");
            UntilPage("SelectionPhoneContactPageView");
            // Going back from the selection page returns to the list without opening the compose
            // page.
            Do("menu menuItem_base_back");
            UntilPage("SMSListPageView");

            Do("tap btnSMSWrite");
            UntilPage("SelectionPhoneContactPageView");
            // Committing with nothing selected must leave the selection page in place.
            Do("tap btnSelectionCommit");
            Phone.Idle(300);
            Assert.Equal("SelectionPhoneContactPageView", Page);
            Do("tap lstSelectionContacts 1");
            // Waits until row 1 shows as selected before committing.
            Until(() => View<View>("lstSelectionContacts").Children[1].Selected, "selection shown");
            Do("tap btnSelectionCommit");
            Until(() => Page == "SMSPageView" && View<TextView>("txtSMSContact").Text == "Jan Kowalski", "chosen contact");
        }
    }
}
