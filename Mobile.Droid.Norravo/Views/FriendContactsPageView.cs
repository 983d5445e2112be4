using Mobile.Droid.Norravo.Views.BaseViews;
using MvvmCross.Binding.BindingContext;
using Mobile.Shared.Norravo.ViewModel.Friend;

namespace Mobile.Droid.Norravo.Views
{
    /// <summary>
    /// Portrait-only page listing friend contacts; everything else comes from the base view and the
    /// layout.
    /// </summary>
    [Android.App.Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class FriendContactsPageView : MvxBaseView<FriendContactsPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.page_friend_contacts_page;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The title follows the view model's page label, so a label change after creation also
            // updates the title.
            this.CreateBinding().For(x => x.Title).To<FriendContactsPageViewModel>(vm => vm.MvxFriendContactsPage.PageLabel).Apply();
        }
    }
}
