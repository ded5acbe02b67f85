/*
 * Exposes static entry points, with marshaling attributes for unmanaged callers, that drive
 * networked scales and a serial POS scale through DynamicMethodDeclare. InitScale must run first,
 * because it builds the SQL objects, the Scales list and the itemsToSend queue before asking
 * DynamicMethodDeclare to connect. Items reach a scale in two ways: SendItems_ converts a struct
 * array and sends it at once, while AddItems queues single items that SendItems later flushes.
 * Both send paths find the scale in Scales by IP and port under a lock, and they pause invoice
 * fetching during the transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Data.SqlClient;
using System.Data;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using CyveVel;
using SadrPosScale;

namespace TozinScale
{
    internal static class TozinScaleManager
    {
        public static SqlConnection sqlCnn;
        public static SqlCommand sqlComm;
        public static SqlDataReader sqlReader;
        /// <summary>
        /// Both send methods lock on this list while searching it.
        /// </summary>
        public static List<ScaleConnector> Scales;
        public static string dbConnection;

        /// <summary>
        /// Created only after InitScale parses the connection string; until then AddItems and
        /// SendItems fail inside their try blocks and return false.
        /// </summary>
        public static List<PluItems> itemsToSend;

        public static bool InitScale([MarshalAs(UnmanagedType.BStr)]string DBConnection)
        {
            try
            {
                Scales = new List<ScaleConnector>();

                try
                {
                    // Removes the first provider clause, found case-insensitively, through its
                    // semicolon, because SqlConnection rejects a Provider keyword. For example,
                    // "Provider=SQLOLEDB;Data Source=db;" gives index 0 and lastIndex 17, so 18
                    // characters are removed. A string with no provider text, or no semicolon
                    // after it, makes IndexOf or Remove throw, so the message is shown and false
                    // is returned.
                    int index = DBConnection.ToLower().IndexOf("provider", 0);
                    int lastIndex = DBConnection.IndexOf(";", index);

                    DBConnection = DBConnection.Remove(index, lastIndex - index + 1);
                    dbConnection = DBConnection;
                    sqlCnn = new SqlConnection(DBConnection);
                    sqlComm = new SqlCommand("", sqlCnn);

                    itemsToSend = new List<PluItems>();
                }
                catch (Exception ex)
                {
                    DynamicMethodDeclare.ShowMessage("connection Exception :: " + ex.Message);
                    return false;
                }

                // Init succeeds only if the scale connection step also succeeds.
                return DynamicMethodDeclare.ConnectToScales();
            }
            catch
            {
                return false;
            }
        }

        public static void ConnectToScale([MarshalAs(UnmanagedType.BStr)]string _IP, [MarshalAs(UnmanagedType.I4)]int _Port, [MarshalAs(UnmanagedType.Bool)] bool _AutoGetInvoice)
        {
            DynamicMethodDeclare.ConnectToScale(_IP, _Port, _AutoGetInvoice);
        }

        /// <summary>
        /// Sends a caller's array straight to one scale and never touches itemsToSend.
        /// SizeParamIndex 1 tells the marshaler that _numberItems holds the array length. The
        /// method returns true only when the scale is found, the converted list is non-empty and
        /// SendPLU returns 0.
        /// </summary>
        public static bool SendItems_([MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Struct, SizeParamIndex = 1)]EnumTypes._PluItems[] _myItems, [MarshalAs(UnmanagedType.I4)]int _numberItems, [MarshalAs(UnmanagedType.BStr)]string _IP, [MarshalAs(UnmanagedType.I4)]int _Port)
        {
            try
            {
                bool returnValue = false;
                DynamicMethodDeclare.ShowMessage("send items");
                List<PluItems> myItems = DynamicMethodDeclare.StructToList_Plu(_myItems);
                ScaleConnector scaleItem = null;

                lock (Scales)
                {
                    // A malformed _IP makes IPAddress.Parse throw, which lands in the catch and
                    // returns false.
                    scaleItem = Scales.Where(x => x.IP.Equals(IPAddress.Parse(_IP)) && x.Port == _Port).FirstOrDefault();
                };

                if (scaleItem != null && myItems.Count != 0)
                {
                    // Invoice fetching is restarted whether or not SendPLU returns 0.
                    scaleItem.StopGetInvoice();
                    int result = scaleItem.SendPLU(myItems);
                    scaleItem.StartGetInvoice();
                    if (result == 0)
                    {
                        returnValue = true;
                    }
                }

                return returnValue;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds one item and appends it to itemsToSend for a later SendItems; the texts are left
        /// empty, and tare, cost, tax and the flags are 0. A _pluUnit of 0 becomes Weight, 1
        /// becomes Quantity and any other value becomes Default, so passing 2 gives Default. A
        /// _deleteFlag or _sendType of 0 maps to NotDelete or DWL, and any other value maps to
        /// Deleted or CLR.
        /// </summary>
        public static bool AddItems([MarshalAs(UnmanagedType.BStr)]string _itemCode,
            [MarshalAs(UnmanagedType.I4)]int _pluNo, [MarshalAs(UnmanagedType.I4)]int _pluUnit,
            [MarshalAs(UnmanagedType.BStr)]string _pluName, [MarshalAs(UnmanagedType.I4)]int _unitPrice,
            [MarshalAs(UnmanagedType.I4)]int _taxRate, [MarshalAs(UnmanagedType.BStr)]string _barCode,
            [MarshalAs(UnmanagedType.I4)]int _sendType,
            [MarshalAs(UnmanagedType.I4)]int _deleteFlag)
        {
            try
            {
                List<PluItems> addItems = new List<PluItems>();

                PluItems newItem =
                    new PluItems
                    {
                        BarFlags = (int)0,
                        BarFormat = (int)0,
                        DeleteFlag = (DeletePLUMode)(_deleteFlag == 0 ? DeletePLUMode.NotDelete : DeletePLUMode.Deleted),
                        Group = "",
                        IndexBarcode = _barCode,
                        ItemCode = _itemCode,
                        PluCost = 0,
                        PluName = _pluName,
                        PluNo = _pluNo,
                        PluUnit = (PluUnitType)(_pluUnit == 0 ? PluUnitType.Weight : (_pluUnit == 1 ? PluUnitType.Quantity : PluUnitType.Default)),
                        PrintFormat = (int)0,
                        Result = (int)0,
                        SaleDatePrint = (PrintorNotType)PrintorNotType.No,
                        SaleTimePrint = (PrintorNotType)PrintorNotType.No,
                        SendType = (SendType)(_sendType == 0 ? SendType.DWL : SendType.CLR),
                        ShelfDate = (int)(0),
                        ShelfDatePrint = (PrintorNotType)PrintorNotType.No,
                        Tare = 0,
                        TaxNo = (int)0,
                        TaxRate = (int)0,
                        Text1 = "",
                        Text2 = "",
                        Text3 = "",
                        Text4 = "",
                        Text5 = "",
                        Text6 = "",
                        Text7 = "",
                        UnitPrice = (int)(_unitPrice),
                    };

                addItems.Add(newItem);
                // Nothing checks for an existing PluNo, so adding the same item twice queues it
                // twice.
                itemsToSend.Add(newItem);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// If the scale is not in Scales or the queue is empty, the method returns false and leaves
        /// the queue untouched.
        /// </summary>
        public static bool SendItems([MarshalAs(UnmanagedType.BStr)]string _ip, [MarshalAs(UnmanagedType.I4)]int _port)
        {
            try
            {
                bool returnValue = false;

                ScaleConnector scaleItem = null;

                lock (Scales)
                {
                    scaleItem = Scales.Where(x => x.IP.Equals(IPAddress.Parse(_ip)) && x.Port == _port).FirstOrDefault();
                };

                if (scaleItem != null && itemsToSend.Count != 0)
                {
                    scaleItem.StopGetInvoice();
                    // i runs from 0 through 10, giving up to 11 attempts. The first result of 0
                    // restarts fetching, clears the queue and returns true. If every attempt
                    // fails, fetching restarts below and the queue is kept for the next call.
                    for (int i = 0; i <= 10; i++)
                    {
                        int result = scaleItem.SendPLU(itemsToSend);
                        if (result == 0)
                        {
                            scaleItem.StartGetInvoice();
                            returnValue = true;
                            itemsToSend.Clear();
                            return true;
                        }
                    }
                    scaleItem.StartGetInvoice();
                }

                return returnValue;
            }
            catch
            {
                return false;
            }
        }

        public static void GetInvoice([MarshalAs(UnmanagedType.BStr)]string _IP, [MarshalAs(UnmanagedType.I4)]int _Port)
        {
            DynamicMethodDeclare.GetScaleInvoice(_IP, _Port);
        }

        public static void InitPosScale(nint windowHandle, [MarshalAs(UnmanagedType.BStr)]
            string _PortName,
            [MarshalAs(UnmanagedType.I4)]
            int _BaudRate)
        {
            DynamicMethodDeclare.ConnectToPosScale(windowHandle, _PortName, _BaudRate);
        }
        /// <summary>
        /// Returns the stored weight string as a UTF-16 pointer; it reads a field and sends no
        /// request to the scale.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]
        public static string GetWeightPosScale()
        {
            return DynamicMethodDeclare._lastWeight;
        }

        public static void CalibrationPosScale()
        {
            // Unlike the other POS calls, this one uses posScaleDevice directly and has no try
            // block, so an exception reaches the caller.
            DynamicMethodDeclare.posScaleDevice.SendKey(SadrPosScale.KeyType.Calibration);
        }

        public static void StopPosScale()
        {
            DynamicMethodDeclare.DisconnectFromPosScale();
        }
    }
}
