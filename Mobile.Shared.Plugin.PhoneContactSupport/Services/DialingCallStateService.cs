/*
 * Turns each DialingCallStateEnum value into what the call screen shows: a status caption, a
 * window title, whether the accept and cancel buttons are visible, and which caption each button
 * carries. Every method is a stateless switch on the state passed in, so calls can come in any
 * order and the class holds no data. Caption methods return null when a state has no caption for
 * that element. The visibility methods agree with them: for example, Ringing is the only state
 * with both a visible accept button and an accept caption.
 */
using Mobile.Shared.Plugin.PhoneContactSupport.Enumerators;
using Mobile.Shared.Plugin.PhoneContactSupport.Interfaces;
using Mobile.Shared.Plugin.PhoneContactSupport.Translations;
using Mobile.Shared.Plugin.PhoneContactSupport.Model;

/// <summary>
/// Serwis obsługujący widok rozmowy telefonicznej.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Services
{
    /// <summary>
    /// Serwis obsługujący widok rozmowy telefonicznej.
    /// </summary>
    public class DialingCallStateService : IDialingCallStateService
    {
        /// <summary>
        /// Zwraca tłumaczenie dla stanu połączenia.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Tłumaczenie stanu połączenia.</returns>
        public DialingCallStateTranslation? GetCallStateTranslation(DialingCallStateEnum state)
        {
            // Every defined state has its own case, so the null below is reached only for a value
            // outside 0 to 9, such as an integer cast to the enum.
            switch (state)
            {
                case DialingCallStateEnum.Active:
                    return DialingCallStateTranslation.ActiveCallCaption;
                case DialingCallStateEnum.Connecting:
                    return DialingCallStateTranslation.ConnectingCallCaption;
                case DialingCallStateEnum.Dialing:
                    return DialingCallStateTranslation.DialingCallCaption;
                case DialingCallStateEnum.Disconnected:
                    return DialingCallStateTranslation.DisconnectedCallCaption;
                case DialingCallStateEnum.Disconnecting:
                    return DialingCallStateTranslation.DisconnectingCallCaption;
                case DialingCallStateEnum.Holding:
                    return DialingCallStateTranslation.HoldingCallCaption;
                case DialingCallStateEnum.PullingCall:
                    return DialingCallStateTranslation.PullingCallCallCaption;
                case DialingCallStateEnum.Ringing:
                    return DialingCallStateTranslation.RingingCallCaption;
                case DialingCallStateEnum.SelectPhoneAccount:
                    return DialingCallStateTranslation.SelectPhoneAccountCallCaption;
                case DialingCallStateEnum.New:
                    return DialingCallStateTranslation.NewCallCaption;
            }

            return null;
        }

        /// <summary>
        /// Zwraca tłumaczenie dla przycisku akceptacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Tłumaczenie przycisku akceptacji.</returns>
        public DialingCallStateTranslation? GetAcceptButtonTranslation(DialingCallStateEnum state)
        {
            // Only an incoming call (Ringing) can be accepted; every other state gives null,
            // matching GetAcceptButtonVisibility.
            switch (state)
            {
                case DialingCallStateEnum.Ringing:
                    return DialingCallStateTranslation.AcceptButtonCaption;
            }

            return null;
        }

        /// <summary>
        /// Zwraca tłumaczenie dla przycisku anulacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Tłumaczenie przycisku anulacji.</returns>
        public DialingCallStateTranslation? GetCancelButtonTranslation(DialingCallStateEnum state)
        {
            switch (state)
            {
                // On an incoming call the cancel button rejects the call, so it takes the discard
                // caption rather than the cancel one.
                case DialingCallStateEnum.Ringing:
                    return DialingCallStateTranslation.DiscardButtonCaption;
                // An outgoing call that is not yet answered: the button cancels it.
                case DialingCallStateEnum.Connecting:
                case DialingCallStateEnum.Dialing:
                    return DialingCallStateTranslation.CancelButtonCaption;
                // Once the call is connected, including while on hold or being pulled back, the
                // button ends the call.
                case DialingCallStateEnum.Active:
                case DialingCallStateEnum.Holding:
                case DialingCallStateEnum.PullingCall:
                    return DialingCallStateTranslation.DisconnectButtonCaption;
            }

            // New, Disconnected, Disconnecting and SelectPhoneAccount reach here with no caption;
            // GetCancelButtonVisibility hides the button for exactly those four.
            return null;
        }

        /// <summary>
        /// Zwraca widoczność stanu przycisku akceptacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Widoczność przycisku akceptacji.</returns>
        public bool GetAcceptButtonVisibility(DialingCallStateEnum state)
        {
            // Visible only for Ringing, the same single state for which GetAcceptButtonTranslation
            // returns a caption.
            switch (state)
            {
                case DialingCallStateEnum.Ringing:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Zwraca widoczność stanu przycisku anulacji.
        /// </summary>
        /// <param name="state">Stan połączenia.</param>
        /// <returns>Widoczność przycisku anulacji.</returns>
        public bool GetCancelButtonVisibility(DialingCallStateEnum state)
        {
            // The states for which GetCancelButtonTranslation has no caption hide the button. Keep
            // the two methods in step when adding states.
            switch (state)
            {
                case DialingCallStateEnum.New:
                case DialingCallStateEnum.Disconnected:
                case DialingCallStateEnum.Disconnecting:
                case DialingCallStateEnum.SelectPhoneAccount:
                    return false;
            }

            // Any state not listed shows the button, including a value outside the enum:
            // (DialingCallStateEnum)42 returns true here while GetCancelButtonTranslation returns
            // null for it.
            return true;
        }

        /// <summary>
        /// Gives the title of the call window: one for an active call, one shared by the two
        /// outgoing states, and one for an incoming call.
        /// </summary>
        public DialingCallStateTranslation? GetWindowTextTranslation(DialingCallStateEnum state)
        {
            switch (state)
            {
                case DialingCallStateEnum.Active:
                    return DialingCallStateTranslation.ActiveCallPageCaption;
                case DialingCallStateEnum.Connecting:
                case DialingCallStateEnum.Dialing:
                    return DialingCallStateTranslation.OutcomingCallPageCaption;
                case DialingCallStateEnum.Ringing:
                    return DialingCallStateTranslation.IncomingCallPageCaption;
            }

            // Holding, PullingCall, Disconnecting, Disconnected, SelectPhoneAccount and New get no
            // title and return null, so a caller must handle a missing title.
            return null;
        }
    }
}
