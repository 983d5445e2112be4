/*
 * Configures startup: creatable types ending in "Service" become lazy singletons behind their
 * interfaces, the welcome page is the start page, and the inactivity monitor targets the activity
 * reminder page.
 */
using Mobile.Shared.Norravo.ViewModel.Activity;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Mobile.Shared.Norravo.ViewModel
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            RegisterAppStart<WelcomePageViewModel>();

            AppMonitor.InitializeNavigationViewModel<ActivityReminderPageViewModel>();
        }
    }
}
