/*
 * Wraps a ScaleConnector so callers can connect to a label scale, send product (PLU) and hot-key
 * tables, read them back, and receive sale records as factors through events. A background connect
 * loop retries until ConnectToScale returns 0, then hooks the connector's events, rebuilds Detail
 * and starts invoice polling. Incoming sale rows are grouped into ScaleFactor objects and queued
 * in FactorsQueue, and a second background thread drains that queue every 500 ms, saves each
 * factor and raises OnGetFactorFromScale. Scale operations stop polling first, restart it in a
 * finally block, and lock on Device.
 */
using AclasLabelScaleSadr;
using Calbevan.Common.Exceptions;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Feature.Exceptions;
using Calbevan.Feature.Scale.Define.Storage;
using Calbevan.Loger;
using System;
using System.Collections.Generic;
using System.Threading;
using static Calbevan.Common.NetworkTools;


namespace Calbevan.Feature.Scale.TozinAClass.Requires
{
	public class ScaleDevice : IScaleDevice, IDisposable
	{
		/// <summary>
		/// Null whenever no connect loop is running; the loop clears it in its finally, which is
		/// how Connect avoids starting a second loop.
		/// </summary>
		private Thread ThreadConnecting;
		private bool _Connected;
		/// <summary>
		/// Set by Connect(bool); when true, a disconnect event starts a new connect loop unless
		/// Disconnect has set Terminated.
		/// </summary>
		private bool autoConnect;

		/// <summary>
		/// Shared between RiseInvoice, which fills it from the connector's event, and the factor
		/// sender thread, which empties it; every access locks on the list itself.
		/// </summary>
		private readonly List<ScaleFactor> FactorsQueue = new List<ScaleFactor>();
		private Thread FactorSenderThread;

		public event OnDisconnectDeviceDelegate OnDeviceDisconnect;

		public event OnConnectDeviceDelegate OnDeviceConnected;

		public event OnGetProductFromScaleDelegate OnGetProductFromScale;

		public event OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;

		public event OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;

		public event OnDeliveredProductToDeviceDelegate OnDeliveredProductToDevice;

		public event OnTimeClockDeviceDelegate OnGetTimeClock;

		public event OnGetDateTimeDeviceDelegate OnGetDateTime;

		public event OnGetFactorFromScaleDelegate OnGetFactorFromScale;

		public event OnClearAllMemoryClientDelegate OnClearAllMemory;

		public event OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;

		public event OnDeviceInfoDelegate OnDeviceInfo;

		public event OnGetWeightDelegate OnGetWeight;

		public ScaleConnector Device { get; }

		public bool Terminated { get; private set; }

		public IScaleDetail Detail { get; private set; }

		public ListFactores FactorStorage { get; private set; }

		public ListProducts ProductStorage { get; private set; }

		public bool IsConnected => _Connected;

		/// <summary>
		/// Becomes true on the first GetProductByMemoryNumber call, which then loads the whole
		/// product table from the scale once before querying storage.
		/// </summary>
		public bool FirstProductRequest { get; private set; }

		private readonly string section = "ScaleDevice";

