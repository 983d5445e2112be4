/*
 * Paired checks and requests for first launch, and for becoming the default dialer, launcher and
 * SMS application.
 */
namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IDefaultApplicationService
    {
        void MarkApplicationFirstLaunch();

        bool CheckApplicationFirstLaunch();

        void RequestChangeDefaultDialer();

        bool CheckChangeDefaultDialer();

        void RequestChangeDefaultLauncher();

        bool CheckChangeDefaultLauncher();

        bool CheckChangeDefaultSMS();

        void RequestChangeDefaultSMS();
    }
}
