/*
 * Holds the fields of one phone line as plain settable properties, with no checks, for COM clients
 * to read and write.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    /// <summary>
    /// Represents One Phone Line
    /// </summary>
    [Guid("7AE531A4-4B6E-48A3-B75B-609449280765")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class PhoneLine
    {
        /// <summary>
        /// The public parameterless constructor lets COM clients create instances; unset strings
        /// stay null, and numbers and enums stay zero.
        /// </summary>
        public PhoneLine()
        {

        }
        public int TelPublicLineNumber { get; set; }
        public int TelLocalLineNumber { get; set; }
        public string TelFullPhone { get; set; }
        public string TelCityCode { get; set; }
        public string TelPhone { get; set; }
        public string TelDate { get; set; }
        public int TelRing { get; set; }
        public enLineState TelState { get; set; }
        public int telDuration { get; set; }
        public enSaveState TelSave { get; set; }
    }
}
