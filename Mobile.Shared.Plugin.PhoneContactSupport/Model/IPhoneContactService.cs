using System.Collections.Generic;

/// <summary>
/// Interfejs serwisu ukłądu wejścia wyjścia.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Model
{
    /// <summary>
    /// Interfejs serwisu ukłądu wejścia wyjścia.
    /// </summary>
    public interface IPhoneContactService
    {
        /// <summary>
        /// Wykonywanie połączenia z użyciem numeru telefonu.
        /// </summary>
        /// <param name="number">Docelowy numer telefonu.</param>
        void MakePhoneCall(string number);

        /// <summary>
        /// Wykonywanie połączenia z użyciem obiektu telefonu.
        /// </summary>
        /// <param name="phoneContact">Docelowy obiekt telefoniczny.</param>
        void MakePhoneCall(IPhoneContact phoneContact);

        /// <summary>
        /// Pobiera kontakty.
        /// </summary>
        IEnumerable<IPhoneContact> GetPhoneContacts();

        /// <summary>
        /// Pobiera kontakt telefonu o określonym numerze.
        /// </summary>
        /// <param name="number">Numer telefonu.</param>
        IPhoneContact GetPhoneContactByNumber(string number);

        /// <summary>
        /// Pobiera kontakty telefonu o określonych numerach.
        /// </summary>
        /// <param name="numbers">Numery telefonu.</param>
        Dictionary<string, IPhoneContact> GetPhoneContactByNumbers(List<string> numbers);
    }
}
