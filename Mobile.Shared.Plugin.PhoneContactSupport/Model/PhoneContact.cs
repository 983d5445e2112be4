using System;
using System.Linq;

/// <summary>
/// Model danych pojedynczego wpisu kontaktowego.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Model
{
    /// <summary>
    /// Model danych pojedynczego wpisu kontaktowego.
    /// </summary>
    public class PhoneContact : IPhoneContact
    {
        private const string DEFAULT_PREFIX = "+48";

        /// <summary>
        /// Inicjalizuje nową instancję obiektu <see cref="PhoneContact"/>.
        /// </summary>
        public PhoneContact()
        {

        }

        /// <summary>
        /// Zwraca prefix <code>PrefixNumber</code>
        /// </summary>
        protected string _getPrefix()
        {
            // With a null or empty Number, the fallback is the "+48" default.
            if (string.IsNullOrEmpty(this.Number))
            {
                return PhoneContact.DEFAULT_PREFIX;
            }

            // The "+" may sit anywhere in Number, but the first three characters are always taken.
            // For example "+48123456789" gives "+48", and "+1555" gives "+15".
            if (this.Number.Contains("+") && this.Number.Length >= 3)
            {
                return this.Number.Substring(0, 3);
            }

            return PhoneContact.DEFAULT_PREFIX;
        }

        /// <summary>
        /// Prefix numeru kontaktowego, jako łańcuch tekstowy.
        /// </summary>
        public string PrefixNumber
        {
            get
            {
                return this._getPrefix();
            }
        }

        /// <summary>
        /// Tytuł wyświetlany na ekranie rozmowy, jako łańcuch tekstowy.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Pełny numer kontaktu, jako łańcuch tekstowy.
        /// </summary>
        public string DisplayPhoneNumber
        {
            get
            {
                // A number that already carries its prefix is shown as it is, e.g. "+48123456789".
                if (this.Number != null && this.Number.StartsWith(this.PrefixNumber))
                {
                    return this.Number;
                }

                return this.PrefixNumber + " " + this.Number;
            }
        }

        /// <summary>
        /// Numer kontaktu, jako łańcuch tekstowy.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Kontakt ulubiony?
        /// </summary>
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Kontakt zaznaczony?
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Nazwa obrazu
        /// </summary>
        public string DrawableName { get; set; }

        /// <summary>
        /// Inicjalizuje nową instancję obiektu <see cref="PhoneContact"/>.
        /// </summary>
        /// <param name="phoneContact">Obiekt z danymi kontaktowymi.</param>
        public PhoneContact(IPhoneContact phoneContact)
        {               
            // Copies every settable IPhoneContact property by reflection, so a property later
            // added to the interface is copied without changing this constructor. PrefixNumber and
            // DisplayPhoneNumber are not on the interface and are computed anyway.
            foreach (var prop in typeof(IPhoneContact).GetProperties().ToList())
            {
                if (prop.SetMethod == null)
                {
                    continue;
                }

                prop.SetValue(this, prop.GetValue(phoneContact, null), null);
            };
        }
    }
}
