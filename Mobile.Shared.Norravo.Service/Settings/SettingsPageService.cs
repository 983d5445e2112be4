/*
 * Implements ISettingsPageService; the class has only an empty constructor and nothing else.
 */
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.Settings
{
    public class SettingsPageService : ISettingsPageService
    {
        public SettingsPageService()
        {
        }
    }
}
