/*
 * Tests the shared services directly against a real SQLite file, with no phone: storage of
 * medicines, the inactivity rule and contacts, the translation table, and the call-state rules
 * behind the call page's buttons and titles. xUnit builds a new instance per test, so each test
 * gets its own database file in the temp folder, which Dispose closes and deletes. Alarm
 * scheduling is replaced by AlarmLog, which records each call as text so the sequence of schedule
 * and cancel calls can be compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Service.Activity;
using Mobile.Shared.Norravo.Service.Language;
using Mobile.Shared.Norravo.Service.Medicines;
using Mobile.Shared.Norravo.Service.PhoneCall;
using Mobile.Shared.Norravo.Service.Friend;
using Mobile.Shared.Plugin.PhoneContactSupport.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Services;
using Mobile.Shared.Plugin.PhoneContactSupport.Translations;
using SQLite;
using Xunit;

namespace Norravo.Tests
{
    public class SharedServiceTests : IDisposable
    {
        /// <summary>
        /// A random file name per instance keeps tests from seeing each other's rows.
        /// </summary>
        class FileSqlService : ISqlService
        {
            public SQLiteConnection DbContext { get; } = new SQLiteConnection(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));
        }

        /// <summary>
        /// Logs each call as "kind id cancel", e.g. "medicine 1 False".
        /// </summary>
        class AlarmLog : IAlarmScheduleService
        {
            public List<string> Calls = new List<string>();
            public void ScheduleMedicineRemindRule(MedicineRemindRule rule, bool cancel) => Calls.Add($"medicine {rule.Id} {cancel}");
            public void ScheduleDoctorMeetingRemindRule(DoctorMeetingRemindRule rule, bool cancel) => Calls.Add($"doctor {rule.Id} {cancel}");
        }

        readonly FileSqlService _sql = new FileSqlService();

        public void Dispose()
        {
            // The connection is closed first so the file is no longer in use when it is deleted.
            _sql.DbContext.Close();
            File.Delete(_sql.DbContext.DatabasePath);
        }

        [Fact]
        public void MedicineRuleIsSavedUpdatedAndDeletedWithItsAlarms()
        {
            var alarms = new AlarmLog();
            var service = new MedicinesPageService(_sql, alarms);
            var rule = new MedicineRemindRule { MedicineName = "Aspiryna", InvocationTime = new DateTime(2026, 1, 1, 8, 0, 0) };

            Assert.True(service.SaveMedicineRemindRule(rule));
            // Saving assigns the Id.
            Assert.NotEqual(0, rule.Id);
            rule.MedicineName = "Witamina";
            Assert.True(service.SaveMedicineRemindRule(rule));
            // The second save updates the same row: the new name reads back and there is still one
            // rule.
            Assert.Equal("Witamina", service.GetMedicineRemindRuleById(rule.Id).MedicineName);
            Assert.Single(service.GetMedicineRemindRules());

            Assert.True(service.DeleteMedicineRemindRule(rule));
            Assert.Empty(service.GetMedicineRemindRules());
            // An Id with no row gives null.
            Assert.Null(service.GetMedicineRemindRuleById(rule.Id));
            // Every logged call carries the final Id, so scheduling happens after the insert. The
            // four calls fit one schedule for the first save, a cancel and a new schedule for the
            // update, and a cancel for the delete.
            Assert.Equal(new[] { $"medicine {rule.Id} False", $"medicine {rule.Id} True", $"medicine {rule.Id} False", $"medicine {rule.Id} True" }, alarms.Calls);
        }

        [Fact]
        public void InactivityRuleIsOneRowReadBack()
        {
            var service = new ActivityPageService(_sql);
            var rule = service.GetInactivityPhoneRule();
            // With no stored row the service gives a new rule with Id 0 rather than null.
            Assert.Equal(0, rule.Id);

            rule.HoursTimeSpan = 5;
            rule.PhoneNumber = "600100200";
            Assert.True(service.SaveInactivityPhoneRule(rule));
            rule.HoursTimeSpan = 6;
            // Saving the same object again updates instead of inserting, as the single row checked
            // below confirms.
            Assert.True(service.SaveInactivityPhoneRule(rule));

            // A new service instance reads from the database, not from the earlier object.
            var read = new ActivityPageService(_sql).GetInactivityPhoneRule();
            Assert.Equal(6, read.HoursTimeSpan);
            Assert.Equal("600100200", read.PhoneNumber);
            Assert.Single(_sql.DbContext.Table<InactivityPhoneRule>().ToList());
        }

        [Fact]
        public void ContactSaveCreatesTheMissingTableAndFriendsAreFavouritesOnly()
        {
            var service = new PhoneCallPageService(_sql);
            // The contacts table is not created beforehand; saving must create it.
            Assert.True(service.SavePhoneContactEntity(new PhoneContactEntity { DisplayName = "Anna", Number = "111", IsFavorite = true }));
            Assert.True(service.SavePhoneContactEntity(new PhoneContactEntity { DisplayName = "Jan", Number = "222" }));

            Assert.Equal(2, service.GetPhoneContactEntities().Count);
            // The friends service returns only contacts marked IsFavorite.
            Assert.Equal("Anna", new FriendPageService(_sql).GetPhoneContactEntities().Single().DisplayName);
        }

        [Fact]
        public void EveryTranslationKeyHasText()
        {
            var language = new LanguageService();
            foreach (TranslationKeys key in Enum.GetValues(typeof(TranslationKeys)))
                Assert.False(string.IsNullOrEmpty(language.GetValue(key)), key.ToString());
            foreach (DialingCallStateTranslation key in Enum.GetValues(typeof(DialingCallStateTranslation)))
                Assert.NotNull(language.GetValue(key));

            Assert.Equal("WITAJ", language.GetValue(TranslationKeys.WELCOME_PAGE_CAPTION));
            Assert.Equal("PRZYJMIJ O {0}", language.GetValue(TranslationKeys.MEDICINES_REMINDER_PAGE_MEDICINES_TIME_MASK_TEXT));
            // The {0} and {1} placeholders are filled elsewhere, e.g. "0 minuty 1 sekund" on the
            // call page.
            Assert.Equal("{0} minuty {1} sekund", language.GetValue(DialingCallStateTranslation.ActiveCallCaption));
            Assert.Equal("TELEFON DZWONI", language.GetValue(DialingCallStateTranslation.IncomingCallPageCaption));
            // A null key gives null, not an exception.
            Assert.Null(language.GetValue((TranslationKeys?)null));
        }

        [Fact]
        public void CallStateServiceGivesButtonsAndTitlesByState()
        {
            var service = new DialingCallStateService();

            Assert.True(service.GetAcceptButtonVisibility(DialingCallStateEnum.Ringing));
            Assert.False(service.GetAcceptButtonVisibility(DialingCallStateEnum.Active));
            Assert.Equal(DialingCallStateTranslation.AcceptButtonCaption, service.GetAcceptButtonTranslation(DialingCallStateEnum.Ringing));
            // States without an Accept button get no caption.
            Assert.Null(service.GetAcceptButtonTranslation(DialingCallStateEnum.Dialing));

            Assert.Equal(DialingCallStateTranslation.DiscardButtonCaption, service.GetCancelButtonTranslation(DialingCallStateEnum.Ringing));
            Assert.Equal(DialingCallStateTranslation.CancelButtonCaption, service.GetCancelButtonTranslation(DialingCallStateEnum.Dialing));
            Assert.Equal(DialingCallStateTranslation.DisconnectButtonCaption, service.GetCancelButtonTranslation(DialingCallStateEnum.Holding));
            Assert.Null(service.GetCancelButtonTranslation(DialingCallStateEnum.Disconnected));
            Assert.False(service.GetCancelButtonVisibility(DialingCallStateEnum.Disconnected));
            // The cancel button is hidden both for a finished call and for one in the New state.
            Assert.False(service.GetCancelButtonVisibility(DialingCallStateEnum.New));

            Assert.Equal(DialingCallStateTranslation.OutcomingCallPageCaption, service.GetWindowTextTranslation(DialingCallStateEnum.Connecting));
            Assert.Equal(DialingCallStateTranslation.IncomingCallPageCaption, service.GetWindowTextTranslation(DialingCallStateEnum.Ringing));
            Assert.Null(service.GetWindowTextTranslation(DialingCallStateEnum.Holding));
            foreach (DialingCallStateEnum state in Enum.GetValues(typeof(DialingCallStateEnum)))
                Assert.NotNull(service.GetCallStateTranslation(state));
            // Each defined state has a text; an undefined value such as 42 gives null.
            Assert.Null(service.GetCallStateTranslation((DialingCallStateEnum)42));
        }
    }
}
