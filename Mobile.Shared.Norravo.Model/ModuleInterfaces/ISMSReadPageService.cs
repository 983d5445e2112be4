namespace Mobile.Shared.Norravo.Model.ModuleInterfaces
{
    /// <summary>
    /// Marker of the page's service; the page has no module calls of its own.
    /// </summary>
    public interface ISMSReadPageService
    {
    }
}
