/*
 * The severity levels passed to the information dialog service.
 */
namespace Mobile.Shared.Norravo.Model.Enumerators
{
    public enum InformationTypeEnum
    {
        None,
        Information,
        Warning,
        Error
    }
}
