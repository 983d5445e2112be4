/// <summary>
/// Interfejs modelu listy kontaktowej.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Model
{
    /// <summary>
    /// Interfejs modelu listy kontaktowej.
    /// </summary>
    public interface IPhoneContact
    {
        /// <summary>
        /// Tytuł wyświetlany na ekranie rozmowy, jako łańcuch tekstowy.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Numer kontaktu, jako łańcuch tekstowy.
        /// </summary>
        string Number { get; set; }

        /// <summary>
        /// Kontakt ulubiony?
        /// </summary>
        bool IsFavorite { get; set; }

        /// <summary>
        /// Kontakt zaznaczony?
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Nazwa obrazu
        /// </summary>
        string DrawableName { get; set; }
    }
}
