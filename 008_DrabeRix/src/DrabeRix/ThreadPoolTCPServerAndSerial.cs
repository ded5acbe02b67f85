// The Calmenia scale server that Calmenia.cs drives (missing from the first commit, written from its callers): the TCP
// listener the scales connect to (one CalmeniaClientThread per scale), the serial clients (CalmeniaClientSerialThread),
// the routing of each request to the client of its scale address, and the reading of the scale's '$'-terminated replies
// into the models and events Calmenia hands on.
// A reply has the shape of the request it answers, "@S<name>,I<command>,A<argument>,D<data>,$", its fields in brackets
// as in the I7 request:
//   I8   A<memory>,D[price][name][type][code][barcode]         I9  D[memory][price][name][type][code][barcode]... per product
//   I10  A<memory> (cleared)   I11 A<first blank memory>   I12 (all cleared)   I99 D<clock>   I101 D<yy/MM/dd HH:mm:ss>
//   I100 D[weight][unit price][total price]
//   I200, I206  A<memory>,D[number][date][time][cashier][sum total][product count][tax][off][sum all]
//               then per item [memory][weight or count][unit price][price][product code]
//   I102 A0 disabled / A1 enabled / A2, A3 D<password>   I103 D<serial number>   I104 A0-A2 D<phone>, A3-A4 D<header line>
//   I107 A<daily sale state>
// Other replies (I7, I204, I252, I254 …) only acknowledge; the client threads wait for them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Calbevan.Loger;

namespace DrabeRix
{
    /// <summary>
    /// Decides whether Start opens a TCP listener: Network and Wireless both listen, and Serial
    /// does not.
    /// </summary>
    public enum ConnectionType
    {
        Wireless,
        Network,
        Serial
    }

    public enum ClientStatus
    {
        Live,
        Disconnected
    }

    /// <summary>
    /// Cast from the I107 reply's argument and sent back as its number by SetDailySaleState, so
    /// Disable is "0" and Enable is "1".
    /// </summary>
    public enum DailySaleStatus
    {
        Disable,
        Enable
    }

    /// <summary>
    /// Links the scales to the Calmenia layer in both directions. Client threads are made here, and
    /// their connection events are relayed. Their raw replies are parsed into the typed events
    /// below. Each request goes to the client whose ScaleAddress matches, found in
    /// Connections.ListcConnectionThreads.
    /// </summary>
    internal class ThreadPoolTCPServerAndSerial
    {
        /// <summary>
        /// Fixed at construction; Start reads it once to decide whether to listen.
        /// </summary>
        private readonly ConnectionType connectionType;
        /// <summary>
        /// Created on the listener thread and handed to every CalmeniaClientThread as its
        /// ThreadListener.
        /// </summary>
        private TcpListener listener;

        /// <summary>
        /// Read only when Listen creates the TcpListener, so it must be set before Start.
        /// </summary>
        public int TcpPort { get; set; } = 8080;
        /// <summary>
        /// The accept loop's condition: setting it false ends the loop within one 100 ms poll,
        /// after which the listener is stopped.
        /// </summary>
        public bool Flag { get; set; } = true;

