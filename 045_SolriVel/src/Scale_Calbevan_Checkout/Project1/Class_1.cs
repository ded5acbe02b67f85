/*
 * Holds one sale record from a scale as typed fields, and renders some of them as a single
 * semicolon-separated text line.
 */
using System;
using System.IO.Ports;
using System.Data.SqlClient;
using System.Runtime.Remoting;

namespace SolriVel
{
    class Sale
    {
        public byte vazni { get; set; }
        public UInt16 memory { get; set; }
        public byte hour { get; set; }
        public byte minute { get; set; }
        public byte second { get; set; }
        public byte miliSecond { get; set; }
        public UInt16 year { get; set; }
        public byte mounth { get; set; }
        public byte day { get; set; }
        public UInt16 factorNumber { get; set; }
        public UInt32 unitPrice { get; set; }
        public UInt32 weigth { get; set; }
        public string comment { get; set; }
        public byte itemNumber { get; set; }
        public byte byPrint { get; set; }
        public byte SaleOrCustomer { get; set; }
        public string SaleString()
        {
            // Only vazni, memory, hour, minute, the date, factor number, unit price and weight are
            // included. Numbers are concatenated without padding, so hour 9 and minute 5 give
            // "Time: 9:5".
            return "Vazni: " + vazni + " ; Memory: " + memory + " ; Time: " + hour + ":" + minute + " ; Date: " + year + " / " + mounth + " / " + day + " ; factor: " + factorNumber + " ; Unit: " + unitPrice + " ; Weight: " + weigth;
        }
    }
}
