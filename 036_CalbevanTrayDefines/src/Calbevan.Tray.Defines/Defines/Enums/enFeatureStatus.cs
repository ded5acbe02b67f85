namespace Calbevan.Tray.Defines.Enums
{
    public enum enFeatureStatus
    {
        Ready,
        HostDidntRun,
        AssambelyDidntLoad,
        HostNotResponding
    }
}
