/*
 * Supplies the shared activity base for the app's pages. It pairs each activity with its MvvmCross
 * view model, lays out the page from the layout id a subclass gives, hides the navigation bar,
 * keeps the screen on and styles an optional toolbar. Menu taps, resumes and activity results
 * reach the view model only when it implements the matching interface, so a view model opts into
 * each callback by implementing it. The hardware back key is swallowed, which leaves the menu's
 * back item as the route back.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.ViewModels;
using Mobile.Shared.Norravo.Model.Interfaces;
using Result = Android.App.Result;
using Android.Graphics;

namespace Mobile.Droid.Norravo.Views.BaseViews
{
    public class MvxBaseView<TViewModel> : MvxAppCompatActivity<TViewModel> where TViewModel : class, IMvxViewModel
    {
        /// <summary>
        /// Subclasses override this with their layout resource; a subclass that does not override
        /// it gets 0.
        /// </summary>
        protected virtual int ContentViewId { get; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Runs after base.OnCreate, so Window exists, and sets the window flags before the
            // layout is inflated.
            SetPageFlags();
            SetContentView(ContentViewId);
            TitleColor = Color.White;
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            // Layouts without a view whose id is toolbar skip the support action bar setup and the
            // white title colours.
            if (!(toolbar is null))
            {
                SetSupportActionBar(toolbar);
                toolbar.SetTitleTextColor((int)Color.White);
                toolbar.SetSubtitleTextColor((int)Color.White);
            }

        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_base, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Returns true even when the view model lacks the interface, so the tap is
                // consumed either way.
                case Resource.Id.menuItem_base_back:
                    (ViewModel as IReturnableViewModel)?.OnBackPressed();
                    return true;
                // As with back, the tap is consumed whether or not the view model implements the
                // settings interface.
                case Resource.Id.menuItem_base_settings:
                    (ViewModel as ISettingsMovableViewModel)?.OnSettingsPressed();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Left empty so the hardware back key does nothing on any page built on this class.
        /// </summary>
        public override void OnBackPressed()
        {
        }

        public void SetPageFlags()
        {
            var decorView = Window.DecorView;
            // ORs into the current visibility bits so flags already set are kept; ImmersiveSticky
            // with HideNavigation lets a swipe show the navigation bar briefly before it hides
            // again.
            var uiOptions = (int)decorView.SystemUiVisibility;
            uiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // The base call runs first, then the view model is told that permissions may have
            // changed while the other activity was in front.
            base.OnActivityResult(requestCode, resultCode, data);
            (ViewModel as IPermissionConfirmableViewModel)?.OnPermissionChanged();
        }



        protected override void OnResume()
        {
            // Runs on every return to the page, so the view model can react to permission changes
            // made while the page was in the background.
            base.OnResume();
            (ViewModel as IPermissionConfirmableViewModel)?.OnPermissionChanged();
        }

        /// <summary>
        /// OnCreate does not call this. A subclass calls it to show the page over the keyguard,
        /// wake the screen and keep it on.
        /// </summary>
        protected void EnableWindowFlagsForLockedScreen()
        {
            Window.AddFlags(WindowManagerFlags.DismissKeyguard | WindowManagerFlags.ShowWhenLocked | WindowManagerFlags.TurnScreenOn | WindowManagerFlags.KeepScreenOn | WindowManagerFlags.AllowLockWhileScreenOn);
        }

    }

}
