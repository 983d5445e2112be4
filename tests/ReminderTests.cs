using System;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Widget;
using Mobile.Droid.Norravo.Receivers;
using Mobile.Droid.Norravo.Views;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel;
using MvvmCross;
using Norravo.Example;
using StandIn;
using Xamarin.Essentials;
using Xunit;

namespace Norravo.Tests
{
    public class ReminderTests : PhoneTest
    {
        public ReminderTests()
        {
            SetUpAsDefaultApp();
        }

        private static AlarmManager Alarms => Phone.Service<AlarmManager>(Context.AlarmService);

        private static NotificationManager Notifications => Phone.Service<NotificationManager>(Context.NotificationService);

        /// <summary>
        /// A trailing '|' is trimmed so a visible cursor mark does not change the compared text.
        /// Gives null when no such view is on the top page.
        /// </summary>
        private static string Text(string id) => View<TextView>(id)?.Text?.TrimEnd('|');

        [Fact]
        public void InactivityRuleKeepsHoursAboveZeroAndIsSavedWithTheChosenNumber()
        {
            Start.AddContact("Anna Nowak", "600100200");
            Do("tap btnWelcomeActivity");
            UntilPage("ActivityEditPageView");
            Do("tap btnActivityDecrease");
            Assert.Equal("0", Text("txtActivityHours"));

            // The name field opens contact selection; committing row 0 fills it with that
            // contact's number, without a prefix.
            Do("tap etxtActivityName");
            UntilPage("SelectionPhoneContactPageView");
            Do("tap lstSelectionContacts 0");
            Do("tap btnSelectionCommit");
            Until(() => Page == "ActivityEditPageView" && Text("etxtActivityName") == "600100200", "chosen number");
            Do("tap btnActivityIncrease");
            Do("tap btnActivityIncrease");
            Do("tap btnActivitySave");
            UntilPage("WelcomePageView");
            // Two increases from 0 make 2 hours, and saving updates AppMonitor's limit at once,
            // not only the stored rule.
            Assert.Equal(TimeSpan.FromHours(2), AppMonitor.LimitedNoActivityTimeSpan);

            Do("tap btnWelcomeActivity");
            // Reopening the editor reads the saved hours and number back.
            Until(() => Page == "ActivityEditPageView" && Text("txtActivityHours") == "2" && Text("etxtActivityName") == "600100200", "read back");
        }

        [Fact]
        public void InactivityCountdownCallsTheRuleNumberAtItsEnd()
        {
            Mvx.IoCProvider.Resolve<IActivityPageService>().SaveInactivityPhoneRule(new InactivityPhoneRule { HoursTimeSpan = 1, PhoneNumber = "600500600" });
            // Shortens the inactivity limit to one second so the reminder page appears quickly.
            AppMonitor.LimitedNoActivityTimeSpan = TimeSpan.FromSeconds(1);

            UntilPage("ActivityReminderPageView");
            Assert.Equal("TELEFON NIEAKTYWNY", Text("txtActivityReminderCaption"));
            // The call is placed only when the countdown runs out, not when the page opens.
            Until(() => Text("txtActivityReminderCountdown").StartsWith("ZA 2"), "countdown");
            Assert.Null(Phone.LastCall);
            // WaitFor is given a longer limit here because the countdown has to finish first.
            Assert.True(Phone.WaitFor(() => Phone.LastCall == "600500600", 40), "call at the end of the countdown");
        }

