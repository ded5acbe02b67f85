/*
 * Carries one scale's settings and state as a plain property bag with no logic: its IP address and
 * port, model, group, store code and name, ID, MAC and version, plus flags for sending items and
 * fetching invoices automatically.
 */
using System;
using System.Net;

namespace CyveVel
{
    public class ScaleDetail
    {

        public ScaleDetail() { }

        public IPAddress IP { get; set; }
        public string Model { get; set; }
        public int Port { get; set; }
        public string Group { get; set; }
        public string StoreCode { get; set; }
        public bool AutoSendItems { get; set; }
        public bool AutoGetInvoice { get; set; }
        public int ID { get; set; }
        public string Mac { get; set; }
        public string Status { get; set; }
        public string StoreName { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public bool SendScaleDetail { get; set; }
        public bool GetScaleDetail { get; set; }
        public int Result { get; set; } 



    }
}
