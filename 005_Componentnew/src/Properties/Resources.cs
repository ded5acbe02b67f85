// Missing from the first commit: the strongly typed resource class Visual Studio generates (Resources.Designer.cs)
// for Properties/Resources.resx, with only the images FormBase and grids use (blank placeholders in the .resx).
using System.Drawing;
using System.Resources;

namespace componentnew.Properties
{
    internal class Resources
    {
        static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("componentnew.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Bitmap ic_header_min { get { return (Bitmap)ResourceManager.GetObject("ic_header_min"); } }
        internal static Bitmap ic_header_max { get { return (Bitmap)ResourceManager.GetObject("ic_header_max"); } }
        internal static Bitmap ic_header_exit_max { get { return (Bitmap)ResourceManager.GetObject("ic_header_exit_max"); } }
        internal static Bitmap ic_header_close { get { return (Bitmap)ResourceManager.GetObject("ic_header_close"); } }
        internal static Bitmap ic_lst_edit_green { get { return (Bitmap)ResourceManager.GetObject("ic_lst_edit_green"); } }
        internal static Bitmap ic_lst_delete_red { get { return (Bitmap)ResourceManager.GetObject("ic_lst_delete_red"); } }
    }
}
