/*
 * Draws a day number as a label with a circular highlight: a 1-pixel outline while the mouse is
 * over it, and a filled circle with white text when Selected, both in the helper's header colour.
 * The text comes from DayText and is centred from its measured size. Setting Selected only stores
 * the flag, so the caller must trigger a repaint, whereas mouse moves and leaving repaint on their
 * own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace componentnew
{
    public partial class DayLabel : Label
    {
        private bool sl;
        private bool ml;
        private string _txt;
        GraphicsHelper c = new GraphicsHelper();
        public DayLabel()
        {
            InitializeComponent();
        }

        public bool Selected
        {
            get
            {
                return sl;
            }

            set
            {
                sl = value;
            }
        }

        public bool mousemove
        {
            get
            {
                return ml;
            }

            set
            {
                ml = value;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            if (mousemove)
                e.Graphics.DrawEllipse(new Pen(c.color_headers_forms, 1), new Rectangle(2,2,Width-4,Height - 4));
            if (Selected)
                e.Graphics.FillEllipse(new SolidBrush(c.color_headers_forms), new Rectangle(2, 2, Width-4, Height - 4));
            // Centring example: with Width 40 and text 25 wide, x = 20 - 20/2 = 10; with Height 40
            // and text 22 high, y = 20 - 11 + 1 = 10. Because base.OnPaint runs first, any text in
            // the label's own Text property is drawn beneath DayText.
            Size _sf = TextRenderer.MeasureText(DayText, this.Font);
            if (Selected)
                e.Graphics.DrawString(DayText, Font, new SolidBrush(Color.White), (RectangleF)new Rectangle(Width/2-(_sf.Width-5)/2,Height/2-_sf.Height/2+1 , _sf.Width, _sf.Height));
            else
                e.Graphics.DrawString(DayText, Font, new SolidBrush(ForeColor), (RectangleF)new Rectangle(Width / 2 - (_sf.Width - 5) / 2,Height/2-_sf.Height/2+1, _sf.Width, _sf.Height));
                
        }
        public string DayText
        {
            get
            {
                return _txt;
            }

            set
            {
                _txt = value;
            }
        }
        /// <summary>
        /// The hover flag is set before the base handling runs, and Refresh repaints at once;
        /// OnMouseLeave clears the flag and repaints.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            mousemove = true;
            base.OnMouseMove(e);
            Refresh();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mousemove = false;
            Refresh();
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }
    }
}
