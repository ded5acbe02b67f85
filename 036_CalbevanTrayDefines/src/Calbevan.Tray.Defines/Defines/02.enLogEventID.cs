/*
 * Log event identifiers: unset is 0 and the rest count up from 1000, so RequestCIDRInfo is 1001
 * and DatabaseInsert is 1016.
 */
namespace Calbevan.Tray.Defines
{
    public enum enLogEventID
    {
        unset,
        ErrorDllIO = 1000,
        RequestCIDRInfo,
        CreateObject,
        AdapterConnect,
        AdapterDisconnect,
        AdapterCheckDevice,
        AdapterConnectDevice,
        ConnectDevice,
        EventDevice,
        DisconnectDevice,
        AddDevice,
        AddDeviceLine,
        UpdateDevice,
        UnknownMessage,
        ServiceStart,
        ServiceStop,
        DatabaseInsert
    }
}
