namespace Calbevan.Tray.Defines
{
    public enum enDataFlowType
    {
        /// <summary>
        /// Aliases share these values, so one switch cannot case both names.
        /// </summary>
        IPC,
        DbLite,
        // names the tray side (ViaIPC, ViaLiteDB), the device side (Router, DatabaseBuffer) and the host (WindowsMessage) use
        ViaIPC = IPC,
        Router = IPC,
        WindowsMessage = IPC,
        ViaLiteDB = DbLite,
        DatabaseBuffer = DbLite,
    }
}
