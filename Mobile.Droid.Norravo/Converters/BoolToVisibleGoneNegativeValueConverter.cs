/*
 * Maps a bound bool to an Android view state in reverse: true removes the view from layout (Gone),
 * and false shows it.
 */
using System;
using Android.Views;
using MvvmCross.Converters;

namespace Mobile.Droid.Norravo.Converters
{
    public class BoolToVisibleGoneNegativeValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter,
          System.Globalization.CultureInfo culture)
        {
            return value ? ViewStates.Gone : ViewStates.Visible;

        }
    }
}
