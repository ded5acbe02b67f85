/*
 * Declares the item record that callers hand to the scale manager, plus a few fixed code sets and
 * a holder for a scale's network address. The _PluItems struct gives each field an explicit
 * marshaling type: strings as BSTR, Tare as an 8-byte double, and the rest as 4-byte integers.
 * This lets an array of these records arrive from unmanaged code before the manager converts it
 * into its own item list. Each enum pins its names to fixed integer values so the codes can travel
 * as plain ints.
 */
using CyveVel;
using System.Net.Sockets;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SadrPosScale;

namespace TozinScale
{
    internal class EnumTypes
    {
        /// <summary>
        /// Field order sets the native layout, because a C# struct without a StructLayout attribute
        /// is laid out sequentially. Reordering or inserting fields would shift every later field
        /// for callers that pass arrays of this struct.
        /// </summary>
        public struct _PluItems
        {
            [MarshalAs(UnmanagedType.BStr)]
            public string Text6;
            [MarshalAs(UnmanagedType.BStr)]
            public string Text5;
            [MarshalAs(UnmanagedType.BStr)]
            public string Text4;
            [MarshalAs(UnmanagedType.BStr)]
            public string Text3;
            [MarshalAs(UnmanagedType.BStr)]
            public string Text2;
            [MarshalAs(UnmanagedType.BStr)]
            public string Text1;
            [MarshalAs(UnmanagedType.BStr)]
            public string PluName;
            [MarshalAs(UnmanagedType.BStr)]
            public string IndexBarcode;
            [MarshalAs(UnmanagedType.R8)]
            public double Tare;
            [MarshalAs(UnmanagedType.I4)]
            public int PluCost;
            [MarshalAs(UnmanagedType.I4)]
            public int UnitPrice;
            [MarshalAs(UnmanagedType.I4)]
            public int TaxRate;
            [MarshalAs(UnmanagedType.BStr)]
            public string Text7;
            [MarshalAs(UnmanagedType.I4)]
            public int TaxNo;
            [MarshalAs(UnmanagedType.I4)]
            public int SaleTimePrint;
            [MarshalAs(UnmanagedType.I4)]
            public int SaleDatePrint;
            [MarshalAs(UnmanagedType.I4)]
            public int ShelfDatePrint;
            [MarshalAs(UnmanagedType.I4)]
            public int BarFlags;
            [MarshalAs(UnmanagedType.I4)]
            public int PrintFormat;
            [MarshalAs(UnmanagedType.I4)]
            public int BarFormat;
            [MarshalAs(UnmanagedType.I4)]
            public int PluUnit;
            [MarshalAs(UnmanagedType.BStr)]
            public string ItemCode;
            [MarshalAs(UnmanagedType.BStr)]
            public string Group;
            [MarshalAs(UnmanagedType.I4)]
            public int DeleteFlag;
            [MarshalAs(UnmanagedType.I4)]
            public int PluNo;
            [MarshalAs(UnmanagedType.I4)]
            public int SendType;
            [MarshalAs(UnmanagedType.I4)]
            public int ShelfDate;
            [MarshalAs(UnmanagedType.I4)]
            public int Result;

