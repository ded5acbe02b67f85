/*
 * Implements both the scale and the communication callback contracts on one object, so a WCF
 * client built on an InstanceContext over it can receive either kind. Each callback appends a
 * single "Name|arg|…" string to a blocking queue, and a test takes from that queue with WaitFor,
 * matching on the callback's method name, which nameof keeps in step with the method.
 */
using System;
using System.Collections.Concurrent;
using Calbevan.Feature.Base;
using Calbevan.Tray.Common.CalbevanTrayService;
using Calbevan.Tray.Common.Storage.Records;

namespace Calbevan.Tray.Service.Tests
{
    /// <summary> A client's callback object: records each callback as "Name|argument|…" </summary>
    public class Callbacks : IFeatureScaleClientCallback, IFeatureCommunicationClientCallback
    {
        /// <summary>
        /// Callback calls add to it and WaitFor takes from it; BlockingCollection lets these run on
        /// different threads.
        /// </summary>
        public BlockingCollection<string> Received { get; } = new BlockingCollection<string>();

        /// <summary> The next callback whose record starts with this name, or null after the timeout </summary>
        public string WaitFor(string name, int timeoutMilliseconds = 30000)
        {
            var until = DateTime.Now.AddMilliseconds(timeoutMilliseconds);
            // The time left is worked out again on each pass and clamped at 0, so after the
            // deadline TryTake only returns an item already queued. Records of other names taken
            // here are dropped, not put back, e.g. waiting for "OnGetDelivery" discards a queued
            // "OnCommunicationConnect|…".
            while (Received.TryTake(out var next, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
                if (next.StartsWith(name + "|"))
                    return next;
            return null;
        }

        /// <summary>
        /// string.Join writes a null argument as an empty field, e.g. a null product gives
        /// "OnDeliveredProductToScale|&lt;id&gt;|".
        /// </summary>
        private void Add(string name, params object[] arguments) => Received.Add(name + "|" + string.Join("|", arguments));

        public void OnScaleTest(string Argument) => Add(nameof(OnScaleTest), Argument);
        /// <summary>
        /// Only the number of methods is recorded, not their names.
        /// </summary>
        public void OnScaleGetMethods(MethodInfo[] Methods) => Add(nameof(OnScaleGetMethods), Methods.Length);
        public void OnScaleException(string exception) => Add(nameof(OnScaleException), exception);
        public void OnScaleDisconnect(string DeviceID) => Add(nameof(OnScaleDisconnect), DeviceID);
        public void OnScaleConnect(string DeviceID) => Add(nameof(OnScaleConnect), DeviceID);
        public void OnClearAllMemory(string DeviceID) => Add(nameof(OnClearAllMemory), DeviceID);
        public void OnClearMemoryByNumber(string DeviceID, int MemoryNumber) => Add(nameof(OnClearMemoryByNumber), DeviceID, MemoryNumber);
        public void OnDeliveredProductToScale(string DeviceID, ScaleProductBase product) => Add(nameof(OnDeliveredProductToScale), DeviceID, product?.Name);
        public void OnGetBlankMemoryNumber(string DeviceID, int MemoryNumber) => Add(nameof(OnGetBlankMemoryNumber), DeviceID, MemoryNumber);
        /// <summary>
        /// Formatted to the minute, so a test can compare fixed text in which the seconds do not
        /// appear.
        /// </summary>
        public void OnGetDateTime(string DeviceID, DateTime datetime) => Add(nameof(OnGetDateTime), DeviceID, datetime.ToString("yyyy-MM-dd HH:mm"));
        public void OnGetFactor(string DeviceID, ScaleFactorBase factor) => Add(nameof(OnGetFactor), DeviceID, factor?.MemoryNumber);
        /// <summary>
        /// Only the number of products is kept.
        /// </summary>
        public void OnGetProduct(string DeviceID, ScaleProductBase[] products) => Add(nameof(OnGetProduct), DeviceID, products.Length);
        public void OnWeightChange(string ServiceLocation, string DeviceID, double value) => Add(nameof(OnWeightChange), DeviceID, value);

        public void OnCommunicationTest(string Argument) => Add(nameof(OnCommunicationTest), Argument);
        public void OnCommunicationGetMethods(MethodInfo[] Methods) => Add(nameof(OnCommunicationGetMethods), Methods.Length);
        public void OnCommunicationException(string exception) => Add(nameof(OnCommunicationException), exception);
        public void OnCommunicationDisconnect(RecordDeviceID device) => Add(nameof(OnCommunicationDisconnect), device.DeviceID);
        public void OnCommunicationConnect(RecordDeviceID device) => Add(nameof(OnCommunicationConnect), device.DeviceID);
        /// <summary>
        /// Only the device, phone, reference and text are kept; the sequence number, timestamp and
        /// part count are dropped.
        /// </summary>
        public void OnGetMessage(RecordDeviceID device, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts) =>
            Add(nameof(OnGetMessage), device.DeviceID, Phone, ReferenceNumber, TextMessage);
        public void OnGetDelivery(RecordDeviceID device, string Phone, int ReferenceNumber, DateTime TimeStamp, bool Status) => Add(nameof(OnGetDelivery), device.DeviceID, Phone, ReferenceNumber, Status);
        public void OnGetUSSDResponse(RecordDeviceID device, string Message, string Status) => Add(nameof(OnGetUSSDResponse), device.DeviceID, Message, Status);
    }
}
