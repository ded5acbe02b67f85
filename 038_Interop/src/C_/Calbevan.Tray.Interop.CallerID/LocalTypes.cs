/*
 * COM-visible enums whose fixed GUIDs and explicit values are what COM clients see, so existing
 * members must keep their numbers; device types start at 1 and caller ID types at 0.
 */
using System;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    [System.Runtime.InteropServices.Guid("899A8A48-CBE0-49D5-B6AF-8E3A970DAC92"), System.Runtime.InteropServices.ComVisible(true)]
    public enum EnDeviceType
    {
        Unknown = 1,
        SRL = 2,
        POSCom = 3,
        POS95X = 4,
        TildaHID = 5,
        Danjeh1 = 6
    }
    [System.Runtime.InteropServices.Guid("F05D8414-055B-489E-9DBC-7F0910A7881F"), System.Runtime.InteropServices.ComVisible(true)]
    public enum EnCallerIDType
    {
        Danjeh = 0,
        DanjehOld = 1,
        Pos = 2,
        TLine = 3
    }
}
