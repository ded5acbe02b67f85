// Missing from the first commit: the window of the tray menu "لیست دستگاه ها" (device list): each caller-ID device the
// running service found, with its lines as they stand.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SrvIdCaller.Forms
{
    public class FrmDeviceLines : Form
    {
        public FrmDeviceLines()
        {
            TreeView treeDevices = new TreeView { Name = "treeDevices", Dock = DockStyle.Fill };
            foreach (ICallerIDDevice device in Program.frmServiceLog.IDCallerService.Devices)
            {
                TreeNode node = treeDevices.Nodes.Add(device.ToString());
                foreach (IPhoneLine line in device.Lines.ToList())
                    node.Nodes.Add(line.ToString());
            }
            treeDevices.ExpandAll();
            Controls.Add(treeDevices);
            Text = "لیست دستگاه ها";
            ClientSize = new Size(400, 250);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
