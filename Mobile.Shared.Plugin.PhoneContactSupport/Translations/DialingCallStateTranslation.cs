/// <summary>
/// Listy enumeratywne dotyczące tłumaczeń rozmowy telefonicznej.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Translations
{
    /// <summary>
    /// Tłumaczenia stanów rozmowy telefonicznej.
    /// </summary>
    public enum DialingCallStateTranslation
    {
        /// <summary>
        /// Button captions, chosen by GetAcceptButtonTranslation and GetCancelButtonTranslation.
        /// </summary>
        AcceptButtonCaption = 0,
        DiscardButtonCaption = 1,
        CancelButtonCaption = 2,
        DisconnectButtonCaption = 3,
        /// <summary>
        /// One caption per DialingCallStateEnum value, returned by GetCallStateTranslation; the
        /// numbers do not follow the state numbers, e.g. Active is state 3 but caption 4.
        /// </summary>
        ActiveCallCaption = 4,
        ConnectingCallCaption = 5,
        DialingCallCaption = 6,
        DisconnectedCallCaption = 7,
        DisconnectingCallCaption = 8,
        HoldingCallCaption = 9,
        PullingCallCallCaption = 10,
        RingingCallCaption = 11,
        SelectPhoneAccountCallCaption = 12,
        NewCallCaption = 13,
        /// <summary>
        /// Window titles from GetWindowTextTranslation; Connecting and Dialing share the outgoing
        /// one.
        /// </summary>
        ActiveCallPageCaption = 14,
        OutcomingCallPageCaption = 15,
        IncomingCallPageCaption = 16
    }
}
