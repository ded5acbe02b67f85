/*
 * Four feature statuses, valued 0 to 3; each later name aliases one of them, e.g. Running equals
 * Ready.
 */
namespace Calbevan.Tray.Defines.Enums
{
    public enum enFeatureStatus
    {
        Ready,
        HostDidntRun,
        AssambelyDidntLoad,
        HostNotResponding,
        // names the service (041 FeatureProviderItem.Status) uses
        Running = Ready,
        Opeded = HostDidntRun,
        Clossed = AssambelyDidntLoad,
        NotResponding = HostNotResponding,
    }
}
