/*
 * Serves as a borderless base form with its own header strip (close, maximize and minimize images
 * plus a caption label) and keyboard shortcut handling. Each resize calls chengetheme, which
 * places the header and a child named "panel1", rounds the window corners with GDI regions and
 * pins buttonsend controls to the panel's lower left. Key events are previewed by the form: Escape
 * closes it, the Add key clicks Add_button, entries of the shortcut list click or focus the
 * control whose name they hold, and releasing the key with code 18 shows each shortcut as a hint
 * on its button. The background colour field is static, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace componentnew
{
    public partial class FormBase : Form
    {
        [DllImport("Gdi32.dll")]
        static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);
        [DllImport("Gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Wraps the GDI region handle as the control's Region and then deletes the handle; the old
        /// Region is disposed only after its replacement is assigned, so the control never holds a
        /// disposed region.
        /// </summary>
        private static void setregion(Control ctl, IntPtr hrgn)
        {
            Region old = ctl.Region;
            ctl.Region = Region.FromHrgn(hrgn);
            DeleteObject(hrgn);
            if (old != null) old.Dispose();
        }
        /// <summary>
        /// Content serialization makes the designer write the list's items into designer code
        /// instead of the list reference.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<componentnew.ShortcutKey> shortcut
        {
            // The getter never returns null: a null backing list, for example after null is
            // assigned, is replaced by a new empty list on read.
            get
            {
                if (_componentnewkey == null)
                    _componentnewkey = new List<componentnew.ShortcutKey>();
                return _componentnewkey;
            }
            set { if (_componentnewkey == null)
                    _componentnewkey = new List<componentnew.ShortcutKey>();
                _componentnewkey = value; }
        }
        List<componentnew.ShortcutKey> _componentnewkey = new List<componentnew.ShortcutKey>();
        GraphicsHelper c = new GraphicsHelper();
        public FormBase()
        {
            InitializeComponent();
            // KeyPreview lets the form receive key events before the focused child control, which
            // both OnKeyDown and OnKeyUp rely on for shortcuts.
            KeyPreview = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer, true);
        }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        public void showheader(bool b )
        {
            tblpanelheaderform.Visible = b;
        }
        public IntPtr createroundrectrgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse)
        {
            return CreateRoundRectRgn(nLeftRect, nTopRect, nRightRect, nBottomRect, nWidthEllipse, nHeightEllipse);
        }
        public Component Add_button { get; set; }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            c.ShowHint = false;
            // Code 18 starts a worker thread that walks the shortcut list and shows each key text
            // on its visible target button through Invoke; the loop index i is captured, but
            // Invoke blocks until the delegate has run on the UI thread, so each call reads the
            // current entry.
            if (e.KeyValue == 18)
            {
                c.ShowHint = true;
                Thread.Sleep(50);
                ThreadStart ts = new ThreadStart(() =>
                {
                    for (int i = 0; i < shortcut.Count; i++)
                    {
                        // Keys.ToString lists flags like "S, Control", so Control | S becomes "S,
                        // Control", then "S, ", then "S " once the comma is removed, and finally
                        // "Ctrl+S"; other modifiers keep their enum names.
                        string key = shortcut[i].shortcutkeys.ToString();
                        if (key.Contains("Control"))
                            key = "Ctrl+" + key.Replace("Control", "").Replace(",", "").Trim();
                        // The target may be any of three button types: the as-cast yields null for
                        // the wrong type and Find(...)[0] throws when no control has that name,
                        // and each attempt catches its own exception, so only the matching type
                        // shows a hint.
                        try
                        {
                            Invoke((Action)(() => { if ((Controls.Find(shortcut[i].button_name, true)[0] as buttonAll).Visible) (Controls.Find(shortcut[i].button_name, true)[0] as buttonAll).ShowHint(key); }));
                        }
                        catch { }
                        try
                        {
                            Invoke((Action)(() => { if ((Controls.Find(shortcut[i].button_name, true)[0] as cirbuttonAll).Visible) (Controls.Find(shortcut[i].button_name, true)[0] as cirbuttonAll).ShowHint(key); }));
                        }
                        catch { }
                        try
                        {
                            Invoke((Action)(() => { if ((Controls.Find(shortcut[i].button_name, true)[0] as buttonsend).Visible) (Controls.Find(shortcut[i].button_name, true)[0] as buttonsend).ShowHint(key); }));
                        }
                        catch { }
                    }
                });
                Thread t = new Thread(ts);
                t.Start();
            }
            try
            {
                // Only when the form is hosted inside another control, this walks up the parent
                // chain to the first control named "maseter_form" (compared in lower case) and
                // refreshes it; if there is none, the walk reaches null and the exception is
                // caught. The local c hides the GraphicsHelper field here.
                if (Parent != null)
                {
                    Control c = this;
                    while (c.Name.ToLower() != "maseter_form")
                    {
                        c = c.Parent;
                    }
                    c.Refresh();
                }
            }
            catch { }

            // F1 starts a separate executable hidden, passing the package number and AnchorId as
            // arguments, or a fixed default id when AnchorId is null or empty.
            if (e.KeyData == Keys.F1)
            {
                System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo();
                if (!string.IsNullOrEmpty(AnchorId))
                    ps.Arguments = GraphicsHelper.PackNumber + " " + AnchorId;
                else
                    ps.Arguments = GraphicsHelper.PackNumber + " " + "621000000";
                // The executable path comes from the startup folder with one folder segment
                // substituted, and the working directory is that path without the executable name.
                string filename = Application.StartupPath.Replace(@"\Tools\SMSOrder", @"\Training\Training.exe");
                ps.FileName = filename;
                ps.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                ps.CreateNoWindow = true;
                ps.UseShellExecute = true;
                ps.WorkingDirectory = filename.Replace(@"\Training.exe", "");
                System.Diagnostics.Process pr = System.Diagnostics.Process.Start(ps);
            }
        }
        string _title;
        public string AnchorId { get { return _title; } set { _title = value; } }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyData == Keys.Escape)
            {
                Close();
            }
            // While Add_button is set, the Add key goes to it, tried first as cirbuttonAll and
            // then as picture, and the shortcut list is not checked for that key.
            if (Add_button != null && e.KeyData == Keys.Add)
            {
                try
                {
                    (Add_button as componentnew.cirbuttonAll).onclick();
                }
                catch
                {
                    try
                    {
                        (Add_button as componentnew.picture).onclick();
                    }
                    catch { }
                }
                e.Handled = false;
            }
            else
            if (shortcut.Count>0)
            {
                try
                {
                    // Every entry whose keys equal KeyData fires, so duplicate keys activate
                    // several controls. Controls.Find also searches nested children; the target is
                    // clicked only if it is visible and enabled, or focused if it is a
                    // textboxwithborder, and a missing name or wrong type is caught per attempt.
                    for (int i = 0; i < shortcut.Count; i++)
                    {
                        if (shortcut[i].shortcutkeys == e.KeyData)
                        {
                            try {if ((Controls.Find(shortcut[i].button_name, true)[0] as buttonAll).Visible && (Controls.Find(shortcut[i].button_name, true)[0] as buttonAll).Enabled) (Controls.Find(shortcut[i].button_name, true)[0] as buttonAll).onclick(); }
                            catch { }
                            try { if ((Controls.Find(shortcut[i].button_name, true)[0] as cirbuttonAll).Visible && (Controls.Find(shortcut[i].button_name, true)[0] as cirbuttonAll).Enabled)  (Controls.Find(shortcut[i].button_name, true)[0] as cirbuttonAll).onclick(); }
                            catch { }
                            try {if ((Controls.Find(shortcut[i].button_name, true)[0] as buttonsend).Visible && (Controls.Find(shortcut[i].button_name, true)[0] as buttonsend).Enabled)  (Controls.Find(shortcut[i].button_name, true)[0] as buttonsend).onclick(); }
                            catch { }
                            try { (Controls.Find(shortcut[i].button_name, true)[0] as textboxwithborder).Focus(); }
                            catch { }
                            // Handled stays false, so the key still goes on to the focused
                            // control.
                            e.Handled = false;
                        }
                    }
                }
                catch { }
            }

        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            chengetheme();
        }
        bool _flagparent = false;
        public bool flagparent
        {
            get { return _flagparent; }
            set { _flagparent = value; }
        }
        private void chengetheme()
        {
            // The header sits at (1,1) and is 3 pixels narrower than the form, so a form 837 wide
            // gives a header 834 wide.
            tblpanelheaderform.Left = 1;
            tblpanelheaderform.Top = 1;
            tblpanelheaderform.Width = Width-3;
            FormBorderStyle = FormBorderStyle.None;
            // All steps below need a direct child named "panel1"; without one, Controls["panel1"]
            // is null, the exception is caught, and only the header placement above takes effect.
            try
            {
                Controls["panel1"].BackColor=Color.FromArgb(249,249,249);
                // With flagparent set, the header goes to the back and panel1 fills the client
                // area in front of it.
                if (flagparent)
                {
                    
                    tblpanelheaderform.SendToBack();
                    Controls["panel1"].Dock = DockStyle.Fill;

                }
                // Otherwise panel1 sits below the header: for a form 500 high and a header 40 high
                // at Top 1, panel Top is 41 and Height is 500 - 41 - 2 + 1 = 458, with Width one
                // pixel more than the header.
                if (!flagparent)
                {
                    tblpanelheaderform.Visible = true;
                    Controls["panel1"].Dock = DockStyle.None;
                    tblpanelheaderform.BringToFront();
                    Controls["panel1"].Left = 1;
                    Controls["panel1"].Top = 41;
                    Controls["panel1"].Height = Height - (tblpanelheaderform.Top + tblpanelheaderform.Height) - 2 + 1;
                    Controls["panel1"].Width = tblpanelheaderform.Width + 1;
                    // The header region is 11 pixels taller than the header and the panel region
                    // starts 3 pixels above the panel, so corners falling outside each control are
                    // clipped; only the header's top corners and the panel's bottom corners show
                    // the 4-pixel rounding.
                    setregion(this, createroundrectrgn(0, 0, Width , Height, 4, 4));
                    setregion(tblpanelheaderform, createroundrectrgn(0, 0, tblpanelheaderform.Width+1, tblpanelheaderform.Height + 11, 4, 4));
                    setregion(Controls["panel1"], createroundrectrgn(0, -3, Controls["panel1"].Width, Controls["panel1"].Height, 4, 4));
                }
                // Each buttonsend directly inside panel1 is pinned 10 pixels from the left and 10
                // from the bottom; with panel height 458 and button height 30, its Top is 418.
                for (int i = 0; i < Controls["panel1"].Controls.Count; i++)
                {
                    if (Controls["panel1"].Controls[i] is buttonsend)
                    {
                        Controls["panel1"].Controls[i].Left = 10;
                        Controls["panel1"].Controls[i].Top = Controls["panel1"].Height - (Controls["panel1"].Controls[i].Height + 10);
                    }
                }
            }
            catch { }
        }
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Taking focus on first show lets the form's key handlers receive key presses straight
            // away.
            Focus();
        }
        public bool Minimize
        {
            get { return MinimizeBox; }
            set
            {
                min.Visible = false;
                MinimizeBox = false;
            }
        }
        public string Caption
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }
        public bool Maximize
        {
            get { return MaximizeBox; }
            set
            {
                max.Visible = false;
                MaximizeBox = false;
            }
        }
        /// <summary>
        /// Because this is static, a colour set through baccolor on one form is what the getter
        /// returns on every FormBase.
        /// </summary>
        static Color colors = Color.FromArgb(103, 133, 135);

        public Color baccolor
        {
            get
            {
                return colors;
            }
            set
            {
                BackColor = value;
                colors = value;
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            HintWindow h = new HintWindow();
            h.close();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // On load the colour comes from the helper's color_parent, setting both this form's
            // BackColor and the shared static colour; StartPosition then becomes CenterScreen in
            // place of the designer's CenterParent.
            baccolor = c.color_parent;
            StartPosition = FormStartPosition.CenterScreen;
        }
        private void close_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void max_Click(object sender, EventArgs e)
        {
            // Toggles between Normal and Maximized and swaps the image to match; from any other
            // state the form returns to Normal.
            if (WindowState == FormWindowState.Normal)
            {
                WindowState = FormWindowState.Maximized;
                max.BackgroundImage = componentnew.Properties.Resources.ic_header_exit_max;
            }
            else
            {
                WindowState = FormWindowState.Normal;
                max.BackgroundImage = componentnew.Properties.Resources.ic_header_max;
            }
        }
        private void min_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }
    }
}
