/*
 * Exposes one COM-visible object whose public fields each hold a new instance of a separate
 * ActiveX class, so COM clients reach scale, caller ID and communication through one object.
 */
using System;
using System.Runtime.InteropServices;

namespace Calbevan.Tray.Interop.All
{
    // Unique GUID for the combined ActiveX control
    [Guid("AAAAAAAA-BBBB-CCCC-DDDD-911100000000")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CalbevanAllActiveX
    {
        /// <summary>
        /// Each field is created when this object is constructed, so every instance owns its own
        /// three sub-objects, reachable by the fixed DispIds 200 to 202.
        /// </summary>
        [DispId(200)] public Scale.ActiveX.SolriVelActiveX Scale = new Scale.ActiveX.SolriVelActiveX();
        [DispId(201)] public CallerID.ActiveX.CalbevanCallerIDActiveX CallerID = new CallerID.ActiveX.CalbevanCallerIDActiveX();
        [DispId(202)] public Communication.ActiveX.CalbevanCommunicationActiveX Communication = new Communication.ActiveX.CalbevanCommunicationActiveX();

    }
}
