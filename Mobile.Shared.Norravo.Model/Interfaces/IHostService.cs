/*
 * Reports the host's name, the application version and the platform type.
 */
using Mobile.Shared.Norravo.Model.Enumerators;

namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IHostService
    {
        string HostName { get; }
        string ApplicationVersion { get; }
        ApplicationTypeEnum ApplicationTypeEnum { get; }

    }
}
