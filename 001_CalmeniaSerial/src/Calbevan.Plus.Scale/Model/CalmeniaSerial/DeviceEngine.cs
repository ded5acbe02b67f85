/*
 * Drives a scale over a serial link by handing each IDeviceEngine request to one Calmenia
 * DeviceEngineBase created for ConnectionType.Serial. This class holds no device state of its own.
 * Every operation except SetProduct is passed through unchanged with the same owner and message
 * arguments. Events raised by the base engine are re-raised through this class's OnEvent.
 */
using System;
using Calbevan.Communication.Defines;
using Calbevan.Communication.IPC;
using Calbevan.Feature.Base;
using Calbevan.Feature.Scale.Calmenia;

namespace Calbevan.Feature.Scale.CalmeniaSerial
{
    public class DeviceEngine : IDeviceEngine
    {
        /// <summary>
        /// The single engine that does the device work, created once in the constructor; every
        /// forwarding method below calls into this instance.
        /// </summary>
        Calmenia.DeviceEngineBase deviceEngineBase;

        public DeviceEngine()
        {
            deviceEngineBase = new DeviceEngineBase(ConnectionType.Serial);
            // Subscribing here, before any request can be made, means events from the first call
            // onward reach OnEvent subscribers.
            deviceEngineBase.OnEvent += DeviceEngineBase_OnEvent;
        }

        private void DeviceEngineBase_OnEvent(object sender, EventArgsOnEvent e)
        {
            // The null-conditional call skips raising when nothing is subscribed; sender is passed
            // on as received, so handlers see the base engine as the source, not this wrapper.
            OnEvent?.Invoke(sender, e);
        }

        public event EventHandler<EventArgsOnEvent> OnEvent;

        public void ClearProducts(DeviceBaseInfo owner)
        {
            deviceEngineBase.ClearProducts(owner);
        }

        /// <summary>
        /// Connect, like OnMethodBegin, OnMethodEnd and Test, takes a plain object owner rather
        /// than a DeviceBaseInfo, and passes it on as given.
        /// </summary>
        public void Connect(object owner)
        {
            deviceEngineBase.Connect(owner);
        }

        public void GetDateTime(DeviceBaseInfo owner)
        {
            deviceEngineBase.GetDateTime(owner);
        }

        public void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            deviceEngineBase.GetFactor(owner, e);
        }

        public void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e)
        {
            deviceEngineBase.GetFactorByDate(owner, e);
        }

        public void GetFirstBlankMemoryNumber(DeviceBaseInfo owner)
        {
            deviceEngineBase.GetFirstBlankMemoryNumber(owner);
        }

        public void GetLastFactor(DeviceBaseInfo owner)
        {
            deviceEngineBase.GetLastFactor(owner);
        }

        public void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            deviceEngineBase.GetProduct(owner,e);
        }

        public void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e)
        {
            deviceEngineBase.GetProducts(owner,e);
        }

        public void GetScaleInfo(DeviceBaseInfo owner)
        {
            deviceEngineBase.GetScaleInfo(owner);
        }

        public void GetScaleWeight(DeviceBaseInfo owner)
        {
            deviceEngineBase.GetScaleWeight(owner);
        }

        public void GetUnReadFactors(DeviceBaseInfo owner)
        {
            deviceEngineBase.GetUnReadFactors(owner);
        }

        /// <summary>
        /// This is the only member that returns a value; the readiness flag comes straight from the
        /// base engine with no extra check.
        /// </summary>
        public bool IsDeviceReady(DeviceBaseInfo owner)
        {
            return deviceEngineBase.IsDeviceReady(owner);
        }

        /// <summary>
        /// Begin and end notifications are forwarded separately; this class does not check that
        /// they come in pairs.
        /// </summary>
        public void OnMethodBegin(object owner)
        {
            deviceEngineBase.OnMethodBegin(owner);
        }

        public void OnMethodEnd(object owner)
        {
            deviceEngineBase.OnMethodEnd(owner);
        }

        public void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e)
        {
            deviceEngineBase.RemoveProductByMemoryNumber(owner, e);
        }

        public void SetCalibration(DeviceBaseInfo owner)
        {
            deviceEngineBase.SetCalibration(owner);
        }

        public void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e)
        {
            deviceEngineBase.SetConfigs(owner, e);
        }

        public void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e)
        {
            deviceEngineBase.SetDateTime(owner, e);
        }

        public void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e)
        {
            // Always throws here, and the base engine is never called. Writing a product through
            // this engine goes through SetProducts, which does forward.
            throw new NotSupportedException();
        }

        public void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e)
        {
            deviceEngineBase.SetProducts(owner, e);
        }

        public void SetTare(DeviceBaseInfo owner)
        {
            deviceEngineBase.SetTare(owner);
        }

        public void SetZero(DeviceBaseInfo owner)
        {
            deviceEngineBase.SetZero(owner);
        }

        /// <summary>
        /// The string payload is forwarded untouched; no checks are made on it here.
        /// </summary>
        public void Test(object owner, MessageParameterItem<string> e)
        {
            deviceEngineBase.Test(owner, e);
        }
    }
}
