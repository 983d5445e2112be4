/*
 * Checks derived texts of plain model objects, with no phone involved: a contact's prefix and
 * display number, an entered number's grouping, and an SMS sender and timestamp.
 */
using System;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using Mobile.Shared.Plugin.PhoneSMSSupport.Model;
using Xunit;

namespace Norravo.Tests
{
    public class ModelRuleTests
    {
        [Fact]
        public void ContactPrefixComesFromANumberWithPlusElseTheDefault()
        {
            // A number starting with '+' gives its own prefix, here "+15". A number without '+',
            // or no number at all, gives the default "+48".
            Assert.Equal("+15", new PhoneContact { Number = "+1555123" }.PrefixNumber);
            Assert.Equal("+48", new PhoneContact { Number = "600100200" }.PrefixNumber);
            Assert.Equal("+48", new PhoneContact().PrefixNumber);
            // The default prefix and a space are added only when the number has no '+' of its own.
            Assert.Equal("+48 600100200", new PhoneContact { Number = "600100200" }.DisplayPhoneNumber);
            Assert.Equal("+48600100200", new PhoneContact { Number = "+48600100200" }.DisplayPhoneNumber);

            var entry = new EntryPhoneContact();
            Assert.Equal("+48", entry.PhoneNumber);
            entry.PhoneNumber = "600100200";
            // Digits are grouped by three, and each group, the last one too, is followed by a
            // space.
            Assert.Equal("600 100 200 ", entry.PhoneNumberText);
        }

        [Fact]
        public void SmsAddressAndDateTextsFollowTheirRules()
        {
            // An address containing digits counts as phone-like. An all-letter one or a null one
            // does not.
            Assert.True(new PhoneSMS { Address = "Shop24" }.IsAddressLooksLikePhoneNumber);
            Assert.False(new PhoneSMS { Address = "Orange" }.IsAddressLooksLikePhoneNumber);
            Assert.False(new PhoneSMS().IsAddressLooksLikePhoneNumber);

            var now = DateTimeOffset.Now;
            // A time from today shows as "dzisiaj" with hours and minutes. An earlier one shows
            // its full date in local time, and a RawDate that is not a number gives an empty
            // string.
            Assert.Equal("[dzisiaj " + now.ToString("HH:mm") + "]", new PhoneSMS { RawDate = now.ToUnixTimeMilliseconds().ToString() }.DateText);
            var earlier = new DateTimeOffset(2024, 3, 5, 14, 30, 0, TimeSpan.Zero);
            Assert.Equal("[" + (earlier.UtcDateTime + TimeZoneInfo.Local.GetUtcOffset(DateTime.Now)).ToString("dd MMM yyyy HH:mm") + "]", new PhoneSMS { RawDate = earlier.ToUnixTimeMilliseconds().ToString() }.DateText);
            Assert.Equal(string.Empty, new PhoneSMS { RawDate = "wczoraj" }.DateText);
        }
    }
}
