/*
 * Holds a flat, serializable snapshot of a TDLib chat's scalar and string fields. The constructor
 * that takes a Chat fills it through ApplyChat. ApplyChat can be called again on an existing
 * instance to overwrite its values with a newer Chat.
 */
using System;
using Telegram.Td.Api;

namespace Calbevan.Telegram.Core
{
    [Serializable]
    public class TLChat
    {
        public TLChat()
        {
        }

        public TLChat(Chat chat)
        {
            ApplyChat(chat);
        }

        public TLChat(long id, ChatType type, string title, ChatPhoto photo, Message lastMessage, long order, bool isPinned, bool canBeReported, int unreadCount, long lastReadInboxMessageId, long lastReadOutboxMessageId, int unreadMentionCount, NotificationSettings notificationSettings, long replyMarkupMessageId, DraftMessage draftMessage, string clientData)
        {
        }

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


        public long Id { get; set; }

        /// <summary>
        /// Produces a tab-led, tab-separated line. For Id 42, Title "News" and a null ClientData,
        /// the result is "\t42\tNews\t", because null interpolates as empty.
        /// </summary>
        public sealed override string ToString() => $"{'\t'}{Id}{'\t'}{Title}{'\t'}{ClientData}";


        /// <summary>
        /// Copies only scalar and string members, so chat type, photo, last message, notification
        /// settings and draft are not kept on this object. A null argument throws
        /// NullReferenceException on the first read, before any property changes.
        /// </summary>
        internal void ApplyChat(Chat e)
        {
            Title = e.Title;
            Order = e.Order;
            IsPinned = e.IsPinned;
            CanBeReported = e.CanBeReported;
            UnreadCount = e.UnreadCount;
            LastReadInboxMessageId = e.LastReadInboxMessageId;
            LastReadOutboxMessageId = e.LastReadOutboxMessageId;
            UnreadMentionCount = e.UnreadMentionCount;
            ReplyMarkupMessageId = e.ReplyMarkupMessageId;
            ClientData = e.ClientData;
            Id = e.Id;
        }
    }
}
