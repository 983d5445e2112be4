/*
 * Shows a message as a long-duration snackbar over the current top activity, colored by the
 * information type. Each of the three known types picks a color resource, and any other value
 * throws. A missing top activity makes the call return without showing anything.
 */
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using MvvmCross;
using MvvmCross.Platforms.Android;
using System;

namespace Mobile.Droid.Norravo.Services
{
    public class DroidInformationDialogService : IInformationDialogService
    {
        public void Show(InformationTypeEnum informationTypeEnum, string message)
        {
            IMvxAndroidCurrentTopActivity currentTopActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            if (currentTopActivity?.Activity is null) return;

            int? colorResourceId = null;
            switch (informationTypeEnum)
            {
                case InformationTypeEnum.Information:
                    colorResourceId = Resource.Color.green_information_info;
                    break;

                case InformationTypeEnum.Warning:
                    colorResourceId = Resource.Color.red_information_warning;
                    break;

                case InformationTypeEnum.Error:
                    colorResourceId = Resource.Color.blue_information_success;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(informationTypeEnum));
            }

            // The snackbar is attached to the window's decor view, so it does not depend on the
            // activity's own layout.
            Snackbar snackbar = Snackbar.Make(currentTopActivity.Activity.Window.DecorView, message, Snackbar.LengthLong).SetAction("Action", (Android.Views.View.IOnClickListener)null);
            Android.Views.View view = snackbar.View;
            // ContextCompat turns the resource id into an actual color value for the activity.
            Color color = new Color(ContextCompat.GetColor(currentTopActivity?.Activity, (int)colorResourceId));
            view.SetBackgroundColor(color);
            snackbar.Show();
        }
    }
}
