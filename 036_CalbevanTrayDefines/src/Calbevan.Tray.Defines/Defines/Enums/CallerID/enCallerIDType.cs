/*
 * Caller ID types marked as data contract members, so DataContractSerializer writes them by name.
 */
using System.Runtime.Serialization;


namespace Calbevan.Tray.Defines.Enums.CallerID
{
    [DataContract]
    public enum EnCallerIDType
    {
        [EnumMember]
        Danjeh,
        [EnumMember]
        Pos,
        [EnumMember]
        TLine
    }
}
