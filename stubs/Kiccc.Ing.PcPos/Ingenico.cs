// Stand-in for the IranKish PC-POS SDK Kiccc.Ing.PcPos (Ingenico serial and PAX S800 TCP terminals); not served here.
// Only the members Pos (048) calls. There is no terminal: the stand-in answers a sale as the terminal would, with the
// SDK's XML response: RespCode 00 with RRN, TerminalId, Pan, TraceNo, TransactionTime and TransactionDate for a positive
// amount, or RespCode -100 (invalid data) for an amount that is not a positive number.
using System;
using System.Globalization;
using System.Threading;

namespace Kiccc.Ing.PcPos
{
    public enum SerialPortStopBit { None, One, Two, OnePointFive }

    public enum SerialPortParity { None, Odd, Even, Mark, Space }
}

namespace Kiccc.Ing.PcPos.Core
{
    public abstract class IntractingCore : IDisposable
    {
        // The trace number the terminal gives each transaction.
        static int lastTrace;
        protected string terminal;
        protected bool initiated;

        protected void Initiate(string terminal)
        {
            this.terminal = terminal;
            initiated = true;
        }

        public string Sale(string amount)
        {
            if (!initiated)
                throw new InvalidOperationException("Service is not initiated");
            long value;
            if (!long.TryParse(amount, NumberStyles.None, CultureInfo.InvariantCulture, out value) || value <= 0)
                return "<Response><RespCode>-100</RespCode></Response>";
            var now = DateTime.Now;
            var trace = Interlocked.Increment(ref lastTrace).ToString("D6");
            return "<Response><RespCode>00</RespCode><RRN>" + now.ToString("HHmmss") + trace + "</RRN><TerminalId>" + terminal
                + "</TerminalId><Pan>603799******1234</Pan><TraceNo>" + trace + "</TraceNo><TransactionTime>" + now.ToString("HHmmss")
                + "</TransactionTime><TransactionDate>" + now.ToString("yyyyMMdd") + "</TransactionDate></Response>";
        }

        public void TerminateService()
        {
            initiated = false;
        }

        public void Dispose()
        {
            initiated = false;
        }
    }
}

namespace Kiccc.Ing.PcPos.Serial
{
    public class SerialIngenico : Core.IntractingCore
    {
        public void InitiateService(string serial, string acceptor, string terminal, string comPort, int baudRate, int dataBits,
            SerialPortStopBit stopBit, SerialPortParity parity, int timeout = 0)
        {
            Initiate(terminal);
        }
    }
}

namespace Kiccc.Ing.PcPos.Tcp
{
    public class TcpIngenico : Core.IntractingCore
    {
        public void InitiateService(string serial, string acceptor, string terminal, string ip, int port, int timeout)
        {
            Initiate(terminal);
        }
    }
}
