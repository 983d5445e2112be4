/*
 * Shows the settings page and binds its title to the view model's page label; toolbar, menu and
 * window flags come from the shared base page.
 */
using Android.App;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Shared.Norravo.ViewModel.Settings;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SettingsPageView : MvxBaseView<SettingsPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.settingsPageLayout;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.CreateBinding().For(_ => Title).To(vm => vm.MvxSettingsPage.PageLabel).Apply();
        }

    }

}
