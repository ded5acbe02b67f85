/*
 * Declares delegate signatures for callbacks that deliver a received text message, a USSD
 * response, a test argument and a collection of method descriptions; a handler must match these
 * parameter lists exactly.
 */
using System;

namespace Calbevan.Tray.Interop.Communication.ActiveX
{
    #region Delegates
    public delegate void OnGetMessage(string ServiceLocation, string DeviceID, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts);
    public delegate void OnGetUSSDResponse(string ServiceLocation, string DeviceID, string Message, string Status);
    public delegate void OnTest(string Argument);
    public delegate void OnGetMethods(Calbevan.Feature.Base.ActivX.MethodInfoCollection Methods);
    #endregion
}
