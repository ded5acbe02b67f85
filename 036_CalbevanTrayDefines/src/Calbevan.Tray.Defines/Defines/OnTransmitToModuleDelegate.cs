/*
 * Declares a callback type that receives a new enFeatureStatus value.
 */
using Calbevan.Tray.Defines.Enums;

namespace Calbevan.Tray.Defines.Classes
{
    public delegate void OnFeatureStatusChange( enFeatureStatus status );
}