        [Fact]
        public void MovingThePhoneCountsAsActivityAndCancelStopsTheCountdown()
        {
            AppMonitor.LimitedNoActivityTimeSpan = TimeSpan.FromSeconds(2);
            for (var i = 0; i < 12; i++)
            {
                // Twelve readings 300 ms apart (3.6 s in all), with y alternating between 0 and 1,
                // count as movement. So the home page is still shown after longer than the
                // 2-second limit.
                Accelerometer.Feed(0, i % 2, 9.8f);
                Thread.Sleep(300);
            }
            Assert.Equal("WelcomePageView", Page);

            UntilPage("ActivityReminderPageView");
            // Keeps the page model so its counter can still be read after the page is gone.
            var page = Phone.Run(() => ((ActivityReminderPageView)Phone.Top).ViewModel.MvxActivityReminderPage);
            Do("tap btnActivityReminderCancel");
            UntilPage("WelcomePageView");
            var elapsed = page.ElapsedSecondCount;
            Thread.Sleep(2000);
            // The elapsed count stays the same for 2 s, which shows that Cancel stops the
            // countdown, not just the page.
            Assert.Equal(elapsed, page.ElapsedSecondCount);
        }

        [Fact]
        public void VisitsAreListedLatestFirstAndRemoveCancelsTheAlarm()
        {
            var service = Mvx.IoCProvider.Resolve<IDoctorPageService>();
            Phone.Run(() =>
            {
                // Saved on the UI thread for 1 and 3 days ahead. Each future visit gets one alarm,
                // so two are expected.
                service.SaveDoctorMeetingRemindRule(new DoctorMeetingRemindRule { Location = "Przychodnia", Doctor = "dr Nowak", InvocationDateTime = DateTime.Now.AddDays(1) });
                service.SaveDoctorMeetingRemindRule(new DoctorMeetingRemindRule { Location = "Szpital", Doctor = "dr Kowal", InvocationDateTime = DateTime.Now.AddDays(3) });
            });
            Assert.Equal(2, Alarms.Alarms.Count);

            Do("tap btnWelcomeDoctor");
            UntilPage("DoctorVisitListPageView");
            // The visit 3 days ahead is listed first.
            Until(() => Text("txtRemindRule").StartsWith("Szpital"), "latest first");

            Do("tap btnRemindRuleRemove 0");
            Until(() => Text("txtRemindRule").StartsWith("Przychodnia"), "removed");
            Assert.Single(service.GetDoctorMeetingRemindRules());
            // Removing the first row deletes that rule and its alarm, leaving one of each.
            Assert.Single(Alarms.Alarms);
        }

        [Fact]
        public void VisitEditTakesTheLocationFromTextEntryStepsMinutesByFiveAndSchedulesOnlyFutureVisits()
        {
            Do("tap btnWelcomeDoctor");
            Do("tap btnDoctorVisitAdd");
            UntilPage("DoctorVisitAddOrEditPageView");
            // Remembers the hour shown for a new visit, to compare after the minute change.
            var hour = Text("PTextView");

            Do("tap txtDoctorVisitLocation");
            UntilPage("EntryTextPageView");
            Do("tap key_a");
            Do("tap btnEntryCommit");
            // The location is typed on the entry page and written back on commit.
            Until(() => Page == "DoctorVisitAddOrEditPageView" && Text("txtDoctorVisitLocation") == "a", "location");

            Do("tap QTextView");
            Do("tap btnDoctorVisitDecrease");
            // One decrease takes the minutes down by five to 55 and lowers the hour by one, so the
            // new visit's minutes start at 00 and borrow from the hour.
            Until(() => Text("QTextView") == "55" && Text("PTextView") == DateTime.Today.AddHours(int.Parse(hour) - 1).ToString("HH"), "minute carried into the hour");
            Do("tap btnDoctorVisitSave");
            UntilPage("DoctorVisitListPageView");
            // That time is already past, so saving sets no alarm.
            Assert.Empty(Alarms.Alarms);

            Do("tap btnDoctorVisitAdd");
            UntilPage("DoctorVisitAddOrEditPageView");
            Do("tap RTextView");
            Do("tap btnDoctorVisitIncrease");
            Do("tap btnDoctorVisitSave");
            UntilPage("DoctorVisitListPageView");
            // Increasing RTextView instead puts this visit ahead of now, and saving schedules
            // exactly one alarm.
            Assert.Single(Alarms.Alarms);
        }

