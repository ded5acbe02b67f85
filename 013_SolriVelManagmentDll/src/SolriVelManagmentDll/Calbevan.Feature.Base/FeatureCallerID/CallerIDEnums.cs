/*
 * Holds caller-ID enums for device type, line event, line state and save policy.
 */
namespace Calbevan.Feature.Base.CallerID
{
    public enum enDeviceType
    {
        /// <summary>
        /// Numbering starts at 1, so default(enDeviceType), which is 0, matches no named member.
        /// </summary>
        Unknown = 1,
        SRL = 2,
        POSCom = 3,
        POS95X = 4,
        TildaHID = 5,
        Danjeh1 = 6,
        ObveLin = 7
    }

    public enum enLineEvent
    {
        none = 0,
        IdCaller = 100,
        Ring = 200,
        keyPress = 300,
        Event = 400
    }

    public enum enLineState
    {
        NotInit,
        Disconnected,
        Connected,
        DevNotExist,
        HookOff,
        HookOn,
        Ringing
    }

    public enum enSaveState
    {
        None,
        DontSave,
        AutoSave,
        ForceSave
    }
}
