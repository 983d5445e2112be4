/*
 * Edits one doctor-meeting reminder rule. On prepare it builds a fresh page model whose rule comes
 * from the static parameter that the list page sets, or stays the page's default rule when that
 * parameter is null. If the text-entry page has just committed back here, the rule it buffered
 * replaces that rule and gets the entered text. The unit commands pick which part of the date the
 * step commands change. ChangeLocation and ChangeDoctor hand the rule out through
 * EntryTextPageViewModel's static parameters. Save persists the rule through the page service and
 * returns to the list.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.ViewModel.Entry;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using MvvmCross.ViewModels;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Doctor
{
    public class DoctorVisitAddOrEditPageViewModel : MvxSharedViewModel<MvxDoctorVisitAddOrEditPage, IDoctorPageService>,
        IReturnableViewModel
    {
        public MvxDoctorVisitAddOrEditPage MvxDoctorVisitAddOrEditPage
        {
            get => _mvxPage;
            set => SetProperty(ref _mvxPage, value);
        }
        /// <summary>
        /// Set by the list page just before it navigates here: an existing item to edit, or null to
        /// start from the default rule of a new page model. It is read only in OnPrepare.
        /// </summary>
        public static DoctorMeetingRemindRule PARAMETER_DoctorMeetingRemindRule { get; internal set; }

        #region Commands
        public ICommand SaveCommand => InitComand(() =>
        {
            InvokeAction(Save);
        });

        public ICommand ChangeLocationCommand => InitComand(() =>
        {
            InvokeAction(ChangeLocation);
        });

        public ICommand ChangeDoctorCommand => InitComand(() =>
        {
            InvokeAction(ChangeDoctor);
        });

        public ICommand IncreaseTimeCommand => InitComand(() =>
        {
            InvokeAction(() => ChangeTime(true));
        });

        public ICommand DecreaseTimeCommand => InitComand(() =>
        {
            InvokeAction(() => ChangeTime(false));
        });

        public ICommand SetActiveHoursCommand => InitComand(() =>
        {
            IncreaseType = IncreaseTypeEnum.Hour;
        });

        public ICommand SetActiveMinutesCommand => InitComand(() =>
        {
            IncreaseType = IncreaseTypeEnum.Minute;
        });

        public ICommand SetActiveDayCommand => InitComand(() =>
        {
            IncreaseType = IncreaseTypeEnum.Day;
        });

        public ICommand SetActiveMonthCommand => InitComand(() =>
        {
            IncreaseType = IncreaseTypeEnum.Month;
        });

        public ICommand SetActiveYearCommand => InitComand(() =>
        {
            IncreaseType = IncreaseTypeEnum.Year;
        });
        #endregion

        /// <summary>
        /// Defaults to Hour, the enum's first member, so the step commands change hours until
        /// another unit is chosen.
        /// </summary>
        IncreaseTypeEnum IncreaseType { get; set; }

        public DoctorVisitAddOrEditPageViewModel(IDoctorPageService pageService)
        {
            PageService = pageService;
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();
            _mvxPage = new MvxDoctorVisitAddOrEditPage();
            // A null parameter keeps the rule the new page model was created with.
            _mvxPage.DoctorMeetingRemindRule = PARAMETER_DoctorMeetingRemindRule ?? _mvxPage.DoctorMeetingRemindRule;
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_EDIT_PAGE_CAPTION);
            _mvxPage.SaveButtonCaption = _languageService.GetValue(TranslationKeys.DOCTOR_VISIT_EDIT_SAVE_BUTTON_CAPTION);

            // The text-entry page sets its commit target to this type, so this branch runs only
            // when coming back from an edit started by ChangeLocation or ChangeDoctor.
            if (EntryTextPageViewModel.PARAMETER_CommitableViewModel == typeof(DoctorVisitAddOrEditPageViewModel))
            {
                // The buffered rule carries the changes made before leaving, such as time steps. A
                // new rule would otherwise be lost, because the parameter stays null for it.
                _mvxPage.DoctorMeetingRemindRule = (DoctorMeetingRemindRule)EntryTextPageViewModel.PARAMETER_Buffer;
                // These literals must match the nameof values that ChangeLocation and ChangeDoctor
                // store.
                if (EntryTextPageViewModel.PARAMETER_PropertyName == "Location")
                {
                    _mvxPage.DoctorMeetingRemindRule.Location = EntryTextPageViewModel.PARAMETER_EntryText;
                }
                else if (EntryTextPageViewModel.PARAMETER_PropertyName == "Doctor")
                {
                    _mvxPage.DoctorMeetingRemindRule.Doctor = EntryTextPageViewModel.PARAMETER_EntryText;
                }
                // Clearing the shared parameters stops a later, unrelated preparation of this page
                // from applying the same text again.
                EntryTextPageViewModel.PARAMETER_EntryText = string.Empty;
                EntryTextPageViewModel.PARAMETER_Buffer = null;
                EntryTextPageViewModel.PARAMETER_CommitableViewModel = null;
                EntryTextPageViewModel.PARAMETER_ReturnableViewModel = null;
                EntryTextPageViewModel.PARAMETER_PropertyName = string.Empty;
            }
        }

        /// <summary>
        /// Moves InvocationDateTime one step forward or back in the chosen unit. Minutes move in
        /// steps of 5, so 10:58 plus one step is 11:03. Months use AddMonths, which clamps the day:
        /// 31 January plus one month is the last day of February, and stepping back from there
        /// gives 28 or 29 January, not 31.
        /// </summary>
        void ChangeTime(bool increase)
        {
            switch (IncreaseType)
            {
                case IncreaseTypeEnum.Hour:
                    _mvxPage.DoctorMeetingRemindRule.InvocationDateTime = _mvxPage.DoctorMeetingRemindRule.InvocationDateTime.AddHours(increase ? 1 : -1);
                    break;
                case IncreaseTypeEnum.Minute:
                    _mvxPage.DoctorMeetingRemindRule.InvocationDateTime = _mvxPage.DoctorMeetingRemindRule.InvocationDateTime.AddMinutes(increase ? 5 : -5);
                    break;
                case IncreaseTypeEnum.Day:
                    _mvxPage.DoctorMeetingRemindRule.InvocationDateTime = _mvxPage.DoctorMeetingRemindRule.InvocationDateTime.AddDays(increase ? 1 : -1);
                    break;
                case IncreaseTypeEnum.Month:
                    _mvxPage.DoctorMeetingRemindRule.InvocationDateTime = _mvxPage.DoctorMeetingRemindRule.InvocationDateTime.AddMonths(increase ? 1 : -1);
                    break;
                case IncreaseTypeEnum.Year:
                    _mvxPage.DoctorMeetingRemindRule.InvocationDateTime = _mvxPage.DoctorMeetingRemindRule.InvocationDateTime.AddYears(increase ? 1 : -1);
                    break;
            }
            // The nested rule changed in place, so a change is raised for the whole page property
            // to make bindings read the date again.
            RaisePropertyChanged(nameof(MvxDoctorVisitAddOrEditPage));
        }

        void Save()
        {
            // On failure the page shows a warning and stays open, so the user's edits remain on
            // screen. On success the list page is opened, and it reloads the data when it
            // prepares.
            if (PageService.SaveDoctorMeetingRemindRule(_mvxPage.DoctorMeetingRemindRule) == false)
            {
                _informationDialogService.Show(InformationTypeEnum.Warning, "Błąd zapisu danych!");
                return;
            }
            _navigationService.Navigate<DoctorVisitListPageViewModel>();
        }

        void ChangeLocation()
        {
            // The rule object travels in the buffer so that OnPrepare can take it back. The
            // current text goes along as the starting value for the entry field.
            EntryTextPageViewModel.PARAMETER_Buffer = _mvxPage.DoctorMeetingRemindRule;
            EntryTextPageViewModel.PARAMETER_EntryText = _mvxPage.DoctorMeetingRemindRule.Location;
            EntryTextPageViewModel.PARAMETER_PropertyName = nameof(DoctorMeetingRemindRule.Location);
            EntryTextPageViewModel.PARAMETER_CommitableViewModel = typeof(DoctorVisitAddOrEditPageViewModel);
            EntryTextPageViewModel.PARAMETER_ReturnableViewModel = typeof(DoctorVisitAddOrEditPageViewModel);
            _navigationService.Navigate<EntryTextPageViewModel>();
        }

        /// <summary>
        /// Works like ChangeLocation, but targets the Doctor property.
        /// </summary>
        void ChangeDoctor()
        {
            EntryTextPageViewModel.PARAMETER_Buffer = _mvxPage.DoctorMeetingRemindRule;
            EntryTextPageViewModel.PARAMETER_EntryText = _mvxPage.DoctorMeetingRemindRule.Doctor;
            EntryTextPageViewModel.PARAMETER_PropertyName = nameof(DoctorMeetingRemindRule.Doctor);
            EntryTextPageViewModel.PARAMETER_CommitableViewModel = typeof(DoctorVisitAddOrEditPageViewModel);
            EntryTextPageViewModel.PARAMETER_ReturnableViewModel = typeof(DoctorVisitAddOrEditPageViewModel);
            _navigationService.Navigate<EntryTextPageViewModel>();
        }

        /// <summary>
        /// Returns to the list without calling the page service.
        /// </summary>
        public void OnBackPressed()
        {
            _navigationService.Navigate<DoctorVisitListPageViewModel>();
        }

        enum IncreaseTypeEnum
        {
            Hour,
            Minute,
            Day,
            Month,
            Year
        }
    }
}
