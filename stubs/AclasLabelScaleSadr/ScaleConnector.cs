// Stand-in for the Aclas label-scale SDK AclasLabelScaleSadr (vendor, not served here). Only the members TozinAClass (027)
// calls. There is no scale on the network: the connector keeps the scale's memory (PLUs, hot keys, parameters, texts) in
// the process, so what is sent is what is read back. The scale's sale log is the file AclasLabelScaleSadr/<ip>.sales
// beside the program, one sale line per row "ReceiptID,ReceiptNo,SaleTime,PLU,Amount,UnitPrice,TotalPrice,SubID";
// while invoices are being read (StartGetInvoice) the log is read every second, handed on by SaleRecordReceived and emptied.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace AclasLabelScaleSadr
{
    public enum PluUnitType { UT_PersianRail_Kilo, UT_Unit }

    public enum ParameterType { DEPID }

    public class PluItems
    {
        public int PluNo { get; set; }
        public int UnitPrice { get; set; }
        public string PluName { get; set; }
        public PluUnitType PluUnit { get; set; }
        public string ItemCode { get; set; }
        public int BarFlags { get; set; }
        public int ScaleID { get; set; }
    }

    public class HotKeyItem
    {
        public int KeyNo { get; set; }
        public int PluNo { get; set; }
        public string Group { get; set; }
    }

    public class Parameter
    {
        public Parameter(ParameterType type, string value)
        {
            Type = type;
            Value = value;
        }

        public ParameterType Type { get; set; }
        public string Value { get; set; }
        public int Result { get; set; }
    }

    public class TextItems
    {
        public string HeadText { get; set; } = "";
        public string TailText { get; set; } = "";
        public string LCDText { get; set; } = "";
    }

    public class SaleRecordDetails
    {
        public int ReceiptID { get; set; }
        public int ReceiptNo { get; set; }
        public string SaleTime { get; set; }
        public decimal TotalPrice { get; set; }
        public int PLU { get; set; }
        public int Amount { get; set; }
        public decimal UnitPrice { get; set; }
        public int SubID { get; set; }
    }

    public class InvoiceReceivedEventArgs : EventArgs
    {
        public List<SaleRecordDetails> NewInvoice { get; set; }
    }

    public class ScaleConnector : IDisposable
    {
        private readonly SortedDictionary<int, PluItems> plus = new SortedDictionary<int, PluItems>();
        private readonly SortedDictionary<int, HotKeyItem> hotKeys = new SortedDictionary<int, HotKeyItem>();
        private List<Parameter> settings = new List<Parameter> { new Parameter(ParameterType.DEPID, "0") };
        private TextItems texts = new TextItems();
        private Timer invoiceTimer;
        private bool connected;

        public ScaleConnector(string ip)
        {
            IPAddress address;
            IP = IPAddress.TryParse(ip, out address) ? address : IPAddress.None;
        }

        public IPAddress IP { get; }
        public int Port { get; }
        public int Version { get; } = 1;
        public string Model { get; } = "AclasLabelScaleSadr stand-in";

        public event EventHandler DeviceDisconected;
        public event EventHandler<InvoiceReceivedEventArgs> SaleRecordReceived;

        private string SaleLog => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AclasLabelScaleSadr", IP + ".sales");

        /// <summary> 0 when the scale answers </summary>
        public int ConnectToScale()
        {
            connected = !IP.Equals(IPAddress.None);
            return connected ? 0 : -1;
        }

        public void DisconnectFromScale()
        {
            StopGetInvoice();
            if (connected)
            {
                connected = false;
                DeviceDisconected?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Dispose() => DisconnectFromScale();

        public void StartGetInvoice()
        {
            if (connected && invoiceTimer == null)
                invoiceTimer = new Timer(_ => ReadSaleLog(), null, 1000, 1000);
        }

        public void StopGetInvoice()
        {
            invoiceTimer?.Dispose();
            invoiceTimer = null;
        }

        private void ReadSaleLog()
        {
            string[] lines;
            lock (plus)
            {
                if (!File.Exists(SaleLog))
                    return;
                lines = File.ReadAllLines(SaleLog);
                File.Delete(SaleLog);
            }
            var sales = lines.Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).Select(f => new SaleRecordDetails
            {
                ReceiptID = int.Parse(f[0]), ReceiptNo = int.Parse(f[1]), SaleTime = f[2], PLU = int.Parse(f[3]), Amount = int.Parse(f[4]),
                UnitPrice = decimal.Parse(f[5], CultureInfo.InvariantCulture), TotalPrice = decimal.Parse(f[6], CultureInfo.InvariantCulture), SubID = int.Parse(f[7])
            }).ToList();
            if (sales.Count > 0)
                SaleRecordReceived?.Invoke(this, new InvoiceReceivedEventArgs { NewInvoice = sales });
        }

        /// <summary> Writes the PLUs (all of them replaced when clear is set); 0 when the scale took them. The label and
        /// barcode format arguments only matter to a printing scale. </summary>
        public int SendPLU(List<PluItems> items, bool option, int format1, int format2, int format3, int format4, bool clear)
        {
            if (!connected)
                return -1;
            lock (plus)
            {
                if (clear)
                    plus.Clear();
                foreach (var item in items)
                    plus[item.PluNo] = item;
            }
            return 0;
        }

        public int SendHotKey(List<HotKeyItem> items, bool clear)
        {
            if (!connected)
                return -1;
            lock (plus)
            {
                if (clear)
                    hotKeys.Clear();
                foreach (var item in items)
                    hotKeys[item.KeyNo] = item;
            }
            return 0;
        }

        public List<PluItems> GetPLU()
        {
            lock (plus)
                return plus.Values.ToList();
        }

        public List<HotKeyItem> GetHotKey()
        {
            lock (plus)
                return hotKeys.Values.ToList();
        }

        public List<Parameter> GetSetting() => settings.Select(p => new Parameter(p.Type, p.Value)).ToList();

        public void SendSetting(List<Parameter> parameters) => settings = parameters.Select(p => new Parameter(p.Type, p.Value)).ToList();

        public TextItems GetTextSetting() => new TextItems { HeadText = texts.HeadText, TailText = texts.TailText, LCDText = texts.LCDText };

        public void SendTextSetting(TextItems items) => texts = new TextItems { HeadText = items.HeadText, TailText = items.TailText, LCDText = items.LCDText };
    }
}
