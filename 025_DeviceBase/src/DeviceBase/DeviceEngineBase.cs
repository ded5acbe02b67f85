/*
 * Bridges a DrabeRix.Calmenia scale driver to a listener that subscribes to OnEvent. The
 * constructor wires every driver callback to a private handler and starts the driver. Each handler
 * maps the scale address it is given to a unique address through IPs.Instance, wraps the data in a
 * named MessageArgumentEventItem and hands it to SendEvent. Public request methods work the other
 * way: they read the unique address and scale name from a DeviceBaseInfo, resolve the scale's
 * destination address and call the driver, returning nothing. DeviceList is shared by both sides:
 * the connect and disconnect handlers keep it, and CheckScaleExist, IsDeviceReady and the factor
 * requests read it, so a scale must have connected before those requests work.
 */
#region Using Derectives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Base.Scale;
using Calbevan.Feature.Exceptions;
using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Classes;
using Calbevan.Common;
using static Calbevan.Common.NetworkTools;
using Calbevan.Loger;
using DrabeRix;
using Calbevan.Feature.Scale.Define.Storage;
using System.Net;
using ConnectionType = Calbevan.Feature.ConnectionType;
#endregion



namespace Calbevan.Feature.Scale.Calmenia
{
    /// <summary>
    /// Implements IDeviceEngine over a single driver instance. Every public member is virtual, so a
    /// subclass can replace one request or the OnMethodBegin/OnMethodEnd hooks and keep the rest.
    /// </summary>
    public class DeviceEngineBase : NativeWindow, IDeviceEngine
    {




        #region Variables And Array
        /// <summary>
        /// The one driver instance used by all scales; created and started in the constructor, so
        /// it is never null once construction has finished.
        /// </summary>
        internal DrabeRix.Calmenia calmenia = null;
        private Thread MainCulture;
        private readonly bool enabled = false;
        private readonly Thread Engine;
        private readonly string section = "DeviceEngine";
        private ListFactores FactorStorage;
        #endregion

        #region Interface Implement

        //Send Event for Listener (Departmonet Program)
        public virtual event EventHandler<EventArgsOnEvent> OnEvent;

        /// <summary>
        /// Set once in the constructor. In the connect handler it picks the lookup path: network
        /// scales are looked up by IP, and other scales get a new record built from the address the
        /// driver reports.
        /// </summary>
        public ConnectionType ConnectionType { get; private set; }

        /// <summary>
        /// object = Uniqe ID for id device  , 
        /// string = Port Name for COM Devices And IP for Network devices
        /// </summary>
        public Dictionary<object, string> DeviceList { get; private set; }

        /// <summary>
        /// A single flag for the whole engine, not one per scale: any connect sets it true and any
        /// disconnect sets it false, even while other scales are still in DeviceList.
        /// </summary>
        private bool _isconnected = false;
        /// <summary>
        /// True if Device Connect , False Otherwise.
        /// </summary>
        public bool IsConnected { get { return this._isconnected; } }

        #endregion

        #region Constructor And Event Or Thread

