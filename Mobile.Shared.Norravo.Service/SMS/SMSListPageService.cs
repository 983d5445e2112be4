/*
 * Implements ISMSListPageService; the class has only an empty constructor.
 */
using Mobile.Shared.Norravo.Model.ModuleInterfaces;

namespace Mobile.Shared.Norravo.Service.SMS
{
    public class SMSListPageService : ISMSListPageService
    {
        public SMSListPageService()
        {
        }
    }
}
