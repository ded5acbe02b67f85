using Calbevan.Feature.Base.CallerID;
using Calbevan.Feature.CallerID.Define.Interfaces;
using System;
using System.Collections.Generic;


namespace Calbevan.Feature.CallerID.Define
{
    /// <summary>
    /// device properities
    /// </summary>
    public interface ICallerIDDeviceVariable
    {
        /// <summary>
        /// return phonelines
        /// </summary>
        List<IPhoneLine> Lines { get; }
        /// <summary>
        /// return serialnumber
        /// </summary>
        string SerialNumber { get; }
        /// <summary>
        /// return device type (pos or danjeh)
        /// </summary>
        enDeviceType Type { get; }

    }
}