        /// <summary>
        /// These three events relay the client threads' own events; the events after them are
        /// raised from Parse on the thread of the client that received the reply.
        /// </summary>
        public event OnConnectCalmeniaClientDelegate OnConnectCalmeniaClient;
        public event OnDisconnectCalmeniaClientDelegate OnDisconnectCalmeniaClient;
        public event OnDeliveredProductToCalmeniaClientDelegate OnDeliveredProductToCalmeniaClient;
        public event Calmenia.OnGetFactorFromScaleDelegate OnGetFactorFromScale;
        public event Calmenia.OnGetProductFromScaleDelegate OnGetProductFromScale;
        public event Calmenia.OnGetOneProductFromScaleDelegate OnGetOneProductFromScale;
        public event Calmenia.OnGetDisplayFromScaleDelegate OnGetDisplayFromScale;
        public event Calmenia.OnGetDateTimeCalmeniaClientDelegate OnGetDateTime;
        public event Calmenia.OnGetDateTimeCalmeniaClientDelegate OnEnablePassword;
        public event Calmenia.OnGetDateTimeCalmeniaClientDelegate OnDisablePassword;
        public event Calmenia.OnChangePasswordCalmeniaClientDelegate OnChangePassword;
        public event Calmenia.OnGetSerialNumberCalmeniaClientDelegate OnGetSerialNumber;
        public event Calmenia.OnTimeClockCalmeniaClientDelegate OnGetTimeClock;
        public event Calmenia.OnGetBlankMemoryNumberClientDelegate OnGetBlankMemoryNumber;
        public event Calmenia.OnClearMemoryByNumberClientDelegate OnClearMemoryByNumber;
        public event Calmenia.OnClearAllMemoryClientDelegate OnClearAllMemory;
        public event Calmenia.OnGetDailySaleStateClientDelegate OnGetDailySaleState;
        public event Calmenia.OnGetPhone1ClientDelegate OnGetPhone1;
        public event Calmenia.OnGetPhone2ClientDelegate OnGetPhone2;
        public event Calmenia.OnGetPhone3ClientDelegate OnGetPhone3;
        public event Calmenia.OnGetHeaderLine1ClientDelegate OnGetHeaderLine1;
        public event Calmenia.OnGetHeaderLine2ClientDelegate OnGetHeaderLine2;
        public event Calmenia.OnGetFooterLine1ClientDelegate OnGetFooterLine1;
        public event Calmenia.OnGetFooterLine2ClientDelegate OnGetFooterLine2;

        public ThreadPoolTCPServerAndSerial(ConnectionType connectionType)
        {
            this.connectionType = connectionType;
        }

