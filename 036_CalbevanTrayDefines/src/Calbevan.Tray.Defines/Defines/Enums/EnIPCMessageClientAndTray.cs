using System;

namespace Calbevan.Tray.Enums
{
    public enum EnIPCMessageClientAndTray
    {
        /// <summary>
        /// Values count from 0 in declaration order, and the aliases below reuse them, so inserting
        /// a member shifts both.
        /// </summary>
        RequestArgument,
        FeatureName,
        Select,
        Exception,
        FeatureStatus,
        Event,
        Disconnect,
        ExceptionResponse,
        FeatureRouterEncourage,
        PairingTest,
        // the device side asks with ArgumentsRequest and waits for ArgumentsResponse; the tray side waits for GetArguments and answers ArgumentsSelect
        ArgumentsRequest = RequestArgument,
        GetArguments = RequestArgument,
        ArgumentsResponse = Select,
        ArgumentsSelect = Select,
        Events = Event,
    }
}
