/*
 * Bridges the native caller-ID driver to the application's device model. Connect reads the driver
 * info through CIDR and then registers CIDR_Event as the native callback, so later driver
 * notifications arrive in CIDR_Event. A line number of 0 makes it reread the driver's device table
 * and pass each row to UpdateDevice, which either adds a CallerIDDevice to Devices or changes that
 * device's connection state. Any other line number is routed to the device that owns the line, and
 * the first character of the message picks the event raised on it. The Fake methods feed the same
 * strings through these paths without hardware.
 */
using Calbevan.Feature.CallerID.Define;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Threading;
using Calbevan.Feature.CallerID.Define.Interfaces;
using Calbevan.Loger;
using Calbevan.Feature.CallerID.Define.Exceptions;
using Calbevan.Feature.Base.CallerID;

namespace Calbevan.Feature.CallerID.Pos
{
	public class CallerIDAdapter : ICallerIDAdapter
	{
        private static readonly object PadLock=new object();
        private static CallerIDAdapter localInstance;
        /// <summary>
        /// Kept in a static field so the delegate handed to native code stays reachable for the
        /// garbage collector after Connect returns.
        /// </summary>
        private static CIDR.Callback callback_pin = null;
        private Boolean fIsAvailable;
        private Thread ThreadDeviceCheck;
        private readonly String section = "PosAdapter";

		public static CallerIDAdapter Instance
		{
			get
			{
				lock (PadLock)
				{
					if (localInstance == null)
					{
						localInstance = new CallerIDAdapter();
					}
					return localInstance;
				}
			}
		}

        /// <summary>
        /// Builds the same "C&lt;number&gt;,&lt;date&gt;" message the driver sends; if no known
        /// device owns the line, CIDR_Event drops it.
        /// </summary>
        public void FakeCallerID(int line, string call, string date)
        {
            CIDR_Event(line, "C" + call + "," + date);
        }
        public void FakeDeviceConnect(string DeviceSerial, List<int> lines, bool Connected = true)
        {
            // For lines {3,4} this produces "[2Line](3~4)", which UpdateDevice parses back into
            // count 2 starting at 3; First throws on an empty list, and only the list's size and
            // first entry matter to the parser.
            UpdateDevice("CID", DeviceSerial, "[" + lines.Count.ToString() + "Line](" + lines.First().ToString() + "~" + lines.Last().ToString() + ")", (Connected ? "Connected" : "Disconnected"));
        }

        public CallerIDAdapter()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Adapter create");

            Devices = new List<ICallerIDDevice>();
        }

		[STAThread]
		public void Connect()
		{
			try
			{
				Log.Instance.WriteNew(LogMesssageType.Information, "Adapter connect");

				//Read POS Device Info
				String poseDeviceDetail;
				int lines;
				// If the info text lacks the expected header, Connect throws before fIsAvailable
				// is set and before the callback is registered.
				if (!CIDR.CIDR_GetInfo(out poseDeviceDetail, out lines))
				{
                    Log.Instance.WriteNew(LogMesssageType.Information, "CallerID Failed to load DLL!");
                    throw new ExceptionAdapterNotInstallPos("Failed to load DLL!");
				}
				fIsAvailable = true;

				callback_pin = new CIDR.Callback(CIDR_Event);
				GC.KeepAlive(callback_pin);
				// Registration happens only after the info check has succeeded; the mask value is
				// passed to the driver unchanged.
				CIDR.CIDR_RegisterEvent(callback_pin, 5);
			}
			catch (Exception err)
			{
				Log.Instance.WriteNew(err);
				// Every exception, including the not-installed one above, is logged and then
				// rethrown to the caller.
				throw err;
			}			
		}

        public void Disconnect()
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Adapter DisConnect");
            fIsAvailable = false;

