/*
 * Declares the callback shapes, a product category enum and an internal contract for a
 * per-connection client that talks to scales. Commands are void methods that mostly take a scale
 * name, and connection changes, received data and delivered products are reported through four
 * events. The TRACE symbol keeps calls to System.Diagnostics.Trace compiled in this file.
 */
#define TRACE
using System.Net.Sockets;
using System.Collections.Generic;
using System.Security.Principal;
using System.Runtime.Serialization.Formatters.Binary;
using Calbevan.Loger;
using DrabeRix;

namespace DrabeRix
{
    /// <summary>
    /// Connect and disconnect share one signature, with the port passed as a string rather than a
    /// number.
    /// </summary>
    public delegate void OnConnectCalmeniaClientDelegate(string address, string port);
    public delegate void OnDisconnectCalmeniaClientDelegate(string address, string port);
    /// <summary>
    /// Received data arrives already as a string, tagged with the sender's address and port.
    /// </summary>
    public delegate void OnReciveDataFromCalmeniaClientDelegate(string address, string port, string data);
    /// <summary>
    /// Unlike the other three callbacks, a delivery identifies the scale by name and IP and carries
    /// the product model.
    /// </summary>
    public delegate void OnDeliveredProductToCalmeniaClientDelegate(string scaleName, string scaleIp, ProductModel product);

    /// <summary>
    /// Members take the default values 0, 1 and 2 in order, so reordering them changes their
    /// underlying numbers.
    /// </summary>
    public enum ProductType
    {
        Weight,
        Number,
        Enums
    }

   /// <summary>
   /// Being internal, this contract can only be implemented and used inside its own assembly.
   /// </summary>
   internal interface ICalmeniaClientThread
    {
        string ScaleAddress { get; set; }
        string MemoryNumber { get; set; }

        event OnConnectCalmeniaClientDelegate OnConnectCalmeniaClient;
        event OnDisconnectCalmeniaClientDelegate OnDisconnectCalmeniaClient;
        event OnReciveDataFromCalmeniaClientDelegate OnReciveDataFromClient;
        event OnDeliveredProductToCalmeniaClientDelegate OnDeliveredProductToCalmeniaClient;

        void CallCalmeniaScale();
        void GetPassword(string scaleName);
        void GetScaleSerialNumber(string scaleName);
        void SetDailySaleState(string scaleName, string State);
        void SetPhone1(string scaleName, string Phone1);
        void SetPhone2(string scaleName, string Phone2);
        void SetPhone3(string scaleName, string Phone3);
        void GetPhone1(string scaleName);
        void GetPhone2(string scaleName);
        void GetPhone3(string scaleName);
        void SetHeaderLine1(string scaleName, string HeaderLine1);
        void SetHeaderLine2(string scaleName, string HeaderLine2);
        void GetHeaderLine1(string scaleName);
        void GetHeaderLine2(string scaleName);
        void SetFooterLine1(string scaleName, string FooterLine1);
        void SetFooterLine2(string scaleName, string FooterLine2);
        void GetFooterLine1(string scaleName);
        void GetFooterLine2(string scaleName);
        void ClearAllProductFromMemory(string scaleName);
        void ClearProductFromScaleByMemoryNumber(string scaleName, string MemoryNumber);
        void FindFirstBlankMemoryNumber(string scaleName, string startMemoryNumberFrom);
        void EnablePassword(string scaleName);
        void DisablePassword(string scaleName);
        void GetDateTime(string scaleName);
        void SetPassword(string scaleName, string password);
        void SetRealTimeClock(string scaleName, string dateTime);
        /// <summary>
        /// The single object parameter matches the WaitCallback shape used by
        /// ThreadPool.QueueUserWorkItem.
        /// </summary>
        void HandleConnection(object state);
        void SendProductListToScale(string ScaleName, List<ProductModel> productList);
        void GetProductByMemoryNumber(string scaleName, string memoryNumber);
        void GetUnReadFactorsFromScale(string scaleName);
        void SendAckFactorToScale(string scaleName, string memoryNumber);
        void OnSendDataToClient(string data);
        /// <summary>
        /// The start index and offset are passed as strings, not integers.
        /// </summary>
        void GetProductListFromScale(string scaleName, string startIndex, string offset);
        void GetDisplayInfo(string scaleName);
        /// <summary>
        /// Apart from the property getters, this is the only member that returns a value; every
        /// other method is void.
        /// </summary>
        bool IsConnected();
    }

    
}
