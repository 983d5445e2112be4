using System.ComponentModel;

/// <summary>
/// Listy enumeratywne dotyczące rozmowy telefonicznej.
/// </summary>
namespace Mobile.Shared.Plugin.PhoneContactSupport.Enumerators
{
    /// <summary>
    /// Stany rozmowy telefonicznej.
    /// </summary>
    public enum DialingCallStateEnum
    {
        /// <summary>
        /// Raised when incoming call is calling.
        /// </summary>
        [Description("Raised when incoming call is calling.")]
        Ringing = 0,

        /// <summary>
        /// Raised when outcoming call is calling.
        /// </summary>
        [Description("Raised when outcoming call is calling.")]
        Connecting = 1,

        /// <summary>
        /// Raised when outcoming call is trying to find caller.
        /// </summary>
        [Description("Raised when outcoming call is trying to find caller.")]
        Dialing = 2,

        /// <summary>
        /// Raised when call is during call.
        /// </summary>
        [Description("Raised when call is during call.")]
        Active = 3,

        /// <summary>
        /// Raised when call is suspended.
        /// </summary>
        [Description("Raised when call is suspended.")]
        Holding = 4,

        /// <summary>
        /// Raised when call is started after suspension.
        /// </summary>
        [Description("Raised when call is started after suspension.")]
        PullingCall = 5,

        /// <summary>
        /// Raised when call is disconnected.
        /// </summary>
        [Description("Raised when call is disconnected.")]
        Disconnected = 6,

        /// <summary>
        /// Raised when call is disconnecting.
        /// </summary>
        [Description("Raised when call is disconnecting.")]
        Disconnecting = 7,

        /// <summary>
        /// Raised when call requires SIM Card selection.
        /// </summary>
        [Description("Raised when call requires SIM Card selection.")]
        SelectPhoneAccount = 8,

        /// <summary>
        /// Unknown.
        /// </summary>
        [Description("Unknown.")]
        New = 9
    }
}
