/*
 * A view model that reacts when settings is pressed.
 */
namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface ISettingsMovableViewModel
    {
        void OnSettingsPressed();
    }
}
