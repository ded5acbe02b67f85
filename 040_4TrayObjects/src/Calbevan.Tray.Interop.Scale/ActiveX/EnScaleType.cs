/*
 * Defines a COM-visible enumeration of four scale types with explicit values zero to three.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.Scale.ActiveX
{
    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-111100000202")]
    [ComVisible(true)]
    public enum EnScaleType
    {
        Calmenia = 0,
        Dalbebex = 1,
        TozinLabel = 2,
        TozinPos = 3
    }
}
