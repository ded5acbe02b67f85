/*
 * Base for devices that recognise their own events by matching a list of identifying values
 * against the list that an event carries.
 */
namespace Calbevan.Feature.Base
{
    using Loger;
    using System;
    using System.Collections.Generic;

    public abstract class DeviceBaseInfo
    {
        private Guid ID { get; }

        public int GetUniqueID => UniqueDeviceParameters.GetHashCode();

        public List<object> UniqueDeviceParameters { get; set; }

        public bool IsMine(EventArgsOnEvent e)
        {
            // A null event is logged as an error and treated as not belonging to this device.
            if (e == null)
            {
                Log.Instance.WriteNew(LogMesssageType.Error, "sender is null");
                return false;
            }
            return IsMine(e.UniqueItems);
        }

        /// <summary>
        /// isMine تابع 
        /// برای شناسایی تعلق
        /// </summary>
        public bool IsMine(List<object> UniqueDeviceParametersIn)
        {
            // Compares only the positions both lists share, from last to first, and a null on
            // either side matches anything. For example, own [A, 5] against incoming [A, null, X]
            // gives true. Both lists must be non-null.
            var len = this.UniqueDeviceParameters.Count;
            if (UniqueDeviceParametersIn.Count < len)
                len = UniqueDeviceParametersIn.Count;
            for (var i = len - 1; i >= 0; i--)
                if (UniqueDeviceParametersIn[i] != null && this.UniqueDeviceParameters[i] != null && this.UniqueDeviceParameters[i].GetHashCode() != UniqueDeviceParametersIn[i].GetHashCode())
                    return false;
            return true;
        }
    }
}