        [Fact]
        public void VisitAlarmShowsANotificationThatOpensTheReminder()
        {
            // One visit two hours ahead.
            Phone.Run(() => Mvx.IoCProvider.Resolve<IDoctorPageService>().SaveDoctorMeetingRemindRule(
                new DoctorMeetingRemindRule { Location = "Przychodnia", Doctor = "dr Nowak", InvocationDateTime = DateTime.Now.AddHours(2) }));

            Do("alarm");
            Until(() => Notifications.Shown.Count == 1, "notification");
            // The fired alarm posts one notification with the visits title.
            Assert.Equal("Norravo - TWOJE WIZYTY", Notifications.Shown[0].Title);

            Do("open 0");
            Until(() => Page == "DoctorVisitReminderPageView" && Text("txtDoctorReminderDoctor") == "dr Nowak", "reminder page");
            Assert.StartsWith("Przychodnia", Text("txtDoctorReminderDetails"));
            Assert.Equal("WIZYTA U LEKARZA", Text("txtDoctorReminderMessage"));

            // Runs the visit receiver by hand with an Intent that carries no extras.
            Phone.Run(() => new DoctorMeetingRemindRuleBroadcastReceiver().OnReceive(Application.Context, new Intent()));
            Phone.Run(() =>
            {
                var service = Mvx.IoCProvider.Resolve<IDoctorPageService>();
                service.SaveDoctorMeetingRemindRule(new DoctorMeetingRemindRule { Location = "Szpital", Doctor = "dr Kowal", InvocationDateTime = DateTime.Now.AddHours(3) });
                service.SaveDoctorMeetingRemindRule(new DoctorMeetingRemindRule { Location = "Szpital", Doctor = "dr Lis", InvocationDateTime = DateTime.Now.AddHours(4) });
            });
            Do("alarm");
            Do("alarm");
            Do("open 0");
            // After two more alarms, notification 0 opens the visit saved last, dr Lis, not the
            // first one.
            Until(() => Page == "DoctorVisitReminderPageView" && Text("txtDoctorReminderDoctor") == "dr Lis", "the latest reminder's page");
        }

        [Fact]
        public void SavingAMedicineSchedulesItsAlarmAndEditingReplacesIt()
        {
            Do("tap btnWelcomeMedicines");
            Do("tap btnMedicinesAdd");
            UntilPage("MedicinesAddOrEditPageView");
            Do("tap btnMedicineSave");
            UntilPage("MedicinesListPageView");
            // Saving a medicine with default values schedules exactly one alarm; its time is kept
            // for comparison.
            var first = Assert.Single(Alarms.Alarms).At;

            Do("tap lstMedicines 0");
            UntilPage("MedicinesAddOrEditPageView");
            Do("tap txtReadMore");
            // One increase moves the time five minutes later.
            Do("tap btnMedicineIncrease");
            Do("tap btnMedicineSave");
            UntilPage("MedicinesListPageView");
            // Editing still leaves a single alarm, so the old one is replaced, not added to.
            var second = Assert.Single(Alarms.Alarms).At;
            // Five minutes later, or a day less when only the first time has passed today.
            var day = 24 * 3600 * 1000L;
            // Worked number: if the first alarm was set for tomorrow, the difference is 300000 −
            // 86400000 = −86100000 ms. Taking % day, adding a day and taking % day again gives
            // 300000, inside the 4–6 minute range.
            Assert.InRange(((second - first) % day + day) % day, 4 * 60 * 1000, 6 * 60 * 1000);
        }

