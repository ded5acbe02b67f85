using System;

namespace Calbevan.Tray.Enums
{
    public enum EnIPCMessageClientAndTray
    {
        RequestArgument,
        FeatureName,
        Select,
        Exception,
        FeatureStatus,
        Event,
    }
}
