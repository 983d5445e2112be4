/*
 * Lets the user choose one phone contact and hands it back to a caller through static properties.
 * The caller sets the return and commit target types before navigating here. Contacts come from
 * the phone contact service, are wrapped as PhoneContactEntity and are sorted by display name.
 * Choosing a contact stores it on the page model and rebuilds the whole list, so the selection
 * marks follow it. Commit publishes the chosen name and number and opens the commit target. Back
 * clears all four static values and opens the return target.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Entry;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Entry
{
    public class SelectionPhoneContactPageViewModel
        : MvxSharedViewModel<MvxSelectionPhoneContactPage, ISelectionPhoneContactService>,
            IReturnableViewModel
    {
        public MvxSelectionPhoneContactPage MvxSelectionPhoneContactPage
        {
            get => _mvxPage;
            set => SetProperty(ref _mvxPage, value);
        }

        IPhoneContactService PhoneContactService { get; set; }
        /// <summary>
        /// The result fields are filled by Commit for the commit target to read. Commit leaves all
        /// four static values set.
        /// </summary>
        public static string PARAMETER_DisplayName { get; set; }
        public static string PARAMETER_PhoneNumber { get; set; }
        public static Type PARAMETER_ReturnableViewModel { get; set; }
        public static Type PARAMETER_CommitableViewModel { get; set; }

        #region Commands

        public ICommand CommitCommand => InitComand(() =>
        {
            InvokeAction(Commit);
        });

        public ICommand ClickedContactChanged => InitComand<PhoneContactEntity>((phoneContact) =>
        {
            InvokeAction(SetSelectedContact, phoneContact);
        });

        #endregion

        /// <summary>
        /// Both services are taken from the MvvmCross IoC container.
        /// </summary>
        public SelectionPhoneContactPageViewModel(IMvxNavigationService navigationService)
        {
            PageService = Mvx.IoCProvider.Resolve<ISelectionPhoneContactService>();
            PhoneContactService = Mvx.IoCProvider.Resolve<IPhoneContactService>();
        }

        protected override void OnPrepare()
        {
            base.OnPrepare();
            _mvxPage = new MvxSelectionPhoneContactPage();
            ReloadData();
            _mvxPage.CommitButtonCaption = _languageService.GetValue(TranslationKeys.SELECTION_PHONE_CONTACT_PAGE_COMMIT_BUTTON_CAPTION);
            _mvxPage.PageLabel = _languageService.GetValue(TranslationKeys.SELECTION_PHONE_CONTACT_PAGE_CAPTION);
        }

        private void Commit()
        {
            // Nothing happens when no contact is chosen or the chosen contact has no number, so
            // Commit never passes on a null number.
            if (_mvxPage.SelectedPhoneContact?.Number == null) return;
            PARAMETER_DisplayName = _mvxPage.SelectedPhoneContact?.DisplayName;
            PARAMETER_PhoneNumber = _mvxPage.SelectedPhoneContact?.Number;
            _navigationService.Navigate(PARAMETER_CommitableViewModel);
        }

        void ReloadData()
        {
            // The list is rebuilt from the service each time. New entity objects are created on
            // every reload, so the selection is tracked by number, not by object.
            var items = GetContacts();

            _mvxPage.PhoneContactList.Clear();
            _mvxPage.PhoneContactList.AddRange(
                new MvxObservableCollection<PhoneContactEntity>(items.OrderBy(x => x.DisplayName)));
        }

        List<PhoneContactEntity> GetContacts()
        {
            var phoneContactList = PhoneContactService.GetPhoneContacts()
                .ToList()
                .Select(x => new PhoneContactEntity(x))
                .ToList();
            // Every contact whose number equals the chosen contact's number is marked, so contacts
            // that share a number are all marked together. With no selection, none are marked.
            phoneContactList.ForEach(x => x.IsSelected = _mvxPage.SelectedPhoneContact != null && x.Number == _mvxPage.SelectedPhoneContact.Number);
            return phoneContactList;
        }

        List<PhoneContactEntity> GetFriendContactsOnly()
        {
            var phoneContactList = PhoneContactService.GetPhoneContacts();
            var friendsContactList = PageService.GetPhoneContactEntities();
            friendsContactList.AddRange(phoneContactList.ToList()
                .Where(x => friendsContactList.Any(a => a.Number == x.Number) == false)
                .Select(x => new PhoneContactEntity(x)).ToList());
            friendsContactList = friendsContactList.Where(x => x.IsFavorite).ToList();
            friendsContactList.ForEach(c => { c.DrawableName = c.IsFavorite ? "@mipmap/favorite_yes" : "@mipmap/favorite_no"; });
            friendsContactList.ForEach(x => x.IsSelected = _mvxPage.SelectedPhoneContact != null && x.Number == _mvxPage.SelectedPhoneContact.Number);
            return friendsContactList;
        }

        /// <summary>
        /// The as cast yields null for any contact that is not a PhoneContactEntity, which clears
        /// the selection. The list is then reloaded so the marks are set again.
        /// </summary>
        protected void SetSelectedContact(IPhoneContact phoneContact)
        {
            _mvxPage.SelectedPhoneContact = phoneContact as PhoneContactEntity;
            ReloadData();
        }

        public void OnBackPressed()
        {
            // The target type is copied before the parameters are cleared, because the navigation
            // uses the value being nulled.
            var viewModelType = PARAMETER_ReturnableViewModel;
            PARAMETER_DisplayName = null;
            PARAMETER_PhoneNumber = null;
            PARAMETER_ReturnableViewModel = null;
            PARAMETER_CommitableViewModel = null;

            _navigationService.Navigate(viewModelType);
        }
    }
}
