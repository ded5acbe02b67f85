// Stand-in for the POS-scale SDK SadrPosScale (vendor, not served here). Only the members TozinPos (029) and TozinScale
// (057) call. PosScaleDevice talks to the scale on its serial port: each line the scale sends is its weight when it reads
// as a number (WeightEvent), else the scale's answer to a key (ResultEvent); SendKey writes the key's name as a line
// ("ZERO", "TARE", "CALIBRATION"). DeviceDisconnected is raised when the port is closed or fails.
using System;
using System.Globalization;
using System.IO.Ports;
using System.Threading;

namespace SadrPosScale
{
    public enum KeyType { Zero, Tare, Calibration }

    public class WeightEventArgs : EventArgs
    {
        public string Weight { get; set; }
    }

    public class ResultEventArgs : EventArgs
    {
        public string Result { get; set; }
    }

    public class PosScaleDevice : IDisposable
    {
        private readonly SerialPort port;

        public PosScaleDevice(string portName, int baudRate)
        {
            port = new SerialPort(portName, baudRate) { ReadTimeout = 1000 };
        }

        public event EventHandler DeviceConnected;
        public event EventHandler DeviceDisconnected;
        public event EventHandler<WeightEventArgs> WeightEvent;
        public event EventHandler<ResultEventArgs> ResultEvent;

        /// <summary> Opens the port (throws when it can't) and starts reading the scale </summary>
        public void ConnectToScale()
        {
            port.Open();
            new Thread(Read) { IsBackground = true, Name = "SadrPosScale " + port.PortName }.Start();
            DeviceConnected?.Invoke(this, EventArgs.Empty);
        }

        public void SendKey(KeyType key) => port.WriteLine(key.ToString().ToUpperInvariant());

        public void DisconnectFromScale()
        {
            if (port.IsOpen)
                port.Close();
        }

        public void Dispose()
        {
            DisconnectFromScale();
            port.Dispose();
        }

        private void Read()
        {
            try
            {
                while (port.IsOpen)
                {
                    string line;
                    try
                    {
                        line = port.ReadLine().Trim();
                    }
                    catch (TimeoutException)
                    {
                        continue;
                    }
                    double weight;
                    if (double.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out weight))
                        WeightEvent?.Invoke(this, new WeightEventArgs { Weight = line });
                    else if (line.Length > 0)
                        ResultEvent?.Invoke(this, new ResultEventArgs { Result = line });
                }
            }
            catch (Exception)
            {
                try
                {
                    DisconnectFromScale();
                }
                catch (Exception)
                {
                }
            }
            DeviceDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