        /// <summary>
        /// Construction order matters: the driver is created, all handlers are attached, the driver
        /// is started, and only then is the factor store opened.
        /// </summary>
        public DeviceEngineBase(ConnectionType connectionType)
        {
            ConnectionType = connectionType;
            MainCulture = Thread.CurrentThread;
            Log.Instance.WriteNew(LogMesssageType.INFORM, "InitScale", "Create calmenia Object");
            DeviceList = new Dictionary<object, string>();
            // Maps this library's ConnectionType onto the driver's: Network stays Network and
            // every other value becomes Serial.
            calmenia = new DrabeRix.Calmenia(connectionType == ConnectionType.Network ? DrabeRix.ConnectionType.Network : DrabeRix.ConnectionType.Serial, 8080);
            // Handlers are attached before Start so that events the driver raises once it is
            // running reach this class.
            calmenia.OnClearAllMemory += new DrabeRix.Calmenia.OnClearAllMemoryClientDelegate(Calmenia_OnClearAllMemory);
            calmenia.OnClearMemoryByNumber += new DrabeRix.Calmenia.OnClearMemoryByNumberClientDelegate(Calmenia_OnClearMemoryByNumber);
            calmenia.OnConnectCalmeniaClient += new OnConnectCalmeniaClientDelegate(Calmenia_OnConnectCalmeniaClient);

            calmenia.OnDeliveredProductToCalmeniaClient += new OnDeliveredProductToCalmeniaClientDelegate(Calmenia_OnDeliveredProductToCalmeniaClient);
            calmenia.OnGetDisplayFromScale += new DrabeRix.Calmenia.OnGetDisplayFromScaleDelegate(Calmenia_OnGetDisplayFromScale);
            calmenia.OnDisconnectCalmeniaClient += new OnDisconnectCalmeniaClientDelegate(Calmenia_OnDisconnectCalmeniaClient);
            calmenia.OnGetBlankMemoryNumber += new DrabeRix.Calmenia.OnGetBlankMemoryNumberClientDelegate(Calmenia_OnGetBlankMemoryNumber);
            calmenia.OnGetDateTime += new DrabeRix.Calmenia.OnGetDateTimeCalmeniaClientDelegate(Calmenia_OnGetDateTime);
            calmenia.OnGetFactorFromScale += new DrabeRix.Calmenia.OnGetFactorFromScaleDelegate(Calmenia_OnGetFactorFromScale);
            calmenia.OnGetOneProductFromScale += new DrabeRix.Calmenia.OnGetOneProductFromScaleDelegate(Calmenia_OnGetOneProductFromScale);
            calmenia.OnGetProductFromScale += new DrabeRix.Calmenia.OnGetProductFromScaleDelegate(Calmenia_OnGetProductFromScale);
            calmenia.Start();
            // Local factor buffer for this scale type; the factor handler upserts into it and
            // GetFactorByDate reads from it before asking the scale.
            FactorStorage = new ListFactores(CalbevanTrayPaths.Instance.DbScaleBufferFactors, Tray.Defines.Enums.Scale.EnScaleType.CALMENIA);
            this.enabled = true;
            return;

        }


