/*
 * Shows the welcome page, binds its title to the view model's page label and swaps in a
 * welcome-specific options menu in place of the base menu.
 */
using Android.App;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.Welcome;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class WelcomePageView : MvxBaseView<WelcomePageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.welcomePageLayout;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.CreateBinding().For(_ => Title).To(vm => vm.MvxWelcomePage.PageLabel).Apply();
        }

        /// <summary>
        /// Replaces the base menu, but taps still go through the base OnOptionsItemSelected, so
        /// only items with the base back or settings ids reach the view model.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_welcome_settings, menu);
            return true;
        }
    }
}
