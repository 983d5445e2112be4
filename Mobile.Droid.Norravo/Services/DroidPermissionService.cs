/*
 * Checks and requests Android runtime permissions for the phone and SMS features through the
 * current top activity. CheckPermissions and RequestPermissions work on any array of permission
 * names, and the phone and SMS methods pass in their fixed sets.
 */
using Android;
using Android.App;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Mobile.Shared.Norravo.Model.Interfaces;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System.Collections.Generic;
using System.Linq;

namespace Mobile.Droid.Norravo.Services
{
    public class DroidPermissionService : IPermissionService
    {
        private Activity TopActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        string[] RequiredPermissions = new string[] { }; 

        /// <summary>
        /// Read-contacts appears in both sets, so granting it for one feature also counts toward
        /// the other.
        /// </summary>
        string[] RequiredPhonePermissions = new string[] {
                Manifest.Permission.ReadPhoneState,
                Manifest.Permission.ReadContacts,
                Manifest.Permission.CallPhone
            };

        string[] RequiredSMSPermissions = new string[] {
                Manifest.Permission.ReadSms,
                Manifest.Permission.ReceiveSms,
                Manifest.Permission.SendSms,
                "android.permission.WRITE_SMS",
                Manifest.Permission.ReadContacts
            };

        public void RequestAllPermissions()
        {
            
        }

        public bool CheckAllPermissions()
        {
            return true;
        }

        /// <summary>
        /// Stops at the first permission not granted; an empty array counts as all granted.
        /// </summary>
        public bool CheckPermissions(string[] permissionToCheck)
        {
            for (int idx = 0; idx < permissionToCheck.Length; idx++)
            {
                string permission = permissionToCheck[idx];
                bool state = ContextCompat.CheckSelfPermission(TopActivity, permission) == Permission.Granted;
                if (!state) return false;
            }

            return true;
        }

        /// <summary>
        /// Asks only for permissions not yet granted, in one system request with request code 0;
        /// when everything is already granted, no request is made.
        /// </summary>
        public void RequestPermissions(string[] permissionToRequest)
        {
            List<string> notGrantedPermissions = new List<string>();
            for (int idx = 0; idx < permissionToRequest.Length; idx++)
            {
                string permission = permissionToRequest[idx];
                bool state = ContextCompat.CheckSelfPermission(TopActivity, permission) == Permission.Granted;

                if (!state)
                {
                    notGrantedPermissions.Add(permission);
                }
            }

            if (notGrantedPermissions.Count > 0)
            {
                ActivityCompat.RequestPermissions(TopActivity, notGrantedPermissions.ToArray(), 0);
            }
        }

        public bool CheckSMSPermissions()
        {
            return CheckPermissions(RequiredSMSPermissions);
        }

        public void RequestSMSPermissions()
        {
            RequestPermissions(RequiredSMSPermissions);
        }

        public bool CheckPhonePermissions()
        {
            return CheckPermissions(RequiredPhonePermissions);
        }

        public void RequestPhonePermissions()
        {
            RequestPermissions(RequiredPhonePermissions);
        }
    }

}
