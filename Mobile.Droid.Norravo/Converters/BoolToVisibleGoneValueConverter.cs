/*
 * Maps a bound bool to an Android view state for bindings: true shows the view, and false removes
 * it from layout (Gone).
 */
using System;
using Android.Views;
using MvvmCross.Converters;

namespace Mobile.Droid.Norravo.Converters
{
    public class BoolToVisibleGoneValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return value ? ViewStates.Visible : ViewStates.Gone;

        }
    }
}
