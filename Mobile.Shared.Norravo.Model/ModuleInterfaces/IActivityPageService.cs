/*
 * Saves and reads a single inactivity phone rule. Saving reports success as a bool.
 */
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Norravo.Model.Interfaces;

namespace Mobile.Shared.Norravo.Model.ModuleInterfaces
{
    public interface IActivityPageService
    {
        bool SaveInactivityPhoneRule(InactivityPhoneRule inactivityPhoneRule);

        InactivityPhoneRule GetInactivityPhoneRule();
    }
}
