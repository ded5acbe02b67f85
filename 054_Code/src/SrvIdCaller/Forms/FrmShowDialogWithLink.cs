// Missing from the first commit: the message box with a download link that FrmServiceLog shows when a caller-ID driver
// is not installed.
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace SrvIdCaller.Forms
{
    public class FrmShowDialogWithLink : Form
    {
        public FrmShowDialogWithLink(string text, string caption, string url)
        {
            Label lblText = new Label { Text = text, Dock = DockStyle.Top, Height = 40 };
            LinkLabel lnkUrl = new LinkLabel { Name = "lnkUrl", Text = url, Dock = DockStyle.Top, Height = 30 };
            lnkUrl.LinkClicked += (sender, e) => Process.Start(url);
            Button btnOk = new Button { Text = "تایید", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.AddRange(new Control[] { lnkUrl, lblText, btnOk });
            AcceptButton = btnOk;
            Text = caption;
            RightToLeft = RightToLeft.Yes;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(420, 110);
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
