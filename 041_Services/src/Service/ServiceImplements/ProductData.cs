/*
 * Declares the WCF data-contract enum for product type; only EnumMember values may appear in
 * serialized messages.
 */
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.Scale.Data.old
{
    #region Enums

    [DataContract]
    public enum EnProductType
    {
        [EnumMember]
        Weight = 0,
        [EnumMember]
        Number = 1,
        [EnumMember]
        Enums=2
    }
    #endregion
}
