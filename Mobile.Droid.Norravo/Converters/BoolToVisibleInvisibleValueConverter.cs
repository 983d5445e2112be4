/*
 * Maps a bound bool to an Android view state: true shows the view, and false hides it but keeps
 * its layout space (Invisible).
 */
using System;
using Android.Views;
using MvvmCross.Converters;

namespace Mobile.Droid.Norravo.Converters
{
    public class BoolToVisibleInvisibleValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return value ? ViewStates.Visible : ViewStates.Invisible;

        }
    }
}
