/*
 * Declares the COM contract a native host uses to drive a POS adapter. Every result is marshalled
 * as a BSTR string or a 32-bit integer. Alongside it are the enums that select the connection and
 * identify the device family, the response codes used as error keys, and two exception types used
 * when validating a LAN address.
 */
using System;
using System.Runtime.InteropServices;

namespace Pos
{
    /// <summary>
    /// The fixed GUID is the interface's COM identity. Because it derives from IUnknown, clients
    /// call members by vtable slot order, so adding or reordering members changes the layout native
    /// callers depend on.
    /// </summary>
    [GuidAttribute("01FBDC27-DE49-4314-8E30-C709D74CD08D"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPos
    {
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPAN();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetBIN();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTransactionDate();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTransactionTime();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAccountNumber();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTerminalNumber();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTraceNumber();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetReferenceNumber();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCardNumber();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceResposeCode();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDeviceResposeMessage();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPosErrorMessage();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSystemErrorMessage();

        /// <summary>
        /// 0 means no error, -1 means a system error only, and other values are device response
        /// codes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        int HaveError();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetBatchNumber();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetMerchantID();

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAssignedPort();

        [return: MarshalAs(UnmanagedType.I4)]
        int GetPosType();

        [return: MarshalAs(UnmanagedType.I4)]
        int IsBusy();

        [return: MarshalAs(UnmanagedType.I4)]
        int SupportCardSwapNotify();

        [return: MarshalAs(UnmanagedType.I4)]
        int SupportMultiPayment();

        [return: MarshalAs(UnmanagedType.I4)]
        int SupportRefund();
        [return: MarshalAs(UnmanagedType.I4)]
        int SupportBillPayment();
        [return: MarshalAs(UnmanagedType.I4)]
        int SupportTransfer();
        [return: MarshalAs(UnmanagedType.I4)]
        int SupportPrinting();

        /// <summary>
        /// Amount is a 32-bit integer in the device's currency unit. A result of 1 means the
        /// request was sent and 0 means it was refused.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I4)]
        int Pay([MarshalAs(UnmanagedType.I4)]int amount, [MarshalAs(UnmanagedType.BStr)]string printMessage);
        void Dispose();
    }

    /// <summary>
    /// Selects the constructor branch: Serial treats the address as a COM port name, and Lan treats
    /// it as "ip" or "ip:port".
    /// </summary>
    public enum ConnectionType
    {
        Serial = 0,
        Lan = 1
    };

    /// <summary>
    /// GetPosType returns these numbers to the host.
    /// </summary>
    public enum PosType
    {
        MellatGX8= 1,
        Parsian=2,
        Saderat=3,
        Saman =4,
        Parsian1 = 5,
        Irankish_AMP = 6,
        AsanPardakht_VX520 = 7,
        Irankish_PAX_S800 = 8,

        Parsian_Lan = 9,
        Parsian_Serial = 10
    };

    /// <summary>
    /// Response codes that CreateErrors uses as dictionary keys next to literal codes; each value
    /// must differ from the literal keys.
    /// </summary>
    internal enum ParsainV1Messages
    {
        Success = 0, NetworkError = 50, Cancel=99, WrongPrice=64
    }

    /// <summary>
    /// Raised when a LAN address string has no host part. The serialization constructor lets it be
    /// rebuilt after crossing a remoting or serialization boundary.
    /// </summary>
    [Serializable]
    class ParameterIsInvalidException : Exception
    {
        public ParameterIsInvalidException()
        {
        }

        public ParameterIsInvalidException(string message) : base(message)
        {
        }

        public ParameterIsInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ParameterIsInvalidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

    }

    /// <summary>
    /// Raised when the port part of a LAN address fails to parse.
    /// </summary>
    [Serializable]
    class PortIsInvalidException : Exception
    {
        public PortIsInvalidException()
        {
        }

        public PortIsInvalidException(string message) : base(message)
        {
        }

        public PortIsInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected PortIsInvalidException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

    }
}
