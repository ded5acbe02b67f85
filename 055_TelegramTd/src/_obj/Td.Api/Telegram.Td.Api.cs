/*
 * Holds plain data classes for message contents, forward origins, sending states, message lists,
 * network statistics, notification settings, option values, order details, page blocks, password
 * state and payment forms. Each family hangs off an empty abstract base, so a value typed as the
 * base is always an instance of one concrete subclass, and code tells variants apart only by
 * runtime type, for example with `is MessagePhoto`. A concrete class holds either no fields at all
 * or private fields plus one constructor that assigns each argument to the field of the same name,
 * one line per argument and in parameter order. No constructor validates, copies or converts
 * anything, so nulls, negative numbers and empty arrays are stored exactly as passed. Several
 * types hold others (a PageBlockCover wraps a PageBlock, a PaymentForm holds an OrderInfo), so
 * callers must build nested values from the innermost outward.
 */
namespace Telegram.Td.Api {
    /// <summary>
    /// There is no kind or tag field on this base, so the subclass type is the only record of which
    /// content variant a value is.
    /// </summary>
    public abstract class MessageContent {
    }
    /// <summary>
    /// Photo content with a FormattedText caption and a secret flag. MessageVideo and
    /// MessageVoiceNote use the same caption type.
    /// </summary>
    public class MessagePhoto : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Photo photo;
        
        private Telegram.Td.Api.FormattedText caption;
        
        private bool isSecret;
        
