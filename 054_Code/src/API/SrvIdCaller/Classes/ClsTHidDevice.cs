/*
 * Models a caller ID device as a list of phone lines that grows on demand, and keeps the current
 * user's registry subtree in memory as sections of string settings. On the device side, each
 * On...Rise method finds the line by its local number, creating missing lines first, and updates
 * that line's state. It then writes a log entry and raises the matching event on a thread-pool
 * task, so subscribers never run on the caller's thread. ClsRegistery reads every subkey and its
 * values once, in its constructor. Later edits change only the in-memory sections until
 * SaveSettings rewrites the registry subtree from them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace SrvIdCaller.Classes
{
    public class ClsTHidDevice : ICallerIDDevice, ICallerIDPassive
    {
        enCategory LogCategory = enCategory.CallerId;
        /// <summary>
        /// Set once by the constructor; within this class it is read only by ToString.
        /// </summary>
        enDeviceMode SuportedMode;

        #region Dummy Function
        public void FakeRing(int ring)
        {
            throw new NotImplementedException();
        }

        public void FakeCallerID(int line, string call, string date)
        {
            throw new NotImplementedException();
        }

        public virtual void OnRingRise(int line, int rings)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.SetRings(rings);

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            // With no subscribers the null-conditional call does nothing. An exception from a
            // handler stays inside the task and does not reach the caller of this method.
            System.Threading.Tasks.Task.Run(() => OnRing?.Invoke(this, arg));
        }
        /// <summary>
        /// The number is stored before the date, and both are set before any handler can read the
        /// line.
        /// </summary>
        public virtual void OnCallerIDReciveRise(int line, string number, string datetime)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.PhoneRecive(number);
            phoneline.SetDate(datetime);

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnCallerIDRecive?.Invoke(this, arg));
        }
        public virtual void OnLineDisconnectedRise(int line)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.Disconnect();

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnLineDisconnected?.Invoke(this, arg));
        }
        /// <summary>
        /// isConnected is cleared before the event is queued, so a handler that checks the device
        /// sees it as disconnected.
        /// </summary>
        public virtual void OnDeviceDisconnectedRise()
        {
            ICallerIDDevice dev = this;
            this.isConnected = false;
            EventArgDevice arg = new EventArgDevice(dev);
            Program.addLog(SerialNumber + " Disconnect", EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnDeviceDisconnected?.Invoke(this, arg));
        }
        /// <summary>
        /// isConnected is set before the event is queued, so handlers see the device as connected.
        /// </summary>
        public virtual void OnDeviceConnectedRise()
        {
            this.isConnected = true;
            EventArgDevice arg = new EventArgDevice(this);
            Program.addLog(SerialNumber + " Connected", EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnDeviceConnected?.Invoke(this, arg));
        }
        public virtual void OnHookOffRise(int line)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.HookOff();

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnHookOff?.Invoke(this, arg));
        }
        public virtual void OnHookOnRise(int line)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.HookOn();

            EventArgPhone arg = new EventArgPhone(phoneline);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnHookOn?.Invoke(this, arg));
        }
        /// <summary>
        /// A key press also puts the line off-hook before the key event is raised, so handlers see
        /// an off-hook line.
        /// </summary>
        public virtual void OnKeyPressedRise(int line, string key)
        {
            IPhoneLine phoneline = getLine(line);
            phoneline.HookOff();

            EventArgPhoneKeyPress arg = new EventArgPhoneKeyPress(phoneline, key);
            Program.addLog(SerialNumber + line, EventLogEntryType.Information, enLogEventID.NormalEvent, LogCategory, null);
            System.Threading.Tasks.Task.Run(() => OnKeyPressed?.Invoke(this, arg));
        }
        #endregion

        #region Event
        public event EventHandler<EventArgPhone> OnRing;
        public event EventHandler<EventArgPhone> OnCallerIDRecive;
        public event EventHandler<EventArgPhone> OnLineDisconnected;

        public event EventHandler<EventArgDevice> OnDeviceDisconnected;
        public event EventHandler<EventArgDevice> OnDeviceConnected;

        public event EventHandler<EventArgPhone> OnHookOff;
        public event EventHandler<EventArgPhone> OnHookOn;
        public event EventHandler<EventArgPhoneKeyPress> OnKeyPressed;
        #endregion

        #region IProperty&Fild
        public string SerialNumber { get; private set; }
        public enDeviceType Type { get; private set; }
        public List<IPhoneLine> Lines { get; private set; }
        /// <summary>
        /// Starts false and changes only in OnDeviceConnectedRise and OnDeviceDisconnectedRise.
        /// </summary>
        public bool isConnected { get; private set; } = false;

        /// <summary>
        /// Matches the public line number, not the local number that getLine searches by.
        /// </summary>
        public bool IsMyLine(int lineNumber)
        {
            return Lines.Exists(phone => phone.TelPublicLineNumber == lineNumber);
        }

        /// <summary>
        /// Clears a line's state at the start of a new call, creating the line first if needed. No
        /// event is raised.
        /// </summary>
        internal void OnNewCallRise(int inline)
        {
            IPhoneLine ph = getLine(inline);
            ph.Reset();
        }
        /// <summary>
        /// Fills Lines up to Count == inline, adding ClsPhoneLine(i + 1, i + 1) for each missing
        /// index, then searches by TelLocalLineNumber. With 1 line and inline 3, it adds (2,2) and
        /// (3,3). When inline is 0 or below, nothing is added, and Find returns null unless some
        /// line carries that number; the Rise methods dereference the result without a check.
        /// </summary>
        private IPhoneLine getLine(int inline)
        {
            for (int i = Lines.Count; i < inline; i++)
                Lines.Add(new ClsPhoneLine(i + 1, i + 1));

            return Lines.Find(item => item.TelLocalLineNumber == inline);
        }

        #endregion Property & Fild

        #region Constructor
        /// <summary>
        /// Type is always SSCFSK_WIN, whatever mode is passed; mode is kept only for ToString.
        /// </summary>
        public ClsTHidDevice(enDeviceMode mode, string inSerialNumber)
        {
            Lines = new List<IPhoneLine>();
            SuportedMode = mode;
            Type = enDeviceType.SSCFSK_WIN;
            SerialNumber = inSerialNumber;
            Program.addLog(SerialNumber + " Created", EventLogEntryType.Information, enLogEventID.CreateObject, LogCategory);
        }
        #endregion



        #region IFunction
        public void Connect()
        {
        }

        public string ToStringMinimal()
        {
            return Type.ToString();
        }

        public override string ToString()
        {
            // Gives the type, serial and mode separated by spaces, for example "SSCFSK_WIN A7
            // CIDMd".
            return string.Format("{0} {1} {2}", Type, SerialNumber, SuportedMode);
        }

        public void DisConnect()
        {
        }
        #endregion
    }



    /// <summary>
    /// Holds one registry key under HKEY_CURRENT_USER in memory: each subkey becomes a ClsSection,
    /// and each of its values becomes a ClsKey.
    /// </summary>
    class ClsRegistery
    {
        private readonly string _iniFilePath;
        readonly List<ClsSection> _Sections = new List<ClsSection>();

        /// <summary>
        /// CreateSubKey makes the key if it is absent, so on a first run Sections starts empty.
        /// Each value is cast to string, so a value of any other registry kind throws. The finally
        /// block closes the key before the exception leaves the constructor.
        /// </summary>
        public ClsRegistery(string iniPath)
        {
            ClsSection DirSection = null;
            _iniFilePath = iniPath;
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(iniPath);
            Microsoft.Win32.RegistryKey sd = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(iniPath, true);
            try
            {
                foreach (var item in sd.GetSubKeyNames())
                {
                    DirSection = new ClsSection { Section = item };
                    sd.CreateSubKey(item);
                    Microsoft.Win32.RegistryKey subKey = sd.OpenSubKey(item);
                    foreach (var subKeyValue in subKey.GetValueNames())
                    {
                        DirSection.Keys.Add(new ClsKey() { Key = subKeyValue, Value = (string)subKey.GetValue(subKeyValue) });
                    }
                    subKey.Close();
                    _Sections.Add(DirSection);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                sd.Close();
            }
        }
        public List<ClsSection> Sections
        {
            get { return _Sections; }
        }
        /// <summary>
        /// Gives an empty string when either the section or the key is not found.
        /// </summary>
        public string GetSetting(string sectionName, string settingName)
        {
            var currentSection = _Sections.Find(item => item.Section == sectionName);
            if (currentSection == null)
                return "";

            var settingValue = currentSection.Keys.Find(item => item.Key == settingName);
            if (settingValue == null)
                return "";
            return settingValue.Value;
        }
        public ClsSection EnumSection(string sectionName)
        {
            var currentSection = _Sections.Find(item => item.Section == sectionName);
            return currentSection;
        }

        /// <summary>
        /// Creates the section when EnumSection does not find it, under the upper-cased name.
        /// EnumSection compares names exactly, so a later lower-case lookup of that name does not
        /// find it.
        /// </summary>
        public void AddSetting(string sectionName, string settingName, string settingValue)
        {
            var currentSection = EnumSection(sectionName);
            if (currentSection == null)
            {
                currentSection = new ClsSection { Section = sectionName.ToUpper() };
                _Sections.Add(currentSection);
            }

            currentSection.AddKey(settingName, settingValue);
        }

        /// <summary>
        /// An unknown name makes EnumSection return null, and List.Remove(null) then removes
        /// nothing.
        /// </summary>
        internal void DeleteSection(string name)
        {
            var currentSection = EnumSection(name);
            _Sections.Remove(currentSection);
        }

        /// <summary>
        /// Passes a null value. SaveSettings writes no registry value for a key whose Value is
        /// null.
        /// </summary>
        public void AddSetting(string sectionName, string settingName)
        {
            AddSetting(sectionName, settingName, null);
        }
        /// <summary>
        /// The section must exist; otherwise EnumSection returns null and the RemoveKey call throws
        /// NullReferenceException.
        /// </summary>
        public void DeleteSetting(string sectionName, string settingName)
        {
            var currentSection = EnumSection(sectionName);
            currentSection.RemoveKey(settingName);
        }

        /// <summary>
        /// Empties only the in-memory list. A following SaveSettings then deletes every subkey
        /// under the path.
        /// </summary>
        public void Clear()
        {
            _Sections.Clear();
        }

        /// <summary>
        /// Deletes every existing subkey first, so sections removed in memory also disappear from
        /// the registry. DeleteSubKey throws if a subkey has its own subkeys. Each section is then
        /// recreated and its non-null values are written as strings.
        /// </summary>
        public void SaveSettings(string newFilePath)
        {
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(newFilePath);
            Microsoft.Win32.RegistryKey sd = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(newFilePath, true);
            foreach (var item in sd.GetSubKeyNames())
                sd.DeleteSubKey(item);
            foreach (var section in _Sections)
            {
                sd.CreateSubKey(section.Section);
                // The section key is opened with read/write access because SetValue needs write
                // permission.
                Microsoft.Win32.RegistryKey secA = sd.OpenSubKey(section.Section, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
                foreach (ClsKey key in section.Keys)
                {
                    if (key.Value == null)
                        continue;
                    secA.SetValue(key.Key, key.Value, Microsoft.Win32.RegistryValueKind.String);
                }
                secA.Close();
            }
            sd.Close();
        }
        /// <summary>
        /// Writes back to the same path the constructor read from.
        /// </summary>
        public void SaveSettings()
        {
            SaveSettings(_iniFilePath);
        }

    }
}
