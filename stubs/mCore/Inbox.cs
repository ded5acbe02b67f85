// Stand-in for the mCore .NET SMS library (see SMS.cs): the SIM inbox as read by AT+CMGL, the indication arguments and the settings enums.
// Inbox() counts its messages from 0, the ISMS interface's inbox() from 1; Message.Index is the message's place in its inbox.
using System;
using System.Collections.Generic;

namespace mCore
{
    public class Inbox
    {
        internal readonly List<Message> Messages = new List<Message>();
        private readonly SMS sms;
        internal readonly int First;

        internal Inbox(SMS sms, int first = 0) { this.sms = sms; First = first; }

        public int Count => Messages.Count;

        public bool HasMessages => Messages.Count > 0;

        public Message Message(int index) => Messages[index - First];

        /// <summary>Reads the SIM inbox again.</summary>
        public void Refresh() => sms.ReadInbox(this);

        public bool Clear()
        {
            sms.Command("AT+CMGD=1,4");
            Messages.Clear();
            return true;
        }
    }

    public class Message
    {
        private readonly SMS sms;

        internal Message(SMS sms, int location, int index, string phone, string text, DateTime timeStamp)
        {
            this.sms = sms;
            Location = location;
            Index = index;
            Phone = phone;
            Text = text;
            TimeStamp = timeStamp;
        }

        /// <summary>The message's place in the SIM memory.</summary>
        internal int Location { get; }
        public int Index { get; }
        public string Phone { get; }
        public string Text { get; }
        public DateTime TimeStamp { get; }

        public bool Delete()
        {
            sms.Command("AT+CMGD=" + Location);
            return true;
        }
    }

    public class Queue
    {
        public bool Enabled { get; set; }
    }

    public interface INewMessageEventArgs { }

    public interface IDeliveryReportEventArgs { }

    public interface INewUSSDEventArgs { }

    public class NewMessageReceivedEventArgs : EventArgs, INewMessageEventArgs
    {
        public string Phone { get; internal set; }
        public string TextMessage { get; internal set; }
        public DateTime TimeStamp { get; internal set; }
        public int ReferenceNumber { get; internal set; }
        public int SequenceNumber { get; internal set; }
        public int TotalParts { get; internal set; }
    }

    public class NewDeliveryReportEventArgs : EventArgs, IDeliveryReportEventArgs
    {
        public string Phone { get; internal set; }
        public int MessageReference { get; internal set; }
        public DateTime SentTimeStamp { get; internal set; }
        public DateTime DeliveryTimeStamp { get; internal set; }
        /// <summary>The time zones of the time stamps, in quarters of an hour.</summary>
        public int SentTimeZone { get; internal set; }
        public int DeliveryTimeZone { get; internal set; }
        public bool Status { get; internal set; }
    }

    public class NewUSSDReceivedEventArgs : EventArgs, INewUSSDEventArgs
    {
        public USSDStatus Status { get; internal set; }
        public string Message { get; internal set; }
    }

    /// <summary>The &lt;m&gt; value of +CUSD (3GPP TS 27.007).</summary>
    public enum USSDStatus { NoFurtherActionRequired, FurtherActionRequired, TerminatedByNetwork, OtherLocalClientResponded, OperationNotSupported, NetworkTimeOut }

    public enum BaudRate
    {
        BaudRate_110 = 110, BaudRate_300 = 300, BaudRate_1200 = 1200, BaudRate_2400 = 2400, BaudRate_4800 = 4800,
        BaudRate_9600 = 9600, BaudRate_14400 = 14400, BaudRate_19200 = 19200, BaudRate_38400 = 38400, BaudRate_57600 = 57600,
        BaudRate_115200 = 115200, baudRate115200 = BaudRate_115200, BaudRate_230400 = 230400, BaudRate_460800 = 460800, BaudRate_921600 = 921600
    }

    public enum DataBits { Seven = 7, Eight = 8 }

    public enum StopBits { One = 1, Two = 2 }

    public enum Parity { None, Odd, Even, Mark, Space }

    public enum FlowControl { None, XOnXOff, RtsCts }

    /// <summary>The three SMS alphabets of 3GPP TS 23.038.</summary>
    public enum Encoding { Default7Bit, Data8Bit, Unicode }

    /// <summary>What is done with a text longer than one SMS. This stand-in hands the whole text to the modem in any case.</summary>
    public enum LongMessage { Truncate, SimpleSplit, FormattedSplit, Concatenate }

    // Settings of the library that Sms.DAL's SMSBan mirrors as properties; no member is used.
    public enum MessageMemory { }

    public enum LogType { }
}
