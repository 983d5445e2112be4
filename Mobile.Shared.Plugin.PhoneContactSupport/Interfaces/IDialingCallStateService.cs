using Mobile.Shared.Plugin.PhoneContactSupport.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Translations;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;

/// <summary>
/// Interfejs serwisu obsługującego widok rozmowy telefonicznej.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Interfaces
{
    /// <summary>
    /// Interfejs serwisu obsługującego widok rozmowy telefonicznej.
    /// </summary>
    public interface IDialingCallStateService
    {
        /// <summary>
        /// Zwraca tłumaczenie dla stanu połączenia.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Tłumaczenie stanu połączenia.</returns>
        DialingCallStateTranslation? GetCallStateTranslation(DialingCallStateEnum state);

        /// <summary>
        /// Zwraca widoczność stanu przycisku akceptacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Widoczność przycisku akceptacji.</returns>
        bool GetAcceptButtonVisibility(DialingCallStateEnum state);

        /// <summary>
        /// Zwraca widoczność stanu przycisku anulacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Widoczność przycisku anulacji.</returns>
        bool GetCancelButtonVisibility(DialingCallStateEnum state);

        /// <summary>
        /// Zwraca tłumaczenie dla przycisku akceptacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Tłumaczenie przycisku akceptacji.</returns>
        DialingCallStateTranslation? GetAcceptButtonTranslation(DialingCallStateEnum state);

        /// <summary>
        /// Zwraca tłumaczenie dla przycisku anulacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Tłumaczenie przycisku anulacji.</returns>
        DialingCallStateTranslation? GetCancelButtonTranslation(DialingCallStateEnum state);

        /// <summary>
        /// Returns the call screen title for a state, or null when the state has no title. In the
        /// shown implementation, only Active, Connecting, Dialing and Ringing produce a value, and
        /// Connecting and Dialing share the outgoing title. Callers must handle null, for example
        /// by hiding or keeping the previous title.
        /// </summary>
        DialingCallStateTranslation? GetWindowTextTranslation(DialingCallStateEnum state);
    }
}
