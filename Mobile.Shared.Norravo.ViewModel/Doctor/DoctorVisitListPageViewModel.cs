/*
 * Lists the stored doctor-meeting reminders, newest first, and opens the add/edit page. OnPrepare
 * creates the page model and its empty collection before calling ReloadData, which clears and
 * refills that collection. Each loaded item gets its own RemoveCommand. The command deletes the
 * item through the page service and then reloads. Add and Edit pass their choice to the edit page
 * through its static parameter.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Doctor
{
    public class DoctorVisitListPageViewModel : MvxSharedViewModel<MvxDoctorVisitListPage, IDoctorPageService>, IReturnableViewModel
    {
        public MvxDoctorVisitListPage MvxDoctorVisitListPage
        {
            get => _mvxPage;
            set => SetProperty(ref _mvxPage, value);
        }

        public IHostService HostService { get; set; }

        #region Commands
        public ICommand AddCommand => InitComand(() =>
        {
            InvokeAction(Add);
        });

        /// <summary>
        /// The command receives the tapped reminder as its parameter.
        /// </summary>
        public ICommand EditCommand => InitComand<DoctorMeetingRemindRule>((item) =>
        {
            InvokeAction(() => Edit(item));
        });
        #endregion

        /// <summary>
        /// The services come from the MvvmCross IoC container, not from constructor parameters.
        /// </summary>
        public DoctorVisitListPageViewModel()
        {
            PageService = Mvx.IoCProvider.Resolve<IDoctorPageService>();
            HostService = Mvx.IoCProvider.Resolve<IHostService>();
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();
            _mvxPage = new MvxDoctorVisitListPage();
            // The collection must exist before ReloadData, which calls Clear and AddRange on it.
            _mvxPage.DoctorMeetingRemindRules = new MvxObservableCollection<DoctorMeetingRemindRule>();
            ReloadData();
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_LIST_PAGE_CAPTION);
            _mvxPage.AddButtonCaption = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_LIST_ADD_BUTTON_CAPTION);
        }

        void Edit(DoctorMeetingRemindRule item)
        {
            // The shared item is passed on, so the edit page works on the same object this list
            // shows.
            DoctorVisitAddOrEditPageViewModel.PARAMETER_DoctorMeetingRemindRule = item;
            _navigationService.Navigate<DoctorVisitAddOrEditPageViewModel>();
        }

        void Add()
        {
            // Null tells the edit page to keep the default rule of its new page model, which makes
            // this an add.
            DoctorVisitAddOrEditPageViewModel.PARAMETER_DoctorMeetingRemindRule = null;
            _navigationService.Navigate<DoctorVisitAddOrEditPageViewModel>();
        }

        /// <summary>
        /// On a failed delete a warning is shown and the list is left as it was. Otherwise the list
        /// is rebuilt from the service.
        /// </summary>
        void Remove(DoctorMeetingRemindRule item)
        {
            if (PageService.DeleteDoctorMeetingRemindRule(item) == false)
            {
                _informationDialogService.Show(InformationTypeEnum.Warning, "Błąd zapisu danych!");
                return;
            }
            ReloadData();
        }

        void ReloadData()
        {
            var items = PageService.GetDoctorMeetingRemindRules();
            // The commands are attached before sorting. Sorting reorders the same objects, so each
            // command still removes the item it captured.
            items.ForEach(x =>
            {
                x.RemoveCommand = new MvxCommand(() =>
                {
                    Remove(x);
                });
            });
            // Sorts newest first, so a reminder later in the day comes before an earlier one on
            // the same day.
            items = items.OrderByDescending(x => x.InvocationDateTime).ToList();

            // The list is cleared and refilled, so the bound collection object stays the same and
            // only its contents change.
            _mvxPage.DoctorMeetingRemindRules.Clear();
            _mvxPage.DoctorMeetingRemindRules.AddRange(new ObservableCollection<DoctorMeetingRemindRule>(items));
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<WelcomePageViewModel>();
        }
    }
}
