/*
 * Check and request operations for SMS and phone permissions, either singly or all together.
 */
namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IPermissionService
    {
        bool CheckSMSPermissions();

        void RequestSMSPermissions();

        bool CheckPhonePermissions();

        void RequestPhonePermissions();

        void RequestAllPermissions();

        bool CheckAllPermissions();
    }
}
