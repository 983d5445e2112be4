namespace Mobile.Shared.Norravo.Model.Entry
{
    /// <summary>
    /// Marker of the text entry page's service; the page has no module calls of its own.
    /// </summary>
    public interface IEntryTextService
    {
    }
}
