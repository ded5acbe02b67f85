// Stand-in for the Telegram.Td.Api classes of TDLib's .NET binding (Telegram.Td.dll, not to be had here):
// only the classes and members that Calbevan.Telegram.Core and Sms.DAL name.
namespace Telegram.Td.Api
{
    public abstract class BaseObject { }
    public abstract class Function : BaseObject { }

    public class Ok : BaseObject { }

    public class Error : BaseObject
    {
        public Error(int code, string message) { Code = code; Message = message; }
        public int Code { get; set; }
        public string Message { get; set; }
    }

    public abstract class AuthorizationState : BaseObject { }
    public class AuthorizationStateWaitTdlibParameters : AuthorizationState { }
    public class AuthorizationStateWaitEncryptionKey : AuthorizationState { }
    public class AuthorizationStateWaitPhoneNumber : AuthorizationState { }
    public class AuthorizationStateWaitCode : AuthorizationState { }
    public class AuthorizationStateWaitPassword : AuthorizationState { }
    public class AuthorizationStateReady : AuthorizationState { }
    public class AuthorizationStateLoggingOut : AuthorizationState { }
    public class AuthorizationStateClosing : AuthorizationState { }
    public class AuthorizationStateClosed : AuthorizationState { }

    public abstract class ConnectionState : BaseObject { }
    public class ConnectionStateWaitingForNetwork : ConnectionState { }
    public class ConnectionStateUpdating : ConnectionState { }
    public class ConnectionStateReady : ConnectionState { }

    public abstract class OptionValue : BaseObject { }
    public class OptionValueBoolean : OptionValue
    {
        public OptionValueBoolean(bool value) { Value = value; }
        public bool Value { get; set; }
    }

    public class UpdateAuthorizationState : BaseObject
    {
        public UpdateAuthorizationState(AuthorizationState authorizationState) { AuthorizationState = authorizationState; }
        public AuthorizationState AuthorizationState { get; set; }
    }

    public class UpdateConnectionState : BaseObject
    {
        public UpdateConnectionState(ConnectionState state) { State = state; }
        public ConnectionState State { get; set; }
    }

    public class UpdateOption : BaseObject
    {
        public UpdateOption(string name, OptionValue value) { Name = name; Value = value; }
        public string Name { get; set; }
        public OptionValue Value { get; set; }
    }

    public class UpdateUser : BaseObject
    {
        public UpdateUser(User user) { User = user; }
        public User User { get; set; }
    }

    public class UpdateNewChat : BaseObject
    {
        public UpdateNewChat(Chat chat) { Chat = chat; }
        public Chat Chat { get; set; }
    }

    public class User : BaseObject
    {
        public int Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Username { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsVerified { get; set; }
        public string RestrictionReason { get; set; }
        public bool HaveAccess { get; set; }
        public string LanguageCode { get; set; }
    }

    public class Chat : BaseObject
    {
        public long Id { get; set; }
        public string Title { get; set; }
        public long Order { get; set; }
        public bool IsPinned { get; set; }
        public bool CanBeReported { get; set; }
        public int UnreadCount { get; set; }
        public long LastReadInboxMessageId { get; set; }
        public long LastReadOutboxMessageId { get; set; }
        public int UnreadMentionCount { get; set; }
        public long ReplyMarkupMessageId { get; set; }
        public string ClientData { get; set; }
    }

    public class Users : BaseObject
    {
        public Users(int[] userIds) { UserIds = userIds; }
        public int[] UserIds { get; set; }
    }

    public class Chats : BaseObject
    {
        public Chats(long[] chatIds) { ChatIds = chatIds; }
        public long[] ChatIds { get; set; }
    }

    /// <summary>
    /// Message has no members in this stub, unlike TDLib's class, which carries the message's id,
    /// chat, sender and content.
    /// </summary>
    public class Message : BaseObject { }

    // Types that the project names only in constructor signatures.
    public class Supergroup : BaseObject { }
    public class BasicGroup : BaseObject { }
    public class ChatType : BaseObject { }
    public class ChatPhoto : BaseObject { }
    public class NotificationSettings : BaseObject { }
    public class DraftMessage : BaseObject { }
    public class UserStatus : BaseObject { }
    public class ProfilePhoto : BaseObject { }
    public class LinkState : BaseObject { }
    public class UserType : BaseObject { }

    public class TdlibParameters : BaseObject
    {
        public int ApiId { get; set; }
        public string ApiHash { get; set; }
        public string SystemLanguageCode { get; set; }
        public string DeviceModel { get; set; }
        public string SystemVersion { get; set; }
        public string ApplicationVersion { get; set; }
        public string FilesDirectory { get; set; }
        public string DatabaseDirectory { get; set; }
        public bool EnableStorageOptimizer { get; set; }
        public bool UseSecretChats { get; set; }
        public bool UseMessageDatabase { get; set; }
    }

