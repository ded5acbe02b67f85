/*
 * Event data that pairs a message with a DalbebexFactor; both are fixed at construction and
 * exposed through read-only getters, so handlers can read them but cannot change them.
 */
using System;
using Dalbebex.S500.Actions;

namespace Dalbebex.S500
{
    public class FactArgs : EventArgs
    {
        private string message;
        private DalbebexFactor dalbebexFact;

        /// <summary>
        /// Stores both arguments unchecked, so either property returns null if null was passed.
        /// </summary>
        public FactArgs(string message, DalbebexFactor dalbebexFact)
        {
            this.message = message;
            this.dalbebexFact = dalbebexFact;
        }

        public string Message
        {
            get
            {
                return this.message;
            }
        }

        public DalbebexFactor DalbebexFactor
        {
            get
            {
                return this.dalbebexFact;
            }
        }
    }
}
