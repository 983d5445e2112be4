/*
 * The kinds of application platform that a host can report.
 */
namespace Mobile.Shared.Norravo.Model.Enumerators
{
    public enum ApplicationTypeEnum
    {
        None,
        WindowsDesktop,
        Website,
        AndroidMobile,
        iOSMobile
    }
}
