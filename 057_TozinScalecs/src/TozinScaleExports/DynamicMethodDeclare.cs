/*
 * Links the host program to two kinds of scales: network scales, whose invoices are copied into
 * SQL Server tables, and a POS scale opened by port name and baud rate, whose weights are sent to
 * a window as messages. Network connectors are built from rows of the Scales and Groups tables and
 * kept in the shared TozinScaleManager.Scales list under a lock. Every later operation finds its
 * connector in that list by IP and port. Each received invoice is written to ScaleFactor and
 * ScaleFactorItems and then deleted from the scale. Automatic invoice polling is stopped around
 * each device command and started again afterwards. Helpers format dates on the Persian calendar
 * and look up the scale number and product code that the invoice rows store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Runtime.InteropServices;
using SadrPosScale;
using System.Globalization;
using System.Data.SqlClient;
using CyveVel;
using System.ComponentModel;

namespace TozinScale
{
    class DynamicMethodDeclare
    {

        #region POS Declares

        /// <summary>
        /// Target window for weight messages; it stays IntPtr.Zero until ConnectToPosScale stores a
        /// handle.
        /// </summary>
        static IntPtr _windowHandle = IntPtr.Zero;
        /// <summary>
        /// Most recent weight string reported by the POS scale, overwritten on every weight event.
        /// </summary>
        public static string _lastWeight;
        /// <summary>
        /// The single POS scale device; it is null before ConnectToPosScale and after
        /// DisconnectFromPosScale.
        /// </summary>
        public static PosScaleDevice posScaleDevice;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        public static void ShowMessage(string str)
        {
            MessageBox.Show(str);
        }
        public static void ShowMessage(int Int)
        {
            MessageBox.Show(Int.ToString());
        }

        /// <summary>
        /// Waits on the connector's connect result, where 0 means success. Only a connected
        /// connector is added to the shared list and given a disconnect handler, so a failed
        /// connection leaves no trace. With AutoGetInvoice set, invoices then arrive through
        /// SC_InvoiceReceived.
        /// </summary>
        public static void ConnectToScale(string ip, int port, bool AutoGetInvoice)
        {
            CyveVel.ScaleConnector SC = new ScaleConnector(ip, port, true);
            if (SC.ConnectToScale().Result == 0)
            {
                // The list is shared with event handlers and worker threads, so every add, remove
                // and lookup takes this lock.
                lock (TozinScaleManager.Scales)
                {
                    TozinScaleManager.Scales.Add(SC);
                }

                // Add Event Handler to remove disposed of connectors
                SC.DeviceDisconected += SC_DeviceDisconected;

                //Auto Get Invoice Once Connected
                if (AutoGetInvoice)
                {
                    SC.InvoiceReceived += new EventHandler<CyveVel.InvoiceReceivedEventArgs>(SC_InvoiceReceived);
                    SC.StartGetInvoice();
                }
            }
        }

        /// <summary>
        /// Returns true when the query yields at least one scale, whether or not each connection
        /// succeeds, and false when it yields none or anything throws.
        /// </summary>
        internal static bool ConnectToScales()
        {
            try
            {
                List<EnumTypes._Scales> _item = new List<EnumTypes._Scales>();
                // Closing first lets Open succeed even if an earlier caller left the shared
                // connection open.
                TozinScaleManager.sqlCnn.Close();
                TozinScaleManager.sqlCnn.Open();
                // Lists each distinct scale that sits in any of the 20 slots of a group with
                // ScaleType 2. GROUP BY keeps a scale that appears in several groups from being
                // connected twice.
                TozinScaleManager.sqlComm.CommandText = " SELECT s.ipRange, ISNULL(s.PortRx, 0) AS ScalePort, s.IP " +
                                                        " FROM Scales s " +
                                                        " INNER JOIN  Groups g ON g.Scale1 = s.Number OR g.Scale2 = s.Number OR " +
                                                        " g.Scale3 = s.Number OR g.Scale4 = s.Number  OR g.Scale5 = s.Number OR " +
                                                        " g.Scale6 = s.Number OR g.Scale7 = s.Number  OR g.Scale8 = s.Number OR " +
                                                        " g.Scale9 = s.Number  OR g.Scale10 = s.Number OR g.Scale11 = s.Number OR " +
                                                        " g.Scale12 = s.Number OR g.Scale13 = s.Number  OR g.Scale14 = s.Number OR " +
                                                        " g.Scale15 = s.Number OR g.Scale16 = s.Number OR g.Scale17 = s.Number  OR " +
                                                        " g.Scale18 = s.Number OR g.Scale19 = s.Number OR g.Scale20 = s.Number " +
                                                        " WHERE g.ScaleType = 2 GROUP BY s.ipRange, s.PortRx, s.IP ";
                TozinScaleManager.sqlReader = TozinScaleManager.sqlComm.ExecuteReader();
                while (TozinScaleManager.sqlReader.Read())
                {
                    // Column 0 (ipRange) becomes the connection address and column 1 the port,
                    // which the query turns into 0 when PortRx is null. Column 2 is read but not
                    // used here.
                    _item.Add(new EnumTypes._Scales

                    {
                        ScaleIpAddress = TozinScaleManager.sqlReader[0].ToString(),
                        ScalePort = Convert.ToInt32(TozinScaleManager.sqlReader[1]),
                    });
                }
                if (_item.Count() > 0)
                {
                    foreach (var item in _item)
                    {
                        var _ip = item.ScaleIpAddress;
                        var _port = item.ScalePort;
                        // Every scale found here polls for invoices automatically once it
                        // connects.
                        var _autoGetInvoice = true;
                        ConnectToScale(_ip, _port, _autoGetInvoice);
                    }

                    return true;
                }
                return false;

            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the disconnect on a new thread, so the caller does not wait through the 1.5-second
        /// pause in DisconnectScale.
        /// </summary>
        void DisconnectFromScale(string ip, int port)
        {
            Thread t = new Thread(() => DisconnectScale(ip, port));
            t.Start();
        }

        void DisconnectScale(string ip, int port)
        {
            ScaleConnector SC = null;
            lock (TozinScaleManager.Scales)
            {
                // IPAddress.Parse throws FormatException on a malformed address string.
                // FirstOrDefault gives null when no connector has this IP and port.
                SC = TozinScaleManager.Scales.Where(x => x.IP.Equals(IPAddress.Parse(ip)) && (x.Port == port)).FirstOrDefault();
            }
            // The handlers are unhooked and the list entry removed only when the scale reports a
            // disconnect result of 0.
            if (SC != null && (SC.DisconnectFromScale() == 0))
            {
                Thread.Sleep(1500);
                SC.InvoiceReceived -= SC_InvoiceReceived;
                SC.DeviceDisconected -= SC_DeviceDisconected;
                lock (TozinScaleManager.Scales)
                {
                    TozinScaleManager.Scales.Remove(SC);
                }

                BackgroundWorker bk = new BackgroundWorker();
                bk.DoWork += (object e, DoWorkEventArgs g) =>
                {
                };

            }
        }

        /// <summary>
        /// Raised by a connector that has lost its device. It removes both handlers and drops the
        /// connector from the shared list, so later lookups by IP and port no longer find it.
        /// </summary>
        private static void SC_DeviceDisconected(object sender, EventArgs e)
        {
            ScaleConnector SC = (ScaleConnector)sender;
            SC.InvoiceReceived -= SC_InvoiceReceived;
            SC.DeviceDisconected -= SC_DeviceDisconected;
            lock (TozinScaleManager.Scales)
            {
                TozinScaleManager.Scales.Remove(SC);
            }
        }

        /// <summary>
        /// Returns false when no connector matches, the list is empty, every attempt fails, or
        /// anything throws. A null items list throws in Count and is caught here.
        /// </summary>
        public static bool SendPLUs(string ip, int port, List<PluItems> items)
        {
            try
            {
                ShowMessage("start");

                bool _result = false;
                ScaleConnector SC = null;
                lock (TozinScaleManager.Scales)
                {
                    SC = TozinScaleManager.Scales.Where(x => x.IP.Equals(IPAddress.Parse(ip)) && (x.Port == port)).FirstOrDefault();
                }
                if (SC != null && items.Count() != 0)
                {
                    ShowMessage("1");
                    // _try counts retries after the first attempt. Failures run at _try 0, 1, …,
                    // 10, and the loop stops when ++_try reaches 11, so SendPLU runs at most 11
                    // times.
                    int _r, _try = 0;
                    do
                    {
                        // Polling is stopped before each attempt, so the PLU transfer does not
                        // overlap an automatic invoice fetch.
                        SC.StopGetInvoice();
                        _r = SC.SendPLU(items);
                        ShowMessage(_r.ToString());
                    }
                    while (_r != 0 && ++_try <= 10);


                    // Polling restarts whether or not the transfer succeeded.
                    SC.StartGetInvoice();
                    _result = _r == 0;
                }
                return _result;
            }
            catch (Exception e)
            {
                ShowMessage("Send Items : " + e.Message);
                return false;
            }

        }

        /// <summary>
        /// Fetches invoices on demand for one connector. It pauses automatic polling, waits 1.5
        /// seconds, then reads every stored invoice.
        /// </summary>
        public static void GetScaleInvoice(string ip, int port)
        {
            ScaleConnector SC = null;
            lock (TozinScaleManager.Scales)
            {
                SC = TozinScaleManager.Scales
             .Where(x => x.IP.Equals(IPAddress.Parse(ip)) && (x.Port == port)).FirstOrDefault();
            }
            //When Auto Get Is Stopped Get Invoice Manually
            if (SC != null)
            {
                SC.StopGetInvoice();
                Thread.Sleep(1500);
                List<InvoiceHeader> _header = SC.GetScaleInvoice();
                int _result = 0;
                // _result ends up holding the Result of the last header, and stays 0 for an empty
                // list. Only that last value decides whether the invoices are stored.
                foreach (var _r in _header)
                {
                    _result = _r.Result;
                }

                if (_result == 0)
                {
                    foreach (var item in _header)
                    {
                        foreach (InvoiceDetails det in item.Details)
                        {
                            // Does the same database work as InsertInvoice, with a new connection
                            // for each detail line. See the comments there for the sequence of
                            // steps.
                            using (SqlConnection sqlCnn = new SqlConnection(TozinScaleManager.dbConnection))
                            {
                                using (SqlCommand sqlComm = new SqlCommand())
                                {
                                    sqlComm.Connection = sqlCnn;
                                    sqlCnn.Close();
                                    sqlCnn.Open();
                                    var scale = GetScale(sqlCnn, item.DeviceIP);
                                    var productCode = GetProductCodeFromPlu(sqlCnn, item.DeviceIP, det.PLU.ToString());
                                    var _date = GetPersianDate_v8(item.DateTime);
                                    var _time = GetTime(item.DateTime);
                                    sqlComm.CommandText = "SELECT ISNULL(COUNT(*),0) FROM ScaleFactor sf "
                                                           + " WHERE sf.FactorDate = @FactorDate"
                                                           + " AND sf.FactorNumber = @FactorNumber AND sf.Scale = @Scale";
                                    sqlComm.Parameters.AddWithValue("@FactorDate", _date);
                                    sqlComm.Parameters.AddWithValue("@FactorNumber", item.SID);
                                    sqlComm.Parameters.AddWithValue("@Scale", scale);
                                    if ((int)sqlComm.ExecuteScalar() == 0)
                                    {
                                        sqlComm.Parameters.Clear();
                                        sqlComm.CommandText = "INSERT INTO ScaleFactor(FactorDate, FactorTime, MemoryNumber, "
                                    + " FactorNumber, ScaleName, SumAll, SumTotal, Tax, Scale) "
                                    + " VALUES(@FactorDate, @FactorTime, @MemoryNumber, @FactorNumber, @ScaleName, "
                                                 + " @SumAll, @SumTotal, @Tax, @Scale)";
                                        sqlComm.Parameters.AddWithValue("@FactorDate", _date);
                                        sqlComm.Parameters.AddWithValue("@FactorTime", _time);
                                        sqlComm.Parameters.AddWithValue("@MemoryNumber", item.FID);
                                        sqlComm.Parameters.AddWithValue("@FactorNumber", item.SID);
                                        sqlComm.Parameters.AddWithValue("@ScaleName", scale);
                                        sqlComm.Parameters.AddWithValue("@SumAll", det.TotalPrice);
                                        sqlComm.Parameters.AddWithValue("@SumTotal", det.TotalPrice);
                                        sqlComm.Parameters.AddWithValue("@Tax", det.Tax);
                                        sqlComm.Parameters.AddWithValue("@Scale", scale);
                                        sqlComm.ExecuteNonQuery();
                                    }

                                    sqlComm.Parameters.Clear();
                                    sqlComm.CommandText = "INSERT INTO ScaleFactorItems(FactorNumber, FactorDate, "
                                                 + " MemoryNumberItem, Price, ProductCode, UnitPrice, WeightOrCount, Scale) "
                                                 + " VALUES(@FactorNumber, @FactorDate, @MemoryNumberItem, @Price, "
                                                 + " @ProductCode, @UnitPrice, @WeightOrCount, @Scale)";

                                    sqlComm.Parameters.AddWithValue("@FactorNumber", item.SID);
                                    sqlComm.Parameters.AddWithValue("@FactorDate", _date);
                                    sqlComm.Parameters.AddWithValue("@MemoryNumberItem", det.PLU);
                                    sqlComm.Parameters.AddWithValue("@Price", det.TotalPrice);
                                    sqlComm.Parameters.AddWithValue("@ProductCode", productCode);
                                    sqlComm.Parameters.AddWithValue("@UnitPrice", det.UnitPrice);
                                    sqlComm.Parameters.AddWithValue("@WeightOrCount", det.Amount);
                                    sqlComm.Parameters.AddWithValue("@Scale", scale);
                                    sqlComm.ExecuteNonQuery();

                                    sqlComm.CommandText = "UPDATE ScaleFactor SET ProductCount = " +
                                                     " (SELECT ISNULL(COUNT(*), 0) FROM ScaleFactorItems sf WHERE sf.FactorNumber = @FactorNumber" +
                                                     " AND sf.FactorDate = @FactorDate AND sf.Scale = @Scale), " +
                                                     " SumAll = (SELECT ISNULL(SUM(sf.Price), 0) " +
                                                     " FROM ScaleFactorItems sf WHERE sf.FactorNumber = @FactorNumber AND sf.FactorDate = @FactorDate AND " +
                                                     " sf.Scale = @Scale), SumTotal = (SELECT ISNULL(SUM(sf.Price), 0) " +
                                                     " FROM ScaleFactorItems sf " +
                                                     " WHERE sf.FactorNumber = @FactorNumber AND sf.FactorDate = @FactorDate AND sf.Scale = @Scale) " +
                                                     " WHERE FactorDate = @FactorDate AND FactorNumber = @FactorNumber AND Scale = @Scale";
                                    sqlComm.ExecuteNonQuery();
                                    sqlComm.CommandText = "UPDATE ScaleFactorItems SET ItemCount = " +
                                                         " (SELECT ISNULL(COUNT(*), 0) FROM ScaleFactorItems sf WHERE sf.FactorNumber = @FactorNumber" +
                                                         " AND sf.FactorDate = @FactorDate AND sf.Scale = @Scale) " +
                                                         " WHERE FactorDate = @FactorDate AND FactorNumber = @FactorNumber AND Scale = @Scale";
                                    sqlComm.ExecuteNonQuery();
                                }
                            }
                        }

                        // Repeats DeleteInvoice with no limit and no pause until the scale returns
                        // 0, so this method does not return while the scale keeps refusing.
                        do
                        {
                            _result = SC.DeleteInvoice(item.FID);
                        } while (_result != 0);


                        SC.StartGetInvoice();
                    }

                    SC.StartGetInvoice();
                }
            }
        }

        /// <summary>
        /// Retries stop-polling, a 1.5-second wait and a lock request until LockScale(true) returns
        /// 0. There is no cap, so the calling thread stays here while the scale keeps refusing.
        /// Polling restarts only after the lock succeeds.
        /// </summary>
        void SendLockScale(string ip, int port)
        {
            ScaleConnector SC = null;
            lock (TozinScaleManager.Scales)
            {
                SC = TozinScaleManager.Scales.Where(x => x.IP.Equals(IPAddress.Parse(ip)) && (x.Port == port)).FirstOrDefault();
            }
            if (SC != null)
            {
                do
                {
                    SC.StopGetInvoice();
                    Thread.Sleep(1500);
                } while (SC.LockScale(true) != 0);
                SC.StartGetInvoice();
            }
        }

        /// <summary>
        /// Works like SendLockScale but sends LockScale(false). It likewise retries every 1.5
        /// seconds until the scale returns 0.
        /// </summary>
        void SendUnLockScale(string ip, int port)
        {
            ScaleConnector SC = null;
            lock (TozinScaleManager.Scales)
            {
                SC = TozinScaleManager.Scales.Where(x => x.IP.Equals(IPAddress.Parse(ip)) && (x.Port == port)).FirstOrDefault();
            }
            if (SC != null)
            {
                do
                {
                    SC.StopGetInvoice();
                    Thread.Sleep(1500);
                } while (SC.LockScale(false) != 0);
                SC.StartGetInvoice();
            }
        }

        /// <summary>
        /// Stops polling first, so no second batch arrives while this one is being stored.
        /// </summary>
        private static void SC_InvoiceReceived(object sender, CyveVel.InvoiceReceivedEventArgs e)
        {
            ScaleConnector scale = (ScaleConnector)sender;
            scale.StopGetInvoice();

            // Thr2 is created here but started only by Thr after a successful insert. Invoices are
            // therefore deleted from the scale only once they are in the database.
            Thread Thr2 = new Thread(() => DeleteReceiveLogs(scale.IP.ToString(), scale.Port, e.NewInvoice));

            Thread Thr = new Thread(() =>
            {
                try
                {
                    InsertInvoice(e.NewInvoice, scale.IP.ToString(), scale.Port);
                }
                catch
                {
                    scale.StartGetInvoice();
                    return;
                }
                Thr2.Start();
            });
            Thr.Start();
        }

        /// <summary>
        /// Forwards to the single-argument overload; ip and port play no part in storing the
        /// invoice.
        /// </summary>
        private static void InsertInvoice(List<InvoiceHeader> Header, string ip, int port)
        {
            InsertInvoice(Header);
        }

        /// <summary>
        /// Writes each detail line of every invoice. The header row in ScaleFactor is created on
        /// first sight, and the totals are recalculated after each line. Any exception shows a
        /// message box and is rethrown, so SC_InvoiceReceived can skip the deletion step.
        /// </summary>
        private static void InsertInvoice(List<InvoiceHeader> items)
        {
            try
            {
                foreach (var item in items)
                {
                    foreach (InvoiceDetails det in item.Details)
                    {
                        using (SqlConnection sqlCnn = new SqlConnection(TozinScaleManager.dbConnection))
                        {
                            using (SqlCommand sqlComm = new SqlCommand())
                            {
                                sqlComm.Connection = sqlCnn;
                                sqlCnn.Close();
                                sqlCnn.Open();
                                // GetScale and GetProductCodeFromPlu each close and reopen this
                                // same connection. Both return an empty string when nothing
                                // matches.
                                var scale = GetScale(sqlCnn, item.DeviceIP);
                                var productCode = GetProductCodeFromPlu(sqlCnn, item.DeviceIP, det.PLU.ToString());
                                var _date = GetPersianDate_v8(item.DateTime);
                                var _time = GetTime(item.DateTime);
                                // A header is identified by Persian date, scale-side invoice
                                // number (SID) and scale. The first detail line creates it and
                                // later lines of the same invoice find it.
                                sqlComm.CommandText = "SELECT ISNULL(COUNT(*),0) FROM ScaleFactor sf "
                                                       + " WHERE sf.FactorDate = @FactorDate"
                                                       + " AND sf.FactorNumber = @FactorNumber AND sf.Scale = @Scale";
                                sqlComm.Parameters.AddWithValue("@FactorDate", _date);
                                sqlComm.Parameters.AddWithValue("@FactorNumber", item.SID);
                                sqlComm.Parameters.AddWithValue("@Scale", scale);
                                if ((int)sqlComm.ExecuteScalar() == 0)
                                {
                                    sqlComm.Parameters.Clear();
                                    // The header starts with this line's TotalPrice as its sums.
                                    // The UPDATE below replaces them with totals over all stored
                                    // item rows.
                                    sqlComm.CommandText = "INSERT INTO ScaleFactor(FactorDate, FactorTime, MemoryNumber, "
                                + " FactorNumber, ScaleName, SumAll, SumTotal, Tax, Scale) "
                                + " VALUES(@FactorDate, @FactorTime, @MemoryNumber, @FactorNumber, @ScaleName, "
                                             + " @SumAll, @SumTotal, @Tax, @Scale)";
                                    sqlComm.Parameters.AddWithValue("@FactorDate", _date);
                                    sqlComm.Parameters.AddWithValue("@FactorTime", _time);
                                    sqlComm.Parameters.AddWithValue("@MemoryNumber", item.FID);
                                    sqlComm.Parameters.AddWithValue("@FactorNumber", item.SID);
                                    sqlComm.Parameters.AddWithValue("@ScaleName", scale);
                                    sqlComm.Parameters.AddWithValue("@SumAll", det.TotalPrice);
                                    sqlComm.Parameters.AddWithValue("@SumTotal", det.TotalPrice);
                                    sqlComm.Parameters.AddWithValue("@Tax", det.Tax);
                                    sqlComm.Parameters.AddWithValue("@Scale", scale);
                                    sqlComm.ExecuteNonQuery();
                                }

                                // Clears the parameters of the header insert. The parameters added
                                // for the item insert stay in place and are reused by both UPDATEs
                                // below, which need @FactorNumber, @FactorDate and @Scale.
                                sqlComm.Parameters.Clear();
                                sqlComm.CommandText = "INSERT INTO ScaleFactorItems(FactorNumber, FactorDate, "
                                             + " MemoryNumberItem, Price, ProductCode, UnitPrice, WeightOrCount, Scale) "
                                             + " VALUES(@FactorNumber, @FactorDate, @MemoryNumberItem, @Price, "
                                             + " @ProductCode, @UnitPrice, @WeightOrCount, @Scale)";

                                sqlComm.Parameters.AddWithValue("@FactorNumber", item.SID);
                                sqlComm.Parameters.AddWithValue("@FactorDate", _date);
                                sqlComm.Parameters.AddWithValue("@MemoryNumberItem", det.PLU);
                                sqlComm.Parameters.AddWithValue("@Price", det.TotalPrice);
                                sqlComm.Parameters.AddWithValue("@ProductCode", productCode);
                                sqlComm.Parameters.AddWithValue("@UnitPrice", det.UnitPrice);
                                sqlComm.Parameters.AddWithValue("@WeightOrCount", det.Amount);
                                sqlComm.Parameters.AddWithValue("@Scale", scale);
                                sqlComm.ExecuteNonQuery();

                                // Recomputes the header from its items. Example: lines priced 100
                                // and 250 give ProductCount 1 and SumAll 100 after the first line,
                                // then ProductCount 2 and SumAll 350 after the second.
                                sqlComm.CommandText = "UPDATE ScaleFactor SET ProductCount = " +
                                                 " (SELECT ISNULL(COUNT(*), 0) FROM ScaleFactorItems sf WHERE sf.FactorNumber = @FactorNumber" +
                                                 " AND sf.FactorDate = @FactorDate AND sf.Scale = @Scale), " +
                                                 " SumAll = (SELECT ISNULL(SUM(sf.Price), 0) " +
                                                 " FROM ScaleFactorItems sf WHERE sf.FactorNumber = @FactorNumber AND sf.FactorDate = @FactorDate AND " +
                                                 " sf.Scale = @Scale), SumTotal = (SELECT ISNULL(SUM(sf.Price), 0) " +
                                                 " FROM ScaleFactorItems sf " +
                                                 " WHERE sf.FactorNumber = @FactorNumber AND sf.FactorDate = @FactorDate AND sf.Scale = @Scale) " +
                                                 " WHERE FactorDate = @FactorDate AND FactorNumber = @FactorNumber AND Scale = @Scale";
                                sqlComm.ExecuteNonQuery();
                                // Stamps every item row of the invoice with the current line
                                // count, so earlier rows are also updated as lines are added.
                                sqlComm.CommandText = "UPDATE ScaleFactorItems SET ItemCount = " +
                                                     " (SELECT ISNULL(COUNT(*), 0) FROM ScaleFactorItems sf WHERE sf.FactorNumber = @FactorNumber" +
                                                     " AND sf.FactorDate = @FactorDate AND sf.Scale = @Scale) " +
                                                     " WHERE FactorDate = @FactorDate AND FactorNumber = @FactorNumber AND Scale = @Scale";
                                sqlComm.ExecuteNonQuery();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ShowMessage("Insert Factor :: " + e.Message);
                throw;
            }
        }

        /// <summary>
        /// Looks up the connector again by IP and port, because it may have been removed after a
        /// disconnect. If it is gone, nothing is deleted and polling is not restarted.
        /// </summary>
        private static void DeleteReceiveLogs(string ip, int port, List<CyveVel.InvoiceHeader> Header)
        {
            int _id = 0;

            foreach (var item in Header)
            {
                _id = item.FID;
            }



            ScaleConnector SC = null;
            lock (TozinScaleManager.Scales)
            {
                SC = TozinScaleManager.Scales
                    .Where(x => x.IP.Equals(IPAddress.Parse(ip)) && (x.Port == port)).FirstOrDefault();
            }
            if (SC != null)
            {
                foreach (var item in Header)
                {
                    // Each invoice is deleted by its FID (the memory number stored in
                    // ScaleFactor). The call is retried every 1.5 seconds until the scale returns
                    // 0, with no limit.
                    while (SC.DeleteInvoice(item.FID) != 0)
                    {
                        Thread.Sleep(1500);
                    }
                }
                SC.StartGetInvoice();
            }
        }
        /// <summary>
        /// Converts a parseable date string to a two-digit-year Persian date in the form yy/MM/dd.
        /// Example: Persian year 1402, month 5, day 3 gives "02/05/03". DateTime.Parse throws on
        /// unparseable input and follows the current culture.
        /// </summary>
        public static string GetPersianDate_v8(string date)
        {
            DateTime _date = DateTime.Parse(date);

            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
            // Substring(2) drops the first two digits of the four-digit Persian year.
            string _year = pc.GetYear(_date).ToString().Substring(2);
            int _month = pc.GetMonth(_date);
            string _strMonth = _month < 10 ? "0" + _month.ToString() : _month.ToString();
            int _day = pc.GetDayOfMonth(_date);
            string _strDay = _day < 10 ? "0" + _day.ToString() : _day.ToString();

            return _year + "/" + _strMonth + "/" + _strDay;
        }

        /// <summary>
        /// Returns the time as zero-padded HH:mm, for example 9:05 gives "09:05". The hour and
        /// minute match the parsed DateTime, since the calendar does not change the time of day.
        /// </summary>
        public static string GetTime(string date)
        {
            DateTime _date = DateTime.Parse(date);

            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
            int _hour = pc.GetHour(_date);
            int _minute = pc.GetMinute(_date);
            string _strHour = _hour < 10 ? "0" + _hour.ToString() : _hour.ToString();
            string _strMinute = _minute < 10 ? "0" + _minute.ToString() : _minute.ToString();

            return _strHour + ":" + _strMinute;
        }

        /// <summary>
        /// Maps a scale's address (ipRange) to its IP column, read as an integer and returned as
        /// text. That value is stored as the Scale and ScaleName of invoice rows. It returns ""
        /// when no row matches or the value is null.
        /// </summary>
        public static string GetScale(SqlConnection sqlCnn, string ScaleIP)
        {
            using (SqlCommand sqlComm = new SqlCommand())
            {
                sqlComm.Connection = sqlCnn;
                sqlCnn.Close();
                sqlCnn.Open();
                sqlComm.CommandText = "SELECT TOP 1 IP FROM Scales WHERE ipRange = @ScaleIP";
                sqlComm.Parameters.AddWithValue("@ScaleIP", (object)ScaleIP ?? DBNull.Value);
                SqlDataReader sqlReader = sqlComm.ExecuteReader();
                string _scale;
                if (sqlReader.Read())
                {
                    _scale = sqlReader.IsDBNull(0) ? "" :
                        sqlReader.GetInt32(0).ToString();
                }
                else
                {
                    _scale = "";
                }
                sqlReader.Close();
                return _scale;
            }

        }

        /// <summary>
        /// Finds the group that holds the scale in any of its 20 slots, then picks from [Group-PLU]
        /// the GroupN column that matches that group's GroupNo for this PLU. Example: GroupNo 3
        /// selects gp.Group3. Only the first row is read, and "" means no match or a null code.
        /// </summary>
        public static string GetProductCodeFromPlu(SqlConnection sqlCnn, string ScaleIP, string PLU)
        {
            using (SqlCommand sqlComm = new SqlCommand())
            {
                sqlComm.Connection = sqlCnn;
                sqlCnn.Close();
                sqlCnn.Open();
                sqlComm.CommandText = " SELECT CASE g.GroupNo WHEN 1 THEN gp.Group1 WHEN 2 THEN gp.Group2 " +
                                    " WHEN 3 THEN gp.Group3 WHEN 4 THEN gp.Group4 WHEN 5 THEN gp.Group5 " +
                                    " WHEN 6 THEN gp.Group6 WHEN 7 THEN gp.Group7 WHEN 8 THEN gp.Group8 " +
                                    " WHEN 9 THEN gp.Group9 WHEN 10 THEN gp.Group10 WHEN 11 THEN gp.Group11 " +
                                    " WHEN 12 THEN gp.Group12 WHEN 13 THEN gp.Group13 WHEN 14 THEN gp.Group14 " +
                                    " WHEN 15 THEN gp.Group15 WHEN 16 THEN gp.Group16 WHEN 17 THEN gp.Group17 " +
                                    " WHEN 18 THEN gp.Group18 WHEN 19 THEN gp.Group19 WHEN 20 THEN gp.Group20 END AS ProductCode " +
                                    " FROM Scales s JOIN Groups g " +
                                    " ON(g.Scale1 = s.Number OR g.Scale2 = s.Number OR g.Scale3 = s.Number OR g.Scale4 = s.Number " +
                                    " OR g.Scale5 = s.Number OR g.Scale6 = s.Number OR g.Scale7 = s.Number " +
                                    " OR g.Scale8 = s.Number OR g.Scale9 = s.Number OR g.Scale10 = s.Number " +
                                    " OR g.Scale11 = s.Number OR g.Scale12 = s.Number OR g.Scale13 = s.Number " +
                                    " OR g.Scale14 = s.Number OR g.Scale15 = s.Number OR g.Scale16 = s.Number " +
                                    " OR g.Scale17 = s.Number OR g.Scale18 = s.Number OR g.Scale19 = s.Number " +
                                    " OR g.Scale20 = s.Number) , [Group-PLU] gp WHERE s.ipRange = @ScaleIP AND gp.PLU = @PLU";
                sqlComm.Parameters.AddWithValue("@ScaleIP", (object)ScaleIP ?? DBNull.Value);
                sqlComm.Parameters.AddWithValue("@PLU", (object)PLU ?? DBNull.Value);
                SqlDataReader sqlReader = sqlComm.ExecuteReader();
                string _productCode;
                if (sqlReader.Read())
                {
                    _productCode = sqlReader.IsDBNull(0) ? "" :
                        sqlReader.GetInt32(0).ToString();
                }
                else
                {
                    _productCode = "";
                }
                sqlReader.Close();
                return _productCode;
            }

        }

        /// <summary>
        /// Converts the incoming struct array to the connector's PluItems. Code values outside the
        /// cases of each switch leave that property at its default. Barcode, tare, tax, text and
        /// print fields are given fixed zero, empty or Not_Print values.
        /// </summary>
        public static List<PluItems> StructToList_Plu(EnumTypes._PluItems[] _myItems)
        {
            List<PluItems> ListItems = new List<PluItems>();
            foreach (EnumTypes._PluItems _item in _myItems)
            {
                PluItems item = new PluItems();
                #region  plu
                item.BarFlags = 0;
                item.BarFormat = 0;
                switch (_item.DeleteFlag)
                {
                    case 0:
                        item.DeleteFlag = DeletePLUMode.No_DeletePLU;
                        break;
                    case 1:
                        item.DeleteFlag = DeletePLUMode.DeletePLU;
                        break;
                }
                item.Group = "";
                item.IndexBarcode = _item.IndexBarcode;
                item.ItemCode = _item.ItemCode;
                item.PluCost = 0;
                item.PluName = _item.PluName;
                item.PluNo = _item.PluNo;
                // Shows a message box for each PLU number, and the conversion waits until it is
                // dismissed.
                ShowMessage("item.PluNo: " + item.PluNo.ToString());
                switch (_item.PluUnit)
                {
                    case 0:
                        item.PluUnit = PluUnitType.Kg;
                        break;
                    case 1:
                        item.PluUnit = PluUnitType.Dane;
                        break;
                    case 2:
                        item.PluUnit = PluUnitType.Gram;
                        break;
                    case 3:
                        item.PluUnit = PluUnitType.Metr;
                        break;
                    case 4:
                        item.PluUnit = PluUnitType.Litr;
                        break;
                    case 5:
                        item.PluUnit = PluUnitType.Bacg;
                        break;
                    case 6:
                        item.PluUnit = PluUnitType.Package;
                        break;
                }
                item.PrintFormat = 0;
                item.Result = 0;
                item.SaleDatePrint = PrintorNotType.Not_Print;
                item.SaleTimePrint = PrintorNotType.Not_Print;
                switch (_item.SendType)
                {
                    case 0:
                        item.SendType = SendType.DWL;
                        break;
                    case 1:
                        item.SendType = SendType.CLR;
                        break;
                }
                item.ShelfDate = _item.ShelfDate;
                item.ShelfDatePrint = PrintorNotType.Not_Print;
                item.Tare = 0;
                item.TaxNo = 0;
                item.TaxRate = 0;
                item.Text1 = "";
                item.Text2 = "";
                item.Text3 = "";
                item.Text4 = "";
                item.Text5 = "";
                item.Text6 = "";
                item.Text7 = "";
                item.UnitPrice = _item.UnitPrice;
                ListItems.Add(item);
                #endregion
            }
            return ListItems;
        }
        /// <summary>
        /// Passes each weight to _windowHandle as a BSTR in lParam. SendMessage is synchronous, so
        /// the window has handled the message before FreeBSTR runs. The receiver must copy the
        /// string during handling rather than keep the pointer.
        /// </summary>
        public static void OnWeightEvent(object sender, WeightEventArgs e)
        {
            _lastWeight = e.Weight;
            IntPtr weightPtr = Marshal.StringToBSTR(_lastWeight);
            const uint WM_WEIGHT_RECEIVED = 4025;
            SendMessage(_windowHandle, WM_WEIGHT_RECEIVED, IntPtr.Zero, weightPtr);
            Marshal.FreeBSTR(weightPtr);
        }

        public static void ConnectToPosScale(IntPtr windowHandle, string portName, int baudRate)
        {
            // The handle is stored before the handlers are attached and the device connects, so
            // the first weight event already has a target window.
            _windowHandle = windowHandle;
            posScaleDevice = new PosScaleDevice(portName, baudRate);
            posScaleDevice.DeviceConnected += PosScaleDevice_DeviceConnected;
            posScaleDevice.WeightEvent += new EventHandler<WeightEventArgs>(OnWeightEvent);
            posScaleDevice.ConnectToScale();
        }

        private static void PosScaleDevice_DeviceConnected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The null check makes repeat calls do nothing. Setting the field to null lets a later
        /// ConnectToPosScale start a new device.
        /// </summary>
        public static void DisconnectFromPosScale()
        {
            if (posScaleDevice != null)
            {
                posScaleDevice.DisconnectFromScale();
                posScaleDevice.Dispose();
                posScaleDevice = null;
            }
        }


        #endregion
    }
}
