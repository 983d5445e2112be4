/*
 * Implements IEntryTextService with no members beyond an empty constructor.
 */
using Mobile.Shared.Norravo.Model.Entry;

namespace Mobile.Shared.Norravo.Service.Entry
{
    public class EntryTextService : IEntryTextService
    {
        public EntryTextService()
        {
        }
    }
}
