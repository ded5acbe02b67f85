/*
 * Declares three data-contract enums carried in WCF messages: connection line state, save behavior
 * and device type. DataContractSerializer writes them by member name, and every member here is
 * marked EnumMember.
 */
using System.Runtime.Serialization;

namespace Calbevan.Tray.Service.WCF.CallerID.Data
{
    #region Enums

    [DataContract]
    public enum enLineState
    {
        /// <summary>
        /// NotInit is 0, so it is the value of any enLineState field that has not been set.
        /// </summary>
        [EnumMember]
        NotInit = 0,
        [EnumMember]
        Disconnected = 1,
        [EnumMember]
        Connected = 2,
        /// <summary>
        /// خطاي دستگاه در ارتباط مانند خرابي پورت براي نمونه سريالي
        /// </summary>
        [EnumMember]
        DevNotExist = 3,
        [EnumMember]
        HookOff = 4,
        [EnumMember]
        HookOn = 5,
        [EnumMember]
        Ringing = 6,
    }

    [DataContract]
    public enum enSaveState
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        DontSave = 1,
        [EnumMember]
        AutoSave = 2,
        [EnumMember]
        ForceSave = 3,
    }

    [DataContract]
    public enum EnDeviceType
    {
        /// <summary>
        /// Numbering starts at 1, so default(EnDeviceType), which is 0, matches no member.
        /// </summary>
        [EnumMember]
        Unknown = 1,
        [EnumMember]
        SRL = 2,
        [EnumMember]
        POSCom = 3,
        [EnumMember]
        POS95X = 4,
        [EnumMember]
        TildaHID = 5,
        [EnumMember]
        Danjeh1=6
    }
    #endregion
   
}
