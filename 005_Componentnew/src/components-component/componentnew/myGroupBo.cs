/*
 * A transparent Panel that clips its first child control to a rounded rectangle and paints a
 * rounded border around itself. OnResize insets an undocked first child by one pixel on each side,
 * builds a Win32 rounded region from rad and assigns it to the child. OnPaint draws the border in
 * the GraphicsHelper theme color or in Colorboreder, depending on changecolorwith.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime;

namespace componentnew {
    public class myGroupBo : System.Windows.Forms.Panel {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public myGroupBo() {
            this.BackColor = Color.Transparent;
        }
        [Browsable(false)]
        public override Color BackColor {
            get {
                return base.BackColor;
            }
            set {
                base.BackColor = value;
            }
        }

        public bool changecolorwith {
            get {
                return b;
            }
            set {
                b = value;
            }
        }
        private bool b = true;
        public Color Colorboreder {
            get {
                return bl;
            }
            set {
                bl = value;
            }
        }
        private Color bl;

        private Color backColor = Color.Transparent;
        public Color ActualBackColor {
            get {
                return backColor;
            }
            set {
                backColor = value;
            }
        }
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            try {
                // Throws when the panel has no child, and the catch at the end then skips the
                // whole step. Example: a 200×100 panel gives an undocked child of 198×98 at (1,1).
                if (this.Controls[0].Dock == DockStyle.None) {
                    this.Controls[0].Width = this.Width - 2;
                    this.Controls[0].Height = this.Height - 2;
                    this.Controls[0].Left = 1;
                    this.Controls[0].Top = 1;
                }

                // The region follows the child's size after any resize above; the corner ellipse
                // is rad-1, so the default radius 3 gives 2.
                IntPtr hrgn = GraphicsHelper.CreateRoundRectRgn(0, 0, this.Controls[0].Width + 1, this.Controls[0].Height + 1, rad - 1, rad - 1);
                System.Drawing.Region old = this.Controls[0].Region;
                this.Controls[0].Region = System.Drawing.Region.FromHrgn(hrgn);
                // The GDI handle is deleted once the managed Region exists, and the replaced
                // Region is disposed, so repeated resizes do not keep old regions alive.
                GraphicsHelper.DeleteObject(hrgn);
                if (old != null) old.Dispose();
                this.Controls[0].Parent = this;
                this.Controls[0].Visible = true;
            }
            catch { }
        }

        private int rad = 3;

        public int radius {
            get {
                return rad;
            }
            set {
                rad = value;
            }
        }

        public bool BackColorForRadius {
            get {
                return bm;
            }
            set {
                bm = value;
            }
        }
        private bool bm;
        public Color ColorForRadius {
            get {
                return bn;
            }
            set {
                bn = value;
            }
        }
        private Color bn;

        GraphicsHelper c = new GraphicsHelper();

        protected override void OnPaint(PaintEventArgs e) {
            // When BackColorForRadius is set, the rounded area is filled white first so the border
            // sits on an opaque face; base.OnPaint is not called.
            if (BackColorForRadius) {
                c.FillRoundedRectangle(e.Graphics, new Rectangle(0, 0, this.Width - 1, this.Height - 1), new SolidBrush(Color.White), rad);
            }
            // Width-1 and Height-1 keep the one-pixel border inside the client area on the right
            // and bottom edges.
            if (b)
                c.DrawRoundedRectangle(e.Graphics, new Rectangle(0, 0, this.Width - 1, this.Height - 1), new Pen(c.colors_Prog_1, 1), rad);
            else
                c.DrawRoundedRectangle(e.Graphics, new Rectangle(0, 0, this.Width - 1, this.Height - 1), new Pen(Colorboreder, 1), rad);
        }
    }
}