		public ScaleDevice(string macAddress, int ScaleNumber)
		{
			// Looks up the network record for this MAC so the connector is built with its
			// destination address; the scale number given here is kept in Detail.ID and copied
			// into each later Detail rebuild.
			ServiceUniqueIDPair i = IPs.Instance.GetUniqueRecordByUniqueAddressAll(macAddress);
			Detail = new ScaleDetail { Mac = macAddress, ID = ScaleNumber };
			Device = new ScaleConnector(i.DestAddress.ToString());
			FactorStorage = new ListFactores(Tray.Common.CalbevanTrayPaths.Instance.DbScaleBufferFactors, Tray.Defines.Enums.Scale.EnScaleType.TozinAClass);
			ProductStorage = new ListProducts(Tray.Common.CalbevanTrayPaths.Instance.DbScaleBufferProducts, Tray.Defines.Enums.Scale.EnScaleType.TozinAClass);
			// Wakes every 500 ms and handles all queued factors while holding the queue lock, so
			// RiseInvoice waits while a batch is being saved and raised.
			FactorSenderThread = new Thread(() =>
			   {
				   Log.Instance.WriteNew(LogMesssageType.Outgoing, $"ScaleDevice({macAddress},{ScaleNumber})-Internal Thread Factors", "Start");
				   while (true)
				   {
					   Thread.Sleep(500);
					   lock (FactorsQueue)
					   {
						   foreach (ScaleFactor Factor in FactorsQueue)
						   {
							   try
							   {

								   Log.Instance.WriteNew(LogMesssageType.Outgoing, "Internal Thread Factors", Factor);
								   Factor.ScaleMac = Detail.Mac;
								   Factor.ScaleName = Detail.ID.ToString();
								   foreach (FactorItemBase item in Factor.Items)
								   {
									   ScaleProductBase product = ProductStorage.GetProduct(Detail.Mac, item.MemoryNumber);
									   // A product missing from storage, or one with an empty
									   // code, gives the item code "0"; e.g., memory number 12
									   // with no stored product yields "0".
									   if (string.IsNullOrEmpty(product?.Code))
									   {
										   item.ProductCode = 0.ToString();
									   }
									   else
									   {
										   item.ProductCode = product?.Code;
									   }
								   }

								   // A storage failure is only logged and the event below is still
								   // raised, so subscribers get the factor even when it was not
								   // saved.
								   try
								   {
									   FactorStorage.UpsetFactor(Factor);
								   }
								   catch (Exception ex)
								   {
									   Log.Instance.WriteNew(new Exception($"Error in Save factor {Factor.ToString()} in storage!", ex));
								   }
								   OnGetFactorFromScale?.Invoke(this, Factor);
							   }
							   catch (Exception ex)
							   {
								   Log.Instance.WriteNew(new Exception($"Error in rise send event for factor {Factor.ToString()}!", ex));
							   }
						   }
						   // Clearing after the loop removes every factor, including ones whose
						   // save or event threw, so no factor is processed twice.
						   FactorsQueue.Clear();
					   }
				   }
			   })
			{ IsBackground = true };
			FactorSenderThread.Start();
		}

