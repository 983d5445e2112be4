/*
 * Supplies the list of stored contact entities offered for selection.
 */
using System.Collections.Generic;
using Mobile.Shared.Norravo.Model.DataView;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;

namespace Mobile.Shared.Norravo.Model.Entry
{
    public interface ISelectionPhoneContactService
    {
        List<PhoneContactEntity> GetPhoneContactEntities();
    }
}