            // Aborts the device-check thread only if one exists and is still alive; IsAvailable
            // reports false from here on.
            if (ThreadDeviceCheck != null && ThreadDeviceCheck.IsAlive) ThreadDeviceCheck.Abort();
            ThreadDeviceCheck = null;
        }

        #region Interface Member
        public event EventHandler<EventArgDevice> OnDeviceAdded;
        public event EventHandler<EventArgDevice> OnDeviceRemoved;
        public List<ICallerIDDevice> Devices { get; internal set; }
        public Boolean IsAvailable { get { return fIsAvailable; } }
        #endregion

        private void UpdateDevice(String deviceMode, String deviceSerialNumber, String deviceLines, String deviceStatus)
        {
            CallerIDDevice device = null;
            // Devices are keyed by "POS" plus the serial; a list entry of another class makes the
            // cast throw, which is swallowed and leaves device null, so a new device is created.
            try { device = (CallerIDDevice)Devices.FirstOrDefault(dv => dv.SerialNumber == ("POS" + deviceSerialNumber)); }
            catch { }
            if (device == null)
            {
                enDeviceMode mode = enDeviceMode.Recive;
                // Only "CID-R" maps to send-and-receive; "CID", "CIDR" and any other text give
                // receive only.
                switch (deviceMode)
                {
                    case "CID-R":
                        mode = enDeviceMode.SendRecive;
                        break;
                    case "CID":
                        mode = enDeviceMode.Recive;
                        break;
                }
                List<Int32> lines = new List<Int32>();
                try
                {
                    var countLine = Convert.ToInt16(deviceLines.Substring(1, deviceLines.IndexOf('L') - 1));
                    var idxS = deviceLines.IndexOf('(') + 1;
                    var idxE = deviceLines.IndexOf('~') - idxS;
                    var StartIdx = Convert.ToInt16(deviceLines.Substring(idxS, idxE));
                    for (var i = 0; i < countLine; i++)
                        lines.Add(i + StartIdx);
                }
                catch (Exception XP) { Log.Instance.WriteNew(XP); }

                try
                {
                    // Only the exact status "Connected" marks the new device as connected.
                    device = new CallerIDDevice(mode, "POS" + deviceSerialNumber, lines, deviceStatus == "Connected" ? true : false);
                    Devices.Add(device);
                    OnDeviceAdded.Invoke(device, new EventArgDevice(device));
                }
                catch (Exception XP) { Log.Instance.WriteNew(XP); }
            }
            else
            {
                try
                {
                    // An existing device raises connect or disconnect only when the reported
                    // status differs from its current state, so rereading an unchanged table
                    // raises nothing.
                    switch (deviceStatus)
                    {
                        case "Connected":
                            if (!device.isConnected)
                                device.OnDeviceConnectedRise();
                            break;
                        case "Disconnected":
                            if (device.isConnected)
                                device.OnDeviceDisconnectedRise();
                            break;
                        default:
                            Log.Instance.WriteNew(LogMesssageType.Information, "ERROR: Device Connection status Didnt correct!\r\nDevice = " + device.ToString());
                            break;
                    }
                }
                catch (Exception XP) { Log.Instance.WriteNew(XP); }
            }
        }

        private void SaveCall(Int32 line)
        {
            DateTime dt = DateTime.Now;
            string path = AppDomain.CurrentDomain.BaseDirectory + "تماسها\\" + dt.ToString("yyyy-MM-dd-HH-mm-ss") + " [" + line.ToString() + "].mp3";
            CIDR.CIDR_SaveLine(line, path, "");
        }

        public void CIDR_Event(int line, string msg)
        {
            Log.Instance.WriteNew(LogMesssageType.Information, "Adapter event Recive " + msg);
            #region Read All Driver Informations
            if (line == 0)
            {
                //Make new devices
                var infos = CIDR.CID_GetInfos();
                if (infos.Length > 3 && infos[0].Contains("POS") && infos[2].Contains(":"))
                {
                    var a = infos[2].IndexOf(":");
                    Int32 lines = Convert.ToInt16(infos[2].Substring(a + 1).Trim());
                }
                // Rows start at index 4, after the header lines, and the last element, the empty
                // end line, is skipped.
                for (var i = 4; i < infos.Length - 1; i++)
                {
                    //Example Dev
                    //ZX 816 A5(50) CID Connected
                    //StartWithType-LineCount(StartLinePos) Supported Status
                    var Cols = infos[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        // Columns are read from both ends: the second-to-last is the mode and the
                        // last is the status, the second loses its first and last characters to
                        // form the serial, and the third is the lines column. A row that fails to
                        // parse is logged and ends the loop, so later rows are not processed.
                        UpdateDevice(Cols[Cols.Length - 2], Cols[1].Substring(1, (Cols[1].Length - 2)), Cols[2], Cols[Cols.Length - 1]);
                    }
                    catch (Exception ex)
                    {
                        Log.Instance.WriteNew(ex);
                        break;
                    }
                }
            }
            #endregion
            #region Read Nessery Device Lines
            else
            {
                ICallerIDPassive DVS = null;
                // First throws when no device owns the line; that is logged, and the null check
                // below then drops the event.
                try { DVS = (ICallerIDPassive)Devices.First(Device => Device.IsMyLine(line)); }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
                if (DVS == null) return;
                // Set by "X" and "N"; after the switch, a set flag with auto-save calls
                // CIDR_SaveLine for this line with an empty file name and parameter. "Q" also sets
                // it but returns first.
                Boolean Removeline = false;
                // An empty message makes Substring throw here, and this method does not catch it.
                String res = msg.Substring(0, 1); // First Char contain event CallerIDType
                // "Q" marks the whole device disconnected and returns before the line lookup and
                // the save step.
                if (res == "Q") //Driver is Unload
                {
                    Removeline = true;
                    DVS.OnDeviceDisconnectedRise();
                    return;
                }

                // Single needs exactly one line of this device with the number; none or several
                // make it throw.
                IPhoneLine aplt = ((ICallerIDDeviceVariable)((DVS as ICallerIDDevice))).Lines.Single(plt => plt.TelPublicLineNumber == line);
                switch (res)
                {
                    #region Line Disconnect
                    case "X":
                        Removeline = true;
                        DVS.OnLineDisconnectedRise(line);
                        break;
                    #endregion
                    #region Hook off
                    case "F":
                        DVS.OnHookOffRise(line);
                        // With auto-save on, hook-off starts SaveCall with a timestamped file for
                        // this line.
                        if (aplt.TelSave == enSaveState.AutoSave) SaveCall(line);
                        break;
                    #endregion
                    #region Hook on
                    case "N":
                        // Expects "N<digits>D<text>"; without a "D", IndexOf gives -1 and
                        // Substring throws.
                        Int32 pi = msg.IndexOf("D");
                        Int32 Durrect = Convert.ToInt32(msg.Substring(1, pi - 1));
                        String date_t = msg.Substring(pi + 1);
                        Removeline = true;
                        DVS.OnHookOnRise(line);
                        break;
                    #endregion
                    #region Callbegin
                    //      CallerID,Datetime
                    case "C":
                        Int32 p = msg.IndexOf(",");
                        // For "C5551234,03151430" the comma is at index 8, giving number "5551234"
                        // and date "03151430".
                        string call = msg.Substring(1, p - 1);
                        string date = msg.Substring(p + 1);
                        // An 8-digit MMddHHmm value such as "03151430" becomes "03/15 14:30"; any
                        // other length, or all zeros, becomes "unknown".
                        if (date.Length == 8 && !date.Contains("00000000"))
                        {
                            String month = date.Substring(0, 2);
                            String day = date.Substring(2, 2);
                            String hour = date.Substring(4, 2);
                            String min = date.Substring(6, 2);
                            date = month + "/" + day + " " + hour + ":" + min;
                        }
                        else date = "unknown";

                        DVS.OnCallerIDReciveRise(line, call, date);
                        break;
                    #endregion
                    #region PhoneKey
                    case "D":
                        // Only the one character after "D" is taken as the key.
                        String key = msg.Substring(1, 1);

                        DVS.OnKeyPressedRise(line, key);
                        break;
                    #endregion
                    #region Set Ring
                    case "R":
                        // Everything after "R" must parse as the integer ring count.
                        int rings = Convert.ToInt32(msg.Substring(1));
                        DVS.OnRingRise(line, rings);
                        break;
                    #endregion
                }
                //OPTION SAVE
                if (Removeline && aplt.TelSave == enSaveState.AutoSave)
                    CIDR.CIDR_SaveLine(line, "", "");
            }
            #endregion
        }
	}
}
