/*
 * Enumerations for message codes, device modes, log event IDs and log categories. Several of them
 * have alias names that share another member's value.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization.Json;

namespace Calbevan.Feature.CallerID.Define
{
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting members leaves existing codes
    /// unchanged.
    /// </summary>
    [Serializable]
        public enum enMessageWork
        {
            Test = 0x0000,
            Hi = 0X9000,
            Version = 0x9001,
            Protocol = 0x9002,
            Bye = 0x9999,
            AckHi = 0x1f40,
            AckVersion = 0x8001,
            AckProtocol = 0x8002,
            AckBye = 0x8999,

            Devices = 0x03e9,
            NoDevice = 0x3EA,

            Lines = 0x3eB,
            NoLines = 0x3EC,

            Event = 0x3ed
        }

        /// <summary>
        /// The aliases share the value of CID or CIDR, so comparisons treat them as equal. ToString
        /// on such a value may return any of the names that carry it.
        /// </summary>
        public enum enDeviceMode
        {
            CID = 1,
            CIDR = 2,
            // names the drivers use for these two modes
            CALLERIDONLY = CID,
            Manual = CID,
            Recive = CID,
            SendRecive = CIDR,
            ActiveAndPsive = CIDR
        }

        /// <summary>
        /// unset is 0, ErrorDllIO is 1000 and each following member is one more: RequestCIDRInfo
        /// 1001, CreateObject 1002, AdapterDisconnect 1004. Inserting a member therefore shifts all
        /// later values.
        /// </summary>
        public enum enLogEventID 
         {
             unset,
             ErrorDllIO = 1000,
             RequestCIDRInfo,
             CreateObject,
             AdapterConnect,
             AdapterDisconnect,
             AdapterCheckDevice,
             AdapterConnectDevice,
             ConnectDevice,
             EventDevice,
             DisconnectDevice,
             AddDevice,
             AddDeviceLine,
             UpdateDevice,
             UnknownMessage,
             ServiceStart,
             ServiceStop,
             DatabaseInsert,
             AdapterCheck,
             AdapterDataRecive,
             // names the drivers log under
             CALLERID_ADAPTER_DISCONNECTING = AdapterDisconnect,
             CALLERID_ADAPTER_DISCONNECTED = AdapterDisconnect,
             AdapterCreate = CreateObject
         }

        /// <summary>
        /// Values run from 0 upward in declaration order, for example unset 0 and adapterDanjeh 4.
        /// Both aliases equal adapterDanjeh.
        /// </summary>
        public enum enCategory
        {

            unset,
            main,
            service,
            adapterPOS,
            adapterDanjeh,
            adapterCOM,
            devicePOS,
            deviceDanjeh,
            deviceCOM,
            database,
            dllCIDR,
            adapterTilda,
            deviceTHid,
            adapterTildaRec,
            adapter,
            // names the Danjeh drivers log under
            IMPORTANT_EVENT = adapterDanjeh,
            CallerID1 = adapterDanjeh
             
         }
    }
