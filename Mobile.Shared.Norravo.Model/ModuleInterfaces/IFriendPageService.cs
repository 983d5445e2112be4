/*
 * Supplies stored contact entities for the friend page.
 */
using System.Collections.Generic;
using Mobile.Shared.Norravo.Model.DataView;

namespace Mobile.Shared.Norravo.Model.ModuleInterfaces
{
    public interface IFriendPageService
    {
        List<PhoneContactEntity> GetPhoneContactEntities();
    }
}
