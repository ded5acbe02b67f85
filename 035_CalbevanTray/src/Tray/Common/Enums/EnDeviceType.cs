/*
 * Device kinds numbered in spaced groups, plus a callback type receiving a scale factor.
 */
using Calbevan.Feature.Base;

namespace Calbevan.Tray.Common
{
    public enum EnDeviceType
    {
        None = 0,
        ScaleWeight = 1,
        ScaleBill = 2,
        CallerID = 11,
        Communication = 21
    }

    public delegate void OnFactor(ScaleFactorBase factor);
}
