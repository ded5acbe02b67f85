/*
 * Caller-ID feature operations; both take the DeviceBaseInfo owner, and only GetDevices returns a
 * value.
 */
using System.Collections.Generic;
using Calbevan.Feature.Base.CallerID;

namespace Calbevan.Feature.Base
{
    public interface IFeatureCallerID
    {
        List<string> GetDevices(DeviceBaseInfo owner);
        void GetSerialNumber(DeviceBaseInfo owner);
    }
}
