/*
 * Portrait launch activity that shows the splash layout while MvvmCross setup runs. NoHistory
 * keeps it off the back stack, and the HOME filter lets Android offer it as the home screen.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Platforms.Android.Views;


namespace Mobile.Droid.Norravo
{
    [Activity(Enabled = true, Label = "@string/app_name", MainLauncher = true, Icon = "@mipmap/icon", Theme = "@style/Theme.Splash", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { "android.intent.action.MAIN" }, Categories = new[] { "android.intent.category.HOME", "android.intent.category.DEFAULT" })]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen() : base(Resource.Layout.activity_splash_screen)
        {
        }
    }
}
