// Stand-in for the recorder part of the Tilda caller-ID library (TildaCIDHID.Record), which can't be had.
// The recorder box on serial port <port> is the device file "TildaRecord.<port>", e.g. "TildaRecord.COM3" (see
// ../DIS_CallerID_DLL/DeviceFile.cs). AutoConnect keeps looking for a box until closeport: it opens the first it finds
// (Port = <port>, AllRecConnect) and reports AllRecDisConnect when its file goes. Each line in it is one report of the box,
// raised as AllRecDataReceive: the CalllogDetail fields in order, split by ';':
// "<LineNumber>;<sUpdateFileds>;<Number>;<Date>;<Rings>[;<DialNumber>]", e.g. "1;NewCall,Number-;09121234567;1402/01/20 10:30;".
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TildaCIDHID.Public;

namespace TildaCIDHID.Record
{
    public delegate void onRecDataReceived(CalllogDetail c, object sender);
    public delegate void onRecConnect(object sender);
    public delegate void onRecDisConnect(object sender);
    public delegate void onRecStandby(int num, object sender);

    public class TildaRecordAllLines : IDisposable
    {
        private volatile bool closed;

        public string Port { get; private set; } = "";

        public event onRecDataReceived AllRecDataReceive;
        public event onRecConnect AllRecConnect;
        public event onRecDisConnect AllRecDisConnect;
        public event onRecStandby AllRecStandby;

        public void AutoConnect()
        {
            closed = false;
            new Thread(Read) { IsBackground = true }.Start();
        }

        public void closeport()
        {
            closed = true;
        }

        public void Dispose()
        {
            closed = true;
        }

        private void Read()
        {
            string path = null;
            long position = 0;
            while (!closed)
            {
                if (path == null)
                {
                    path = Directory.Exists(DeviceFile.Folder) ? Directory.GetFiles(DeviceFile.Folder, "TildaRecord.*").OrderBy(f => f).FirstOrDefault() : null;
                    position = 0;
                    if (path != null)
                    {
                        Port = Path.GetExtension(path).Substring(1);
                        AllRecConnect?.Invoke(this);
                    }
                }
                else if (!File.Exists(path))
                {
                    path = null;
                    AllRecDisConnect?.Invoke(this);
                }
                string report;
                while (path != null && !closed && (report = DeviceFile.ReadLine(path, ref position)) != null)
                {
                    string[] fields = report.Split(';');
                    AllRecDataReceive?.Invoke(new CalllogDetail { LineNumber = int.Parse(fields[0]), sUpdateFileds = fields[1], Number = fields[2], Date = fields[3], Rings = fields[4], DialNumber = fields.Length > 5 ? fields[5] : "" }, this);
                }
                Thread.Sleep(200);
            }
        }
    }
}
