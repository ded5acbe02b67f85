/*
 * Sends item records to networked scales through the native RegistersSend entry point, driven
 * either by command-line values or by rows read from a SQL Server database. GoodInfo_Register is
 * the single sending path. It formats one fixed-layout register string, aims it at one scale on
 * the local machine's subnet, and returns 0 on an "OK" reply and 1 otherwise. Main picks the path
 * from the argument count. GoodInf_DalbebexWithConnection queries every matching item and scale
 * pair through record, then sums the per-item results into a failure count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Data.SqlClient;
using System.Data;
using System.Net;

namespace DalbebexRegisterApp
{
    static class Program
    {
        /// <summary>
        /// Scale description passed in an array to the native side. Sequential layout means the
        /// field order must match the native struct, and each LPWStr field is marshaled as a
        /// pointer to a UTF-16 string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ValnoRen
        {
            public int masterAddress;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string IpAddress;
            public int txPort;
            public int rxPort;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string model;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string display;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string section;
            public int group;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string logsPath;

            public ValnoRen(int _masterAddress, System.String _IpAddress, int _txPort, int _rxPort, System.String _model, System.String _display, System.String _section, int _group, System.String _logsPath)
            {
                this.masterAddress = _masterAddress;
                this.IpAddress = _IpAddress;
                this.txPort = _txPort;
                this.rxPort = _rxPort;
                this.model = _model;
                this.display = _display;
                this.section = _section;
                this.group = _group;
                this.logsPath = _logsPath;

            }
        }
        /// <summary>
        /// One record to send; GoodInfo_Register assigns only register, so sendCompleted keeps its
        /// default of 0.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct DalbebexRegister
        {

            [MarshalAs(UnmanagedType.LPWStr)]
            public string register;
            int sendCompleted;

            public DalbebexRegister(string _register, int _sendCompleted)
            {
                this.register = _register;
                this.sendCompleted = _sendCompleted;
            }
        }
        /// <summary>
        /// Native entry point that takes a count alongside each array; GoodInfo_Register passes one
        /// scale and one register, and treats only a returned "OK" as success.
        /// </summary>
        [DllImport("Dibalscop.dll")]
        static extern string RegistersSend(
                                    ValnoRen[] myScales, 
                                    int numberScales, 
                                    DalbebexRegister[] myRegisters, 
                                    int numberRegisters, 
                                    int showWindow, 
                                    int closeTime);
        /// <summary>
        /// Returns 0 when the native call answers "OK", and 1 on any other reply or when the call
        /// throws, in which case the exception message is shown first.
        /// </summary>
        public static int GoodInfo_Register(int GoodCode, String Name1, String Name2, int Price, int ItemType, int AlterPrice, String Barcode, int ItemCode, int Section, String PLU, int ScaleIP)
        {

            DalbebexRegister[] myRegisters = new DalbebexRegister[1];
            ValnoRen[] myScale = new ValnoRen[1];
            String Adress = "";
            IPAddress[] ipv4Addresses = Dns.GetHostAddresses(Dns.GetHostName());
            for (int i = 0; i < ipv4Addresses.Length; i++)
            {
                int ind = Convert.ToString(ipv4Addresses[i]).IndexOf(".");
                if (ind > 0 && ind < 4)
                {
                    Adress = Convert.ToString(ipv4Addresses[i]);
                    Adress = Adress.Remove(Adress.LastIndexOf('.') + 1);
                    break;
                }
            }
            // Names are padded with spaces or cut to exactly 20 characters each; "hghd io" gains
            // 13 spaces, and a null name becomes 20 spaces because concatenation treats null as
            // empty.
            Name1 = (Name1 + "                    ").Substring(0, 20);
            Name2 = (Name2 + "                    ").Substring(0, 20);
            // Swaps the Persian form of ye for the Arabic form in both names.
            Name1 = Name1.Replace("ی", "ي");
            Name2 = Name2.Replace("ی", "ي");
            // The barcode is right-padded with zeros or cut to 13 characters, so an empty barcode
            // becomes thirteen zeros.
            Barcode = (Barcode + "0000000000000").Substring(0, 13);
            // PLU must parse as an integer; values under 1000 are zero-padded to three digits ("4"
            // becomes "004"), and larger ones pass through unchanged.
            if (Convert.ToInt32(PLU) < 1000)
            {
                int i_plu = Convert.ToInt32(PLU);
                PLU = i_plu.ToString("000");
            }
            // Fields are concatenated in a fixed order. The numeric format strings set only a
            // minimum width, so a GoodCode of 1234567 takes seven characters and shifts every
            // later field. For code 5 and price 85420 the string starts AGM000005, then the PLU,
            // then 0085420.
            myRegisters[0].register = "AGM" +
            GoodCode.ToString("000000") +
            PLU +
            Price.ToString("0000000") +
            Name1 +
            Name2 +
            ItemType.ToString() +
            Section.ToString("0000") +
            "00" +
            ItemCode.ToString("00") +
            "00000000000000000000000000" +
            Barcode +
             "00000" +
            AlterPrice.ToString() +
            "000000000000000";
            myScale[0].masterAddress = 0;
            // The scale is reached at the local subnet prefix with ScaleIP as the last octet, and
            // is sent to on port 3000 plus that number: ScaleIP 19 gives x.x.x.19 and txPort 3019.
            myScale[0].IpAddress = Adress + ScaleIP.ToString();
            myScale[0].txPort = 3000+Convert.ToInt16(ScaleIP);
            myScale[0].rxPort = 3000;
            myScale[0].model = "500RANGE";
            myScale[0].display = "";
            myScale[0].section = "";
            myScale[0].group = 0;
            myScale[0].logsPath = "";
            string result = "";
            try
            {
                result = RegistersSend(myScale, 1, myRegisters, 1, 0, 1);
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception:" + e.Message);
            }
            // result stays empty when the native call threw, so that case also returns 1.
            if (result != "OK")
            {
                return 1;
            }
            else
            {
                return 0;
            }

        }


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // With no arguments, a non-positive first argument, or any exception caught below, the
            // method ends by returning 1450.
            if (args.Length > 0)
            {
                try
                {
                    // Two arguments mean a connection string and a comma-separated list of item
                    // codes; the return value is the number of items whose send failed.
                    if (args.Length == 2)
                    {
                        int ret = GoodInf_DalbebexWithConnection(args[0], args[1]);
                        if (ret == 0)
                        {
                            MessageBox.Show("کالاهای ارسالی با موفقیت ارسال شد.");
                        }
                        else
                        {
                            MessageBox.Show("ارسال " + ret.ToString() + " کالا با خطا مواجه شد");
                        }
                        return ret;
                    }
                    else

                        if (Convert.ToInt32(args[0]) > 0)
                    {
                        // Positional arguments are: code, first name, second name (trimmed),
                        // price, item type (also used as item code), barcode, PLU, scale last
                        // octet, then a success-message flag in args[8]. With fewer than eight
                        // arguments this throws before sending. A missing ninth argument throws
                        // only after a successful send. Both cases land in the catch and return
                        // 1450.
                        int i = GoodInfo_Register(Convert.ToInt32(args[0]), Convert.ToString(args[1]), Convert.ToString(args[2]).Trim(), Convert.ToInt32(args[3]), Convert.ToInt32(args[4]), 1, Convert.ToString(args[5]), Convert.ToInt32(args[4]), 0, Convert.ToString(args[6]), Convert.ToInt32(args[7]));
                        if (i == 0)
                        {
                            if (args[8] == "1")
                            {
                                MessageBox.Show("کالاهای ارسالی با موفقیت ارسال شد.");
                            }
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
            return 1450;
        }
        /// <summary>
        /// Adapts an OLE DB style connection string for SqlConnection. It lowercases the string and
        /// cuts out five keyword segments, each from its keyword up to and including the next
        /// semicolon. It then opens the connection and returns a reader over command; the caller
        /// owns the reader and, through it, the open connection.
        /// </summary>
        public static System.Data.SqlClient.SqlDataReader record(string command, string connection)
        {
            connection = connection.ToLower();
            int pos1 = connection.IndexOf("provider");

            int pos2 = connection.IndexOf(";", pos1);

            connection = connection.Remove(pos1, pos2 - pos1 + 1);


            pos1 = connection.IndexOf("use procedure for prepa");

            pos2 = connection.IndexOf(";", pos1);
            connection = connection.Remove(pos1, pos2 - pos1 + 1);
            pos1 = connection.IndexOf("auto translate");

            pos2 = connection.IndexOf(";", pos1);

            connection = connection.Remove(pos1, pos2 - pos1 + 1);
            pos1 = connection.IndexOf("use encryption");

            pos2 = connection.IndexOf(";", pos1);

            connection = connection.Remove(pos1, pos2 - pos1 + 1);

            // For this last keyword no trailing semicolon is required: when none follows, the cut
            // runs to the end of the string.
            pos1 = connection.IndexOf("tag with column col");
            pos2 = connection.IndexOf(";", pos1);
            if (pos2 <= 0) pos2 = connection.Length - 1;
            connection = connection.Remove(pos1, pos2 - pos1 + 1);


            System.Data.SqlClient.SqlConnection sqlCnn = new SqlConnection(connection);

            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(command, sqlCnn);

            sqlCnn.Open();
            System.Data.SqlClient.SqlDataReader reader;
            reader = cmd.ExecuteReader();
            return reader;
        }

        /// <summary>
        /// Sends every item listed in GoodCodes to each scale assigned to a group containing it,
        /// returning how many sends failed.
        /// </summary>
        public static int GoodInf_DalbebexWithConnection(String CnnString, String GoodCodes)
        {
            int ret = 0;
            String StrSql = "";
            // only numeric item codes may reach the query text
            GoodCodes = String.Join(",", (GoodCodes ?? "").Split(',').Select(s => s.Trim()).Where(s => { long n; return long.TryParse(s, out n); }));
            // Builds one SELECT per column, Group1 to Group20, and combines them with UNION ALL.
            // Each SELECT joins that column to Items and to the scales whose group number equals
            // the column's index. By this point, input such as " 12, ab,7" has already been
            // reduced to 12,7.
            for (int i = 1; i <= 20; i++)
            {
                StrSql = StrSql + "SELECT PlU, Items.Code AS GoodCode, name1, name2, price, IP, Items.type AS ItemType, BarCode " +
                    " FROM [Group-PLU] JOIN Scales_Groups sg ON sg.GroupNo = " + i + " JOIN Scales sc ON sg.ScaleCode = sc.Number" +
                    " JOIN Items ON Items.Code = Group" + i + " WHERE Group" + i + " IN (" + GoodCodes + ") " + "\n" + "UNION ALL " + "\n";
            }
            // Drops the trailing newline, UNION ALL and newline (12 characters) left after the
            // twentieth SELECT.
            StrSql = StrSql.Remove(StrSql.Length - 12);
            SqlDataReader rdr = record(StrSql, CnnString);
            // Column indexes follow the SELECT order: 0 PLU, 1 item code, 2 and 3 names, 4 price,
            // 5 scale IP, 6 item type, 7 barcode. Each failed send adds 1 to ret.
            while (rdr.Read())
            {
                ret = ret + GoodInfo_Register(
                    rdr.GetInt32(1),//GoodCode,
                    rdr.GetString(2),//Name1,
                    rdr.GetValue(3).ToString(),//Name2,
                    rdr.GetInt32(4),//Price,
                    rdr.GetInt32(6),//ItemType
                    1,//AlterPrice,
                    rdr.GetValue(7).ToString(),//Barcode,
                    rdr.GetInt32(6),//ItemCode,
                    0,//Section,
                    rdr.GetInt32(0).ToString(),//PLU,
                    rdr.GetInt32(5));//ScaleIP
            }

            return ret;
        }
    }
}
