/*
 * Describes a COM-visible shortcut key slot: an integer memory, page and key number, plus a text
 * group. ScaleProduct refers to it.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    #region  ScaleHotKey

    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000106")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ScaleHotKey
    {
        public ScaleHotKey()
        {
        }
        public int MemoryNumber { get; set; }
        public int PageNumber { get; set; }
        public int KeyNumber { get; set; }
        public string Group { get; set; }
    }

    #endregion
}