        [Fact]
        public void MedicineAlarmSchedulesTheNextDayAndItsNotificationOpensTheReminder()
        {
            Phone.Run(() => Mvx.IoCProvider.Resolve<IMedicinesPageService>().SaveMedicineRemindRule(
                new MedicineRemindRule { MedicineName = "Aspiryna", InvocationTime = DateTime.Today.AddHours(8) }));
            // Time until the next 08:00, today if it is not yet eight, otherwise tomorrow.
            var untilEight = (DateTime.Now.Hour < 8 ? DateTime.Today : DateTime.Today.AddDays(1)).AddHours(8) - DateTime.Now;
            // The alarm clock counts whole milliseconds, so the wait may be up to one more.
            Assert.InRange(Assert.Single(Alarms.Alarms).At - Android.OS.SystemClock.ElapsedRealtime(), untilEight.TotalMilliseconds - 5000, untilEight.TotalMilliseconds + 1);

            Do("alarm");
            Until(() => Notifications.Shown.Count == 1, "notification");
            var next = Assert.Single(Alarms.Alarms).At - Android.OS.SystemClock.ElapsedRealtime();
            // After firing, the only alarm is about a day ahead: the next day's reminder replaces
            // the fired one.
            Assert.InRange(next, 23.9 * 3600 * 1000, 24 * 3600 * 1000);

            Do("open 0");
            Until(() => Page == "MedicinesReminderPageView" && Text("txtMedicinesReminderName") == "Aspiryna", "reminder page");
            // The time mask "PRZYJMIJ O {0}" is filled with 08:00.
            Assert.Equal("PRZYJMIJ O 08:00", Text("txtMedicinesReminderTime"));

            Do("alarm");
            // Firing again still leaves one shown notification and one alarm.
            Until(() => Notifications.Shown.Count == 1 && Alarms.Alarms.Count == 1, "fired again");

            Phone.Run(() => Mvx.IoCProvider.Resolve<IMedicinesPageService>().SaveMedicineRemindRule(
                new MedicineRemindRule { MedicineName = "Witamina", InvocationTime = DateTime.Now.AddHours(1) }));
            Do("alarm");
            Do("open 0");
            // With a second medicine, notification 0 opens the one saved last.
            Until(() => Page == "MedicinesReminderPageView" && Text("txtMedicinesReminderName") == "Witamina", "the latest reminder's page");
        }

        [Fact]
        public void TextEntryCyclesALetterWithinASecondAndCommitsOrDiscards()
        {
            Do("tap btnWelcomeMedicines");
            Do("tap btnMedicinesAdd");
            Do("tap txtReadMore");
            Do("tap btnMedicineIncrease");
            Do("tap txtMedicineName");
            UntilPage("EntryTextPageView");
            // Keeps the entry page so its timer can be checked after the page is finished.
            var entryPage = Phone.Run(() => (EntryTextPageView)Phone.Top);

            Start.Tap("key_a");
            Start.Tap("key_a");
            Start.Tap("key_a");
            Thread.Sleep(1200);
            Start.Tap("key_a");
            Start.Tap("key_d");
            Start.Tap("key_del");
            // The three quick presses of key_a end on "ą". The 1.2-second pause starts a new
            // letter, "a", and key_del removes the "d".
            Until(() => Text("entryEditText") == "ąa", "typed text");

            Do("tap btnEntryCommit");
            // The "05" set by the earlier increase survives the trip to the entry page.
            Until(() => Page == "MedicinesAddOrEditPageView" && Text("txtMedicineName") == "ąa" && Text("txtReadMore") == "05", "committed, time kept");

            Do("tap txtMedicineName");
            UntilPage("EntryTextPageView");
            Do("tap key_b");
            Do("menu menuItem_base_back");
            // Leaving with back discards the typed "b" and keeps the committed name.
            Until(() => Page == "MedicinesAddOrEditPageView" && Text("txtMedicineName") == "ąa", "discarded");

            Phone.Finish(entryPage);
            // Finishing the page the way the system would must also stop its _timer.
            Until(() => !entryPage._timer.Enabled, "the system ends the left page and its cursor blink");
        }
    }
}
