/*
 * A view model that handles a back press.
 */
namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IReturnableViewModel
    {
        void OnBackPressed();
    }
}