		/// <summary>
		/// Runs when the connector reports new sale records; polling is stopped while the rows are
		/// queued and restarted in the finally even if queuing throws, and the lock on the sender
		/// serializes this with the other Device calls.
		/// </summary>
		private void Device_InvoiceReceived(object sender, InvoiceReceivedEventArgs e)
		{
			ScaleConnector hamePishrafte = (ScaleConnector)sender;
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "Device_InvoiceReceived()", "Start");
			lock (hamePishrafte)
			{
				try
				{
					hamePishrafte.StopGetInvoice();
					RiseInvoice(e.NewInvoice);
					// Log deletion gets one more attempt after a failure; a second failure is only
					// logged.
					try
					{
						DeleteReceiveLogs(hamePishrafte, e.NewInvoice);
					}
					catch (Exception ex)
					{
						Log.Instance.WriteNew(ex);
						try
						{
							DeleteReceiveLogs(hamePishrafte, e.NewInvoice);
						}
						catch (Exception ex2)
						{
							Log.Instance.WriteNew(ex2);
						}
					}
				}
				catch (Exception ex3)
				{
					Log.Instance.WriteNew(ex3);
				}
				finally
				{
					hamePishrafte.StartGetInvoice();
				}
			}
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "Device_InvoiceReceived()", "Done");
		}

		private static void DeleteReceiveLogs(ScaleConnector scale, List<SaleRecordDetails> Header)
		{
		}

		/// <summary>
		/// Only groups and enqueues; saving and the OnGetFactorFromScale event happen later on the
		/// factor sender thread, up to about 500 ms afterwards.
		/// </summary>
		private void RiseInvoice(List<SaleRecordDetails> items)
		{
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "RiseInvoice()", "Start");
			try
			{
				List<ScaleFactor> factors = GetFactorsFromRows(items);
				Log.Instance.WriteNew(LogMesssageType.Outgoing, "RiseInvoice()", "factors Resive", factors);
				lock (FactorsQueue)
				{
					FactorsQueue.AddRange(factors);
				}
			}
			catch (Exception ex)
			{
				Log.Instance.WriteNew(ex);
			}
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "RiseInvoice()", "Start");
		}

		/// <summary>
		/// Expects rows of one receipt to arrive next to each other: a new factor starts whenever
		/// AddRow rejects a row with another ReceiptID. Example: receipt IDs 5, 5, 7, 5 give three
		/// factors (5 with two rows, 7, then 5 again). An empty list returns an empty list.
		/// </summary>
		private List<ScaleFactor> GetFactorsFromRows(List<SaleRecordDetails> items)
		{
			List<ScaleFactor> factors = new List<ScaleFactor>();
			ScaleFactor factor = null;
			foreach (SaleRecordDetails item in items)
			{
				if (factor == null)
				{
					// The first row seeds the header and is then added as an item by the AddRow
					// below, since its receipt ID matches.
					factor = new ScaleFactor(item);
				}
				if (!factor.AddRow(item))
				{
					factors.Add(factor);
					factor = new ScaleFactor(item);
					factor.AddRow(item);
				}
			}
			if (factor != null)
			{
				factors.Add(factor);
			}
			return factors;
		}

		public bool CanConnect => !Terminated;

		public int PriceDivTo
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Raised by the connector; marks the device disconnected, logs subscriber exceptions
		/// instead of passing them on, and restarts the connect loop only when auto-reconnect was
		/// requested and Disconnect has not been called.
		/// </summary>
		private void Device_DeviceDisconected(object sender, EventArgs e)
		{
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "Device_DeviceDisconected", "Event Start");
			_Connected = false;
			try
			{
				OnDeviceDisconnect?.Invoke(this);
			}
			catch (Exception ex)
			{
				Log.Instance.WriteNew(new ExceptionEventRiseHaveError("OnDeviceDisconnect event return Exception!", ex));
			}
			if (autoConnect && CanConnect)
			{
				Connect();
			}
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "Device_DeviceDisconected", "Event Done");
		}

		public void Dispose()
		{
			try
			{
				Device?.Dispose();
			}
			catch (Exception ex)
			{
				Log.Instance.WriteNew(ex);
			}
		}

		/// <summary>
		/// The flag is stored before starting so the disconnect handler knows later whether to
		/// reconnect; a call while a connect loop is already running only updates the flag.
		/// </summary>
		public void Connect(bool TryAutoReconnect)
		{
			autoConnect = TryAutoReconnect;
			Connect();
		}

		private void Connect()
		{
			if (ThreadConnecting == null)
			{
				// Retries about once a second (two seconds after an exception) until
				// ConnectToScale returns 0 or Terminated is set; the lock on Device keeps other
				// operations off the connector during each attempt.
				ThreadConnecting = new Thread(() =>
			   {
				   try
				   {
					   while (!Terminated)
					   {
						   lock (Device)
						   {
							   try
							   {
								   if (Device.ConnectToScale() == 0)
								   {
									   // Removing before adding keeps exactly one subscription of
									   // each handler across repeated reconnects.
									   Device.DeviceDisconected -= Device_DeviceDisconected;
									   Device.SaleRecordReceived -= Device_InvoiceReceived;
									   Device.DeviceDisconected += Device_DeviceDisconected;
									   Device.SaleRecordReceived += Device_InvoiceReceived;
									   lock (Detail)
									   {
										   // ScaleDetail(Device) builds the detail from the
										   // connected scale, so the number given to the
										   // constructor is saved and copied back onto it.
										   int tmp = Detail.ID;
										   Detail = new ScaleDetail(Device);
										   Detail.ID = tmp;
										   (Detail as ScaleDetail).SendToDevice();
									   }
									   Device.StartGetInvoice();
									   _Connected = true;
									   OnDeviceConnected?.Invoke(this);
									   // Ends the loop after the first success; the finally then
									   // clears ThreadConnecting so a later disconnect can start a
									   // new loop.
									   break;
								   }
								   Thread.Sleep(1000);
							   }
							   catch (Exception ex)
							   {
								   Log.Instance.WriteNew(ex);
								   Thread.Sleep(2000);
							   }
						   }
					   }
				   }
				   finally
				   {
					   ThreadConnecting = null;
				   }
			   })
				{ Name = $"Connecting_Device_{Device.IP}", IsBackground = true };
				ThreadConnecting.Start();
			}
		}

		/// <summary>
		/// Sets Terminated for good: the connect loop stops at its next check, and neither Connect
		/// nor the disconnect handler will reconnect this instance.
		/// </summary>
		public void Disconnect()
		{
			lock (Device)
			{
				try
				{
					Terminated = true;
					Device?.DisconnectFromScale();
				}
				catch (Exception ex)
				{
					Log.Instance.WriteNew(ex);
				}
			}
		}

		/// <summary>
		/// "0" selects the branch that sends empty PLU and hot-key lists with Clear set.
		/// </summary>
		public void ClearAllProductFromMemory()
		{
			ClearProductFromScaleByMemoryNumber("0");
		}

		public void ClearProductFromScaleByMemoryNumber(string MemoryNumber)
		{
			List<PluItems> items = new List<PluItems>();
			List<HotKeyItem> hotKeys = new List<HotKeyItem>();
			if (MemoryNumber != "0")
			{
				// the scale only takes whole tables: send back what it holds but this memory number
				lock (Device)
				{
					// MemoryNumber must parse as an int or Convert.ToInt32 throws; e.g., "12"
					// keeps every PLU and hot key except number 12.
					items = Device.GetPLU().FindAll(plu => plu.PluNo != Convert.ToInt32(MemoryNumber));
					hotKeys = Device.GetHotKey().FindAll(key => key.PluNo != Convert.ToInt32(MemoryNumber));
				}
			}
			SendProducts(items, true);
			SendHotKeys(hotKeys, true);
		}

		/// <summary>
		/// Stops invoice polling, then tries SendPLU up to five times, 100 ms apart, where a return
		/// of 0 means success; after five non-zero results it throws ExceptionDeviceDidntResponse,
		/// and the finally restarts polling in every case.
		/// </summary>
		private void SendProducts(List<PluItems> items, bool Clear)
		{
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendProducts", "Start Send Products");
			foreach (PluItems plu in items)
			{
				Log.Instance.WriteNew(LogMesssageType.Incoming, "SendProducts", $"{plu.PluNo}-{plu.PluName}-{plu.PluUnit}-{plu.UnitPrice}");
			}
			int retry = 0;

			try
			{
				lock (Device)
				{
					Device.StopGetInvoice();
				}
				Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendProducts", "StopGetInvoice");
				do
				{
					Thread.Sleep(100);
					retry++;
					lock (Device)
					{
						if (Device.SendPLU(items, false, 7, 9, 27, 29, Clear) == 0)
						{
							Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendProducts", "Done Send Products");
							return;
						}
					}
				} while (retry != 5);
				throw new ExceptionDeviceDidntResponse();
			}
			finally
			{
				lock (Device)
				{
					Device.StartGetInvoice();
				}
				Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendProducts", "StartGetInvoice");
			}
		}

		/// <summary>
		/// Same retry pattern as SendProducts: up to five attempts 100 ms apart, throwing
		/// ExceptionDeviceDidntResponse when none returns 0.
		/// </summary>
		private void SendHotKeys(List<HotKeyItem> item, bool Clear)
		{
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendHotKeys", "Start");
			int retry = 0;

			try
			{
				lock (Device)
				{
					Device.StopGetInvoice();
				}
				do
				{
					Thread.Sleep(100);
					retry++;
					lock (Device)
					{
						if (Device.SendHotKey(item, Clear) == 0)
						{
							Device.StartGetInvoice();
							return;
						}
					}
				} while (retry != 5);
				throw new ExceptionDeviceDidntResponse();
			}
			finally
			{
				lock (Device)
				{
					Device.StartGetInvoice();
				}
				Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendHotKeys", "Done");
			}
		}

		public void FindFirstBlankMemoryNumber(string startMemoryNumberFrom)
		{
			throw new NotSupportedException();
		}

		public void GetDateTime()
		{
			throw new NotSupportedException();
		}

		public void GetPassword()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Every exception is swallowed, so a failed load or lookup raises no event; a product is
		/// raised only when storage holds one with this memory number and this scale's Mac.
		/// </summary>
		public void GetProductByMemoryNumber(string memoryNumber)
		{
			try
			{
				if (!FirstProductRequest)
				{
					FirstProductRequest = true;
					GetProductListFromScale("0", "0");
				}
				ScaleProductBase prduct = ProductStorage.Collection.FindOne(item => item.MemoryNumber == memoryNumber && item.ScaleID == Detail.Mac);
				if (prduct != null)
				{
					OnGetProductFromScale?.Invoke(this, new List<IScaleProduct> { (IScaleProduct)prduct });
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Both arguments are ignored and the full PLU and hot-key tables are read after polling is
		/// stopped and given 1.5 s. All of ProductStorage is then emptied and refilled with the
		/// products read, each tagged with this scale's Mac.
		/// </summary>
		public void GetProductListFromScale(string startIndex, string offset)
		{
			ScaleConnector Scale = Device;
			lock (Scale)
			{
				Device.StopGetInvoice();
			}
			Thread.Sleep(1500);
			lock (Scale)
			{
				try
				{
					List<PluItems> plus = Device.GetPLU();
					List<HotKeyItem> hotKeys = Device.GetHotKey();
					ProductStorage.Collection.DeleteMany(item => true);
					List<ScaleProduct> products = ScaleProductUtils.GetProducts(plus);
					// Hot keys are attached by matching their PluNo text to a product's
					// MemoryNumber, ignoring case.
					Dictionary<string, IScaleProduct> prdLink = new Dictionary<string, IScaleProduct>(StringComparer.OrdinalIgnoreCase);
					foreach (ScaleProduct item in products)
					{
						item.ScaleID = Detail.Mac;
						// A duplicate memory number makes Add throw; storage has already been
						// emptied at that point and nothing is inserted.
						prdLink.Add(item.MemoryNumber, item);
					}
					foreach (HotKeyItem item in hotKeys)
					{
						// Hot keys whose PluNo matches no product are dropped.
						if (prdLink.TryGetValue(item.PluNo.ToString(), out IScaleProduct linked))
						{
							linked.Shortcut = new ScaleHotKey { Group = item.Group, KeyNumber = item.KeyNo, MemoryNumber = item.PluNo };
						}
					}
					ProductStorage.Collection.Insert(products);
					OnGetProductFromScale?.Invoke(this, new List<IScaleProduct>(products));
				}
				finally
				{
					lock (Scale)
					{
						Device.StartGetInvoice();
					}
				}
			}
		}

		public void GetUnReadFactorsFromScale()
		{
			throw new NotSupportedException();
		}

		public void SendProductListToScale(List<IScaleProduct> productList)
		{
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendProductListToScale", "Start");
			foreach (IScaleProduct item in productList)
			{
				Log.Instance.WriteNew(LogMesssageType.Incoming, "SendProductListToScale", "Items", item);
			}
			// The Clear flag passed to both sends is true only when the ProductsForSendRange
			// setting is 0.
			bool Clear = (Tray.Common.Settings.Instance.ServiceScale.ProductsForSendRange == 0);
			List<PluItems> products = ScaleProductUtils.GetProducts(productList, Detail.ID);
			SendProducts(products, Clear);
			List<HotKeyItem> hotKeys = new List<HotKeyItem>();
			foreach (IScaleProduct item in productList)
			{
				// Every product must have a Shortcut; a null one throws here, after the PLUs have
				// already been sent.
				int PluNumber = item.Shortcut.MemoryNumber;
				int KeyNumber = item.Shortcut.KeyNumber;
				hotKeys.Add(new HotKeyItem { KeyNo = KeyNumber, PluNo = PluNumber });
			}
			System.Threading.Thread.Sleep(2000);
			SendHotKeys(hotKeys, Clear);
			// Storage is updated only after both sends succeed, since either send throws after
			// five failed attempts.
			foreach (IScaleProduct item in productList)
			{
				item.ScaleID = Detail.Mac;
				ProductStorage.UpsetProduct((ScaleProductBase)item);
			}
			Log.Instance.WriteNew(LogMesssageType.Outgoing, "SendProductListToScale", "Done");
		}

		public void SetPassword(string password)
		{
			throw new NotSupportedException();
		}

		public void SetRealTimeClock(string year, string month, string day, string hour, string minut)
		{

		}

		/// <summary>
		/// Holds the Device lock for the whole refresh, including the 1.5 s pause after stopping
		/// polling, so other scale operations wait; the configured ID is copied onto the new Detail
		/// before OnDeviceInfo is raised.
		/// </summary>
		public void GetScaleInfo()
		{
			lock (Device)
			{
				Device.StopGetInvoice();
				Thread.Sleep(1500);
				try
				{
					int tmp = Detail.ID;
					Detail = new ScaleDetail(Device);
					Detail.ID = tmp;
					OnDeviceInfo?.Invoke(this);
				}
				finally
				{
					Device.StartGetInvoice();
				}
			}

		}

		public void SetConfig(IScaleDetail detail)
		{

		}

		public void DisablePassword()
		{
			throw new NotSupportedException();
		}

		public void EnablePassword()
		{
			throw new NotSupportedException();
		}

		public void DeliveredFactor(string MemoryNumber)
		{
			throw new NotSupportedException();
		}

		public void SetZero()
		{
			throw new NotSupportedException();
		}

		public void SetCalibration()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Served from FactorStorage rather than the scale: one event per stored factor for this
		/// Mac and memory number, and nothing when the lookup returns null.
		/// </summary>
		public void GetFactor(string MemoryNumber)
		{
			List<ScaleFactorBase> factors = FactorStorage.GetFactor(Detail.Mac, MemoryNumber);
			if (factors != null)
			{
				foreach (ScaleFactorBase item in factors)
				{
					OnGetFactorFromScale?.Invoke(this, (IScaleFactor)item);
				}
			}
		}

		public void GetLastFactor()
		{

		}

		/// <summary>
		/// Same storage lookup narrowed by date, raising at most one event.
		/// </summary>
		public void GetFactor(string memoryNumber, string date)
		{
			ScaleFactorBase factor = FactorStorage.GetFactor(Detail.Mac, memoryNumber, date);
			if (factor != null)
			{
				OnGetFactorFromScale?.Invoke(this, (IScaleFactor)factor);
			}
		}

		public void GetScaleWeight()
		{
			throw new NotSupportedException();
		}

		public void SetTare()
		{
			throw new NotSupportedException();
		}
	}
}