    public class TextEntity : BaseObject { }
    public class FormattedText : BaseObject
    {
        /// <summary>
        /// The entities argument is dropped and there is no Entities property in this stub, unlike
        /// TDLib's generated classes, which keep each constructor argument as a property.
        /// </summary>
        public FormattedText(string text, TextEntity[] entities) { Text = text; }
        public string Text { get; set; }
    }

    public abstract class InputMessageContent : BaseObject { }
    public class InputMessageText : InputMessageContent
    {
        /// <summary>
        /// The disableWebPagePreview and clearDraft arguments are ignored in this stub, whereas
        /// TDLib's class keeps them as properties.
        /// </summary>
        public InputMessageText(FormattedText text, bool disableWebPagePreview, bool clearDraft) { Text = text; }
        public FormattedText Text { get; set; }
    }

    public abstract class InlineKeyboardButtonType : BaseObject { }
    public class InlineKeyboardButtonTypeUrl : InlineKeyboardButtonType { }
    public class InlineKeyboardButton : BaseObject
    {
        /// <summary>
        /// Both arguments are ignored, so a button here carries neither its text nor its type,
        /// unlike TDLib's class.
        /// </summary>
        public InlineKeyboardButton(string text, InlineKeyboardButtonType type) { }
    }
    public abstract class ReplyMarkup : BaseObject { }
    // A user account's messages carry no reply markup: the account ignores it.
    public class ReplyMarkupInlineKeyboard : ReplyMarkup
    {
        public ReplyMarkupInlineKeyboard(InlineKeyboardButton[][] rows) { }
    }

    // Requests.
    public class SetTdlibParameters : Function
    {
        public SetTdlibParameters(TdlibParameters parameters) { Parameters = parameters; }
        public TdlibParameters Parameters { get; set; }
    }
    public class CheckDatabaseEncryptionKey : Function { }
    public class SetOption : Function
    {
        public SetOption(string name, OptionValue value) { Name = name; Value = value; }
        public string Name { get; set; }
        public OptionValue Value { get; set; }
    }
    public class SetAuthenticationPhoneNumber : Function
    {
        /// <summary>
        /// The allowFlashCall and isCurrentPhoneNumber arguments are ignored in this stub; only the
        /// phone number is kept.
        /// </summary>
        public SetAuthenticationPhoneNumber(string phoneNumber, bool allowFlashCall, bool isCurrentPhoneNumber) { PhoneNumber = phoneNumber; }
        public string PhoneNumber { get; set; }
    }
    public class CheckAuthenticationCode : Function
    {
        /// <summary>
        /// The firstName and lastName arguments are ignored in this stub, while TDLib's class keeps
        /// them.
        /// </summary>
        public CheckAuthenticationCode(string code, string firstName, string lastName) { Code = code; }
        public string Code { get; set; }
    }
    public class CheckAuthenticationPassword : Function
    {
        public CheckAuthenticationPassword(string password) { Password = password; }
        public string Password { get; set; }
    }
    public class LogOut : Function { }
    public class Close : Function { }
    public class SearchContacts : Function
    {
        public SearchContacts(string query, int limit) { Query = query; Limit = limit; }
        public string Query { get; set; }
        public int Limit { get; set; }
    }
    public class GetUser : Function
    {
        public GetUser(int userId) { UserId = userId; }
        public int UserId { get; set; }
    }
    public class GetChats : Function
    {
        public GetChats(long offsetOrder, long offsetChatId, int limit) { OffsetOrder = offsetOrder; OffsetChatId = offsetChatId; Limit = limit; }
        public long OffsetOrder { get; set; }
        public long OffsetChatId { get; set; }
        public int Limit { get; set; }
    }
    public class GetChat : Function
    {
        public GetChat(long chatId) { ChatId = chatId; }
        public long ChatId { get; set; }
    }
    public class OpenChat : Function
    {
        public OpenChat(long chatId) { ChatId = chatId; }
        public long ChatId { get; set; }
    }
    public class SendMessage : Function
    {
        /// <summary>
        /// The stub keeps only the chat id and the content. The reply id, the two notification
        /// flags and the reply markup are dropped, where TDLib keeps them all.
        /// </summary>
        public SendMessage(long chatId, long replyToMessageId, bool disableNotification, bool fromBackground, ReplyMarkup replyMarkup, InputMessageContent inputMessageContent)
        {
            ChatId = chatId; InputMessageContent = inputMessageContent;
        }
        public long ChatId { get; set; }
        public InputMessageContent InputMessageContent { get; set; }
    }
}
