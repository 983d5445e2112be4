/*
 * A contract for an object that carries an entry text value.
 */
namespace Mobile.Shared.Norravo.Model.Entry
{
    public interface IReturnableEntryText
    {
        string PARAMETER_EntryText { get; set; }
    }
}
