/*
 * Finds out which addresses belong to this machine and maps remote IPv4 addresses to MAC
 * addresses. Static members cache the LAN computer list for one minute and a local IPv4 address
 * for six minutes. They compare addresses against what DNS reports for the local host name. The
 * nested IPs singleton answers lookups in order: pairs stored in the LiteDB file named by
 * CalbevanPaths, then the system ARP table read through the IP Helper wrapper, then the parsed
 * output of the arp command, throwing when all of them miss. ServiceUniqueIDPair is the stored
 * record, keyed and compared by its normalized MAC address.
 */
namespace Calbevan.Common
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.DirectoryServices;
    using System.Net.NetworkInformation;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Text;
    using System.Text.RegularExpressions;

    using Exceptions;

    using LiteDB;

    using Calbevan.Loger;

    using Storage;

    public static class NetworkTools 
    {
        public static string Section { get; } = "NetworkTools";

        private static IPAddress _MyInternetIP = IPAddress.None;
        private static DateTime NetworkComputersUpdateTime = DateTime.MinValue;
        private static List<string> _NetworkComputers;

        /// <summary> لیست شبکه های کامپیوتر دیگر در شبکه را برمی گرداند </summary>
        public static IEnumerable<string> NetworkComputers
        {
            get
            {
                // The list is rebuilt at most once a minute, and the minimum start time forces a
                // rebuild on the first read. Because this is an iterator, the check and the
                // directory walk run when enumeration starts, not when the property is read.
                if (DateTime.Now.Subtract(NetworkComputersUpdateTime).TotalMinutes >= 1d)
                {
                    // به روز رسانی زمان بروز رسانی
                    NetworkComputersUpdateTime = DateTime.Now;

                    // لیست کامپیوتر های شبکه را دوباره میسازیم
                    NetworkTools._NetworkComputers = new List<string>();
                    // The WinNT provider's top-level children are domains or workgroups, and only
                    // their children whose schema class is Computer are collected by name.
                    foreach (DirectoryEntry ParentDir in new DirectoryEntry("WinNT:").Children)
                    {
                        foreach (DirectoryEntry ChildDir in ParentDir.Children)
                        {
                            if (ChildDir.SchemaClassName == "Computer")
                            {
                                NetworkTools._NetworkComputers.Add(ChildDir.Name);
                            }
                        }
                    }
                }

                // برگرداندن لیست کامپیوتر ها
                var results = NetworkTools._NetworkComputers;
                foreach (var item in results)
                {
                    yield return item;
                }
            }
        }

        /// <summary> لیست شبکه های تعریف شده و فعال
        public static IPAddress[] Networks => Dns.GetHostEntry(Dns.GetHostName()).AddressList;

        /// <summary> آی پی اینترنتی سیستم
        public static IPAddress MyInternetIP
        {
            get
            {
                // به روز رسانی آی پی اینترنتی در صورت به اتمام رسیدن زمان آن
                if (_MyInternetIP == null || DateTime.Now.Subtract(LastIpUpdateTime).TotalSeconds > 360.0)
                {
                    // Networks resolves the local host name through DNS on every call, so
                    // refreshing only after more than 360 seconds keeps that lookup off most
                    // reads.
                    LastIpUpdateTime = DateTime.Now;
                    _MyInternetIP = IPAddress.None;
                    // The value is reset first, so the result is IPAddress.None when no IPv4
                    // address is found; when there are several, the last one listed wins.
                    foreach (IPAddress ip in Networks)
                    {
                        // آی پی ما آی پی شبکه ای خودمان
                        if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            _MyInternetIP = ip;
                        }
                    }
                }

                return _MyInternetIP;
            }
        }

        /// <summary>
        /// Starts at the minimum date so the first read of MyInternetIP refreshes.
        /// </summary>
        private static DateTime LastIpUpdateTime = DateTime.MinValue;
        #region new
        /// <summary> بررسی اینکه این آی پی به خود سیستم اشاره دارد یا خیر        /// </summary>
        /// <param name="ip">آی پی مورد بررسی        /// </param>
        /// <returns>آیا متعلق به خود سیستم است یا خیر        /// </returns>
        public static bool IsMyIp(IPAddress ip)
        {
            // An address counts as local if it is a loopback address or equals any address DNS
            // returns for this host's name, and each call repeats that DNS lookup.
            if (IPAddress.IsLoopback(ip))
            {
                return true;
            }

            foreach (IPAddress nwIP in Networks)
            {
                if (ip.Equals(nwIP))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary> بررسی اینکه این آی پی به خود سیستم اشاره دارد یا خیر        /// </summary>
        /// <param name="serviceLocation">آی پی مورد بررسی        /// </param>
        /// <returns>آیا متعلق به خود سیستم است یا خیر        /// </returns>
        public static bool IsMyIp(string serviceLocation)
        {
            // بررسی اولیه نال بودن
            if (serviceLocation == null)
            {
                // A null location is not treated as local.
                return false;
            }

            // آی پی پایه
            IPAddress ip = IPAddress.Any;
            // بررسی ان آی پی می باشد  any اگر
            if (IPAddress.TryParse(serviceLocation, out ip) && IPAddress.Any.Equals(ip))
            {
                return true;
            }

            // بررسی سایر آی پی ها به هر طریقی متعلق به این سیستم هستند یا خیر
            try
            {
                // GetHostEntry accepts either an IP literal or a host name, and the location is
                // local if any resolved address passes the IPAddress check. A name that cannot be
                // resolved raises SocketException and yields false, while other exceptions are not
                // caught here.
                if (Dns.GetHostEntry(serviceLocation).AddressList.Any(i => IsMyIp(i)))
                {
                    return true;
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }

            return false;
        }
        #endregion new

        #region old
        /// <summary>
        /// Lazily created singleton that reads and writes MAC-to-address pairs and resolves them
        /// from the network.
        /// </summary>
        public class IPs
        {
            private static IPs _Instance;

            /// <summary>
            /// Normalizes a MAC address by removing colons and hyphens and uppercasing, e.g.
            /// "00:1a-2B:3c-4d:5e" becomes "001A2B3C4D5E"; null input throws from Replace. The
            /// UniqueAddress setter and the MAC lookups both use it, so stored and searched forms
            /// match.
            /// </summary>
            public static string GetUniqueFormatForMacAddress(string value)
            {
                value = value.Replace(":", "");
                value = value.Replace("-", "");
                value = value.ToUpper();
                return value;
            }


            public static IPs Instance
            {
                get
                {
                    if (_Instance == null)
                    {
                        _Instance = new IPs();
                    }

                    return _Instance;
                }
            }


            #region setter

            /// <summary>
            /// The property setters normalize both values before the pair is stored and returned.
            /// </summary>
            public ServiceUniqueIDPair CreateUniqueRecordAndSet(string ip, string mac)
            {
                var value = new ServiceUniqueIDPair() { DestAddress = ip, UniqueAddress = mac };
                this.SetUniqueIDToDB(value);
                return value;
            }

            public void SetUniqueIDToDB(ServiceUniqueIDPair value)
            {
                try
                {
                    // Records already holding this destination are deleted first, so an address
                    // that moved to a new MAC is not left mapped to the old one before UpsetItem
                    // writes the pair.
                    this.RemoveUniqueRecordByDestAddress(value.DestAddress);
                    this.RemoveUniqueRecordByDestAddress(value.UniqueAddress);
                    this.MacIps.UpsetItem(value);
                }
                catch (Exception err)
                {
                    // Any storage failure is logged and then rethrown as ExceptionCantUpdateMacIp
                    // built from the original error.
                    Log.Instance.WriteNew(err);

                    throw new ExceptionCantUpdateMacIp(err);
                }
            }

            /// <summary>
            /// Sends one echo with a 500 ms timeout. The lookups call it only so the target's entry
            /// is likely present in the ARP table before that table is read, and they ignore the
            /// returned status.
            /// </summary>
            private IPStatus PingIP(string ip)
            {
                var pingSender = new Ping();
                PingReply reply = pingSender.Send(ip, 500);
                return reply.Status;
            }
            #endregion setter

            #region getter

            private IEnumerable<ServiceUniqueIDPair> GetServiceUniqueIDPairsDB()
            {
                return this.MacIps.Collection.FindAll();
            }
            /// <summary>
            /// Runs arp -a on first enumeration and reads all of its output before parsing; if
            /// starting or reading fails, the output stays empty and nothing is yielded.
            /// </summary>
            private IEnumerable<ServiceUniqueIDPair> GetServiceUniqueIDPairsCmd()
            {
                var p = new Process();
                var output = "";
                try
                {
                    p.StartInfo.FileName = "arp";
                    p.StartInfo.Arguments = "-a ";
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    output = p.StandardOutput.ReadToEnd();
                    Log.Instance.WriteNew(LogMesssageType.Debug, output);
                }
                catch (Exception e)
                {
                    Log.Instance.WriteNew(e);
                }
                String pattern = @"(?<ip>([0-9]{1,3}\.?){4})\s*(?<mac>([a-f0-9]{2}-?){6})";
                foreach (Match m in Regex.Matches(output, pattern, RegexOptions.IgnoreCase))
                {
                    yield return new ServiceUniqueIDPair()
                    {
                        UniqueAddress = m.Groups["mac"].Value,
                        DestAddress = m.Groups["ip"].Value
                    };
                }
            }
            /// <summary>
            /// Reads the ARP table as IP Helper rows, treating a failure as an empty table after
            /// logging it. Being an iterator, it stops reading rows as soon as a caller's
            /// FirstOrDefault finds a match.
            /// </summary>
            private IEnumerable<ServiceUniqueIDPair> GetServiceUniqueIDPairsArp()
            {
                var macipPairs = new List<ServiceUniqueIDPair>();

                NetworkArp.MIB_IPNETROW[] macip;
                try
                {
                    macip = NetworkArp.IpHlpApi();
                }
                catch(Exception err)
                {
                    Log.Instance.WriteNew(err);
                    macip = new NetworkArp.MIB_IPNETROW[0];
                }

                int length = macip.Length;
                for (var index = 0; index < length; index++)
                {
                    var pip = macip[index];
                    // Rows whose six MAC bytes are all zero carry no hardware address and are
                    // skipped.
                    if ((pip.mac0 | pip.mac1 | pip.mac2 | pip.mac3 | pip.mac4 | pip.mac5) == 0) // zero-length MAC?
                    {
                        continue;
                    }

                    // BitConverter.ToString gives hyphen-separated hex such as
                    // "00-1A-2B-3C-4D-5E", which the setter then normalizes. The four bytes of
                    // dwAddr, in the machine's byte order, become the IPv4 address.
                    var pair = new ServiceUniqueIDPair()
                    {
                        UniqueAddress = BitConverter.ToString(new[] { pip.mac0, pip.mac1, pip.mac2, pip.mac3, pip.mac4, pip.mac5 }),
                        DestAddress = new IPAddress(BitConverter.GetBytes(pip.dwAddr)).ToString() // ip
                    };
                    macipPairs.Add(
                        pair
                    );
                    yield return pair;
                }
            }
            #endregion getter
            #region GetMacAddressByIP

            /// <summary>
            /// Scans every stored pair and returns the first whose normalized MAC matches, or null
            /// when none does.
            /// </summary>
            private ServiceUniqueIDPair GetIPByMacAddressFromDb(string macAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetIPByMacAddressFromDb(" + macAddress + ")");
                macAddress = GetUniqueFormatForMacAddress(macAddress);
                foreach (var macip in this.GetServiceUniqueIDPairsDB())
                {
                    if (macip.Equals(macAddress))
                    {
                        return macip;
                    }
                }

                return null;
            }

            /// <summary>
            /// Returns the first ARP-table pair with this MAC, or null, without storing it.
            /// </summary>
            private ServiceUniqueIDPair GetIPByMacAddressFromArp(string macAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetIPByMacAddressFromArp(" + macAddress + ")");
                macAddress = GetUniqueFormatForMacAddress(macAddress);


                return (
                    from macip
                        in this.GetServiceUniqueIDPairsArp()
                    where
                        macip.Equals(macAddress)
                    select macip
                ).FirstOrDefault();
            }

            /// <summary>
            /// Same search as the IP Helper lookup, but over the parsed arp -a output.
            /// </summary>
            private ServiceUniqueIDPair GetIPByMacAddressFromCmd(string macAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetIPByMacAddressFromCmd(" + macAddress + ")");
                macAddress = GetUniqueFormatForMacAddress(macAddress);


                return (
                    from macip
                        in this.GetServiceUniqueIDPairsCmd()
                    where
                        macip.Equals(macAddress)
                    select macip
                ).FirstOrDefault();
            }

            #endregion



            #region GetDestAddressByMacAddress
            /// <summary>
            /// Returns the first stored pair whose destination equals ip exactly, or null. Stored
            /// destinations are uppercased, which leaves dotted IPv4 strings unchanged, so those
            /// compare as written.
            /// </summary>
            private ServiceUniqueIDPair GetMacAddressByIPFromDb(string ip)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetMacAddressByIPFromDb(" + ip + ")");
                foreach (var macip in this.GetServiceUniqueIDPairsDB())
                {
                    if (macip.DestAddress.Equals(ip))
                    {
                        return macip;
                    }
                }

                return null;
            }

            /// <summary>
            /// Pings first to refresh the ARP entry; a ping error is only logged, and the table is
            /// searched anyway.
            /// </summary>
            private ServiceUniqueIDPair GetMacAddressByIPFromArp(string ip)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetMacAddressByIPFromArp(" + ip + ")");
                try
                {
                    PingIP(ip);
                }
                catch (Exception e)
                {
                    Log.Instance.WriteNew(e);
                }

                return (
                    from macip
                        in this.GetServiceUniqueIDPairsArp()
                    where
                        macip.DestAddress.Equals(ip)
                    select macip
                ).FirstOrDefault();
            }
            /// <summary>
            /// Same sequence as the IP Helper variant, reading arp -a output instead.
            /// </summary>
            private ServiceUniqueIDPair GetMacAddressByIPFromCmd(string ip)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetMacAddressByIPFromCmd(" + ip + ")");
                try
                {
                    PingIP(ip);
                }
                catch (Exception e)
                {
                    Log.Instance.WriteNew(e);
                }

                return (
                    from macip
                        in this.GetServiceUniqueIDPairsCmd()
                    where
                        macip.DestAddress.Equals(ip)
                    select macip
                ).FirstOrDefault();
            }
            #endregion GetDestAddressByMacAddress
            #region get

            #region ByMacAddress
            /// <summary>
            /// Stored pairs take precedence, so a database hit is returned without checking the
            /// network. A result found on the network is not written back here; SetUniqueIDToDB
            /// does that.
            /// </summary>
            public ServiceUniqueIDPair GetUniqueRecordByUniqueAddressAll(string UniqueAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetUniqueRecordByUniqueAddressAll(" + UniqueAddress + ")");

                ServiceUniqueIDPair value = null;
                value = this.GetIPByMacAddressFromDb(UniqueAddress);
                if (value != null)
                {
                    return value;
                }

                return GetUniqueRecordByUniqueAddressFromNetwork(UniqueAddress);
            }

            /// <summary>
            /// Tries the IP Helper table before the arp command and never returns null: when both
            /// miss it throws ExceptionRecordDidntExist.
            /// </summary>
            public ServiceUniqueIDPair GetUniqueRecordByUniqueAddressFromNetwork(string uniqueAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetUniqueRecordByUniqueAddressFromNetwork(" + uniqueAddress + ")");
                ServiceUniqueIDPair value = null;
                value = this.GetIPByMacAddressFromArp(uniqueAddress);
                if (value != null)
                {
                    return value;
                }

                value = this.GetIPByMacAddressFromCmd(uniqueAddress);
                if (value != null)
                {
                    return value;
                }

                throw new ExceptionRecordDidntExist("Can't retrieve ip address from MAC Address: " + uniqueAddress);
            }
            #endregion get
            #region DestAddress

            /// <summary>
            /// Follows the same order as the MAC lookup, database first and then the network, with
            /// no write-back.
            /// </summary>
            public ServiceUniqueIDPair GetUniqueRecordByDestAddressAll(string DestAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetUniqueRecordByDestAddressAll(" + DestAddress + ")");

                ServiceUniqueIDPair value = null;
                value = this.GetMacAddressByIPFromDb(DestAddress);
                if (value != null)
                {
                    return value;
                }

                return GetUniqueRecordByDestAddressFromNetwork(DestAddress);
            }

            /// <summary>
            /// Each source pings the address before reading its table. If both miss,
            /// ExceptionRecordDidntExist is thrown instead of returning null.
            /// </summary>
            public ServiceUniqueIDPair GetUniqueRecordByDestAddressFromNetwork(string DestAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "GetUniqueRecordByDestAddressFromNetwork(" + DestAddress + ")");

                ServiceUniqueIDPair value = null;
                value = this.GetMacAddressByIPFromArp(DestAddress);
                if (value != null)
                {
                    return value;
                }

                value = this.GetMacAddressByIPFromCmd(DestAddress);
                if (value != null)
                {
                    return value;
                }

                throw new ExceptionRecordDidntExist("Can't retrieve mac address from ip: " + DestAddress);
            }
            #endregion
            #endregion get




            #region remove
            public void RemoveUniqueRecordByUniqueAddress(string UniqueAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "RemoveUniqueRecordByUniqueAddress(" + UniqueAddress + ")");
                UniqueAddress = GetUniqueFormatForMacAddress(UniqueAddress);
                // The key is normalized to match the form the setter stored, so the extra ToUpper
                // has no further effect.
                this.MacIps.Collection.DeleteMany(Query.EQ(nameof(ServiceUniqueIDPair.UniqueAddress), UniqueAddress.ToUpper()));
            }

            public void RemoveUniqueRecordByDestAddress(string DestAddress)
            {
                Log.Instance.WriteNew(LogMesssageType.Debug, "RemoveUniqueRecordByDestAddress(" + DestAddress + ")");
                // Stored destinations are uppercased by the setter, so the query value is
                // uppercased to match.
                this.MacIps.Collection.DeleteMany(Query.EQ(nameof(ServiceUniqueIDPair.DestAddress), DestAddress.ToUpper()));
            }
            #endregion

            /// <summary>
            /// Created with the IPs instance. Reading CalbevanPaths.Instance here builds that
            /// singleton, along with the data folder and its permissions, if it does not exist yet.
            /// </summary>
            private LiteDbList<ServiceUniqueIDPair> MacIps = new LiteDbList<ServiceUniqueIDPair>(CalbevanPaths.Instance.DbGeneralData,null) ;
        }

        /// <summary>
        /// One MAC-to-destination record, used both as the LiteDB document and as a
        /// JSON-serializable data contract. Its identity is the MAC alone, since equality and
        /// hashing ignore DestAddress.
        /// </summary>
        [Serializable]
        [DataContract]
        public class ServiceUniqueIDPair : IEqualityComparer<ServiceUniqueIDPair>
        {
            private string _UniqueAddress;

            /// <summary> آدرس یکتای این سیستم
            [BsonId] // primary key for lithedb
            [BsonField]
            [DataMember]
            public string UniqueAddress
            {
                get
                {
                    return _UniqueAddress;
                }
                // Every assignment is normalized, so the id stored and compared has no colons or
                // hyphens and is uppercase; assigning null throws.
                set
                {
                    value = IPs.GetUniqueFormatForMacAddress(value);
                    this._UniqueAddress = value;
                }
            }



            private string _DestAddress;
            /// <summary> آدرس مقصد این سیستم
            [BsonField]
            [DataMember]
            public string DestAddress
            {
                get
                {
                    return _DestAddress;
                }
                set
                {
                    // Uppercased on assignment, which is why removal queries uppercase their
                    // argument; assigning null throws.
                    this._DestAddress = value.ToUpper();
                }
            }

            public ServiceUniqueIDPair() { }

            /// <summary>
            /// Rebuilds a pair from a document with DestAddress and UniqueAddress string fields,
            /// passing both through the normalizing setters.
            /// </summary>
            public ServiceUniqueIDPair(BsonValue bson)
            {
                var doc = bson.AsDocument;
                this.DestAddress = doc[nameof(ServiceUniqueIDPair.DestAddress)].AsString;
                this.UniqueAddress = doc[nameof(ServiceUniqueIDPair.UniqueAddress)].AsString;
            }
            public LiteDB.BsonDocument ToBson()
            {
                // The document's _id is the hash code, which depends only on UniqueAddress.
                return new LiteDB.BsonDocument {
                { "_id" ,this.GetHashCode()},
                { nameof(ServiceUniqueIDPair.DestAddress), this.DestAddress },
                { nameof(ServiceUniqueIDPair.UniqueAddress), this.UniqueAddress }
            };
            }

            public ServiceUniqueIDPair(string uniqueAddress, string destAddress)
            {
                this.UniqueAddress = uniqueAddress;
                this.DestAddress = destAddress;
            }

            #region Equality members




            public bool Equals(ServiceUniqueIDPair x, ServiceUniqueIDPair y)
            {
                // Only the MAC is compared, and ToUpper leaves already normalized values
                // unchanged.
                return x.UniqueAddress.ToUpper() == y.UniqueAddress.ToUpper();
            }
            
            public bool Equals(ServiceUniqueIDPair x)
            {
                return this.UniqueAddress.ToUpper() == x.UniqueAddress.ToUpper();
            }

            public bool Equals(string x)
            {
                // Normalizes the raw string, so a form like 00-1a-2b-3c-4d-5e matches a stored
                // 001A2B3C4D5E.
                return this.UniqueAddress.Equals(NetworkTools.IPs.GetUniqueFormatForMacAddress(x));
            }

            public override int GetHashCode()
            {
                // Derived from UniqueAddress only, which keeps it consistent with the equality
                // methods above; a fixed offset is added to the string hash.
                return -6546541 + this.UniqueAddress.GetHashCode();
            }
            public int GetHashCode(ServiceUniqueIDPair obj)
            {
                return obj.GetHashCode();
            }


            #endregion

            /// <summary>
            /// Returns the data members as JSON; if serialization fails, it logs and returns an
            /// error message instead of throwing.
            /// </summary>
            public override string ToString()
            {
                try
                {
                    var s = new DataContractJsonSerializer(this.GetType());
                    var stream = new MemoryStream();
                    s.WriteObject(stream, this);
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
                catch (Exception e)
                {
                    var msg = "Can not serialise object " + this.GetType().Name + "!";
                    Log.Instance.WriteNew(new Exception(msg, e));
                    return msg;
                }
            }
        }
        #endregion old
    }
}
