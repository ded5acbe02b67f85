/*
 * Defines a COM-visible enumeration of three product kinds with fixed values zero to two.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000201")]
    [ComVisible(true)]
    public enum EnProductType
    {
        Weight=0,
        Number=1,
        Enums=2,
    }
}
