// The missing part of the partial AdapterParsianV1: the port the terminal is reached through.
namespace Pos
{
    public partial class AdapterParsianV1
    {
        public string GetAssignedPort()
        {
            if (parsian.ConnectionType == Ma.PcPosLibrary.ParsianV1.cnType.cnRS232)
                return parsian.ComPort;
            return parsian.Ip + ":" + parsian.Port;
        }
    }
}