        /// <summary> Network and wireless scales connect to the PC: listen on TcpPort. Serial scales are added by AddSerialClient. </summary>
        public void Start()
        {
            // Serial scales need no listener; without a call to AddSerialClient a Serial server
            // has no clients at all.
            if (connectionType != ConnectionType.Serial)
                new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Makes one CalmeniaClientThread at a time and starts it. It then polls every 100 ms until
        /// that client's Client is set, and only then makes the next. So at most one unconnected
        /// client exists at a time.
        /// </summary>
        private void Listen()
        {
            try
            {
                // Listens on every local interface; a bind failure such as a port in use lands in
                // the catch below and ends this thread.
                listener = new TcpListener(IPAddress.Any, TcpPort);
                listener.Start();
                Log.Instance.WriteNew(LogMesssageType.Information, "ThreadPoolTCPServerAndSerial", "Listen on port", TcpPort);
                while (Flag)
                {
                    var client = new CalmeniaClientThread { ThreadListener = listener };
                    AddClient(client);
                    while (Flag && client.Client == null)
                        Thread.Sleep(100);
                }
                // Reached only after Flag turns false; an exception skips it and leaves the
                // listener as it was.
                listener.Stop();
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(ex);
            }
        }

        /// <summary>
        /// Serial clients need no listener and are started at once on their own thread, like
        /// network clients.
        /// </summary>
        public void AddSerialClient(int port)
        {
            AddClient(new CalmeniaClientSerialThread(port));
        }

        /// <summary>
        /// Wires a client to this server and runs its HandleConnection on a new background thread.
        /// The relay lambdas read the server's events when they fire, so handlers added after
        /// AddClient still receive them. Exceptions from HandleConnection are logged and end only
        /// that client's thread.
        /// </summary>
        private void AddClient(ICalmeniaClientThread client)
        {
            client.OnConnectCalmeniaClient += (address, port) => OnConnectCalmeniaClient?.Invoke(address, port);
            client.OnDisconnectCalmeniaClient += (address, port) => OnDisconnectCalmeniaClient?.Invoke(address, port);
            client.OnDeliveredProductToCalmeniaClient += (name, address, product) => OnDeliveredProductToCalmeniaClient?.Invoke(name, address, product);
            // The client itself is passed on so that a reply can update it (I200/I206 set its
            // MemoryNumber).
            client.OnReciveDataFromClient += (address, port, data) => ReciveData(client, address, data);
            // Start is called without an argument, so the state handed to HandleConnection is
            // null.
            new Thread(state =>
            {
                try
                {
                    client.HandleConnection(state);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Takes the last entry with this address, so a scale that has reconnected is served by its
        /// newest connection. The match is an ordinal, case-sensitive Equals. If no entry matches,
        /// every request method below throws InvalidOperationException.
        /// </summary>
        private ICalmeniaClientThread Client(string scaleAddress)
        {
            var client = Connections.ListcConnectionThreads.LastOrDefault(c => c.ScaleAddress.Equals(scaleAddress));
            if (client == null)
                throw new InvalidOperationException($"Calmenia scale '{scaleAddress}' is not connected.");
            return client;
        }

        #region Replies

        private void ReciveData(ICalmeniaClientThread client, string scaleAddress, string data)
        {
            Log.Instance.WriteNew(LogMesssageType.Incoming, "ReciveData", scaleAddress, data);
            foreach (var frame in data.Split('$'))
            {
                var start = frame.IndexOf('@');
                if (start < 0)
                    continue;
                try
                {
                    Parse(client, scaleAddress, frame.Substring(start + 1));
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(ex, "Calmenia reply did not parse", frame);
                }
            }
        }

        private void Parse(ICalmeniaClientThread client, string scaleAddress, string frame)
        {
            string name = "", command = "", argument = "0", data = "";
            while (frame.Length > 0)
            {
                // D takes the whole rest of the frame, because its bracketed data may itself
                // contain commas, so it must be the last field.
                if (frame[0] == 'D')
                {
                    data = frame.Substring(1).TrimEnd(',');
                    break;
                }
                var comma = frame.IndexOf(',');
                // Drops the one-letter tag; a field with no comma after it is the last one and
                // ends the loop.
                var value = comma < 0 ? frame.Substring(1) : frame.Substring(1, comma - 1);
                if (frame[0] == 'S')
                    name = value;
                else if (frame[0] == 'I')
                    command = value;
                else if (frame[0] == 'A')
                    argument = value;
                frame = comma < 0 ? "" : frame.Substring(comma + 1);
            }
            // Bracket contents in order: "[a][][b]" gives "a", "" and "b". A value cannot contain
            // ']'.
            var fields = Regex.Matches(data, @"\[([^\]]*)\]").Cast<Match>().Select(m => m.Groups[1].Value).ToList();

            // Commands not listed, such as the acknowledgements, raise nothing here.
            switch (command)
            {
                case "8":
                    // I8 carries the memory number in the argument, so the five product fields
                    // start at index 0.
                    OnGetOneProductFromScale?.Invoke(name, scaleAddress, Product(name, argument, fields, 0));
                    break;
                case "9":
                    var products = new List<ProductModel>();
                    // I9 comes in groups of six, with the memory first. A short trailing group is
                    // dropped: 13 fields make products at indexes 0 and 6, and the last field is
                    // ignored.
                    for (var i = 0; i + 6 <= fields.Count; i += 6)
                        products.Add(Product(name, fields[i], fields, i + 1));
                    OnGetProductFromScale?.Invoke(name, scaleAddress, products);
                    break;
                case "10":
                    OnClearMemoryByNumber?.Invoke(name, scaleAddress, argument);
                    break;
                case "11":
                    OnGetBlankMemoryNumber?.Invoke(name, scaleAddress, argument);
                    break;
                case "12":
                    OnClearAllMemory?.Invoke(name, scaleAddress);
                    break;
                case "99":
                    OnGetTimeClock?.Invoke(name, scaleAddress, data);
                    break;
                case "100":
                    // Needs at least three fields; fewer throws ArgumentOutOfRangeException, which
                    // ReciveData logs.
                    OnGetDisplayFromScale?.Invoke(name, scaleAddress, fields[0], fields[1], fields[2]);
                    break;
                case "101":
                    OnGetDateTime?.Invoke(name, scaleAddress, data);
                    break;
                // A0 disables, A1 enables, and any other argument (A2, A3) is reported as a
                // password change.
                case "102":
                    if (argument == "0")
                        OnDisablePassword?.Invoke(name, scaleAddress, data);
                    else if (argument == "1")
                        OnEnablePassword?.Invoke(name, scaleAddress, data);
                    else
                        OnChangePassword?.Invoke(name, scaleAddress, data);
                    break;
                case "103":
                    OnGetSerialNumber?.Invoke(name, scaleAddress, data);
                    break;
                // Arguments 0 to 6 choose the phone, header or footer event; any other argument
                // raises nothing.
                case "104":
                    if (argument == "0")
                        OnGetPhone1?.Invoke(name, scaleAddress, data);
                    else if (argument == "1")
                        OnGetPhone2?.Invoke(name, scaleAddress, data);
                    else if (argument == "2")
                        OnGetPhone3?.Invoke(name, scaleAddress, data);
                    else if (argument == "3")
                        OnGetHeaderLine1?.Invoke(name, scaleAddress, data);
                    else if (argument == "4")
                        OnGetHeaderLine2?.Invoke(name, scaleAddress, data);
                    else if (argument == "5")
                        OnGetFooterLine1?.Invoke(name, scaleAddress, data);
                    else if (argument == "6")
                        OnGetFooterLine2?.Invoke(name, scaleAddress, data);
                    break;
                case "107":
                    // A non-numeric argument throws and is logged. A number other than 0 or 1
                    // casts without error to a value outside the enum.
                    OnGetDailySaleState?.Invoke(name, scaleAddress, (DailySaleStatus)int.Parse(argument));
                    break;
                case "200":
                case "206":
                    // The header needs nine fields, or the indexing throws. Items follow from
                    // index 9 in groups of five, and a partial group is dropped: 19 fields give
                    // items at 9 and 14.
                    var factor = new FactorModel
                    {
                        ScaleName = name, MemoryNumber = argument, Number = fields[0], Date = fields[1], Time = fields[2], Cashier = fields[3],
                        SumTotal = fields[4], ProductCount = fields[5], Tax = fields[6], Off = fields[7], SumAll = fields[8],
                        Items = new List<FactorItemModel>()
                    };
                    for (var i = 9; i + 5 <= fields.Count; i += 5)
                        factor.Items.Add(new FactorItemModel { MemoryNumber = fields[i], WeightOrCount = fields[i + 1], UnitPrice = fields[i + 2], Price = fields[i + 3], ProductCode = fields[i + 4] });
                    // Set before the event is raised, so handlers already see the client's memory
                    // number for this invoice.
                    client.MemoryNumber = argument;
                    OnGetFactorFromScale?.Invoke(name, scaleAddress, factor);
                    break;
            }
        }

        /// <summary>
        /// Reads five consecutive fields from index i. I8 calls it with i = 0 and the memory from
        /// the argument; I9 calls it with the memory at fields[i] and the rest from i + 1. A
        /// non-numeric type throws.
        /// </summary>
        private static ProductModel Product(string scaleName, string memoryNumber, List<string> fields, int i)
        {
            return new ProductModel
            {
                ScaleName = scaleName, MemoryNumber = memoryNumber, Price = fields[i], Name = fields[i + 1],
                Type = (ProductType)int.Parse(fields[i + 2]), Code = fields[i + 3], BarCode = fields[i + 4]
            };
        }

        #endregion

        #region Requests

        /// <summary>
        /// Each request finds the client by address (throwing if none) and forwards to it. The
        /// scale's answer comes back later as one of the events above, through ReciveData and
        /// Parse, not as a return value.
        /// </summary>
        public void SendProductListToScale(string scaleName, string scaleAddress, List<ProductModel> productList) => Client(scaleAddress).SendProductListToScale(scaleName, productList);
        public void GetProductListFromScale(string scaleName, string scaleAddress, string startIndex, string offset) => Client(scaleAddress).GetProductListFromScale(scaleName, startIndex, offset);
        public void GetUnReadFactorsFromScale(string scaleName, string scaleAddress) => Client(scaleAddress).GetUnReadFactorsFromScale(scaleName);
        public void GetDisplayInfo(string scaleName, string scaleAddress) => Client(scaleAddress).GetDisplayInfo(scaleName);
        public void GetDateTime(string scaleName, string scaleAddress) => Client(scaleAddress).GetDateTime(scaleName);
        public void DisablePassword(string scaleName, string scaleAddress) => Client(scaleAddress).DisablePassword(scaleName);
        public void EnablePassword(string scaleName, string scaleAddress) => Client(scaleAddress).EnablePassword(scaleName);
        public void SetPassword(string scaleName, string scaleAddress, string password) => Client(scaleAddress).SetPassword(scaleName, password);
        public void GetPassword(string scaleName, string scaleAddress) => Client(scaleAddress).GetPassword(scaleName);
        public void GetScaleSerialNumber(string scaleName, string scaleAddress) => Client(scaleAddress).GetScaleSerialNumber(scaleName);
        public void GetPhone1(string scaleName, string scaleAddress) => Client(scaleAddress).GetPhone1(scaleName);
        public void GetPhone2(string scaleName, string scaleAddress) => Client(scaleAddress).GetPhone2(scaleName);
        public void GetPhone3(string scaleName, string scaleAddress) => Client(scaleAddress).GetPhone3(scaleName);
        public void GetHeaderLine1(string scaleName, string scaleAddress) => Client(scaleAddress).GetHeaderLine1(scaleName);
        public void GetHeaderLine2(string scaleName, string scaleAddress) => Client(scaleAddress).GetHeaderLine2(scaleName);
        public void GetFooterLine1(string scaleName, string scaleAddress) => Client(scaleAddress).GetFooterLine1(scaleName);
        public void GetFooterLine2(string scaleName, string scaleAddress) => Client(scaleAddress).GetFooterLine2(scaleName);
        public void SetPhone1(string scaleName, string scaleAddress, string phone) => Client(scaleAddress).SetPhone1(scaleName, phone);
        public void SetPhone2(string scaleName, string scaleAddress, string phone) => Client(scaleAddress).SetPhone2(scaleName, phone);
        public void SetPhone3(string scaleName, string scaleAddress, string phone) => Client(scaleAddress).SetPhone3(scaleName, phone);
        public void SetHeaderLine1(string scaleName, string scaleAddress, string line) => Client(scaleAddress).SetHeaderLine1(scaleName, line);
        public void SetHeaderLine2(string scaleName, string scaleAddress, string line) => Client(scaleAddress).SetHeaderLine2(scaleName, line);
        public void SetFooterLine1(string scaleName, string scaleAddress, string line) => Client(scaleAddress).SetFooterLine1(scaleName, line);
        public void SetFooterLine2(string scaleName, string scaleAddress, string line) => Client(scaleAddress).SetFooterLine2(scaleName, line);
        /// <summary>
        /// The state goes out as its number, "0" or "1", the same form I107 replies parse back.
        /// </summary>
        public void SetDailySaleState(string scaleName, string scaleAddress, DailySaleStatus state) => Client(scaleAddress).SetDailySaleState(scaleName, ((int)state).ToString());
        public void GetProductByMemoryNumber(string scaleName, string scaleAddress, string memoryNumber) => Client(scaleAddress).GetProductByMemoryNumber(scaleName, memoryNumber);
        public void ClearProductFromScaleByMemoryNumber(string scaleName, string scaleAddress, string memoryNumber) => Client(scaleAddress).ClearProductFromScaleByMemoryNumber(scaleName, memoryNumber);
        public void ClearAllProductFromMemory(string scaleName, string scaleAddress) => Client(scaleAddress).ClearAllProductFromMemory(scaleName);
        public void FindFirstBlankMemoryNumber(string scaleName, string scaleAddress, string startMemoryNumberFrom) => Client(scaleAddress).FindFirstBlankMemoryNumber(scaleName, startMemoryNumberFrom);
        public void SetRealTimeClock(string scaleName, string scaleAddress, string dateTime) => Client(scaleAddress).SetRealTimeClock(scaleName, dateTime);

        #endregion
    }
}
