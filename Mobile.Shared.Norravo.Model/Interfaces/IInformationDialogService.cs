/*
 * Shows a message with a severity level taken from InformationTypeEnum.
 */
using Mobile.Shared.Norravo.Model.Enumerators;

namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IInformationDialogService
    {
        void Show(InformationTypeEnum informationTypeEnum, string message);
    }
}