            /// <summary>
            /// Takes one argument per field, in declaration order, and copies each one across with
            /// no checks, so null strings and out-of-range codes pass through unchanged.
            /// </summary>
            public _PluItems([MarshalAs(UnmanagedType.BStr)] string _Text6, [MarshalAs(UnmanagedType.BStr)] string _Text5,
                [MarshalAs(UnmanagedType.BStr)] string _Text4, [MarshalAs(UnmanagedType.BStr)] string _Text3,
                [MarshalAs(UnmanagedType.BStr)] string _Text2, [MarshalAs(UnmanagedType.BStr)] string _Text1,
                [MarshalAs(UnmanagedType.BStr)] string _PluName, [MarshalAs(UnmanagedType.BStr)] string _IndexBarcode,
                [MarshalAs(UnmanagedType.R8)] double _Tare, [MarshalAs(UnmanagedType.I4)] int _PluCost,
                [MarshalAs(UnmanagedType.I4)] int _UnitPrice, [MarshalAs(UnmanagedType.I4)] int _TaxRate,
                [MarshalAs(UnmanagedType.BStr)] string _Text7, [MarshalAs(UnmanagedType.I4)] int _TaxNo,
                [MarshalAs(UnmanagedType.I4)] int _SaleTimePrint, [MarshalAs(UnmanagedType.I4)] int _SaleDatePrint,
                [MarshalAs(UnmanagedType.I4)] int _ShelfDatePrint, [MarshalAs(UnmanagedType.I4)] int _BarFlags,
                [MarshalAs(UnmanagedType.I4)] int _PrintFormat, [MarshalAs(UnmanagedType.I4)] int _BarFormat,
                [MarshalAs(UnmanagedType.I4)] int _PluUnit, [MarshalAs(UnmanagedType.BStr)] string _ItemCode,
                [MarshalAs(UnmanagedType.BStr)] string _Group, [MarshalAs(UnmanagedType.I4)] int _DeleteFlag,
                [MarshalAs(UnmanagedType.I4)] int _PluNo, [MarshalAs(UnmanagedType.I4)] int _SendType,
                [MarshalAs(UnmanagedType.I4)] int _ShelfDate, [MarshalAs(UnmanagedType.I4)] int _Result)
            {
                this.Text6 = _Text6;
                this.Text5 = _Text5;
                this.Text4 = _Text4;
                this.Text3 = _Text3;
                this.Text2 = _Text2;
                this.Text1 = _Text1;
                this.PluName = _PluName;
                this.IndexBarcode = _IndexBarcode;
                this.Tare = _Tare;
                this.PluCost = _PluCost;
                this.UnitPrice = _UnitPrice;
                this.TaxRate = _TaxRate;
                this.Text7 = _Text7;
                this.TaxNo = _TaxNo;
                this.SaleTimePrint = _SaleTimePrint;
                this.SaleDatePrint = _SaleDatePrint;
                this.ShelfDatePrint = _ShelfDatePrint;
                this.BarFlags = _BarFlags;
                this.PrintFormat = _PrintFormat;
                this.BarFormat = _BarFormat;
                this.PluUnit = _PluUnit;
                this.ItemCode = _ItemCode;
                this.Group = _Group;
                this.DeleteFlag = _DeleteFlag;
                this.PluNo = _PluNo;
                this.SendType = _SendType;
                this.ShelfDate = _ShelfDate;
                this.Result = _Result;
            }
        }

        /// <summary>
        /// The values are fixed at 0 and 1 so the enum can be cast to and from an int delete flag.
        /// </summary>
        public enum DeletePLUMode
        {
            NotDelete = 0,
            Deleted = 1,
        }

        /// <summary>
        /// Unit codes run from 0 to 6, so casting a raw int of 2 to this enum gives Quantity and 6
        /// gives lb.
        /// </summary>
        public enum PluUnitType
        {
            Default = 0,
            Weight = 1,
            Quantity = 2,
            Kg = 3,
            g = 4,
            ton = 5,
            lb = 6,
        }

        /// <summary>
        /// Names the int print switches such as SaleDatePrint: 0 is No and 1 is Yes.
        /// </summary>
        public enum PrintorNotType
        {
            No = 0,
            Yes = 1,
        }

        /// <summary>
        /// DWL is 0 and CLR is 1, the two values an int send type takes when cast to this enum.
        /// </summary>
        public enum SendType
        {
            DWL = 0,
            CLR = 1,
        }

        /// <summary>
        /// ScaleIpAddress starts as an empty string rather than null, and ScalePort stays 0 until
        /// it is set.
        /// </summary>
        public class _Scales
        {
            public string ScaleIpAddress { get; set; } = "";
            public int ScalePort { get; set; }
        }
    }
}
