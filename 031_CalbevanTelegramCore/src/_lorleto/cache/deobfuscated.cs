#nullable disable
namespace Calbevan.Telegram.Core
{
    /// <summary>
    /// Aliases share numeric values, so a switch cannot list two names of one value as separate
    /// cases, and ToString may return any of the names.
    /// </summary>
    public enum enTelegramAuthStatus
    {
        /// <summary>
        /// None is 0, so a default or unset value reads as None and Init.
        /// </summary>
        None,
        Ready,
        PhoneNeed,
        CodeNeed,
        PassNeed,
        UserLoading,
        ChatLoading,
        LoggingOut,

        // The same states under the names Sms.Tray (053) and Payamak (047) use; the last four are never reported by this core.
        Authorized = Ready, Done = Ready,
        WaitPhoneNumber = PhoneNeed, enterPhoneNumber = PhoneNeed, Doing = PhoneNeed,
        WaitCode = CodeNeed, enterCode = CodeNeed, Sent = CodeNeed,
        WaitPassword = PassNeed, WaitYouPass = PassNeed,
        Loading = UserLoading, Init = None,
        /// <summary>
        /// Error follows LoggingOut (7), giving 8 through 11; adding a member above moves these
        /// values, and Timeout equals ConnectionFail (9).
        /// </summary>
        Error = LoggingOut + 1, ConnectionFail, WaitOtherDeviceConfirm, WaitRegistration,
        Timeout = ConnectionFail
    }

    public enum enTelegramStatus
    {
        Connected,
        Connecting,
        Updating,
        WaitingForNetwork,

        // The same states under the names Sms.Tray (053) and Payamak (047) use; Disabled is never reported by this core.
        Ready = Connected, Loading = Updating, connectionProgress = Connecting, failed = WaitingForNetwork,
        Init = Connecting, Reconnect = Connecting, Disconnected = WaitingForNetwork,
        /// <summary>
        /// Disabled is 4, one past WaitingForNetwork, so it shares no value with a reported state.
        /// </summary>
        Disabled = WaitingForNetwork + 1
    }

    public delegate void OnAuthorizationStateChangeEvent(EventArgTLAuthorizationState evn);
    public delegate void OnConnectionStateChangeEvent(EventArgTLConnectionState evn);
    public delegate void OnErrorEvent(EventArgTLError evn);
    public delegate void OnUpdateUserChangeEvent(EventArgTLUpdateUser evn);
    public delegate void OnUpdateChatChangeEvent(EventArgTLUpdateChat evn);
}