        /// <summary>
        /// Turns a display reading into an OnGetScaleWeight event addressed to the scale's unique
        /// address; only the weight is forwarded, and the unit and total price are not used.
        /// </summary>
        private void Calmenia_OnGetDisplayFromScale(string scaleName, string scaleIp, string weight, string unitPrice, string totalPrice)
        {
            try
            {
                // If the lookup or anything after it throws, the catch below reports it as
                // OnException to an empty address list instead of passing it back to the driver.
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                double _weight;
                // TryParse uses the current culture and leaves _weight at 0 on failure, so a
                // weight that cannot be parsed is reported as 0 rather than raising; for example
                // "12.5" gives 12.5 in a culture that uses '.' as the decimal separator.
                double.TryParse(weight, out _weight);
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleWeight>
                {
                    Name = EnEvent.OnGetScaleWeight.ToString(),
                    Item = new MessageArgumentNetworkScaleWeight
                    {
                        MacAddress = unique.UniqueAddress,
                        Weight = _weight
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                // The exception text carries the raw weight string so that a bad reading can be
                // seen in the event.
                var Data = new MessageArgumentEventItem<string>
                     {
                         Name = EnEvent.OnException.ToString(),
                         Item = ex.ToString()+" Weight = "+weight
                     };
                // With no arguments GetUnigueArray returns an empty list, so this OnException
                // event is not tied to any device.
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Converts a product list read from a scale into one OnProductsReaded event carrying all
        /// items.
        /// </summary>
        private void Calmenia_OnGetProductFromScale(string scaleName, string scaleIp, List<ProductModel> productList)
        {
            try
            {
                ServiceUniqueIDPair unique;
                // A failed address lookup is only logged and ends the handler here; unlike the
                // other handlers, this case sends no OnException event.
                try
                {
                    unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                    return;
                }
            
                // Items come from ScaleProductUtils.GetProducts, which receives the scale name and
                // unique address along with the driver's list.
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>>
                {
                    Name = EnEvent.OnProductsReaded.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItems<ScaleProductBase>
                    {
                        MacAddress = unique.UniqueAddress,
                        Items = ScaleProductUtils.GetProducts(productList, scaleName, unique.UniqueAddress)
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                    {
                        Name = EnEvent.OnException.ToString(),
                        Item = ex.ToString()
                    };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }

           
        }

        /// <summary>
        /// Reports a single product read from a scale as OnProductReaded, converted first to
        /// ScaleProduct and then copied into a ScaleProductBase.
        /// </summary>
        private void Calmenia_OnGetOneProductFromScale(string scaleName, string scaleIp, ProductModel product)
        {
            try
            {
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                // ScaleName and ScaleID are set here from the callback arguments, overriding
                // whatever the ScaleProduct constructor derived from the model.
                ScaleProduct scalePro = new ScaleProduct(product)
                {
                    ScaleName = scaleName,
                    ScaleID = unique.UniqueAddress
                };
                // The event carries a plain ScaleProductBase built field by field, not the
                // ScaleProduct instance itself.
                ScaleProductBase productBase = new ScaleProductBase
                {
                    BarCode = scalePro.BarCode,
                    Code = scalePro.Code,
                    MemoryNumber = scalePro.MemoryNumber,
                    Name = scalePro.Name,
                    Price = scalePro.Price,
                    ScaleID = scalePro.ScaleID,
                    ScaleName = scalePro.ScaleName,
                    Shortcut = scalePro.Shortcut,
                    Type = scalePro.Type
                };
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>>
                {
                    Name = EnEvent.OnProductReaded.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleProductBase>
                    {
                        MacAddress = unique.UniqueAddress,
                        Item = productBase
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }

        }

        /// <summary>
        /// Reports a factor read from a scale as OnFactorReaded and then stores it locally, so
        /// GetFactorByDate can answer later without asking the scale again.
        /// </summary>
        private void Calmenia_OnGetFactorFromScale(string scaleName, string scaleIp, FactorModel factor)
        {
            try
            {
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                ScaleFactor scaleFactor = new ScaleFactor(factor);
                // Header fields are copied from the ScaleFactor wrapper; ScaleMac and ScaleName
                // come from the callback instead.
                ScaleFactorBase factorBase = new ScaleFactorBase
                {
                    ScaleMac = unique.UniqueAddress,
                    ScaleName = scaleName,
                    Cashier = scaleFactor.Cashier,
                    Date = scaleFactor.Date,
                    MemoryNumber = scaleFactor.MemoryNumber,
                    Number = scaleFactor.Number,
                    Off = scaleFactor.Off,
                    ProductCount = scaleFactor.ProductCount,
                    SumAll = scaleFactor.SumAll,
                    SumTotal = scaleFactor.SumTotal,
                    Tax = scaleFactor.Tax,
                    Time = scaleFactor.Time,
                };
                // A new list is built so the event holds separate FactorItemBase copies, not the
                // wrapper's own item objects.
                factorBase.Items = new List<FactorItemBase>();
                // The typed foreach casts each element to FactorItemBase; an element of another
                // type throws InvalidCastException, which the catch reports as OnException.
                foreach (FactorItemBase item in scaleFactor.Items)
                {
                    factorBase.Items.Add(new FactorItemBase
                    {
                        MemoryNumber = item.MemoryNumber,
                        Price = item.Price,
                        ProductCode = item.ProductCode,
                        UnitPrice = item.UnitPrice,
                        WeightOrCount = item.WeightOrCount
                    });
                }
                 

                var agr = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>>
                {
                    Name = EnEvent.OnFactorReaded.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>
                    {
                        MacAddress = unique.UniqueAddress,
                        Item = factorBase
                    }
                };
                // The event is sent before the factor is stored. If UpsetFactor throws, the
                // listener has already had OnFactorReaded and then also receives OnException.
                SendEvent(GetUnigueArray(unique.UniqueAddress), agr);
                FactorStorage.UpsetFactor(agr.Item.Item);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }


        }

        /// <summary>
        /// Reports the scale clock as OnGetDateTime after ScaleDateTime.GetDateTime converts the
        /// driver's string; a string it cannot convert ends in the OnException branch.
        /// </summary>
        private void Calmenia_OnGetDateTime(string scaleName, string scaleIp, string dateTime)
        {
            try
            {
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleDateTime>
                {
                    Name = EnEvent.OnGetDateTime.ToString(),
                    Item = new MessageArgumentNetworkScaleDateTime
                    {
                        MacAddress = unique.UniqueAddress,
                        DateTime = ScaleDateTime.GetDateTime(dateTime)
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }

        }


        /// <summary>
        /// Reports the first free memory slot as OnReadFirstBlankMemoryNumber.
        /// </summary>
        private void Calmenia_OnGetBlankMemoryNumber(string scaleName, string scaleIp, string blankMemoryNumber)
        {
            try
            {
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>
                {
                    Name = EnEvent.OnReadFirstBlankMemoryNumber.ToString(),
                    Item = new MessageArgumentNetworkScaleMemoryNumber
                    {
                        MacAddress = unique.UniqueAddress,
                        MemoryNumber = int.Parse(blankMemoryNumber)
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }



        }

        /// <summary>
        /// Handles a scale dropping off: clears the engine-wide connected flag, removes the scale
        /// from DeviceList and sends OnDisconnected.
        /// </summary>
        private void Calmenia_OnDisconnectCalmeniaClient(string scaleIp, string scalePort)
        {
            try
            {
                // Cleared before the lookup, so the flag is false even when the lookup then fails.
                this._isconnected = false;
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);

                // Dictionary.Remove returns false and does not throw when the key is absent, so a
                // disconnect for an unknown scale still sends the event.
                DeviceList.Remove(unique.UniqueAddress);
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                {
                    Name = EnEvent.OnDisconnected.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo
                    {
                        MacAddress = unique.UniqueAddress
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }

        }

        private void Calmenia_OnDeliveredProductToCalmeniaClient(string scaleName, string scaleIp, ProductModel product)
        {
            try
            {
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                ScaleProduct scalePro = new ScaleProduct(product) { ScaleID = unique.UniqueAddress };
                ScaleProductBase productBase = new ScaleProductBase
                {
                    BarCode = scalePro.BarCode,
                    Code = scalePro.Code,
                    MemoryNumber = scalePro.MemoryNumber,
                    Name = scalePro.Name,
                    Price = scalePro.Price,
                    ScaleID = scalePro.ScaleID,
                    ScaleName = scalePro.ScaleName,
                    Shortcut = scalePro.Shortcut,
                    Type = scalePro.Type

                };
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>>
                {
                    Name = EnEvent.OnProductDownloaded.ToString(),
                    Item = new MessageArgumentNetworkScaleInfoItem<ScaleProductBase>
                    {
                        MacAddress = unique.UniqueAddress,
                        Item = productBase
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }

        }

        /// <summary>
        /// Registers a newly connected scale: resolves or creates its unique record, saves it to
        /// the database, records its port in DeviceList and sends OnConnectedScale.
        /// </summary>
        private void Calmenia_OnConnectCalmeniaClient(string scaleIp, string scalePort)
        {
            // Set before any lookup, so the flag is true even if registration below fails and
            // returns.
            this._isconnected = true;
            Log.Instance.WriteNew(LogMesssageType.INFORM, "Calmenia_OnConnectCalmeniaClient(" + scaleIp + "," + scalePort + ")", "Start");
            // Serializes connect callbacks so that concurrent connects do not interleave the
            // check-then-add on DeviceList below.
            lock (DeviceList)
            {

                try
                {
                    ServiceUniqueIDPair unique;
                    try
                    {
                        if (ConnectionType == ConnectionType.Network)
                        {
                            // Network scales must already have a record that matches their IP.
                            unique = IPs.Instance.GetUniqueRecordByDestAddressFromNetwork(scaleIp);
                        }
                        else
                        {
                            Log.Instance.WriteNew(LogMesssageType.INFORM, "Calmenia_OnConnectCalmeniaClient(" + scaleIp + "," + scalePort + ")", "ScaleAddress is not ip and add in database.");
                            // For serial connections the reported address is passed as both
                            // arguments to create a new record.
                            unique = IPs.Instance.CreateUniqueRecordAndSet(scaleIp, scaleIp);
                        }

                        // Persists the record so later requests can resolve the scale through
                        // GetUniqueRecordByUniqueAddressAll.
                        IPs.Instance.SetUniqueIDToDB(unique);
                    }
                    catch (Exception ex)
                    {
                        // A failed lookup or save is logged only; no event is sent, and the scale
                        // is not added to DeviceList.
                        Log.Instance.WriteNew(ex);
                        return;
                    }
                    // Acts as an upsert: a scale that connects again keeps its key and only has
                    // its stored port replaced.
                    if (DeviceList.ContainsKey(unique.UniqueAddress))
                    {
                        DeviceList[unique.UniqueAddress] = scalePort;
                    }
                    else
                    {
                        DeviceList.Add(unique.UniqueAddress, scalePort);
                    }
                    var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                    {
                        Name = EnEvent.OnConnectedScale.ToString(),
                        Item = new MessageArgumentNetworkScaleInfo
                        {
                            MacAddress = unique.UniqueAddress
                        }
                    };
                    SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
                    Log.Instance.WriteNew(LogMesssageType.INFORM, "Calmenia_OnConnectCalmeniaClient(" + scaleIp + "," + scalePort + ")", "Done");

                }
                catch (Exception ex)
                {
                    var Data = new MessageArgumentEventItem<string>
                    {
                        Name = EnEvent.OnException.ToString(),
                        Item = ex.ToString()
                    };
                    SendEvent(GetUnigueArray(), Data);
                    Log.Instance.WriteNew(ex);
                }
                return;
            }
        }

        /// <summary>
        /// Reports that one memory slot was cleared, as OnClearMemoryByNumber; a non-numeric slot
        /// string fails int.Parse and goes to OnException.
        /// </summary>
        private void Calmenia_OnClearMemoryByNumber(string scaleName, string scaleIp, string memoryNumber)
        {
            try
            {
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleMemoryNumber>
                {
                    Name = EnEvent.OnClearMemoryByNumber.ToString(),
                    Item = new MessageArgumentNetworkScaleMemoryNumber
                    {
                        MacAddress = unique.UniqueAddress,
                        MemoryNumber = int.Parse(memoryNumber)
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }



        }

        /// <summary>
        /// Reports that all memory on a scale was cleared, as OnClearAllMemory.
        /// </summary>
        private void Calmenia_OnClearAllMemory(string scaleName, string scaleIp)
        {
            try
            {
                ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByDestAddressAll(scaleIp);
                var Data = new MessageArgumentEventItem<MessageArgumentNetworkScaleInfo>
                {
                    Name = EnEvent.OnClearAllMemory.ToString(),
                    Item = new MessageArgumentNetworkScaleInfo
                    {
                        MacAddress = unique.UniqueAddress
                    }
                };
                SendEvent(GetUnigueArray(unique.UniqueAddress), Data);
            }
            catch (Exception ex)
            {
                var Data = new MessageArgumentEventItem<string>
                {
                    Name = EnEvent.OnException.ToString(),
                    Item = ex.ToString()
                };
                SendEvent(GetUnigueArray(), Data);
                Log.Instance.WriteNew(ex);
            }
        }

        #endregion


        //Helpers programing
        #region Helper

        private List<object> GetUnigueArray(string iP = null, string scaleName = null)
        {
            // Builds the address list for an event: the address first if given, then the scale
            // name if given. Handlers pass the unique address as the first argument, and with no
            // arguments the list is empty.
            List<object> tempUniqueArray = new List<object>();
            if (iP != null)
            {
                tempUniqueArray.Add(iP);
            }
            if (scaleName != null)
            {
                tempUniqueArray.Add(scaleName);
            }
            return tempUniqueArray;
        }

        private void SendEvent(List<object> UniqueArray, MessageArgument Argument)
        {
            // Logs every outgoing event with its addresses joined by commas before dispatch.
            Log.Instance.WriteNew(LogMesssageType.INFORM, "SendEvent", string.Join(",", UniqueArray), Argument);
            var _arg = new MessageParameterItem<MessageArgument>
            {
                Item = Argument
            };

            try
            {
                // With no subscriber nothing is sent. Exceptions thrown by subscribers are logged
                // and swallowed here, so they never reach the driver callback or public method
                // that raised the event.
                OnEvent?.Invoke(this, new EventArgsOnEvent(UniqueArray, _arg));
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Check To Create Ip Address From the string
        /// </summary>
        /// <param name="scaleIp">IP Address format X.X.X.X</param>
        /// <returns></returns>
        private IPAddress GetIPFromString(string scaleIp)
        {
            try
            {
                string[] digits = scaleIp.Split('.');
                return new IPAddress(new byte[] { Convert.ToByte(digits[0]), Convert.ToByte(digits[1]), Convert.ToByte(digits[2]), Convert.ToByte(digits[3]) });
            }
            catch
            {
                // Every parsing failure, whatever its cause, is rethrown as this one exception
                // type.
                throw new ExceptionIPAddressFormatDidntCorrect();
            }
        }

        /// <summary>
        /// Precondition check before a request: with no unique parameters the request goes through,
        /// and otherwise the first parameter, as a string, must be a key that the connect handler
        /// put in DeviceList.
        /// </summary>
        private void CheckScaleExist(DeviceBaseInfo owner)
        {
            if (owner.UniqueDeviceParameters.Count == 0)
            {
                return;
            }
            else
            {
                if (DeviceList.ContainsKey(owner.UniqueDeviceParameters[0].ToString()))
                {
                    return;
                }
                else
                {
                    // The message lists the keys currently in DeviceList, so the scale that was
                    // asked for can be compared with the ones that are connected.
                    throw new ExceptionDeviceDidntExist($"Scale with Mac '{owner.UniqueDeviceParameters[0]}' and name '{owner.UniqueDeviceParameters[1]}' didnt exist! connected devices = ({string.Join(",", DeviceList.Keys)}) .");
                }
            }
        }
        #endregion




        #region Public Function
        /// <summary>
        /// Runs before a request is dispatched; owner must be a DeviceBaseInfo, because the as-cast
        /// otherwise yields null and CheckScaleExist then dereferences it.
        /// </summary>
        public virtual void OnMethodBegin(object owner)
        {
            CheckScaleExist(owner as DeviceBaseInfo);
        }

        public virtual void OnMethodEnd(object owner) { }

        /// <summary>
        /// Echoes the given text back as an OnTest event, using the owner's whole parameter list as
        /// the address list.
        /// </summary>
        public virtual void Test(object owner, MessageParameterItem<string> e)
        {
            var _owner = owner as DeviceBaseInfo;
            var Data = new MessageArgumentEventItem<string>
            {
                Name = EnEvent.OnTest.ToString(),
                Item = e.Item
            };
            SendEvent(_owner.UniqueDeviceParameters, Data);
        }

        /// <summary>
        /// Publishes the public methods declared on IFeatureScaleDevice as OnGetTheMethodes;
        /// Type.GetMethods on an interface does not include methods inherited from its base
        /// interfaces.
        /// </summary>
        public virtual void GetMethods(object owner)
        {
            var _owner = owner as DeviceBaseInfo;
            var _Functions = typeof(IFeatureScaleDevice).GetMethods();
            var Data = new MessageArgumentEventItems<MethodInfo>
            {
                Name = EnEvent.OnGetTheMethodes.ToString(),
                Items = new List<MethodInfo>()
            };
            foreach (var item in _Functions)
            {
                Data.Items.Add(new MethodInfo(item));
            }
            SendEvent(_owner.UniqueDeviceParameters, Data);
        }
    

        /// <summary>
        /// Clear Scale Memory
        /// </summary>
        public virtual void ClearProducts(DeviceBaseInfo owner)
        {
            // Every request below reads parameter 0 as the unique address and parameter 1 as the
            // scale name, so both must be present; then it resolves the stored destination address
            // for the driver call.
            Log.Instance.WriteNew(LogMesssageType.INFORM, "ClearProducts()", "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);

            // Returns nothing; any confirmation from the scale can only reach the listener through
            // the OnClearAllMemory handler above.
            calmenia.ClearAllProductFromMemory(ScaleName, unique.DestAddress);

        }
        /// <summary>
        /// Get Product From the scale
        /// </summary>
        /// <param name="memoryNumber">Memory Number for read the product from</param>
        public virtual void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetProduct()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);
            // The answer is not returned here; a product read back from the scale is reported by
            // the OnGetOneProductFromScale handler as OnProductReaded.
            calmenia.GetProductByMemoryNumber(ScaleName, unique.DestAddress, e.Item.MemoryNumber.ToString());
        }
        /// <summary>
        /// Get Products From the scale
        /// </summary>
        /// <param name="memoryNumber">Memory Number for read the product from</param>
        public virtual void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetProduct()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);

            // Passes the starting memory number and count as strings; products read back arrive
            // through the OnGetProductFromScale handler as one OnProductsReaded event.
            calmenia.GetProductListFromScale(ScaleName, unique.DestAddress, e.Item.MemoryNumber.ToString(), e.Item.Count.ToString());
        }

        public virtual void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            // Logs under the label "GetProduct()" although this request clears a slot; any reply
            // is reported by the OnClearMemoryByNumber handler.
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetProduct()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);

            calmenia.ClearProductFromScaleByMemoryNumber(ScaleName, unique.DestAddress, e.Item.MemoryNumber.ToString());
        }
        /// <summary>
        /// Send Product To Scale
        /// </summary>
        public virtual void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "SetProduct()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);
            // A single product is wrapped in a one-item list so it goes through the same
            // conversion and send call as SetProducts.
            calmenia.SendProductListToScale(ScaleName, unique.DestAddress, ScaleProductUtils.GetProducts(new List<IScaleProduct> { e.Item.Item }, ScaleName));
        }
        /// <summary>
        /// Send List of Product To Scale
        /// </summary>
        public virtual void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "SetProducts()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);
            var items = new List<IScaleProduct>();
            // Copying into a List<IScaleProduct> gives GetProducts the element type it takes; a
            // null or unreadable item list is rethrown as ExceptionArgumentDidntRight with the
            // original as inner exception.
            try
            {
                foreach (var item in e.Item.Items)
                {
                    items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
                throw new ExceptionArgumentDidntRight("Argumnets didnt send in right mode !", ex);
            }
            calmenia.SendProductListToScale(ScaleName, unique.DestAddress, ScaleProductUtils.GetProducts(items,ScaleName));
        }
        /// <summary>
        /// Get Factor From Scale With FactorNumber
        /// </summary>
        public virtual void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetFactor()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);
            // DeviceList[mac] supplies the port stored at connect time; if the scale has not
            // connected, the indexer throws KeyNotFoundException.
            calmenia.GetFactor(ScaleName, unique.DestAddress, DeviceList[mac], e.Item.MemoryNumber.ToString());//factor number
        }

        /// <summary>
        /// Get Factor With Date: the one read before with that date, else the scale's by its memory number
        /// </summary>
        public virtual void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetFactor()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);
            // Looks in the local factor store by unique address, memory number and date; a hit is
            // sent at once as OnFactorReaded, exactly like a factor read from the scale.
            var factor = FactorStorage.GetFactor(mac, e.Item.MemoryNumber.ToString(), e.Item.Date);
            if (factor != null)
                SendEvent(GetUnigueArray(mac), new MessageArgumentEventItem<MessageArgumentNetworkScaleInfoItem<ScaleFactorBase>> { Name = EnEvent.OnFactorReaded.ToString(), Item = new MessageArgumentNetworkScaleInfoItem<ScaleFactorBase> { MacAddress = mac, Item = factor } });
            else
                calmenia.GetFactor(ScaleName, unique.DestAddress, DeviceList[mac], e.Item.MemoryNumber.ToString());
        }
        /// <summary>
        /// Set DateTime To Scale
        /// </summary>
        public virtual void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "SetDateTime()", e.ToString(), "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);

            // Sends year, month, day, hour and minute as separate strings with no seconds; month 3
            // and minute 7 become "3" and "7", without leading zeros.
            calmenia.SetRealTimeClock(ScaleName, unique.DestAddress, e.Item.DateTime.Year.ToString(), e.Item.DateTime.Month.ToString(), e.Item.DateTime.Day.ToString(), e.Item.DateTime.Hour.ToString(), e.Item.DateTime.Minute.ToString());
        }
        /// <summary>
        /// Get Last Factor From Scale
        /// </summary>
        public virtual void GetLastFactor(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetLastFactor()", "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);

            // The port comes from DeviceList, indexed by the raw first parameter object rather
            // than its string form.
            calmenia.GetLastFactor(ScaleName, unique.DestAddress, DeviceList[owner.UniqueDeviceParameters[0]]);
        }
        /// <summary>
        /// Get Un Read Factor From Scale
        /// </summary>
        public virtual void GetUnReadFactors(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetUnReadFactors()", "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);

            // Any factors returned are reported one at a time through the OnGetFactorFromScale
            // handler, which also stores each in FactorStorage.
            calmenia.GetUnReadFactorsFromScale(ScaleName, unique.DestAddress);
        }

        public virtual void GetFirstBlankMemoryNumber(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetFirstBlankMemoryNumber()", "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);
            // Passes the fixed string "0" as the third argument; the result comes back through the
            // OnGetBlankMemoryNumber handler.
            calmenia.FindFirstBlankMemoryNumber(ScaleName, unique.DestAddress, "0");
        }
        /// <summary>
        /// Get DateTime From Scale
        /// </summary>
        public virtual void GetDateTime(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetDateTime()", "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);

            // The scale's reply comes back through the OnGetDateTime handler, which converts the
            // string before sending it.
            calmenia.GetDateTime(ScaleName, unique.DestAddress);
        }
        /// <summary>
        /// Open Connection to Scale and Start Communication
        /// </summary>
        public virtual void Connect(object owner)
        {
            try
            {
                Log.Instance.WriteNew(LogMesssageType.INFORM, "Connect()", "Request Done");
                // ScaleArguments is built from the raw parameter list and decides which branch
                // below runs.
                ScaleArguments scaleInfo = new ScaleArguments((owner as DeviceBaseInfo).UniqueDeviceParameters);
                Log.Instance.WriteNew(LogMesssageType.INFORM, "Connect()", "argument", scaleInfo);
                switch (scaleInfo.ConnectionType)
                {
                    // Network scales need no action here; they are registered only when the
                    // connect handler fires.
                    case ConnectionType.Network:
                        break;

                    case ConnectionType.Serial:
                        Log.Instance.WriteNew(LogMesssageType.INFORM, "Connect()", "Device is Serial", scaleInfo);
                        ServiceUniqueIDPair unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(scaleInfo.DeviceID);
                        // For serial scales the stored destination address must be a whole number,
                        // which is used as the port to open; int.Parse throws otherwise.
                        var port = int.Parse(unique.DestAddress);
                        Log.Instance.WriteNew(LogMesssageType.INFORM, "Connect()", "Port", unique);
                        calmenia.OpenPort(port);
                        Log.Instance.WriteNew(LogMesssageType.INFORM, "Connect()", "Device added in list");
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // All failures are logged and swallowed and "Done" is logged anyway, so the caller
                // cannot tell from this method whether the port was opened.
                Log.Instance.WriteNew(ex);
            }
            Log.Instance.WriteNew(LogMesssageType.INFORM, "Connect()", "Done");
        }
        /// <summary>
        /// Set Configuration For Scale Communication
        /// </summary>
        public virtual void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            // Not Supported
        }

        /// <summary>
        /// Get Basic Configuration From Scale Communication
        /// </summary>
        public virtual void GetScaleInfo(DeviceBaseInfo owner)
        {
            //Not support
        }

        /// <summary>
        /// Start Calibration On Scale
        /// </summary>
        public virtual void SetCalibration(DeviceBaseInfo owner)
        {
            //Not support
        }

        /// <summary>
        /// Zeroing is not implemented for this scale type; the call does nothing.
        /// </summary>
        public virtual void SetZero(DeviceBaseInfo owner)
        {
            //Not support
        }

        /// <summary>
        /// Taring is not implemented for this scale type; the call does nothing.
        /// </summary>
        public virtual void SetTare(DeviceBaseInfo owner)
        {
            //Not support
        }
        /// <summary>
        /// Get Weight From Scale
        /// </summary>
        public virtual void GetScaleWeight(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "GetScaleWeight()", "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            var ScaleName = owner.UniqueDeviceParameters[1].ToString();
            var unique = IPs.Instance.GetUniqueRecordByUniqueAddressAll(mac);
            // The weight is not returned here; the OnGetDisplayFromScale handler parses it and
            // sends OnGetScaleWeight.
            calmenia.GetDisplayInfo(ScaleName, unique.DestAddress);
        }
       
        /// <summary>
        /// Get if Device is ready to use
        /// </summary>
        /// <returns>True if is OpenPort to connection ,false otherwise</returns>
        public virtual bool IsDeviceReady(DeviceBaseInfo owner)
        {
            Log.Instance.WriteNew(LogMesssageType.INFORM, "IsDeviceReady()", "Request Done");
            var mac = owner.UniqueDeviceParameters[0].ToString();
            // Ready means only that the unique address is a key in DeviceList, which the connect
            // and disconnect handlers keep up to date; the engine-wide connected flag is not
            // consulted.
            return DeviceList.ContainsKey(mac);
        }

        #endregion
    }
}
