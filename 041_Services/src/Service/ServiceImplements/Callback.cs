/*
 * Declares delegate types for event-style notifications: a named event with variable arguments,
 * exception and test strings, a method list, and a delivery report with reference number,
 * timestamps and status.
 */
using System;
using System.ServiceModel;

using Calbevan.Tray.Common;
using Calbevan.Tray.Common.Storage;
using Calbevan.Tray.Common.Storage.Records;
using Calbevan.Feature.Base;
using Calbevan.Feature.Router;

namespace Calbevan.Tray.Service
{
    public delegate void OnEvent(string EventName, params object[] Arguments);

    public delegate void OnException(string exception);

    public delegate void OnTest(string Argument);

    public delegate void OnGetMethods(MethodInfo[] Methods);

    public delegate void OnGetDelivery(RecordDeviceID device, string Phone, int ReferenceNumber, DateTime SendTimeStamp, DateTime DeliveryTimeStamp, bool Status);
}
