/*
 * Data contract enum whose single serializable member is Ips.
 */
using System.Runtime.Serialization;

namespace Calbevan.Tray.Defines.Enums.Scale
{
    [DataContract]
    public enum EnGeneralSetting
    {
        [EnumMember]
        Ips
    }
}
