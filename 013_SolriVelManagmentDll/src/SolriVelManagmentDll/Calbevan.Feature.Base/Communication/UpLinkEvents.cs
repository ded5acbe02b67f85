/*
 * Declares the callbacks for communication devices, each passing the IDevice that raised it first.
 * Received messages carry a reference number, sequence number and total part count beside the
 * text. The scale namespace declares three delegates with the same names that take IScaleDevice
 * instead.
 */
using System;
using Calbevan.Communication;


namespace Calbevan.Feature.Base.Communication.Hardware
{
    public delegate void OnDeviceInfoDelegate(IDevice device);
    public delegate void OnConnectDeviceDelegate(IDevice device);
    public delegate void OnDisconnectDeviceDelegate(IDevice device);
    public delegate void OnGetUSSDResponse(IDevice device, string Message, string Status);
    public delegate void OnGetMessage(IDevice device, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts);
    public delegate void OnGetDelivery(IDevice device, string Phone, int ReferenceNumber, DateTime SendTimeStamp, DateTime DeliveryTimeStamp, bool Status);










}
