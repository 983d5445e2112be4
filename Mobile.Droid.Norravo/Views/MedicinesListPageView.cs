/*
 * Shows the medicines list screen in portrait, using the MedicinesListPageView layout, and binds
 * the activity title to the view model's page label.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Widget;
using Mobile.Droid.Norravo.Views.BaseViews;
using Mobile.Droid.Plugin.PhoneSMSSupport;
using Mobile.Shared.Norravo.Model;
using Mobile.Shared.Norravo.ViewModel.Activity;
using Mobile.Shared.Norravo.ViewModel.Medicines;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace Mobile.Droid.Norravo.Views
{
    [Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MedicinesListPageView : MvxBaseView<MedicinesListPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.MedicinesListPageView;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The title comes from PageLabel on the nested MvxMedicinesListPage object, not from a
            // property of the view model itself.
            this.CreateBinding()
                .For(_ => _.Title)
                .To<MedicinesListPageViewModel>(vm => vm.MvxMedicinesListPage.PageLabel)
                .Apply();
        }

    }
}
