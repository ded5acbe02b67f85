// Missing from the first commit: the theme colours and drawing helpers that FormBase, DayLabel, grids, myGroupBo and
// myGroupBox use. Written from those callers; the colours are the ones the designers of FormBase use.
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace componentnew
{
    public class GraphicsHelper
    {
        /// <summary>
        /// A region handle from CreateRoundRectRgn stays allocated until it is passed to
        /// DeleteObject.
        /// </summary>
        [DllImport("Gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn(int nLeftRect, int nTopRect, int nRightRect, int nBottomRect, int nWidthEllipse, int nHeightEllipse);
        [DllImport("Gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        // Product number handed to Training.exe by FormBase on F1; the program that hosts the forms sets it.
        public static string PackNumber;

        /// <summary>
        /// The backing fields are static, so every GraphicsHelper instance shares one ShowHint and
        /// one set of colours; a setter on any instance changes them for all.
        /// </summary>
        static bool _showHint;
        static Color _parent = Color.FromArgb(103, 133, 135);
        static Color _headers = Color.FromArgb(81, 192, 199);
        static Color _prog1 = Color.FromArgb(103, 133, 135);
        static Color _rhover = Color.FromArgb(81, 192, 199);

        // True while Alt-hints may be shown (FormBase sets it; buttonAll, cirbuttonAll and buttonsend read it).
        public bool ShowHint { get { return _showHint; } set { _showHint = value; } }
        public Color color_parent { get { return _parent; } set { _parent = value; } }
        public Color color_headers_forms { get { return _headers; } set { _headers = value; } }
        public Color colors_Prog_1 { get { return _prog1; } set { _prog1 = value; } }
        public Color color_panel_rhover { get { return _rhover; } set { _rhover = value; } }

        /// <summary>
        /// All four corners are rounded; the path starts at the rectangle's own X and Y, not at the
        /// origin.
        /// </summary>
        public void FillRoundedRectangle(Graphics g, Rectangle r, Brush brush, int radius)
        {
            g.FillPath(brush, myGroupBox.CreatePath(r.X, r.Y, r.Width, r.Height, radius, true, true, true, true));
        }

        public void DrawRoundedRectangle(Graphics g, Rectangle r, Pen pen, int radius)
        {
            g.DrawPath(pen, myGroupBox.CreatePath(r.X, r.Y, r.Width, r.Height, radius, true, true, true, true));
        }
    }
}
