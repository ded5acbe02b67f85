/*
 * Declares two COM-visible int enums with fixed GUIDs, for line states and save modes.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.CallerID.ActiveX
{
    [Guid("28F0A323-575C-4949-8B14-1C2D7301FA4D")]
    [ComVisible(true)]
    public enum enLineState: int
    {
            /// <summary>
            /// Values are implicit from 0, so NotInit is 0 and Ringing is 6.
            /// </summary>
            NotInit,
            Disconnected,
            Connected,
            DevNotExist,
            HookOff,
            HookOn,
            Ringing,
    }
    [Guid("E9402517-D0AB-4B13-838F-A05B7C84C4CF")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum enSaveState
    {
            None,
            DontSave,
            AutoSave,
            ForceSave,
    }
}
