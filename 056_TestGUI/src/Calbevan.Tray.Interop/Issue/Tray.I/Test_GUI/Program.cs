// Missing in the first commit: the start of the test screen.
using System;
using System.Windows.Forms;

namespace Test_GUI
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmGeneralTest());
        }
    }
}
