/*
 * Reports the device host name, this assembly's version and the fixed Android mobile application
 * type to shared code.
 */
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using System;
using System.Reflection;

namespace Mobile.Droid.Norravo.Services
{
    public class DroidHostService : IHostService
    {
        public string HostName => Environment.MachineName;
        public string ApplicationVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public ApplicationTypeEnum ApplicationTypeEnum => ApplicationTypeEnum.AndroidMobile;
    }
}
