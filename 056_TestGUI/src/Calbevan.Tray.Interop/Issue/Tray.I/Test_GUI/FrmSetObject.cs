// Missing in the first commit: the dialog FrmGeneralTest fills an object with (a product, a message) before it sends it.
using System.Windows.Forms;

namespace Test_GUI
{
    public class FrmSetObject : Form
    {
        private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };

        public object Value
        {
            get { return grid.SelectedObject; }
            set { grid.SelectedObject = value; }
        }

        public FrmSetObject()
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Set object";
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
