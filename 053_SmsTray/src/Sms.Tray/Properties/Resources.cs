// Missing from the first commit: the strongly typed resource class Visual Studio generates (Resources.Designer.cs)
// for Properties/Resources.resx, with the members SmsSystemTray uses.
using System.Drawing;
using System.Resources;

namespace Sms.Tray.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("Sms.Tray.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static string SysTryText { get { return ResourceManager.GetString("SysTryText"); } }

        internal static Icon active { get { return (Icon)ResourceManager.GetObject("active"); } }

        internal static Icon un_active { get { return (Icon)ResourceManager.GetObject("un_active"); } }
    }
}
