/*
 * Defines two serializable enums for link settings. BaudRate values equal the rates themselves, so
 * (BaudRate)9600 is BaudRate_9600. In ConnectionType every other spelling is an alias for either
 * Lan or Com.
 */
using System.Runtime.Serialization;

namespace Calbevan.Feature
{
    [DataContract]
    public enum BaudRate : int
    {
        [EnumMember]
        BaudRate_110 = 110,
        [EnumMember]
        BaudRate_300 = 300,
        [EnumMember]
        BaudRate_1200 = 1200,
        [EnumMember]
        BaudRate_2400 = 2400,
        [EnumMember]
        BaudRate_4800 = 4800,
        [EnumMember]
        BaudRate_9600 = 9600,
        [EnumMember]
        BaudRate_14400 = 14400,
        [EnumMember]
        BaudRate_19200 = 19200,
        [EnumMember]
        BaudRate_38400 = 38400,
        [EnumMember]
        BaudRate_57600 = 57600,
        [EnumMember]
        BaudRate_115200 = 115200,
        [EnumMember]
        BaudRate_230400 = 230400,
        [EnumMember]
        BaudRate_460800 = 460800,
        [EnumMember]
        BaudRate_921600 = 921600,
        /// <summary>
        /// These aliases have no EnumMember, so they add no names to the data contract. Enum.Parse
        /// of "BR9600" still gives 9600, the same value as BaudRate_9600.
        /// </summary>
        BaudeRateCBR_9600 = BaudRate_9600,
        BaudRate9600 = BaudRate_9600,
        _9600 = BaudRate_9600,
        BR9600 = BaudRate_9600,
        Baudrate115200 = BaudRate_115200
    }

    [DataContract]
    public enum ConnectionType : int
    {
        [EnumMember]
        Lan = 0,
        [EnumMember]
        Com = 1,
        COM = Com,
        Network = Lan,
        Serial = Com,
        // the Calbevan scale (026) names its serial link Socket
        Socket = Com,
        USB = Com
    }
}
