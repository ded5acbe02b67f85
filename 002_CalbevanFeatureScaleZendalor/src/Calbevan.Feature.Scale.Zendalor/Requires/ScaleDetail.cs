/*
 * Holds the settable identity and network details of one scale; the serial device fills Port and
 * Mac from the COM port number when it is constructed.
 */
using System;
using Calbevan.Feature.Base;
using Calbevan.Loger;

namespace Calbevan.Feature.Scale.Zendalor.Requires
{
    public class ScaleDetail : IScaleDetail
    {
        public string Version { get; set; }

        public string Name { get; set; }

        public string StoreName { get; set; }

        public string Status { get; set; }

        public string Mac { get; set; }

        public int ID { get; set; }

        public string StoreCode { get; set; }

        public string Group { get; set; }

        public int Port { get; set; }

        public string Model { get; set; }

        public System.Net.IPAddress IP { get; set; }

        public object RawData { get; set; }
    }
}
