/*
 * Declares the COM detect event delegate, which passes the line number and the detection text by
 * reference.
 */
using System.Runtime.InteropServices;
namespace CallerIDMonitor1
{
    [TypeIdentifier("fb29260c-c079-4404-97f7-96f32685319e", "CallerIDMonitor1.__CallerIDMonitor_CallerIDDetectEventHandler")]
    public delegate void __CallerIDMonitor_CallerIDDetectEventHandler([In, Out] ref byte Line, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Number);
}
