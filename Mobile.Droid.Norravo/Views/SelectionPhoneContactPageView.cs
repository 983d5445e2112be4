/*
 * Activity that shows the phone contact selection layout in portrait and keeps its window title
 * bound to the view model's page label.
 */
using MvvmCross.Binding.BindingContext;
using Mobile.Shared.Norravo.ViewModel.Entry;
using Mobile.Droid.Norravo.Views.BaseViews;

namespace Mobile.Droid.Norravo.Views
{
    [Android.App.Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class SelectionPhoneContactPageView : MvxBaseView<SelectionPhoneContactPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.page_selection_phone_contact;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The binding ties the activity Title to PageLabel, so a label set later by the view
            // model still reaches the title bar.
            this.CreateBinding().For(x => x.Title).To<SelectionPhoneContactPageViewModel>(vm => vm.MvxSelectionPhoneContactPage.PageLabel).Apply();
        }
    }
}
