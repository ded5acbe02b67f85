/*
 * Describes one received call as a COM-visible record of settable fields, with the line held as a
 * string.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Feature.Base
{
    [ComVisible(true)]
    public interface ICallerIDCall
    {
        string SerialNumber { get; set; }
        string DeviceLine { get; set; }
        string PhoneNumber { get; set; }
        string CityCode { get; set; }
        DateTime Date { get; set; }
    }
}
