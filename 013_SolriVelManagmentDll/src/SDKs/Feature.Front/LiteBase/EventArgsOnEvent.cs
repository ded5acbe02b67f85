namespace Calbevan.Feature.Base
{
    using Calbevan.Communication.IPC;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Event arguments carrying a message parameter plus the identifying values that
    /// DeviceBaseInfo.IsMine matches against.
    /// </summary>
    public class EventArgsOnEvent : EventArgs
    {
        public MessageParameter Argument;

        public EventArgsOnEvent(List<object> UniqueItems, MessageParameter Argument)
        {
            // The values are copied into a new list, so later changes to the caller's list do not
            // reach this event.
            this.UniqueItems = new List<object>();
            this.Argument = Argument;
            foreach (object obj2 in UniqueItems)
            {
                this.UniqueItems.Add(obj2);
            }
        }

        public List<object> UniqueItems { get; private set; }

        public override int GetHashCode()
        {
            int num = 0;
            foreach (object obj2 in this.UniqueItems)
            {
                // Each step computes num = 2*num + hash: item hashes 3 then 5 give 3, then 11.
                // Every item must be non-null.
                num += num + obj2.GetHashCode();
            }
            return num;
        }
    }
}
