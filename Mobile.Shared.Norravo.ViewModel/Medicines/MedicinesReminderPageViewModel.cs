/*
 * Shows a reminder for one rule whose id arrives through Provide. The page model is made once in
 * the constructor, so the id and the loaded texts persist across OnPrepare, which sets the
 * captions, and Initialize, which sets the message. Provide stores the id, then looks the rule up
 * on a background thread and fills in the medicine name and the formatted time.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Medicines
{
    public class MedicinesReminderPageViewModel : MvxSharedViewModel<MvxMedicinesReminderPage, IMedicinesPageService>, IProvidable
    {
        #region Properties

        public MvxMedicinesReminderPage MvxMedicinesReminderPage
        {
            get => _mvxPage;
            set { SetProperty(ref _mvxPage, value); }
        }

        public ICommand CancelCommand => InitComand(nameof(CancelCommand), () => { InvokeAction(OnCancel); });

        #endregion
        #region Constructors

        public MedicinesReminderPageViewModel(IMedicinesPageService pageService) : base()
        {
            this.PageService = pageService;
            _mvxPage = new MvxMedicinesReminderPage();
        }

        #endregion

        #region Methods

        protected override void OnPrepare()
        {
            base.OnPrepare();
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.MEDICINES_REMINDER_PAGE_CAPTION); 
            _mvxPage.CancelButtonCaption = _languageService.GetValue(TranslationKeys.MEDICINES_REMINDER_CANCEL_BUTTON_CAPTION); 
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            _mvxPage.MessageCaption = _languageService.GetValue(TranslationKeys.MEDICINES_REMINDER_PAGE_MESSAGE_CAPTION);
            _mvxPage.MessageText = _languageService.GetValue(TranslationKeys.MEDICINES_REMINDER_PAGE_MESSAGE_TEXT);
        }

        private async Task RefreshMedicineRemindRuleInformation()
        {
            await Task.Run(() =>
            {
                // An id with no rule returns early, leaving the previous name and time on the
                // page.
                MedicineRemindRule model = this.PageService.GetMedicineRemindRuleById(_mvxPage.MedicineRemindRuleId);

                if (model == default)
                {
                    return;
                }

                _mvxPage.MedicinesName = model.MedicineName;
                string timeTranslation = _languageService.GetValue(TranslationKeys.MEDICINES_REMINDER_PAGE_MEDICINES_TIME_MASK_TEXT);
                // The translated mask is used as a composite format, with InvocationTimeText as
                // argument {0}.
                _mvxPage.MedicinesTimeText = string.Format(timeTranslation, model.InvocationTimeText);
            });
        }

        /// <summary>
        /// Being async void, the caller does not wait; the name and time appear when the lookup
        /// completes.
        /// </summary>
        public async void Provide(object obj)
        {
            // obj must be a boxed int, or the cast throws InvalidCastException before any lookup.
            _mvxPage.MedicineRemindRuleId = (int)obj;
            await this.RefreshMedicineRemindRuleInformation();
        }

        private void OnCancel()
        {
            _navigationService.Navigate<Welcome.WelcomePageViewModel>();
        }
        #endregion

    }
}
