/*
 * Shows the phone contact list and places a call to the contact the user picks. The constructor
 * resolves services from the MvvmCross IoC container, and PreparePage loads the contacts. Each
 * selection stores the contact in the page model and reloads the list, so the selection flags and
 * favourite icons are recomputed. The call command uses the stored contact, shows a notice when
 * none is chosen, and back navigation always goes to the welcome page.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Enumerators;
using Mobile.Shared.Norravo.Model.Interfaces;
using Mobile.Shared.Norravo.Model.ModuleInterfaces;
using Mobile.Shared.Norravo.ViewModel.BaseModel;
using Mobile.Shared.Norravo.ViewModel.Welcome;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using MvvmCross;
using MvvmCross.ViewModels;
using System.Windows.Input;

namespace Mobile.Shared.Norravo.ViewModel.Friend
{
    public class FriendContactsPageViewModel : MvxSharedViewModel<MvxFriendContactsPage, IFriendPageService>, IReturnableViewModel
    {
        public MvxFriendContactsPage MvxFriendContactsPage
        {
            set { SetProperty(ref _mvxPage, value); }
            get { return _mvxPage; }
        }

        public IHostService HostService { set; get; }

        public IPhoneContactService PhoneContactService { get; set; }

        public ICommand ContactCallCommand
        {
            get
            {
                return InitComand(nameof(ContactCallCommand), () =>
                {
                    InvokeAction(CallToContact);
                });
            }
        }

        public ICommand ClickedContactChanged
        {
            get
            {
                return InitComand<PhoneContactEntity>(nameof(ClickedContactChanged), (phoneContact) =>
                {
                    InvokeAction(SetSelectedContact, phoneContact);
                });
            }
        }

        /// <summary>
        /// Resolves services directly from Mvx.IoCProvider and creates the page model before
        /// PreparePage reads it.
        /// </summary>
        public FriendContactsPageViewModel()
        {
            PageService = Mvx.IoCProvider.Resolve<IFriendPageService>();
            HostService = Mvx.IoCProvider.Resolve<IHostService>();
            PhoneContactService = Mvx.IoCProvider.Resolve<IPhoneContactService>();

            MvxFriendContactsPage = new MvxFriendContactsPage();
        }

        protected override void PreparePage()
        {
            base.PreparePage();
            ReloadData();

            MvxFriendContactsPage.CallButtonCaption = _languageService.GetValue(TranslationKeys.FRIEND_CALL_BUTTON_CAPTION);
            MvxFriendContactsPage.PageLabel = _languageService.GetValue(TranslationKeys.FRIEND_LIST_PAGE_CAPTION);

            MvxFriendContactsPage.CallButtonCaption = _languageService.GetValue(TranslationKeys.FRIEND_CALL_BUTTON_CAPTION);
            MvxFriendContactsPage.PageLabel = _languageService.GetValue(TranslationKeys.FRIEND_LIST_PAGE_CAPTION);
        }

        /// <summary>
        /// Refills the existing PhoneContactList in place rather than assigning a new one, so the
        /// collection instance held by the page stays the same. A contact is marked selected when
        /// its Number equals that of PhoneContactToCall, so entries sharing a number are all
        /// marked.
        /// </summary>
        private void ReloadData()
        {
            var phoneContacts = PageService.GetPhoneContactEntities();
            phoneContacts.ForEach(x => x.IsSelected = MvxFriendContactsPage.PhoneContactToCall != null && x.Number == MvxFriendContactsPage.PhoneContactToCall.Number);
            // Favourite contacts get the favorite_yes drawable and all others get favorite_no.
            phoneContacts.ForEach(c => c.DrawableName = c.IsFavorite ? "@mipmap/favorite_yes" : "@mipmap/favorite_no");

            MvxFriendContactsPage.PhoneContactList.Clear();
            MvxFriendContactsPage.PhoneContactList.AddRange(new MvxObservableCollection<PhoneContactEntity>(phoneContacts));
        }

        /// <summary>
        /// With no selected contact, nothing is dialled and the user sees a translated information
        /// dialog.
        /// </summary>
        protected void CallToContact()
        {
            if (MvxFriendContactsPage.PhoneContactToCall == null)
            {
                _informationDialogService.Show(InformationTypeEnum.Information, _languageService.GetValue(TranslationKeys.NO_SELECTED_CONTACT_TO_CALL));
                return;
            }

            PhoneContactService.MakePhoneCall(MvxFriendContactsPage.PhoneContactToCall);
        }

        /// <summary>
        /// The 'as' cast turns any IPhoneContact that is not a PhoneContactEntity into null, which
        /// clears the selection. The reload then updates IsSelected across the list.
        /// </summary>
        protected void SetSelectedContact(IPhoneContact phoneContact)
        {
            MvxFriendContactsPage.PhoneContactToCall = phoneContact as PhoneContactEntity;
            ReloadData();
        }

        public void OnBackPressed()
        {
            _navigationService.Navigate<WelcomePageViewModel>();
        }
    }

    /// <summary>
    /// Only PhoneContactList raises a change notification; the captions and PhoneContactToCall are
    /// plain properties.
    /// </summary>
    public class MvxFriendContactsPage : MvxNotifyPropertyChanged
    {
        private MvxObservableCollection<PhoneContactEntity> _phoneContactList;

        public string CallButtonCaption { get; set; }
        public string PageLabel { get; set; }

        public MvxFriendContactsPage()
        {
            PhoneContactList = new MvxObservableCollection<PhoneContactEntity>();
        }

        public MvxObservableCollection<PhoneContactEntity> PhoneContactList
        {
            set { SetProperty(ref _phoneContactList, value); }
            get { return _phoneContactList; }
        }

        /// <summary>
        /// Set through ClickedContactChanged, and null until the first selection.
        /// </summary>
        public PhoneContactEntity PhoneContactToCall { get; set; }
    }
}
