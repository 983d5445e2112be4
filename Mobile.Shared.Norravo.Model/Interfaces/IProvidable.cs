/*
 * Accepts an arbitrary object handed to an implementation through Provide.
 */
namespace Mobile.Shared.Norravo.Model.Interfaces
{
    public interface IProvidable
    {
        void Provide(object obj);
    }
}
