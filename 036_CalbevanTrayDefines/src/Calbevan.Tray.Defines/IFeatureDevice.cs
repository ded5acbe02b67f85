/*
 * Device-side feature contract consisting only of init and dispose.
 */
namespace Calbevan.Tray
{
    public interface IFeatureDeviceSide
    {
        void init();
        void dispose();
    }
}
