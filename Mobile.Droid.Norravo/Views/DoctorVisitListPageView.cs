/*
 * Activity that shows the doctor visit list layout in portrait and keeps its window title bound to
 * the view model's page label.
 */
using Mobile.Droid.Norravo.Views.BaseViews;
using MvvmCross.Binding.BindingContext;
using Mobile.Shared.Norravo.ViewModel.Doctor;

namespace Mobile.Droid.Norravo.Views
{
    [Android.App.Activity(Theme = "@style/NorravoLauncherTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class DoctorVisitListPageView : MvxBaseView<DoctorVisitListPageViewModel>
    {
        protected override int ContentViewId => Resource.Layout.page_doctor_visit_list_page;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The binding ties the activity Title to PageLabel, so a new label from the view model
            // shows up in the title bar.
            this.CreateBinding().For(x => x.Title).To<DoctorVisitListPageViewModel>(vm => vm.MvxDoctorVisitListPage.PageLabel).Apply();
        }
    }
}
