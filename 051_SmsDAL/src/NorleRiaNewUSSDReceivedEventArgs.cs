/*
 * Holds the message text and the mCore USSDStatus for an INewUSSDEventArgs event. Unlike the
 * delivery-report and message arguments beside it, both setters are public, so any caller can
 * change the values after the object is created.
 */
using System;
using System.Diagnostics;
using mCore;

namespace Sms.DAL.ObveLin.Adapter
{
    public class NorleRiaNewUSSDReceivedEventArgs : EventArgs, INewUSSDEventArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _message;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private USSDStatus _status;

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
            }
        }

        public USSDStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }
    }
}
