/*
 * Lists stored contact entities and saves one, reporting success as a bool.
 */
using System.Collections.Generic;
using Mobile.Shared.Norravo.Model.DataView;

namespace Mobile.Shared.Norravo.Model.ModuleInterfaces
{
    public interface IPhoneCallPageService
    {
        List<PhoneContactEntity> GetPhoneContactEntities();

        bool SavePhoneContactEntity(PhoneContactEntity phoneContactEntity);
    }
}
