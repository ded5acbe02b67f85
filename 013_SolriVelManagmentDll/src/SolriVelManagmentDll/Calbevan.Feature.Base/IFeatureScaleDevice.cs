/*
 * Lists the scale commands a feature accepts for each owner device. Each takes DeviceBaseInfo and,
 * where it needs input, a MessageParameterItem wrapping a typed argument such as a memory number,
 * a slice, a date or product items. All return void except IsDeviceReady, so no command hands back
 * scale data from the call itself.
 */
using Calbevan.Communication;
using Calbevan.Feature.Base.Communication.Hardware;
using Calbevan.Feature.Base.Scale.Hardware;
using Calbevan.Communication.IPC;

namespace Calbevan.Feature.Base
{
    public interface IFeatureScaleDevice
    {
        void ClearProducts(DeviceBaseInfo owner);

        void RemoveProductByMemoryNumber(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e);
        void SetDateTime(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleDateTime> e);
        void SetConfigs(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<IScaleDetail>> e);

        /// <summary>
        /// Takes a memory-number slice argument, while GetProduct takes a single memory number.
        /// </summary>
        void GetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberSlice> e);
        void GetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e);
        void GetFactor(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumber> e);
        void GetFactorByDate(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleMemoryNumberDate> e);

        /// <summary>
        /// SetProducts takes a collection argument and SetProduct a single item, both of
        /// ScaleProductBase.
        /// </summary>
        void SetProducts(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItems<ScaleProductBase>> e);
        void SetProduct(DeviceBaseInfo owner, MessageParameterItem<MessageArgumentNetworkScaleInfoItem<ScaleProductBase>> e);


        void GetDateTime(DeviceBaseInfo owner);

        void GetLastFactor(DeviceBaseInfo owner);

        void GetUnReadFactors(DeviceBaseInfo owner);

        void GetFirstBlankMemoryNumber(DeviceBaseInfo owner);

        void GetScaleInfo(DeviceBaseInfo owner);

        void GetScaleWeight(DeviceBaseInfo owner);

        bool IsDeviceReady(DeviceBaseInfo owner);

        void SetZero(DeviceBaseInfo owner);
        void SetTare(DeviceBaseInfo owner);
        void SetCalibration(DeviceBaseInfo owner);
    }
}
