/*
 * Event data that carries a factor read from a scale, together with that scale's IP and a message;
 * only ScaleIP can change after construction.
 */
using System;

namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
    public class FactArgs : EventArgs// بازگرداندن  فاکتور  
    {
        public FactArgs(string message, string ScaleIP, Dalbebex._ScaleFactors dalbebexFact) 
        {
            this.Message = message; this.DalbebexFactor = dalbebexFact;
            this.ScaleIP = ScaleIP;
        }

        public string Message { get; }
        public string ScaleIP { get; set; }
        public Dalbebex._ScaleFactors DalbebexFactor { get; }
    }
}
