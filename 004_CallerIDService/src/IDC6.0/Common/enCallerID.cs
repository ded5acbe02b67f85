namespace SrvIdCaller
{
    /// <summary>
    /// انواع سطوح گروه بندی کدهای خطاها و رخداد ها
    /// </summary>
    public enum enCategory
    {
        /// <summary>
        /// Alias members below share values with earlier members. ToString on a shared value may
        /// print either name.
        /// </summary>
        unset = 0,
        main = 1,
        service = 2,
        adapterPOS = 3,
        adapterDanjeh = 4,
        adapterCOM = 5,
        devicePOS = 6,
        deviceDanjeh = 7,
        deviceCOM = 8,
        database = 9,
        dllCIDR = 10,
        adapterTilda = 11,
        deviceTHid = 12,
        adapterTildaRec = 13,
        adapter=14,
        // the names 054 uses
        CallerIdHardware = adapterTildaRec,
        CallerId = deviceTHid,
        Device = devicePOS,
        DeviceDanjeh = deviceDanjeh
    }
    /// <summary>
    /// انواع رخداد های ثبت شده که دارای کد می باشند
    /// </summary>
    public enum enLogEventID
    {
        /// <summary>
        /// Aliases share codes with the numbered events, so they are not distinct log IDs.
        /// </summary>
        unset=0,
        ErrorDllIO=1000,
        RequestCIDRInfo = 1001,
        CreateObject = 1002,
        AdapterConnect = 1003,
        AdapterDisconnect = 1004,
        AdapterCheckDevice = 1005,
        AdapterConnectDevice = 1006,
        ConnectDevice = 1007,
        EventDevice = 1008,
        DisconnectDevice = 1009,
        AddDevice = 1010,
        AddDeviceLine = 1011,
        UpdateDevice = 1012,
        UnknownMessage = 1013,
        ServiceStart = 1014,
        ServiceStop = 1015,
        DatabaseInsert = 1016,
        AdapterCheck = 1017,
        AdapterDataRecive = 1018,
        // the names 054 uses
        NormalEvent = EventDevice,
        LogDeviceEvent = EventDevice,
        ConnectObject = AdapterConnect,
        DisconnectObject = AdapterDisconnect,
        LogDeviceCreate = AddDevice,
        LogDeviceConnect = ConnectDevice,
        LogDeviceDisconnect = DisconnectDevice
    }
    /// <summary>
    /// انواع رخ داد های نا منطقی خط های دستگاه
    /// </summary>
    public enum enLineEvent
    {
        none = 0,
        IdCaller = 100,
        Ring = 200,
        keyPress = 300,
        Event = 400,
        // the names 054 uses
        CallRecived = IdCaller,
        PhoneHookOn = 500,
    }

    /// <summary>
    /// انواع وضعیت های نا منطقی خط های تلفن
    /// </summary>
    public enum enLineState
    {
        /// <summary>
        /// No explicit values, so numbers follow order (NotInit=0 … Ringing=6). Reordering changes
        /// stored and serialized values. ClsPhoneLine starts at DevNotExist, not the default
        /// NotInit.
        /// </summary>
        NotInit,
        Disconnected,
        Connected,
        DevNotExist,
        HookOff,
        HookOn,
        Ringing
    }

    /// <summary>
    /// انواع دستگاه های تلفن شماره گیر
    /// </summary>
    public enum enDeviceType
    {
        /// <summary>
        /// Numbering starts at 1, so default(enDeviceType) is not a named member.
        /// </summary>
        Unknown = 1,
        SRL = 2,
        POSCom = 3,
        POS95X = 4,
        TildaHID = 5,
        Danjeh1 = 6,
        // the names 054 uses
        WinPos95X = POS95X,
        SSCFSK_WIN = TildaHID
    }

    /// <summary>
    /// انواع حالت های کارکرد دستگاه ها
    /// </summary>
    public enum enDeviceMode
    {
        /// <summary>
        /// Starts at 1, so a zero value is not a named mode.
        /// </summary>
        CID = 1,
        CIDR = 2,
        // the names 054 uses
        CIDMd = CID,
        CallerID = CID
    }

    /// <summary>
    /// انواع حالت ذخیره سازی نا منطقی خطوط تلفن
    /// </summary>
    public enum enSaveState
    {
        /// <summary>
        /// None=0 is both the default and ClsPhoneLine's initial save state.
        /// </summary>
        None=0,
        DontSave=1,
        AutoSave=2,
        ForceSave=3
    }
}
