/*
 * Carries the data of one delivery report as an EventArgs object that meets the mCore
 * IDeliveryReportEventArgs contract. Each value sits in a private field behind a property with a
 * public getter and an internal setter. Only code in this assembly can fill the values in, and
 * handlers of the event can only read them.
 */
using System;
using System.Diagnostics;
using mCore;

namespace Sms.DAL.ObveLin.Adapter
{
    public class NorleRiaNewDeliveryReportEventArgs : EventArgs, IDeliveryReportEventArgs
    {
        /// <summary>
        /// Backing fields are hidden from the debugger so watch windows show only the properties.
        /// Fields that are never assigned keep their defaults, such as 0, null, false or
        /// DateTime.MinValue.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _messageReference;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _phone;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _status;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _deliveryTimeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _deliveryTimeZone;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _sentTimeStamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _sentTimeZone;

        public int MessageReference
        {
            get
            {
                return _messageReference;
            }
            internal set
            {
                _messageReference = value;
            }
        }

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

        public bool Status
        {
            get
            {
                return _status;
            }
            internal set
            {
                _status = value;
            }
        }

        /// <summary>
        /// The timestamp and its time-zone value are stored separately and nothing here adjusts one
        /// by the other, so a reader must combine them itself; the same holds for SentTimeStamp and
        /// SentTimeZone.
        /// </summary>
        public DateTime DeliveryTimeStamp
        {
            get
            {
                return _deliveryTimeStamp;
            }
            internal set
            {
                _deliveryTimeStamp = value;
            }
        }

        public int DeliveryTimeZone
        {
            get
            {
                return _deliveryTimeZone;
            }
            internal set
            {
                _deliveryTimeZone = value;
            }
        }

        public DateTime SentTimeStamp
        {
            get
            {
                return _sentTimeStamp;
            }
            internal set
            {
                _sentTimeStamp = value;
            }
        }

        public int SentTimeZone
        {
            get
            {
                return _sentTimeZone;
            }
            internal set
            {
                _sentTimeZone = value;
            }
        }
    }
}
