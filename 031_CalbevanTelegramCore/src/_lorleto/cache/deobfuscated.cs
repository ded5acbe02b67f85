#nullable disable
namespace Calbevan.Telegram.Core
{
    public enum enTelegramAuthStatus
    {
        None,
        Ready,
        PhoneNeed,
        CodeNeed,
        PassNeed,
        UserLoading,
        ChatLoading,
        LoggingOut
    }

    public enum enTelegramStatus
    {
        Connected,
        Connecting,
        Updating,
        WaitingForNetwork
    }

    public delegate void OnAuthorizationStateChangeEvent(EventArgTLAuthorizationState evn);
    public delegate void OnConnectionStateChangeEvent(EventArgTLConnectionState evn);
    public delegate void OnErrorEvent(EventArgTLError evn);
    public delegate void OnUpdateUserChangeEvent(EventArgTLUpdateUser evn);
    public delegate void OnUpdateChatChangeEvent(EventArgTLUpdateChat evn);
}
