/*
 * Packages one incoming SMS for an mCore INewMessageEventArgs handler: phone, text, SMSC value,
 * timing and part counters. As with the delivery report, the fields are hidden from the debugger
 * and the setters are internal. Only code in the same assembly can set the values, and consumers
 * can only read them. Unset strings stay null and unset numbers stay 0.
 */
using System;
using System.Diagnostics;
using mCore;

namespace Sms.DAL.ObveLin.Adapter
{
    public class NorleRiaNewMessageReceivedEventArgs : EventArgs, INewMessageEventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _phone;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _textMessage;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _smsc;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _timeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _timeStampRfc;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _timeZone;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _totalParts;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _referenceNumber;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sequenceNumber;

        public string Phone
        {
            get
            {
                return _phone;
            }
            internal set
            {
                _phone = value;
            }
        }

        public string TextMessage
        {
            get
            {
                return _textMessage;
            }
            internal set
            {
                _textMessage = value;
            }
        }

        public string SMSC
        {
            get
            {
                return _smsc;
            }
            internal set
            {
                _smsc = value;
            }
        }

        /// <summary>
        /// TimeStamp and TimeStampRFC are independent fields, and setting one neither parses nor
        /// formats the other. Code that sets only one leaves the other at DateTime.MinValue or
        /// null.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                return _timeStamp;
            }
            internal set
            {
                _timeStamp = value;
            }
        }

        public string TimeStampRFC
        {
            get
            {
                return _timeStampRfc;
            }
            internal set
            {
                _timeStampRfc = value;
            }
        }

        public int TimeZone
        {
            get
            {
                return _timeZone;
            }
            internal set
            {
                _timeZone = value;
            }
        }

        /// <summary>
        /// TotalParts, ReferenceNumber and SequenceNumber are stored without any check, so nothing
        /// here keeps SequenceNumber within 1..TotalParts. Any grouping of parts by
        /// ReferenceNumber, or any range check, falls to the code that sets or reads them.
        /// </summary>
        public int TotalParts
        {
            get
            {
                return _totalParts;
            }
            internal set
            {
                _totalParts = value;
            }
        }

        public int ReferenceNumber
        {
            get
            {
                return _referenceNumber;
            }
            internal set
            {
                _referenceNumber = value;
            }
        }

        public int SequenceNumber
        {
            get
            {
                return _sequenceNumber;
            }
            internal set
            {
                _sequenceNumber = value;
            }
        }
    }
}
