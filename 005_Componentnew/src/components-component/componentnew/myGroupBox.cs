/*
 * A GroupBox that draws its own rounded frame and caption and clips its first child to a rounded
 * region. OnResize places an undocked first child inside the frame, below the caption band, and
 * gives it a region with corner size 4. OnPaint fills the outline built by CreatePath with
 * ActualBackColor, strokes it in the GraphicsHelper theme color, then draws Text near the top
 * left. The constructor makes BackColor transparent, and the fill color comes from
 * ActualBackColor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime;

namespace componentnew {
    public class myGroupBox : System.Windows.Forms.GroupBox {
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

 public myGroupBox() {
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
            // With no children there is nothing to fit or clip, and Controls[0] would throw.
            if (this.Controls.Count == 0)
                return;
            // Example: a 200×120 box gives an undocked child of 197×103 at (2,15), leaving the top
            // 15 pixels for the caption.
            if (this.Controls[0].Dock == DockStyle.None) {
                this.Controls[0].Width = this.Width - 3;
                this.Controls[0].Height = this.Height - 17;
                this.Controls[0].Left =2;
                this.Controls[0].Top =15;
            }

               // The region uses the child's size after any resize above, plus one pixel, with a
               // fixed corner ellipse of 4.
               IntPtr hrgn = GraphicsHelper.CreateRoundRectRgn(0, 0, this.Controls[0].Width + 1, this.Controls[0].Height + 1, 4, 4);
               System.Drawing.Region old = this.Controls[0].Region;
               this.Controls[0].Region = System.Drawing.Region.FromHrgn(hrgn);
               GraphicsHelper.DeleteObject(hrgn);
               if (old != null) old.Dispose();

        }
         GraphicsHelper c = new GraphicsHelper();
        /// <summary>
        /// Builds a closed clockwise outline starting at the top-left corner. Each corner is either
        /// a quarter arc in a square one diameter wide, or two straight segments meeting at the
        /// square corner. Straight sides join them, inset from each end by the radius.
        /// </summary>
        public static GraphicsPath CreatePath(float x, float y, float width, float height, float radius, 
    bool RoundTopLeft, bool RoundTopRight, bool RoundBottomRight, bool RoundBottomLeft)
        {
            float right = x + width;
            float bottom = y + height;
            float right_minus_radius = right - radius;
            float bottom_minus_radius = bottom - radius;
            float left_plus_radius = x + radius;
            float top_plus_radius = y + radius;
            // Example: x 2, y 15, width 95, height 42 and radius 4 give right 97, bottom 57 and
            // diameter 8, so the top-left arc sits in the square (2,15,8,8) and the top-right arc
            // in (89,15,8,8).
            float diameter = radius * 2;
            float right_min_diameter = right - diameter;
            float bottom_min_diameter = bottom - diameter;

            // GDI+ arc angles run clockwise from the positive x axis, so 180 sweeping 90 covers
            // the top-left corner, 270 the top-right, 0 the bottom-right and 90 the bottom-left.
            GraphicsPath path = new GraphicsPath();
            path.StartFigure();

            // Top Left Corner
            if (RoundTopLeft)
                path.AddArc(x, y, diameter, diameter, 180, 90);
            else
            {
                // A square corner starts one radius from the corner and ends one radius past it,
                // at the same points an arc would use, so the sides connect either way.
                path.AddLine(x, top_plus_radius, x, y);
                path.AddLine(x, y, left_plus_radius, y);
            }

            // Top Side
            path.AddLine(left_plus_radius, y, right_minus_radius, y);

            // Top Right Corner
            if (RoundTopRight)
                path.AddArc(right_min_diameter, y, diameter, diameter, 270, 90);
            else
            {
                path.AddLine(right_minus_radius, y, right, y);
                path.AddLine(right, y, right, top_plus_radius);
            }

            // Right Side
            path.AddLine(right, top_plus_radius, right, bottom_minus_radius);

            // Bottom Right Corner
            if (RoundBottomRight)
                path.AddArc(right_min_diameter, bottom_min_diameter, diameter, diameter, 0, 90);
            else
            {
                path.AddLine(right, bottom_minus_radius, right, bottom);
                path.AddLine(right, bottom, right_minus_radius, bottom);
            }

            // Bottom Side
            path.AddLine(right_minus_radius, bottom, left_plus_radius, bottom);

            // Bottom Left Corner
            if (RoundBottomLeft)
                path.AddArc(x, bottom_min_diameter, diameter, diameter, 90, 90);
            else
            {
                path.AddLine(left_plus_radius, bottom, x, bottom);
                path.AddLine(x, bottom, x, bottom_minus_radius);
            }

            // Left Side
            path.AddLine(x, bottom_minus_radius, x, top_plus_radius);

            path.CloseFigure();
            return path;
        }
          protected override void OnPaint(PaintEventArgs e) {
            Rectangle rectangle = this.ClientRectangle;
            // The frame starts at x 2 and y 15 to match the child placement in OnResize and leave
            // room for the caption. Base painting is not called, so GroupBox's own border is not
            // drawn.
            GraphicsPath path2 = CreatePath((float)2f, (float)rectangle.Y+15, (float)(this.Width - 5), (float)rectangle.Height-18, (float)((float)4f), true, true, true, true);
            e.Graphics.FillPath(new SolidBrush(this.ActualBackColor), path2);
            e.Graphics.DrawPath(new Pen(c.colors_Prog_1), path2);
            // ClientRectangle starts at (0,0), so the caption box starts at (6,-7), which moves
            // the text up into the band above the frame.
            rectangle.X +=6;
            rectangle.Y -= 7;
            e.Graphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor), (RectangleF)rectangle);
        }
    }
}
