/*
 * Drives the contact list page: it merges contacts saved by the page service with those read from
 * the phone, gives each a favourite command and icon, marks the one chosen for a call, and keeps
 * the list in display-name order. Tapping a contact or toggling a favourite rebuilds the list; the
 * call command dials the chosen contact. Back returns to the dialer page.
 */
using MvvmCross.Commands;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.ViewModel.PhoneCall
{
    public class PhoneCallContactsPageViewModel : MvxSharedViewModel<MvxPhoneCallContactsPage, IPhoneCallPageService>,
        IReturnableViewModel
    {

        public MvxPhoneCallContactsPage MvxPhoneCallContactsPage
        {
            get { return _mvxPage; }
            set { SetProperty(ref _mvxPage, value); }
        }
        public IHostService HostService { get; set; }
        public IPhoneContactService PhoneContactService { get; set; }


        public ICommand ContactCallCommand { get { return InitComand ("ContactCallCommand", () => InvokeAction (() => CallToContact())); } }

        /// <summary>
        /// Passes the tapped entry to SetSelectedContact, which makes it the call target and
        /// rebuilds the list.
        /// </summary>
        public ICommand ClickedContactChanged { get { return InitComand<PhoneContactEntity>("ClickedContactChanged", (PhoneContactEntity phoneContact) => InvokeAction<PhoneContactEntity>((p) => SetSelectedContact(p), phoneContact)); } }

        /// <summary>
        /// Services come from the MvvmCross IoC container rather than the constructor; the page
        /// object must exist before PreparePage runs, since ReloadData reads and fills it.
        /// </summary>
        public PhoneCallContactsPageViewModel()
        {
            PageService = Mvx.IoCProvider.Resolve<IPhoneCallPageService>();
            HostService = Mvx.IoCProvider.Resolve<IHostService>();
            PhoneContactService = Mvx.IoCProvider.Resolve<IPhoneContactService>();
            MvxPhoneCallContactsPage = new MvxPhoneCallContactsPage();
        }

        protected override void PreparePage()
        {
            base.PreparePage();
            ReloadData();
            MvxPhoneCallContactsPage.CallButtonCaption = _languageService.GetValue(TranslationKeys.CONTACT_CALL_BUTTON_CAPTION);
            MvxPhoneCallContactsPage.PageLabel = _languageService.GetValue(TranslationKeys.CONTACT_LIST_PAGE_CAPTION);
        }

        /// <summary>
        /// The entry must be in the list, since IndexOf gives -1 otherwise and RemoveAt throws.
        /// Removing and reinserting it at the same index makes the collection report a change, so
        /// the view picks up the new icon. If saving fails an error dialog is shown and no reload
        /// happens.
        /// </summary>
        private void ChangeFavourite(PhoneContactEntity phoneContactEntity)
        {
            int index = MvxPhoneCallContactsPage.PhoneContactList.IndexOf(phoneContactEntity);
            phoneContactEntity.IsFavorite = !phoneContactEntity.IsFavorite;
            phoneContactEntity.DrawableName = phoneContactEntity.IsFavorite ? "@mipmap/favorite_yes" : "@mipmap/favorite_no";
            MvxPhoneCallContactsPage.PhoneContactList.RemoveAt(index);
            MvxPhoneCallContactsPage.PhoneContactList.Insert(index, phoneContactEntity);

            if (!PageService.SavePhoneContactEntity(phoneContactEntity))
            {
                _informationDialogService.Show(InformationTypeEnum.Error, "Błąd zapisu danych!");
                return;
            }
            
            ReloadData();
        }


        /// <summary>
        /// Stored entities come first; a phone contact is added only when no stored entity has the
        /// same Number, so with stored 123 and phone contacts 123 and 456 only 456 is wrapped. Each
        /// entry then gets its command, icon and selection flag before the list is cleared and
        /// refilled sorted.
        /// </summary>
        private void ReloadData()
        {
            var phoneContactList = PhoneContactService.GetPhoneContacts();
            var phoneContactEntityList = PageService.GetPhoneContactEntities();
            phoneContactEntityList.AddRange(phoneContactList.ToList().Where(x => !phoneContactEntityList.Any(a => a.Number == x.Number)).Select(x => new PhoneContactEntity(x)).ToList());
            phoneContactEntityList.ForEach(x => x.ChangeFavouriteCommand = new MvxCommand(() => ChangeFavourite(x)));
            phoneContactEntityList.ForEach(c => c.DrawableName = c.IsFavorite ? "@mipmap/favorite_yes" : "@mipmap/favorite_no");
            // Selection is matched by Number rather than by reference, because entries wrapped
            // from phone contacts are new objects on every reload.
            phoneContactEntityList.ForEach(x => x.IsSelected = MvxPhoneCallContactsPage.PhoneContactToCall != null && x.Number == MvxPhoneCallContactsPage.PhoneContactToCall.Number);
            MvxPhoneCallContactsPage.PhoneContactList.Clear();
#pragma warning disable CS0618 // Typ lub składowa jest przestarzała
            MvxPhoneCallContactsPage.PhoneContactList.AddRange(new MvvmCross.ViewModels.MvxObservableCollection<PhoneContactEntity>(phoneContactEntityList.OrderBy(x => x.DisplayName)));
#pragma warning restore CS0618 // Typ lub składowa jest przestarzała
        }

        protected void CallToContact ()
        {
            if(MvxPhoneCallContactsPage.PhoneContactToCall==null)
            { 
                _informationDialogService.Show(InformationTypeEnum.Information, _languageService.GetValue(TranslationKeys.NO_SELECTED_CONTACT_TO_CALL));
                return; 
            }
            PhoneContactService.MakePhoneCall(MvxPhoneCallContactsPage.PhoneContactToCall);
        }
        protected void SetSelectedContact(IPhoneContact phoneContact)
        {
            // The as cast yields null for any other IPhoneContact type, which clears the
            // selection; the reload then updates every IsSelected flag.
            MvxPhoneCallContactsPage.PhoneContactToCall = phoneContact as PhoneContactEntity;
            ReloadData();
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<PhoneCallDialerPageViewModel>();
        }
    }
}
