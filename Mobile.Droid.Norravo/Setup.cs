/*
 * Configures MvvmCross startup on Android. It creates the shared App, registers platform and
 * shared service implementations in the IoC container, sets the database file path, and adds the
 * shared assembly to the assemblies scanned for views and view models. It also starts the
 * accelerometer and reports each change in the rounded reading to AppMonitor.PingActivity as user
 * activity. The last reading is kept in a field, so repeated readings produce no ping.
 */
using Android.Content;
using Mobile.Droid.Norravo.Services;
using Mobile.Droid.Plugin.PhoneContactSupport;
using Mobile.Droid.Plugin.PhoneSMSSupport;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Reflection;
using Xamarin.Essentials;

namespace Mobile.Droid.Norravo
{
    public class Setup : MvxAppCompatSetup
    {
        /// <summary>
        /// Holds the last rounded accelerometer reading. It is null until the first reading
        /// arrives, and that first reading only seeds it.
        /// </summary>
        Vector3? lastVector3 = null;

        protected override IMvxApplication CreateApp()
        {
            return new App();
        }

        protected override void InitializeFirstChance()
        {
            base.InitializeFirstChance();
            // RegisterType builds a new instance on every resolve, so these services share no
            // instance between resolutions.
            Mvx.IoCProvider.RegisterType<IInformationDialogService, DroidInformationDialogService>();
            Mvx.IoCProvider.RegisterType<IWelcomePageService, Mobile.Shared.Norravo.Service.Welcome.WelcomePageService>();
            Mvx.IoCProvider.RegisterType<IActivityPageService, Mobile.Shared.Norravo.Service.Activity.ActivityPageService>();
            Mvx.IoCProvider.RegisterType<IDoctorPageService, Mobile.Shared.Norravo.Service.Doctor.DoctorPageService>();
            Mvx.IoCProvider.RegisterType<IFriendPageService, Mobile.Shared.Norravo.Service.Friend.FriendPageService>();
            Mvx.IoCProvider.RegisterType<IMedicinesPageService, Mobile.Shared.Norravo.Service.Medicines.MedicinesPageService>();
            Mvx.IoCProvider.RegisterType<IPhoneCallPageService, Mobile.Shared.Norravo.Service.PhoneCall.PhoneCallPageService>();
            Mvx.IoCProvider.RegisterType<ISMSPageService, Mobile.Shared.Norravo.Service.SMS.SMSPageService>();
            Mvx.IoCProvider.RegisterType<IHostService, DroidHostService>();
            Mvx.IoCProvider.RegisterType<IPermissionService, DroidPermissionService>();
            Mvx.IoCProvider.RegisterType<IDefaultApplicationService, DroidDefaultApplicationService>();
            Mvx.IoCProvider.RegisterType<ILanguageService, Mobile.Shared.Norravo.Service.Language.LanguageService>();
            Mvx.IoCProvider.RegisterType<IPhoneContactService, PhoneContactService>();
            Mvx.IoCProvider.RegisterType<ISMSListPageService, Mobile.Shared.Norravo.Service.SMS.SMSListPageService>();
            Mvx.IoCProvider.RegisterType<ISMSReadPageService, Mobile.Shared.Norravo.Service.SMS.SMSReadPageService>();
            // The SMS service is the only singleton registered here. It is built on its first
            // resolve, and that one instance is shared from then on.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<Mobile.Shared.Plugin.PhoneSMSSupport.Model.IPhoneSMSService, PhoneSMSService>();
            Mvx.IoCProvider.RegisterType<ISqlService, Mobile.Shared.Norravo.Service.DataBase.SqlService>();
            Mvx.IoCProvider.RegisterType<Mobile.Shared.Norravo.Model.Entry.IEntryTextService, Mobile.Shared.Norravo.Service.Entry.EntryTextService>();
            Mvx.IoCProvider.RegisterType<Mobile.Shared.Norravo.Model.Entry.ISelectionPhoneContactService, Mobile.Shared.Norravo.Service.Entry.SelectionPhoneContactService>();
            Mvx.IoCProvider.RegisterType<ISettingsPageService, Mobile.Shared.Norravo.Service.Settings.SettingsPageService>();
            Mvx.IoCProvider.RegisterType<Mobile.Shared.Norravo.Model.Interfaces.IAlarmScheduleService, DroidAlarmScheduleService>();
            Mvx.IoCProvider.RegisterType<Mobile.Shared.Plugin.PhoneContactSupport.Interfaces.IDialingCallStateService, Mobile.Shared.Plugin.PhoneContactSupport.Services.DialingCallStateService>();
            Mvx.IoCProvider.RegisterType<Mobile.Shared.Plugin.PhoneContactSupport.Interfaces.IDialingManagerService, DroidDialingManagerService>();
            // Sets a static path on SqlService that points at Norravo.db in the app's personal
            // data folder.
            Mobile.Shared.Norravo.Service.DataBase.SqlService.DataBasePath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Norravo.db");
            // The handler is attached before Start so the first reading is not missed, and
            // SensorSpeed.UI picks a rate suited to the user interface.
            Accelerometer.ReadingChanged += Accelerometer_ReadingChanged;
            Accelerometer.Start(SensorSpeed.UI);
        }

        private void Accelerometer_ReadingChanged(object sender, AccelerometerChangedEventArgs e)
        {
            // Any exception while reading or pinging is swallowed, and that reading is dropped.
            try
            {
                // Readings that arrive after monitoring has stopped are ignored.
                if (Accelerometer.IsMonitoring)
                {
                    // Rounding each axis to one decimal filters out small jitter. For example, X
                    // readings of 9.81 and 9.84 both become 9.8 and count as unchanged, while 9.86
                    // becomes 9.9 and counts as movement.
                    Vector3? data = new Vector3((float)Math.Round(e.Reading.Acceleration.X, 1), (float)Math.Round(e.Reading.Acceleration.Y, 1), (float)Math.Round(e.Reading.Acceleration.Z, 1));
                    if (!lastVector3.HasValue)
                    {
                        // The first reading only sets the baseline and does not ping.
                        lastVector3 = data;
                        return;
                    }
                    else if (data == lastVector3.Value) return;
                    else
                    {
                        // A changed reading becomes the new baseline and is then reported as user
                        // activity.
                        lastVector3 = data;
                        AppMonitor.PingActivity();
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Adds the assembly that contains WelcomePageViewModel to the framework's default list, so
        /// MvvmCross also scans it for views.
        /// </summary>
        public override IEnumerable<Assembly> GetViewAssemblies()
        {
            List<Assembly> list = new List<Assembly>();
            list.AddRange(base.GetViewAssemblies());
            list.Add(typeof(WelcomePageViewModel).GetTypeInfo().Assembly);
            return list;
        }

        /// <summary>
        /// Builds the list from the base view assemblies plus the WelcomePageViewModel assembly,
        /// which is the same list that GetViewAssemblies returns.
        /// </summary>
        public override IEnumerable<Assembly> GetViewModelAssemblies()
        {
            List<Assembly> list = new List<Assembly>();
            list.AddRange(base.GetViewAssemblies());
            list.Add(typeof(WelcomePageViewModel).GetTypeInfo().Assembly);
            return list;
        }


    }
}