        /// <summary>
        /// Stores the references as passed. A null photo or caption is accepted because nothing
        /// here checks for it.
        /// </summary>
        public MessagePhoto(Telegram.Td.Api.Photo photo, Telegram.Td.Api.FormattedText caption, bool isSecret) {
            this.photo = photo;
            this.caption = caption;
            this.isSecret = isSecret;
        }
    }
    /// <summary>
    /// Has no fields. Code that sees this type has no photo data to show, unlike with MessagePhoto,
    /// because the type alone is the whole payload.
    /// </summary>
    public class MessageExpiredPhoto : Telegram.Td.Api.MessageContent {
    }
    public class MessageSticker : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Sticker sticker;
        
        public MessageSticker(Telegram.Td.Api.Sticker sticker) {
            this.sticker = sticker;
        }
    }
    public class MessageVideo : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Video video;
        
        private Telegram.Td.Api.FormattedText caption;
        
        private bool isSecret;
        
        /// <summary>
        /// Same argument shape and order as the MessagePhoto constructor, with a Video in place of
        /// the Photo.
        /// </summary>
        public MessageVideo(Telegram.Td.Api.Video video, Telegram.Td.Api.FormattedText caption, bool isSecret) {
            this.video = video;
            this.caption = caption;
            this.isSecret = isSecret;
        }
    }
    public class MessageExpiredVideo : Telegram.Td.Api.MessageContent {
    }
    /// <summary>
    /// isViewed and isSecret are independent flags, so all four combinations can be built. The
    /// constructor does not make either one depend on the other.
    /// </summary>
    public class MessageVideoNote : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.VideoNote videoNote;
        
        private bool isViewed;

        private bool isSecret;
        
        /// <summary>
        /// The two bool arguments are adjacent, so passing them in swapped order still compiles and
        /// silently sets the wrong flags.
        /// </summary>
        public MessageVideoNote(Telegram.Td.Api.VideoNote videoNote, bool isViewed, bool isSecret) {
            this.videoNote = videoNote;
            this.isViewed = isViewed;
            this.isSecret = isSecret;
        }
    }
    /// <summary>
    /// Unlike photo and video, the third flag here is isListened rather than isSecret.
    /// </summary>
    public class MessageVoiceNote : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.VoiceNote voiceNote;
        
        private Telegram.Td.Api.FormattedText caption;
        
        private bool isListened;
        
        public MessageVoiceNote(Telegram.Td.Api.VoiceNote voiceNote, Telegram.Td.Api.FormattedText caption, bool isListened) {
            this.voiceNote = voiceNote;
            this.caption = caption;
            this.isListened = isListened;
        }
    }
    /// <summary>
    /// livePeriod and expiresIn are stored unchecked. Nothing here relates one to the other, so a
    /// call such as (location, 60, 90) keeps both numbers exactly as given.
    /// </summary>
    public class MessageLocation : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Location location;
        
        private int livePeriod;
        
        private int expiresIn;
        
        public MessageLocation(Telegram.Td.Api.Location location, int livePeriod, int expiresIn) {
            this.location = location;
            this.livePeriod = livePeriod;
            this.expiresIn = expiresIn;
        }
    }
    public class MessageVenue : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Venue venue;
        
        public MessageVenue(Telegram.Td.Api.Venue venue) {
            this.venue = venue;
        }
    }
    public class MessageContact : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Contact contact;
        
        public MessageContact(Telegram.Td.Api.Contact contact) {
            this.contact = contact;
        }
    }
    public class MessageGame : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Game game;
        
        public MessageGame(Telegram.Td.Api.Game game) {
            this.game = game;
        }
    }
    /// <summary>
    /// The amount is kept as a string currency and a long totalAmount. No conversion or formatting
    /// happens here, so what the number means depends entirely on the currency string the caller
    /// supplies.
    /// </summary>
    public class MessageInvoice : Telegram.Td.Api.MessageContent {
        
        private string title;
        
        private string description;
        
        private Telegram.Td.Api.Photo photo;
        
        private string currency;
        
        private long totalAmount;
        
        private string startParameter;
        
        private bool isTest;
        
        private bool needShippingAddress;
        
        private long receiptMessageId;
        
        /// <summary>
        /// Nine arguments, several of the same type next to each other: title and description are
        /// both strings, and isTest and needShippingAddress are both bools. A swap between such
        /// neighbours compiles without warning.
        /// </summary>
        public MessageInvoice(string title, string description, Telegram.Td.Api.Photo photo, string currency, long totalAmount, string startParameter, bool isTest, bool needShippingAddress, long receiptMessageId) {
            this.title = title;
            this.description = description;
            this.photo = photo;
            this.currency = currency;
            this.totalAmount = totalAmount;
            this.startParameter = startParameter;
            this.isTest = isTest;
            this.needShippingAddress = needShippingAddress;
            this.receiptMessageId = receiptMessageId;
        }
    }
    /// <summary>
    /// Holds a CallDiscardReason object together with an int duration. The reason is itself a class
    /// instance and may be null, since the constructor does not check it.
    /// </summary>
    public class MessageCall : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.CallDiscardReason discardReason;
        
        private int duration;
        
        public MessageCall(Telegram.Td.Api.CallDiscardReason discardReason, int duration) {
            this.discardReason = discardReason;
            this.duration = duration;
        }
    }
    /// <summary>
    /// The memberUserIds array is stored by reference, not copied. Writes the caller makes to that
    /// array afterwards show through this object, and both null and an empty array are accepted.
    /// </summary>
    public class MessageBasicGroupChatCreate : Telegram.Td.Api.MessageContent {
        
        private string title;
        
        private int[] memberUserIds;
        
        /// <summary>
        /// Arguments are assigned in order. The same int[] storage rule applies to
        /// MessageChatAddMembers below.
        /// </summary>
        public MessageBasicGroupChatCreate(string title, int[] memberUserIds) {
            this.title = title;
            this.memberUserIds = memberUserIds;
        }
    }
    /// <summary>
    /// Unlike the basic group variant, this one carries only a title and no member list.
    /// </summary>
    public class MessageSupergroupChatCreate : Telegram.Td.Api.MessageContent {
        
        private string title;
        
        public MessageSupergroupChatCreate(string title) {
            this.title = title;
        }
    }
    public class MessageChatChangeTitle : Telegram.Td.Api.MessageContent {
        
        private string title;
        
        public MessageChatChangeTitle(string title) {
            this.title = title;
        }
    }
    public class MessageChatChangePhoto : Telegram.Td.Api.MessageContent {
        
        private Telegram.Td.Api.Photo photo;
        
        public MessageChatChangePhoto(Telegram.Td.Api.Photo photo) {
            this.photo = photo;
        }
    }
    public class MessageChatDeletePhoto : Telegram.Td.Api.MessageContent {
    }
    /// <summary>
    /// Holds only the array of user ids. An array such as {5, 5} keeps the duplicate, because
    /// nothing here removes repeats.
    /// </summary>
    public class MessageChatAddMembers : Telegram.Td.Api.MessageContent {
        
        private int[] memberUserIds;
        
        public MessageChatAddMembers(int[] memberUserIds) {
            this.memberUserIds = memberUserIds;
        }
    }
    /// <summary>
    /// These content types carry no fields, so the type name is all a consumer can read from them.
    /// </summary>
    public class MessageChatJoinByLink : Telegram.Td.Api.MessageContent {
    }
    public class MessageChatDeleteMember : Telegram.Td.Api.MessageContent {
        
        private int userId;
        
        public MessageChatDeleteMember(int userId) {
            this.userId = userId;
        }
    }
    /// <summary>
    /// MessageChatUpgradeTo and MessageChatUpgradeFrom form a pair. This side stores an int
    /// supergroupId, while the other stores a title and an int basicGroupId.
    /// </summary>
    public class MessageChatUpgradeTo : Telegram.Td.Api.MessageContent {
        
        private int supergroupId;
        
        public MessageChatUpgradeTo(int supergroupId) {
            this.supergroupId = supergroupId;
        }
    }
    /// <summary>
    /// Group and supergroup ids here are int, while message and chat ids elsewhere in this
    /// namespace are long, so they cannot be mixed without a cast.
    /// </summary>
    public class MessageChatUpgradeFrom : Telegram.Td.Api.MessageContent {
        
        private string title;
        
        private int basicGroupId;
        
        public MessageChatUpgradeFrom(string title, int basicGroupId) {
            this.title = title;
            this.basicGroupId = basicGroupId;
        }
    }
    /// <summary>
    /// Stores the id of another message as a long. It holds only that id, not the referenced
    /// message's content.
    /// </summary>
    public class MessagePinMessage : Telegram.Td.Api.MessageContent {
        
        private long messageId;
        
        public MessagePinMessage(long messageId) {
            this.messageId = messageId;
        }
    }
    public class MessageScreenshotTaken : Telegram.Td.Api.MessageContent {
    }
    /// <summary>
    /// Stores a single int exactly as given. Zero and negative values are accepted, because nothing
    /// here checks the range.
    /// </summary>
    public class MessageChatSetTtl : Telegram.Td.Api.MessageContent {
        
        private int ttl;
        
        public MessageChatSetTtl(int ttl) {
            this.ttl = ttl;
        }
    }
    public class MessageCustomServiceAction : Telegram.Td.Api.MessageContent {
        
        private string text;
        
        public MessageCustomServiceAction(string text) {
            this.text = text;
        }
    }
    /// <summary>
    /// gameMessageId and gameId are both long and sit next to each other in the constructor, so
    /// swapping them compiles unnoticed. score is a separate int.
    /// </summary>
    public class MessageGameScore : Telegram.Td.Api.MessageContent {
        
        private long gameMessageId;
        
        private long gameId;
        
        private int score;
        
        public MessageGameScore(long gameMessageId, long gameId, int score) {
            this.gameMessageId = gameMessageId;
            this.gameId = gameId;
            this.score = score;
        }
    }
    /// <summary>
    /// Its three fields match, in name, type and order, the first three of
    /// MessagePaymentSuccessfulBot below.
    /// </summary>
    public class MessagePaymentSuccessful : Telegram.Td.Api.MessageContent {
        
        private long invoiceMessageId;
        
        private string currency;

        private long totalAmount;
        
        public MessagePaymentSuccessful(long invoiceMessageId, string currency, long totalAmount) {
            this.invoiceMessageId = invoiceMessageId;
            this.currency = currency;
            this.totalAmount = totalAmount;
        }
    }
    /// <summary>
    /// Extends the shape of MessagePaymentSuccessful with five more fields. invoicePayload is a
    /// byte array held by reference, so later writes by the caller to that array are visible here.
    /// </summary>
    public class MessagePaymentSuccessfulBot : Telegram.Td.Api.MessageContent {
        
        private long invoiceMessageId;
        
        private string currency;
        
        private long totalAmount;
        
        private byte[] invoicePayload;
        
        private string shippingOptionId;
        
        private Telegram.Td.Api.OrderInfo orderInfo;
        
        private string telegramPaymentChargeId;
        
        private string providerPaymentChargeId;
        
        /// <summary>
        /// Takes eight arguments. telegramPaymentChargeId and providerPaymentChargeId are adjacent
        /// strings, so their order has to follow the parameter list exactly. orderInfo may be null,
        /// since it is stored unchecked.
        /// </summary>
        public MessagePaymentSuccessfulBot(long invoiceMessageId, string currency, long totalAmount, byte[] invoicePayload, string shippingOptionId, Telegram.Td.Api.OrderInfo orderInfo, string telegramPaymentChargeId, string providerPaymentChargeId) {
            this.invoiceMessageId = invoiceMessageId;
            this.currency = currency;
            this.totalAmount = totalAmount;
            this.invoicePayload = invoicePayload;
            this.shippingOptionId = shippingOptionId;
            this.orderInfo = orderInfo;
            this.telegramPaymentChargeId = telegramPaymentChargeId;
            this.providerPaymentChargeId = providerPaymentChargeId;
        }
    }
    public class MessageContactRegistered : Telegram.Td.Api.MessageContent {
    }
    public class MessageWebsiteConnected : Telegram.Td.Api.MessageContent {
        
        private string domainName;
        
        public MessageWebsiteConnected(string domainName) {
            this.domainName = domainName;
        }
    }
    /// <summary>
    /// A fallback variant with no fields. Because it carries no data, any details of the underlying
    /// content are not kept here.
    /// </summary>
    public class MessageUnsupported : Telegram.Td.Api.MessageContent {
    }
    /// <summary>
    /// Empty abstract base for the two forward origin variants that follow.
    /// </summary>
    public abstract class MessageForwardInfo {
    }
    /// <summary>
    /// userId and forwardDate are int, while both forwardedFrom ids are long. The last two long
    /// arguments are adjacent, so their order has to match the parameter list.
    /// </summary>
    public class MessageForwardedFromUser : Telegram.Td.Api.MessageForwardInfo {
        
        private int userId;
        
        private int forwardDate;
        
        private long forwardedFromMessageId;
        
        private long forwardedFromChatId;
        
        public MessageForwardedFromUser(int userId, int forwardDate, long forwardedFromMessageId, long forwardedFromChatId) {
            this.userId = userId;
            this.forwardDate = forwardDate;
            this.forwardedFromMessageId = forwardedFromMessageId;
            this.forwardedFromChatId = forwardedFromChatId;
        }
    }
    /// <summary>
    /// Holds six values. forwardedFromMessageId, forwardedFromChatId and
    /// forwardedFromAuthorSignatureHash are three consecutive long parameters, so any permutation
    /// of them compiles.
    /// </summary>
    public class MessageForwardedPost : Telegram.Td.Api.MessageForwardInfo {
        
        private long chatId;
        
        private string author;
        
        private int forwardDate;
        
        private long forwardedFromMessageId;
        
        private long forwardedFromChatId;
        
        private long forwardedFromAuthorSignatureHash;
        
        public MessageForwardedPost(long chatId, string author, int forwardDate, long forwardedFromMessageId, long forwardedFromChatId, long forwardedFromAuthorSignatureHash) {
            this.chatId = chatId;
            this.author = author;
            this.forwardDate = forwardDate;
            this.forwardedFromMessageId = forwardedFromMessageId;
            this.forwardedFromChatId = forwardedFromChatId;
            this.forwardedFromAuthorSignatureHash = forwardedFromAuthorSignatureHash;
        }
    }
    /// <summary>
    /// Both variants below have no fields, so pending and failed differ only by runtime type.
    /// </summary>
    public abstract class MessageSendingState {
    }
    public class MessageSendingStatePending : Telegram.Td.Api.MessageSendingState {
    }
    public class MessageSendingStateFailed : Telegram.Td.Api.MessageSendingState {
    }
    /// <summary>
    /// totalCount is stored independently of the array. Nothing compares it with messages.Length,
    /// so for example totalCount 100 with a 20-element array is kept as given.
    /// </summary>
    public class Messages {
        
        private int totalCount;
        
        private Telegram.Td.Api.Message[] messages;
        
        public Messages(int totalCount, Telegram.Td.Api.Message[] messages) {
            this.totalCount = totalCount;
            this.messages = messages;
        }
    }
    /// <summary>
    /// The entries array is typed by the abstract NetworkStatisticsEntry, so it can mix
    /// NetworkStatisticsEntryFile and NetworkStatisticsEntryCall items. A consumer has to check
    /// each item's type.
    /// </summary>
    public class NetworkStatistics {
        
        private int sinceDate;
        
        private Telegram.Td.Api.NetworkStatisticsEntry[] entries;
        
        public NetworkStatistics(int sinceDate, Telegram.Td.Api.NetworkStatisticsEntry[] entries) {
            this.sinceDate = sinceDate;
            this.entries = entries;
        }
    }
    public abstract class NetworkStatisticsEntry {
    }
    /// <summary>
    /// Holds sent and received byte counts for one pairing of FileType and NetworkType. The two
    /// long counters are adjacent arguments in that order.
    /// </summary>
    public class NetworkStatisticsEntryFile : Telegram.Td.Api.NetworkStatisticsEntry {
        
        private Telegram.Td.Api.FileType fileType;
        
        private Telegram.Td.Api.NetworkType networkType;
        
        private long sentBytes;
        
        private long receivedBytes;
        
        public NetworkStatisticsEntryFile(Telegram.Td.Api.FileType fileType, Telegram.Td.Api.NetworkType networkType, long sentBytes, long receivedBytes) {
            this.fileType = fileType;
            this.networkType = networkType;
            this.sentBytes = sentBytes;
            this.receivedBytes = receivedBytes;
        }
    }
    /// <summary>
    /// duration here is a double, while MessageCall above stores its duration as an int.
    /// </summary>
    public class NetworkStatisticsEntryCall : Telegram.Td.Api.NetworkStatisticsEntry {
        
        private Telegram.Td.Api.NetworkType networkType;
        
        private long sentBytes;
        
        private long receivedBytes;
        
        private double duration;
        
        public NetworkStatisticsEntryCall(Telegram.Td.Api.NetworkType networkType, long sentBytes, long receivedBytes, double duration) {
            this.networkType = networkType;
            this.sentBytes = sentBytes;
            this.receivedBytes = receivedBytes;
            this.duration = duration;
        }
    }
    /// <summary>
    /// Five variants with no fields. Code that reads a network type learns nothing but which
    /// subclass it is.
    /// </summary>
    public abstract class NetworkType {
    }
    public class NetworkTypeNone : Telegram.Td.Api.NetworkType {
    }
    public class NetworkTypeMobile : Telegram.Td.Api.NetworkType {
    }
    public class NetworkTypeMobileRoaming : Telegram.Td.Api.NetworkType {
    }
    public class NetworkTypeWiFi : Telegram.Td.Api.NetworkType {
    }
    public class NetworkTypeOther : Telegram.Td.Api.NetworkType {
    }
    /// <summary>
    /// Stores muteFor, sound and showPreview as given. A null sound string is accepted.
    /// </summary>
    public class NotificationSettings {
        
        private int muteFor;
        
        private string sound;
        
        private bool showPreview;
        
        public NotificationSettings(int muteFor, string sound, bool showPreview) {
            this.muteFor = muteFor;
            this.sound = sound;
            this.showPreview = showPreview;
        }
    }
    /// <summary>
    /// Of the four scope variants, only NotificationSettingsScopeChat carries data, a long chatId.
    /// The other three are identified by type alone.
    /// </summary>
    public abstract class NotificationSettingsScope {
    }
    public class NotificationSettingsScopeChat : Telegram.Td.Api.NotificationSettingsScope {
        
        private long chatId;
        
        public NotificationSettingsScopeChat(long chatId) {
            this.chatId = chatId;
        }
    }
    public class NotificationSettingsScopePrivateChats : Telegram.Td.Api.NotificationSettingsScope {
    }
    public class NotificationSettingsScopeBasicGroupChats : Telegram.Td.Api.NotificationSettingsScope {
    }
    public class NotificationSettingsScopeAllChats : Telegram.Td.Api.NotificationSettingsScope {
    }
    /// <summary>
    /// Has no fields and declares no constructor, so C# supplies a public parameterless one and
    /// every instance is interchangeable.
    /// </summary>
    public class Ok {
    }
    /// <summary>
    /// Four variants follow: Boolean, Empty, Integer and String. Each variant except Empty stores a
    /// single private field named value.
    /// </summary>
    public abstract class OptionValue {
    }
    public class OptionValueBoolean : Telegram.Td.Api.OptionValue {
        
        private bool value;
        
        public OptionValueBoolean(bool value) {
            this.value = value;
        }
    }
    public class OptionValueEmpty : Telegram.Td.Api.OptionValue {
    }
    /// <summary>
    /// value is a 32-bit int, so this variant cannot hold numbers outside the Int32 range. Such
    /// numbers would have to be represented some other way.
    /// </summary>
    public class OptionValueInteger : Telegram.Td.Api.OptionValue {
        
        private int value;
        
        public OptionValueInteger(int value) {
            this.value = value;
        }
    }
    public class OptionValueString : Telegram.Td.Api.OptionValue {
        
        private string value;
        
        public OptionValueString(string value) {
            this.value = value;
        }
    }
    /// <summary>
    /// Bundles name, phoneNumber, emailAddress and a ShippingAddress. MessagePaymentSuccessfulBot,
    /// PaymentForm and PaymentReceipt all refer to this type.
    /// </summary>
    public class OrderInfo {
        
        private string name;
        
        private string phoneNumber;
        
        private string emailAddress;
        
        private Telegram.Td.Api.ShippingAddress shippingAddress;
        
        /// <summary>
        /// The first three parameters are all strings, so passing name, phone and email in the
        /// wrong order compiles without error.
        /// </summary>
        public OrderInfo(string name, string phoneNumber, string emailAddress, Telegram.Td.Api.ShippingAddress shippingAddress) {
            this.name = name;
            this.phoneNumber = phoneNumber;
            this.emailAddress = emailAddress;
            this.shippingAddress = shippingAddress;
        }
    }
    /// <summary>
    /// PageBlockCover, PageBlockEmbeddedPost, PageBlockCollage and PageBlockSlideshow hold further
    /// PageBlock values. Blocks therefore form trees, and code walking a page has to recurse
    /// through those four types.
    /// </summary>
    public abstract class PageBlock {
    }
    public class PageBlockTitle : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText title;
        
        public PageBlockTitle(Telegram.Td.Api.RichText title) {
            this.title = title;
        }
    }
    public class PageBlockSubtitle : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText subtitle;
        
        public PageBlockSubtitle(Telegram.Td.Api.RichText subtitle) {
            this.subtitle = subtitle;
        }
    }
    /// <summary>
    /// The author here is a RichText rather than a plain string, while publishDate is a bare int.
    /// </summary>
    public class PageBlockAuthorDate : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText author;
        
        private int publishDate;
        
        public PageBlockAuthorDate(Telegram.Td.Api.RichText author, int publishDate) {
            this.author = author;
            this.publishDate = publishDate;
        }
    }
    public class PageBlockHeader : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText header;
        
        public PageBlockHeader(Telegram.Td.Api.RichText header) {
            this.header = header;
        }
    }
    public class PageBlockSubheader : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText subheader;
        
        public PageBlockSubheader(Telegram.Td.Api.RichText subheader) {
            this.subheader = subheader;
        }
    }
    public class PageBlockParagraph : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText text;
        
        public PageBlockParagraph(Telegram.Td.Api.RichText text) {
            this.text = text;
        }
    }
    /// <summary>
    /// Stores the language as a separate string alongside the RichText body. Nothing here checks
    /// the language value.
    /// </summary>
    public class PageBlockPreformatted : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText text;
        
        private string language;
        
        public PageBlockPreformatted(Telegram.Td.Api.RichText text, string language) {
            this.text = text;
            this.language = language;
        }
    }
    public class PageBlockFooter : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText footer;
        
        public PageBlockFooter(Telegram.Td.Api.RichText footer) {
            this.footer = footer;
        }
    }
    /// <summary>
    /// A block with no content. The type by itself marks the divider.
    /// </summary>
    public class PageBlockDivider : Telegram.Td.Api.PageBlock {
    }
    public class PageBlockAnchor : Telegram.Td.Api.PageBlock {
        
        private string name;
        
        public PageBlockAnchor(string name) {
            this.name = name;
        }
    }
    /// <summary>
    /// Holds items as a PageBlockListItem array held by reference, plus an isOrdered flag. A null
    /// or empty items array is accepted.
    /// </summary>
    public class PageBlockList : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.PageBlockListItem[] items;
        
        private bool isOrdered;
        
        public PageBlockList(Telegram.Td.Api.PageBlockListItem[] items, bool isOrdered) {
            this.items = items;
            this.isOrdered = isOrdered;
        }
    }
    /// <summary>
    /// PageBlockBlockQuote and PageBlockPullQuote have identical fields and constructors. Only the
    /// runtime type tells the two quote styles apart.
    /// </summary>
    public class PageBlockBlockQuote : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText text;
        
        private Telegram.Td.Api.RichText credit;
        
        public PageBlockBlockQuote(Telegram.Td.Api.RichText text, Telegram.Td.Api.RichText credit) {
            this.text = text;
            this.credit = credit;
        }
    }
    public class PageBlockPullQuote : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.RichText text;
        private Telegram.Td.Api.RichText credit;

        public PageBlockPullQuote(Telegram.Td.Api.RichText text, Telegram.Td.Api.RichText credit) {
            this.text = text;
            this.credit = credit;
        }
    }
    /// <summary>
    /// The field and parameter are named animation_, with a trailing underscore. The same naming
    /// appears for audio_ in PageBlockAudio.
    /// </summary>
    public class PageBlockAnimation : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.Animation animation_;
        
        private Telegram.Td.Api.RichText caption;
        
        private bool needAutoplay;

        public PageBlockAnimation(Telegram.Td.Api.Animation animation_, Telegram.Td.Api.RichText caption, bool needAutoplay) {
            this.animation_ = animation_;
            this.caption = caption;
            this.needAutoplay = needAutoplay;
        }
    }
    public class PageBlockAudio : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.Audio audio_;
        
        private Telegram.Td.Api.RichText caption;
        
        public PageBlockAudio(Telegram.Td.Api.Audio audio_, Telegram.Td.Api.RichText caption) {
            this.audio_ = audio_;
            this.caption = caption;
        }
    }
    public class PageBlockPhoto : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.Photo photo;

        private Telegram.Td.Api.RichText caption;
        
        public PageBlockPhoto(Telegram.Td.Api.Photo photo, Telegram.Td.Api.RichText caption) {
            this.photo = photo;
            this.caption = caption;
        }
    }
    /// <summary>
    /// needAutoplay and isLooped are adjacent bool arguments, so all four combinations are accepted
    /// and a swap compiles silently.
    /// </summary>
    public class PageBlockVideo : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.Video video;
        
        private Telegram.Td.Api.RichText caption;
        
        private bool needAutoplay;
        
        private bool isLooped;
        
        public PageBlockVideo(Telegram.Td.Api.Video video, Telegram.Td.Api.RichText caption, bool needAutoplay, bool isLooped) {
            this.video = video;
            this.caption = caption;
            this.needAutoplay = needAutoplay;
            this.isLooped = isLooped;
        }
    }
    /// <summary>
    /// Wraps exactly one PageBlock of any subclass. The constructor does not restrict which kind,
    /// so another PageBlockCover is also accepted.
    /// </summary>
    public class PageBlockCover : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.PageBlock cover;
        
        public PageBlockCover(Telegram.Td.Api.PageBlock cover) {
            this.cover = cover;
        }
    }
    /// <summary>
    /// Holds eight values. url and html are the first two strings, width and height are adjacent
    /// ints, and isFullWidth and allowScrolling are adjacent bools, so each pair depends on
    /// argument order.
    /// </summary>
    public class PageBlockEmbedded : Telegram.Td.Api.PageBlock {
        
        private string url;
        
        private string html;
        
        private Telegram.Td.Api.Photo posterPhoto;
        
        private int width;
        
        private int height;
        
        private Telegram.Td.Api.RichText caption;
        
        private bool isFullWidth;
        
        private bool allowScrolling;
        
        /// <summary>
        /// width and height are stored without range checks, so zero or negative sizes are kept as
        /// given.
        /// </summary>
        public PageBlockEmbedded(string url, string html, Telegram.Td.Api.Photo posterPhoto, int width, int height, Telegram.Td.Api.RichText caption, bool isFullWidth, bool allowScrolling) {
            this.url = url;
            this.html = html;
            this.posterPhoto = posterPhoto;
            this.width = width;
            this.height = height;
            this.caption = caption;
            this.isFullWidth = isFullWidth;
            this.allowScrolling = allowScrolling;
        }
    }
    /// <summary>
    /// Combines a plain-string author and an authorPhoto with a nested pageBlocks array. That
    /// nested array makes this block one of the recursive ones.
    /// </summary>
    public class PageBlockEmbeddedPost : Telegram.Td.Api.PageBlock {
        
        private string url;
        
        private string author;
        
        private Telegram.Td.Api.Photo authorPhoto;
        
        private int date;
        private Telegram.Td.Api.PageBlock[] pageBlocks;
        private Telegram.Td.Api.RichText caption;
        
        public PageBlockEmbeddedPost(string url, string author, Telegram.Td.Api.Photo authorPhoto, int date, Telegram.Td.Api.PageBlock[] pageBlocks, Telegram.Td.Api.RichText caption) {
            this.url = url;
            this.author = author;
            this.authorPhoto = authorPhoto;
            this.date = date;
            this.pageBlocks = pageBlocks;
            this.caption = caption;
        }
    }
    /// <summary>
    /// PageBlockCollage and PageBlockSlideshow share the same shape, a PageBlock array plus a
    /// RichText caption. As with the quote blocks, they differ only by runtime type.
    /// </summary>
    public class PageBlockCollage : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.PageBlock[] pageBlocks;
        private Telegram.Td.Api.RichText caption;

        public PageBlockCollage(Telegram.Td.Api.PageBlock[] pageBlocks, Telegram.Td.Api.RichText caption) {
            this.pageBlocks = pageBlocks;
            this.caption = caption;
        }
    }
    public class PageBlockSlideshow : Telegram.Td.Api.PageBlock {
        
        private Telegram.Td.Api.PageBlock[] pageBlocks;
        private Telegram.Td.Api.RichText caption;

        public PageBlockSlideshow(Telegram.Td.Api.PageBlock[] pageBlocks, Telegram.Td.Api.RichText caption) {
            this.pageBlocks = pageBlocks;
            this.caption = caption;
        }
    }
    /// <summary>
    /// photo is a ChatPhoto, unlike the Photo type used by the other page blocks. title and
    /// username are separate strings placed on either side of it.
    /// </summary>
    public class PageBlockChatLink : Telegram.Td.Api.PageBlock {
        
        private string title;
        
        private Telegram.Td.Api.ChatPhoto photo;
        private string username;

        public PageBlockChatLink(string title, Telegram.Td.Api.ChatPhoto photo, string username) {
            this.title = title;
            this.photo = photo;
            this.username = username;
        }
    }
    /// <summary>
    /// Holds one string. A null or empty address is stored as given.
    /// </summary>
    public class PasswordRecoveryInfo {
        
        private string recoveryEmailAddress;
        
        public PasswordRecoveryInfo(string recoveryEmailAddress) {
            this.recoveryEmailAddress = recoveryEmailAddress;
        }
    }
    /// <summary>
    /// hasPassword and passwordHint are stored independently, as are hasRecoveryEmailAddress and
    /// the unconfirmed address pattern. The constructor does not check that they agree with each
    /// other.
    /// </summary>
    public class PasswordState {
        
        private bool hasPassword;
        
        private string passwordHint;
        
        private bool hasRecoveryEmailAddress;
        
        private string unconfirmedRecoveryEmailAddressPattern;

        public PasswordState(bool hasPassword, string passwordHint, bool hasRecoveryEmailAddress, string unconfirmedRecoveryEmailAddressPattern) {
            this.hasPassword = hasPassword;
            this.passwordHint = passwordHint;
            this.hasRecoveryEmailAddress = hasRecoveryEmailAddress;
            this.unconfirmedRecoveryEmailAddressPattern = unconfirmedRecoveryEmailAddressPattern;
        }
    }
    /// <summary>
    /// savedOrderInfo and savedCredentials are object references stored unchecked, so either may be
    /// null. canSaveCredentials and needPassword are adjacent bools at the end of the parameter
    /// list.
    /// </summary>
    public class PaymentForm {
        
        private Telegram.Td.Api.Invoice invoice;
        
        private string url;
        
        private Telegram.Td.Api.PaymentsProviderStripe paymentsProviderStripe;
        
        private Telegram.Td.Api.OrderInfo savedOrderInfo;
        
        private Telegram.Td.Api.SavedCredentials savedCredentials;
        
        private bool canSaveCredentials;
        
        private bool needPassword;
        
        public PaymentForm(Telegram.Td.Api.Invoice invoice, string url, Telegram.Td.Api.PaymentsProviderStripe paymentsProviderStripe, Telegram.Td.Api.OrderInfo savedOrderInfo, Telegram.Td.Api.SavedCredentials savedCredentials, bool canSaveCredentials, bool needPassword) {
            this.invoice = invoice;
            this.url = url;
            this.paymentsProviderStripe = paymentsProviderStripe;
            this.savedOrderInfo = savedOrderInfo;
            this.savedCredentials = savedCredentials;
            this.canSaveCredentials = canSaveCredentials;
            this.needPassword = needPassword;
        }
    }
    /// <summary>
    /// date and paymentsProviderUserId are the first two arguments and are both int, so swapping
    /// them compiles. shippingOption and orderInfo are stored by reference and may be null.
    /// </summary>
    public class PaymentReceipt {
        
        private int date;
        
        private int paymentsProviderUserId;
        
        private Telegram.Td.Api.Invoice invoice;
        
        private Telegram.Td.Api.OrderInfo orderInfo;
        
        private Telegram.Td.Api.ShippingOption shippingOption;
        
        private string credentialsTitle;
        
        public PaymentReceipt(int date, int paymentsProviderUserId, Telegram.Td.Api.Invoice invoice, Telegram.Td.Api.OrderInfo orderInfo, Telegram.Td.Api.ShippingOption shippingOption, string credentialsTitle) {
            this.date = date;
            this.paymentsProviderUserId = paymentsProviderUserId;
            this.invoice = invoice;
            this.orderInfo = orderInfo;
            this.shippingOption = shippingOption;
            this.credentialsTitle = credentialsTitle;
        }
    }

}
