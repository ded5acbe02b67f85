namespace Calbevan.Tray.Defines
{
    public enum enDataFlowType
    {
        IPC,
        DbLite,
        
    }
}
