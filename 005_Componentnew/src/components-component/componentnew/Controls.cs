// Missing from the first commit: the small themed controls that FormBase, grids and ShowNumbers name
// (buttonAll, cirbuttonAll, buttonsend, textboxwithborder, picture, labels, TableLayoutPanle, HintWindow).
// Written from those callers, with only the members they use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace componentnew
{
    // The three button kinds stay unrelated types: FormBase tries each cast in turn and must click a button once.
    public class buttonAll : Button
    {
        public void ShowHint(string key) { HintWindow.show(this, key); }
        public void onclick() { OnClick(EventArgs.Empty); }
    }

    public class cirbuttonAll : Button
    {
        public void ShowHint(string key) { HintWindow.show(this, key); }
        public void onclick() { OnClick(EventArgs.Empty); }
    }

    public class buttonsend : Button
    {
        public void ShowHint(string key) { HintWindow.show(this, key); }
        public void onclick() { OnClick(EventArgs.Empty); }
    }

    public class textboxwithborder : TextBox
    {
    }

    public class picture : PictureBox
    {
        Color _back;
        public picture() { }
        public picture(IContainer container) { container.Add(this); }
        // When set, the picture takes replacecolor as its back colour while the mouse is over it.
        public bool chagecolor { get; set; }
        public Color replacecolor { get; set; }
        public void onclick() { OnClick(EventArgs.Empty); }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            _back = BackColor;
            if (chagecolor) BackColor = replacecolor;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (chagecolor) BackColor = _back;
        }
    }

    public class labels : Label
    {
        // When set, the text takes the theme colour.
        public bool ChangeColorWiththeme { get; set; }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (ChangeColorWiththeme) ForeColor = new GraphicsHelper().colors_Prog_1;
        }
    }

    public class TableLayoutPanle : TableLayoutPanel
    {
        public TableLayoutPanle() { }
        public TableLayoutPanle(IContainer container) { container.Add(this); }
    }

    // The shortcut hint shown beside a button while Alt is released on a FormBase; close() takes every hint down.
    public class HintWindow
    {
        static readonly List<ToolTip> open = new List<ToolTip>();

        internal static void show(Control target, string key)
        {
            if (!new GraphicsHelper().ShowHint) return;
            ToolTip t = new ToolTip();
            lock (open) open.Add(t);
            t.Show(key, target, 0, target.Height, 3000);
        }

        public void close()
        {
            lock (open)
            {
                foreach (ToolTip t in open) t.Dispose();
                open.Clear();
            }
        }
    }
}
