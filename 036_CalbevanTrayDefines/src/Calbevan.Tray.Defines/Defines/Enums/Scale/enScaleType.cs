/*
 * Scale types as a data contract enum; CALMENIA is an alias with the same value 0 as Calmenia, not
 * a separate type.
 */
using System.Runtime.Serialization;

namespace Calbevan.Tray.Defines.Enums.Scale
{
    [DataContract]
    public enum EnScaleType
    {
        [EnumMember]
        Calmenia,
        [EnumMember]
        Dalbebex,
        [EnumMember]
        TozinLabel,
        [EnumMember]
        TozinPos,
        [EnumMember]
        Calbevan,
        [EnumMember]
        TozinAClass,
        CALMENIA = Calmenia
    }
}
