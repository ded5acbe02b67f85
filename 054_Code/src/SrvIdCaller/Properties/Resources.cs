// Missing from the first commit: the strongly typed resource class Visual Studio generates (Resources.Designer.cs) for
// Properties/Resources.resx, with the tray icon FrmServiceLog uses (a blank placeholder in the .resx).
using System.Drawing;
using System.Resources;

namespace SrvIdCaller.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("SrvIdCaller.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Icon CallerID_IXVILOR { get { return (Icon)ResourceManager.GetObject("CallerID_IXVILOR"); } }
    }
}
