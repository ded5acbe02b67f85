/*
 * Lists category values; unset comes first, so a default enCategory is unset (0).
 */
namespace Calbevan.Tray.Defines
{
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
        adapterTilda
    }
}
