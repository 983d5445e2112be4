/*
 * A view model that is notified through OnPermissionChanged when permissions change.
 */
namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IPermissionConfirmableViewModel
    {
        void OnPermissionChanged();
    }
}
