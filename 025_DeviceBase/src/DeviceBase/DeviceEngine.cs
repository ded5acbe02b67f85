// Feature Scale.Calmenia (network scales, which connect to the PC on port 8080): the host loads
// Calbevan.Feature.Scale.Calmenia.DeviceEngine, missing from the first commit; 001 wraps the same base for serial scales.
namespace Calbevan.Feature.Scale.Calmenia
{
    public class DeviceEngine : DeviceEngineBase
    {
        public DeviceEngine() : base(ConnectionType.Network)
        {
        }
    }
}
