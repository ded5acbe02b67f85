/*
 * Keeps a local, thread-safe copy of SMS messages reported through an SMSBan adapter, keyed by
 * slot index. When the adapter raises its connected event, Refresh builds a NorleRiaMessage for
 * each slot index and passes it through UpdateSms. UpdateSms adds new received messages, updates
 * matching ones and evicts entries whose type is not SMS_RECEIVED. After the scan, read, sent and
 * unsent messages are deleted on the device. The count properties and Clear all lock on the
 * dictionary instance, so they serialize with each other.
 */
using System;
using System.Collections.Concurrent;
using Calbevan.Loger;

namespace Sms.DAL.ObveLin.Adapter {
    public class smsBanInbox {
        /// <summary>
        /// Adapter whose connected event triggers Refresh, and to which this inbox forwards its
        /// count and delete calls.
        /// </summary>
        internal SMSBan _sMSBan;
        /// <summary>
        /// Cache keyed by slot index; within this class, entries change only through UpdateSms,
        /// RemoveIndex and Clear.
        /// </summary>
        public System.Collections.Concurrent.ConcurrentDictionary<int, NorleRiaMessage> Messages = new ConcurrentDictionary<int, NorleRiaMessage>();
        /// <summary>
        /// Together with _slotCount this sets the scan bound in Refresh: indices start at 1 and run
        /// while below _startIndex + _slotCount, so with 0 and 15 the slots 1 through 14 are
        /// visited.
        /// </summary>
        private int _startIndex = 0;
        private int _slotCount = 15;
        /// <summary>
        /// Marked obsolete with the error flag set, so any code that refers to this enum fails to
        /// compile.
        /// </summary>
        [Obsolete("mCore.Inbox.EnumMessageType enumerator was obsoleted in version 1.1. Use mCore.MessageType instead", true)]
        public enum EnumMessageType {
            ReceivedUnreadMessages = 0,
            ReceivedReadMessages = 1,
            ReceivedAllMessages = 2
        }
        /// <summary>
        /// Subscribes at construction, so every later connect repopulates the cache through
        /// Refresh.
        /// </summary>
        public smsBanInbox(SMSBan sMSBan) {
            _sMSBan = sMSBan;
            _sMSBan.OnConnected += OnConnected;
        }
        void OnConnected(object c, EventArgs e) {
            Refresh();
        }
        /// <summary>
        /// Returns true when the entry is evicted or already cached; for a new index it returns the
        /// TryAdd result, which is false only if another thread added that index first.
        /// </summary>
        public bool UpdateSms(int index, NorleRiaMessage norleRiaMessage) {
            NorleRiaMessage obj = null;
            // Any type other than SMS_RECEIVED evicts the cached entry for this index, whether or
            // not one existed.
            if (norleRiaMessage.MessageType != enMessageType.SMS_RECEIVED) {
                RemoveIndex(index);
                Log.Instance.WriteNew(LogMesssageType.VERBOSE, "event : ", string.Format("message removed index = {0} status = {1}", index, norleRiaMessage.MessageType));
                return true;
            }
            obj = GetFromIndex(index);
            bool flag = obj != null;
            if (flag) {
                // The cached object is updated in place only when Equals reports a match; a
                // differing message at the same index is left as it is.
                bool flag2 = norleRiaMessage.Equals(obj);
                if (flag2) {
                    obj.Update(norleRiaMessage);
                    Log.Instance.WriteNew(LogMesssageType.VERBOSE, "event : ", string.Format("message updated index = {0}", index));
                }
                return true;
            }
            Log.Instance.WriteNew(LogMesssageType.VERBOSE, "event : ", string.Format("new message index = {0}", index));
            return Messages.TryAdd(index, norleRiaMessage);
        }
        /// <summary>
        /// Returns null when the index is not cached.
        /// </summary>
        private NorleRiaMessage GetFromIndex(int c) {
            NorleRiaMessage NorleRiaMessage2 = null;
            bool flag = Messages.ContainsKey(c);
            if (flag) {
                NorleRiaMessage2 = Messages[c];
            }
            return NorleRiaMessage2;
        }
        private void RemoveIndex(int c) {
            NorleRiaMessage NorleRiaMessage2 = null;
            Messages.TryRemove(c, out NorleRiaMessage2);
        }
        public bool Concatenate { get; set; }
        public bool HasMessages {
            get {
                object obj = Messages;
                bool flag = false;
                bool result;
                try {
                    // Locking on the dictionary instance pairs with the lock in Clear; Exit runs
                    // only if Enter actually took the lock.
                    System.Threading.Monitor.Enter(obj, ref flag);
                    result = Messages.Count > 0;
                }
                finally {
                    if (flag) System.Threading.Monitor.Exit(obj);
                }

                return result;
            }
        }
        public bool IsEmpty {
            get {
                bool flag = false;
                object obj = Messages;

                bool result;
                try {
                    System.Threading.Monitor.Enter(obj, ref flag);
                    result = Messages.Count == 0;
                }
                finally {
                    if (flag) System.Threading.Monitor.Exit(obj);
                }

                return result;
            }
        }
        public int Count {
            get {
                object obj = Messages;
                bool flag = false;
                int result;
                try {
                    System.Threading.Monitor.Enter(obj, ref flag);
                    result = Messages.Count;
                }
                finally {
                    if (flag) System.Threading.Monitor.Exit(obj);
                }

                return result;
            }
        }
        /// <summary>
        /// Deletes all messages on the device first; if that call throws, the cache is left
        /// untouched and false is returned after logging.
        /// </summary>
        public bool Clear() {
            bool result;
            try {
                _sMSBan.AdapterSMS_Delete(1, norleRiaMessageDeleteType.All);
                ConcurrentDictionary<int, NorleRiaMessage> concurrentDictionary;
                concurrentDictionary = Messages;
                lock (concurrentDictionary) {
                    Messages.Clear();
                }
                result = true;
            }
            catch (Exception exception) {
                Log.Instance.WriteNew(LogMesssageType.ERROR, exception);
                result = false;
            }
            return result;
        }
        public NorleRiaMessage NewMessage(int IndexIn) {
            return new NorleRiaMessage(this, IndexIn);
        }
        /// <summary>
        /// Returns null both for an uncached index and on failure; a failure is logged with the
        /// index placed in front of the inner message.
        /// </summary>
        public NorleRiaMessage Message(int IndexIn) {
            NorleRiaMessage result;
            try {
                result = GetFromIndex(IndexIn);
            }
            catch (Exception innerException) {
                Exception exception = new Exception(string.Format("Index = {0} Message : ", IndexIn) + innerException.Message, innerException);
                Log.Instance.WriteNew(LogMesssageType.ERROR, exception);
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Scans slot indices only when the device reports at least one message, but always issues
        /// the delete of read, sent and unsent messages afterwards and always returns true.
        /// </summary>
        public bool Refresh() {
            if (_sMSBan.Adapter_SMS_Count() > 0) {
                int i = 1;
                while (true) {
                    bool flag = i < _startIndex + _slotCount;
                    if (!flag) {
                        break;
                    }
                    NorleRiaMessage message = NewMessage(i);
                    this.UpdateSms(i, message);
                    Log.Instance.WriteNew(LogMesssageType.VERBOSE, "event : message Refreshe", string.Format(" index = {0} status {1}", i, message));
                    i++;
                }
            }
            _sMSBan.AdapterSMS_Delete(0, norleRiaMessageDeleteType.ReadedAndSendedAndNotSendedMessages);

            bool result = true;
            return result;
        }
        /// <summary>
        /// Removes only the cached entry; nothing is deleted on the device, and the result is
        /// always true.
        /// </summary>
        public bool DeleteMessage(int index) {
            var result = true;
            Log.Instance.WriteNew(LogMesssageType.VERBOSE, string.Format("Inbox DleleMessage : Index = {0}", index));
            RemoveIndex(index);
            return result;
        }
    }
}
