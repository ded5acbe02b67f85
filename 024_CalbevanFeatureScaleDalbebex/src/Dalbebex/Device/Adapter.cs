/*
 * Adapter keeps a registry of scale devices keyed by MAC address and lets callers drive them by
 * device object or by MAC. OpenDevice is the only place devices are created and added. It
 * subscribes the adapter to each device's events, which the private handlers re-raise through the
 * adapter's own public events. Every MAC-based method resolves the device through GetDevice and
 * then calls the matching device-object overload, so OpenDevice must have registered a MAC before
 * any MAC-based call can succeed. Start and Stop connect and disconnect every registered device.
 */
namespace Calbevan.Feature.Scale.Dalbebex.Requires
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Calbevan.Communication;
	using Calbevan.Communication.Defines;
	using Calbevan.Feature.Base.Scale.Hardware;
	using Calbevan.Feature.Exceptions;
	using Calbevan.Loger;

	/// <summary>
	/// Implements IScaleAdapter for Dalbebex scales by forwarding commands to IScaleDevice
	/// instances and relaying their events.
	/// </summary>
	public class Adapter : Calbevan.Feature.Base.Scale.Hardware.IScaleAdapter
	{
		/// <summary>
		/// Registers and connects a device the first time its MAC is seen. A repeat call for the
		/// same MAC, in any letter case, leaves the registry as it is and does not reconnect; its
		/// ScaleNumber is ignored. Any exception is logged and not rethrown, so callers cannot tell
		/// a failed open from a successful one.
		/// </summary>
		internal void OpenDevice(string uniqueID, Int32 ScaleNumber)
		{
			IScaleDevice device = null;
            Log.Instance.WriteNew(LogMesssageType.Debug, "DalbeBexAdapter", string.Format("OpenDevice({0}, {1}", uniqueID, ScaleNumber));
			try
			{
				// Locking the list makes the find-or-add step atomic across concurrent OpenDevice
				// calls, so two callers opening the same MAC cannot both add a device.
				lock (this.Devices)
				{
					try
					{
						// If the search throws, for example on a registered device whose Detail is
						// null, the error is only logged. device stays null, so a new device is
						// created and added below.
						device = Devices.FirstOrDefault(item => item.Detail.Mac.Equals(uniqueID, StringComparison.CurrentCultureIgnoreCase));
					}
					catch (Exception ex)
					{
                        Log.Instance.WriteNew(ex);
					}
					if (null == device)
					{
						// Only this branch creates a device. For example, OpenDevice("AA:BB", 1)
						// followed by OpenDevice("aa:bb", 2) creates one device, using scale
						// number 1.
						device = new ScaleDevice(uniqueID, ScaleNumber);
						Devices.Add(device);

						// Handlers are attached before Connect, so events the device raises while
						// connecting already reach the adapter.
						device.OnClearAllMemory += Device_OnClearAllMemory;
						device.OnClearMemoryByNumber += Device_OnClearMemoryByNumber;
						device.OnDeliveredProductToDevice += Device_OnDeliveredProductToDevice;
						device.OnDeviceConnected += Device_OnDeviceConnected;
						device.OnDeviceDisconnect += Device_OnDeviceDisconnect;
						device.OnDeviceInfo += Device_OnDeviceInfo;
						device.OnGetBlankMemoryNumber += Device_OnGetBlankMemoryNumber;
						device.OnGetDateTime += Device_OnGetDateTime;
						device.OnGetFactorFromScale += Device_OnGetFactorFromScale;
						device.OnGetOneProductFromScale += Device_OnGetOneProductFromScale;
						device.OnGetProductFromScale += Device_OnGetProductFromScale;
						device.OnGetWeight += Device_OnGetWeight;

                        // Only a newly created device is connected here. An existing device is not
                        // reconnected, even if it was disconnected by Stop.
                        device.Connect(true);
					}
				}
                // "Done" is logged whether the device was new or already registered.
                Log.Instance.WriteNew(LogMesssageType.Debug, "DalbeBexAdapter", string.Format("OpenDevice({0}, {1}", uniqueID, ScaleNumber), "Done");
			}
			catch (Exception ex)
			{
				Log.Instance.WriteNew(ex);
			}
		}

        /// <summary>
        /// Each Device_ handler below relays one device event to the adapter's event of the same
        /// role, passing the arguments through unchanged. If no subscriber is attached, the event
        /// is silently dropped.
        /// </summary>
        private void Device_OnGetWeight(IScaleDevice device, double weight)
        {
            if (null != this.OnGetWeight)
                this.OnGetWeight(device, weight);
        }

        /// <summary>
        /// No device event is subscribed to this handler in the code shown.
        /// </summary>
        private void Device_OnGetTimeClock(IScaleDevice device, string clock)
        {
            if (null != this.OnGetDateTime)
                this.OnGetDateTime(device, clock);
        }

		private void Device_OnGetProductFromScale(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, List<Calbevan.Feature.Base.IScaleProduct> productList)
		{
			if (null != this.OnGetProductFromScale)
				this.OnGetProductFromScale(device, productList);
		}

		private void Device_OnGetOneProductFromScale(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, Calbevan.Feature.Base.IScaleProduct product)
		{
			if (null != this.OnGetOneProductFromScale)
				this.OnGetOneProductFromScale(device, product);
		}

		private void Device_OnGetFactorFromScale(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, Calbevan.Feature.Base.IScaleFactor factor)
		{
			if (null != this.OnGetFactorFromScale)
				this.OnGetFactorFromScale(device, factor);
		}

		/// <summary>
		/// Receives the device's date and time as a string and forwards it as-is, with no parsing.
		/// </summary>
		private void Device_OnGetDateTime(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string dateTime)
		{
			if (null != this.OnGetDateTime)
				this.OnGetDateTime(device, dateTime);
		}

		private void Device_OnGetBlankMemoryNumber(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string blankMemoryNumber)
		{
			if (null != this.OnGetBlankMemoryNumber)
				this.OnGetBlankMemoryNumber(device, blankMemoryNumber);
		}

		private void Device_OnDeviceInfo(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			if (null != this.OnDeviceInfo)
				this.OnDeviceInfo(device);
		}

		private void Device_OnDeviceDisconnect(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			if (null != this.OnDeviceDisconnect)
				this.OnDeviceDisconnect(device);
		}

		private void Device_OnDeviceConnected(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			if (null != this.OnDeviceConnected)
				this.OnDeviceConnected(device);
		}

		private void Device_OnDeliveredProductToDevice(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, Calbevan.Feature.Base.IScaleProduct product)
		{
			if (null != this.OnDeliveredProductToDevice)
				this.OnDeliveredProductToDevice(device, product);
		}

		private void Device_OnClearMemoryByNumber(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string memoryNumber)
		{
			if (null != this.OnClearMemoryByNumber)
				this.OnClearMemoryByNumber(device, memoryNumber);
		}

		private void Device_OnClearAllMemory(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			if (null != this.OnClearAllMemory)
				this.OnClearAllMemory(device);
		}

        /// <summary>
        /// Disconnects each registered device but keeps it in Devices, so a later Start can
        /// reconnect it.
        /// </summary>
        public void Stop()
        {
            foreach (IScaleDevice item in this.Devices)
            {
                item.Disconnect();
            }
        }

		#region IScales Members


		/// <summary>
		/// Holds the registry shared by every method. It starts as an empty list, so it is never
		/// null. Only OpenDevice adds to it, and nothing here removes entries. The list itself is
		/// exposed through the public getter.
		/// </summary>
		public List<IScaleDevice> Devices { get; private set; } = new List<IScaleDevice>();
		/// <summary>
		/// Each event passes the IScaleDevice that raised it, so subscribers can tell several
		/// scales apart, for example through device.Detail.Mac.
		/// </summary>
		public event OnDeviceInfoDelegate OnDeviceInfo;

		public event OnConnectDeviceDelegate OnDeviceDisconnect;

		public event OnDisconnectDeviceDelegate OnDeviceConnected;

		public event OnGetProductFromScaleDelegate OnGetProductFromScale;

		public event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;

		public event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;

		public event OnDeliveredProductToDeviceDelegate OnDeliveredProductToDevice;

		public event OnGetDateTimeDeviceDelegate OnGetDateTime;

		public event OnGetFactorFromScaleDelegate OnGetFactorFromScale;

		public event OnClearAllMemoryClientDelegate OnClearAllMemory;

		public event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;

		public event OnGetWeightDelegate OnGetWeight;

		/// <summary>
		/// The device-object overloads pass straight through to the device. They return nothing, so
		/// any data they request must come back through the events above.
		/// </summary>
		public void GetScaleInfo(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.GetScaleInfo();
		}

		public void ClearAllProductFromMemory(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.ClearAllProductFromMemory();
		}

		/// <summary>
		/// Logs start, done and failed around the device call. It rethrows after logging, so
		/// callers still see the failure.
		/// </summary>
		public void ClearProductFromScaleByMemoryNumber(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string MemoryNumber)
		{
			Log.Instance.WriteNew(LogMesssageType.Debug, "Dalbebex", "Adapter", "Memove memory " + MemoryNumber + " Start...");
			try
			{
				device.ClearProductFromScaleByMemoryNumber(MemoryNumber);
				Log.Instance.WriteNew(LogMesssageType.Debug, "Dalbebex", "Adapter", "Memove memory " + MemoryNumber + " Done.");
			}
			catch (Exception e)
			{
				Log.Instance.WriteNew(e);
				Log.Instance.WriteNew(LogMesssageType.Debug, "Dalbebex", "Adapter", "Memove memory " + MemoryNumber + " Failed.");
				throw;
			}
		}

		public void DisablePassword(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.DisablePassword();
		}

		public void EnablePassword(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.EnablePassword();
		}

		public void FindFirstBlankMemoryNumber(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string startMemoryNumberFrom)
		{
			device.FindFirstBlankMemoryNumber(startMemoryNumberFrom);
		}

		public void GetDateTime(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.GetDateTime();
		}

		public void GetFactor(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string MemoryNumber)
		{
			device.GetFactor(MemoryNumber);
		}

		public void GetLastFactor(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.GetLastFactor();
		}

		public void GetPassword(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.GetPassword();
		}

		public void GetProductByMemoryNumber(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string memoryNumber)
		{
			device.GetProductByMemoryNumber(memoryNumber);
		}

		public void GetProductListFromScale(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string startIndex, string offset)
		{
			device.GetProductListFromScale(startIndex, offset);
		}

		public void GetUnReadFactorsFromScale(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device)
		{
			device.GetUnReadFactorsFromScale();
		}

		public void SendProductListToScale(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, List<Calbevan.Feature.Base.IScaleProduct> productList)
		{
			device.SendProductListToScale(productList);
		}

		public void SetPassword(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string password)
		{
			device.SetPassword(password);
		}

		/// <summary>
		/// The date and time parts go to the device as strings. No range or format checking happens
		/// here.
		/// </summary>
		public void SetRealTimeClock(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, string year, string month, string day, string hour, string minut)
		{
			device.SetRealTimeClock(year, month, day, hour, minut);
		}

		public void SetConfig(Calbevan.Feature.Base.Scale.Hardware.IScaleDevice device, Calbevan.Feature.Base.IScaleDetail detail)
		{
			device.SetConfig(detail);
		}

		/// <summary>
		/// Matches with string ==, an exact case-sensitive comparison, unlike the case-insensitive
		/// search in OpenDevice. For example, a device opened as "AA:BB" is found for "AA:BB" but
		/// not for "aa:bb"; the latter throws ExceptionDeviceDidntExist. It returns the first
		/// match.
		/// </summary>
		private Calbevan.Feature.Base.Scale.Hardware.IScaleDevice GetDevice(string scaleMac)
		{
			var deviceObj = Devices.FirstOrDefault(item => scaleMac == item.Detail.Mac);
			if (null == deviceObj)
				throw new ExceptionDeviceDidntExist();
			return deviceObj;
		}

		/// <summary>
		/// The MAC overloads below all follow one pattern: resolve the device, then delegate to the
		/// device-object overload. An unknown MAC therefore throws ExceptionDeviceDidntExist before
		/// any device call.
		/// </summary>
		public void ClearAllProductFromMemory(string scaleMac)
		{
			var deviceObj = GetDevice(scaleMac);
			this.ClearAllProductFromMemory(deviceObj);
		}

		/// <summary>
		/// The try also covers the lookup, so an unknown MAC logs "Failed" and is rethrown. On
		/// success, both this method's log lines and the device-object overload's log lines are
		/// written.
		/// </summary>
		public void ClearProductFromScaleByMemoryNumber(string scaleMac, string MemoryNumber)
		{
			Log.Instance.WriteNew(LogMesssageType.Debug, "Dalbebex", "Adapter", "Remove memory " + MemoryNumber + " from Device " + scaleMac + " Start...");
			try
			{
				var deviceObj = GetDevice(scaleMac);
				this.ClearProductFromScaleByMemoryNumber(deviceObj, MemoryNumber);
				Log.Instance.WriteNew(LogMesssageType.Debug, "Dalbebex", "Adapter", "Remove memory " + MemoryNumber + " from Device " + scaleMac + " Done.");
			}
			catch (Exception ex)
			{
				Log.Instance.WriteNew(ex);
				Log.Instance.WriteNew(LogMesssageType.Debug, "Dalbebex", "Adapter", "Remove memory " + MemoryNumber + " from Device " + scaleMac + " Failed.");
				throw;
			}
		}

		public void DisablePassword(string scaleMac)
		{
			var deviceObj = GetDevice(scaleMac);
			this.DisablePassword(deviceObj);
		}

		public void EnablePassword(string scaleMac)
		{
			var deviceObj = GetDevice(scaleMac);
			this.EnablePassword(deviceObj);
		}

		public void FindFirstBlankMemoryNumber(string scaleMac, string startMemoryNumberFrom)
		{
			var deviceObj = GetDevice(scaleMac);
			this.FindFirstBlankMemoryNumber(deviceObj, startMemoryNumberFrom);
		}

		public void GetDateTime(string scaleMac)
		{
			var deviceObj = GetDevice(scaleMac);
			this.GetDateTime(deviceObj);
		}

		public void GetFactor(string scaleMac, string MemoryNumber)
		{
			var deviceObj = GetDevice(scaleMac);
			this.GetFactor(deviceObj, MemoryNumber);
		}

		public void GetLastFactor(string scaleMac)
		{
			var deviceObj = GetDevice(scaleMac);
			this.GetLastFactor(deviceObj);
		}

		public void GetPassword(string scaleMac)
		{
			var deviceObj = GetDevice(scaleMac);
			this.GetPassword(deviceObj);
		}

		public void GetProductByMemoryNumber(string scaleMac, string memoryNumber)
		{
			var deviceObj = GetDevice(scaleMac);
			this.GetProductByMemoryNumber(deviceObj, memoryNumber);
		}

		public void GetProductListFromScale(string scaleMac, string startIndex, string offset)
		{
			var deviceObj = GetDevice(scaleMac);
			this.GetProductListFromScale(deviceObj, startIndex, offset);
		}

		public void GetUnReadFactorsFromScale(string scaleMac)
		{
			var deviceObj = GetDevice(scaleMac);
			this.GetUnReadFactorsFromScale(deviceObj);
		}

		public void SendProductListToScale(string scaleMac, List<Calbevan.Feature.Base.IScaleProduct> productList)
		{
			var deviceObj = GetDevice(scaleMac);
			this.SendProductListToScale(deviceObj, productList);
		}

		public void SetPassword(string scaleMac, string password)
		{
			var deviceObj = GetDevice(scaleMac);
			this.SetPassword(deviceObj, password);
		}

		public void SetRealTimeClock(string scaleMac, string year, string month, string day, string hour, string minut)
		{
			var deviceObj = GetDevice(scaleMac);
			this.SetRealTimeClock(deviceObj, year, month, day, hour, minut);
		}

		public void SetConfig(string scaleMac, Calbevan.Feature.Base.IScaleDetail detail)
		{
			var deviceObj = GetDevice(scaleMac);
			this.SetConfig(deviceObj, detail);
		}

        /// <summary>
        /// Connects each registered device with the same argument OpenDevice uses, whether or not
        /// it is already connected. A device that is not yet registered must first go through
        /// OpenDevice.
        /// </summary>
        public void Start()
        {
            foreach (IScaleDevice device in this.Devices)
            {
                device.Connect(true);
            }
        }

        public void SetZero(IScaleDevice device)
        {
            device.SetZero();
        }

        public void SetCalibration(IScaleDevice device)
        {
            device.SetCalibration();
        }

        public void SetZero(string scaleMac)
        {
            var deviceObj = GetDevice(scaleMac);
            this.SetZero(deviceObj);
        }

        public void SetCalibration(string scaleMac)
        {
            var deviceObj = GetDevice(scaleMac);
            this.SetCalibration(deviceObj);
        }

        /// <summary>
        /// This overload filters by date as well as memory number. The date string is passed
        /// through unchanged.
        /// </summary>
        public void GetFactor(string scaleMac, string memoryNumber, string date)
        {
            var deviceObj = GetDevice(scaleMac);
            this.GetFactor(deviceObj, memoryNumber.ToString(), date);
        }

        public void GetFactor(IScaleDevice device, string MemoryNumber, string Date)
        {
            device.GetFactor(MemoryNumber, Date);
        }

        public void GetScaleWeight(IScaleDevice device)
        {
            device.GetScaleWeight();
        }

        public void GetScaleWeight(string scaleMac)
        {
            var deviceObj = GetDevice(scaleMac);
            this.GetScaleWeight(deviceObj);
        }

        public void GetScaleInfo(String scaleMac)
        {
            var device = GetDevice(scaleMac);
            this.GetScaleInfo(device);
        }

        public void SetTare(IScaleDevice device)
        {
            device.SetTare();
        }

        public void SetTare(string scaleMac)
        {
            var deviceObj = GetDevice(scaleMac);
            this.SetTare(deviceObj);
        }

        /// <summary>
        /// Any exception, including an unknown MAC, is turned into false instead of being thrown,
        /// so "not registered" and "not connected" look the same to the caller.
        /// </summary>
        public bool IsDeviceReady(string scaleMac)
        {
            try
            {
                var deviceObj = GetDevice(scaleMac);
                return IsDeviceReady(deviceObj);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reports only the device's IsConnected flag. No command is sent to the scale to check it.
        /// </summary>
        public bool IsDeviceReady(IScaleDevice device)
        {
            return device.IsConnected;
        }

        #endregion
    }
}
