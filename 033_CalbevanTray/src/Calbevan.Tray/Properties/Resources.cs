// Missing from the first commit: the strongly typed resource class Visual Studio generates (Resources.Designer.cs)
// for Properties/Resources.resx, with only the tray icon App uses (a blank placeholder in the .resx).
using System.Drawing;
using System.Resources;

namespace Calbevan.Tray.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("Calbevan.Tray.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Icon systemtray_256_Jzf_icon { get { return (Icon)ResourceManager.GetObject("systemtray_256_Jzf_icon"); } }
    }
}
