using Mobile.Shared.Plugin.PhoneContactSupport.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;
using System;

/// <summary>
/// Interfejs serwisu obsługującego zarządzanie rozmową telefoniczną.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Interfaces
{
    /// <summary>
    /// Interfejs serwisu obsługującego zarządzanie rozmową telefoniczną.
    /// </summary>
    public interface IDialingManagerService
    {
        /// <summary>
        /// Numer telefonu połączenia.
        /// </summary>
        string CallerNumber { get; }

        /// <summary>
        /// Stan rozmowy telefonicznej.
        /// </summary>
        DialingCallStateEnum DialingCallState { get; }

        /// <summary>
        /// Zdarzenie wywoływane na zmianę stanu połączenia.
        /// </summary>
        EventHandler<DialingCallStateEnum> DialingCallStateChanged { get; set; }

        /// <summary>
        /// Rozpoczęcie połączenia.
        /// </summary>
        void Accept();

        /// <summary>
        /// Rozłączenie lub anulacja połączenia.
        /// </summary>
        void Disconnect();
    }
}
