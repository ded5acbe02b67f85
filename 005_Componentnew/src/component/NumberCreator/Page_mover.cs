// Missing from the first commit: the number button and the page bar that ShowNumbers uses
// (ButtonContent, Page_mover, selected, SelectedItemEventHandler). Written from ShowNumbers, with only the members it uses.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace componentnew
{
    public class selected : EventArgs
    {
        public int IndexSelect { get; set; }
    }

    public delegate void SelectedItemEventHandler(selected e);

    // A row of page numbers; clicking one raises SelectedItem with its 0-based index.
    public class Page_mover : FlowLayoutPanel
    {
        string _items = "";
        public event SelectedItemEventHandler SelectedItem;

        // The page captions, separated by ';'.
        public string items
        {
            get { return _items; }
            set
            {
                _items = value ?? "";
                Controls.Clear();
                foreach (string p in _items.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Label l = new Label { Text = p, AutoSize = true, Cursor = Cursors.Hand, Margin = new Padding(3, 2, 3, 0) };
                    l.Click += (s, e) => select(Controls.IndexOf((Control)s));
                    Controls.Add(l);
                }
            }
        }

        // Lists pages 1..count and shows the first one.
        public void create_page(int count)
        {
            string s = "";
            for (int i = 1; i <= count; i++) s += i + ";";
            items = s;
            select(0);
        }

        void select(int index)
        {
            for (int i = 0; i < Controls.Count; i++)
                Controls[i].Font = new Font(Font, i == index ? FontStyle.Bold | FontStyle.Underline : FontStyle.Regular);
            SelectedItem?.Invoke(new selected { IndexSelect = index });
        }
    }

    // One number of ShowNumbers; a click toggles whether it is selected.
    public class ButtonContent : Label
    {
        string _text = "", _phone = "";
        bool _checks;
        GraphicsHelper c = new GraphicsHelper();

        public ButtonContent()
        {
            AutoSize = true;
            BorderStyle = BorderStyle.FixedSingle;
            Margin = new Padding(2);
            Cursor = Cursors.Hand;
            change_color(false);
        }

        // The number's entry in ShowNumbers.Numbers, "(09xxxxxxxxx,false)"; setting it shows the button.
        public string text { get { return _text; } set { _text = value; Visible = true; } }

        public string PHONENUMBER
        {
            get { return _phone; }
            set { _phone = value; Text = value.Replace("(", "").Split(',')[0]; }
        }

        // The entry a button asks ShowNumbers to remove ("" for none).
        public string deletes { get; set; } = "";

        public bool checks
        {
            get { return _checks; }
            set
            {
                _checks = value;
                _text = value ? _text.Replace("false", "true") : _text.Replace("true", "false");
                change_color(false);
            }
        }

        public void change_color(bool hover)
        {
            BackColor = checks ? c.color_headers_forms : hover ? Color.FromArgb(236, 240, 241) : Color.White;
            ForeColor = checks ? Color.White : c.colors_Prog_1;
        }

        public void selected() { checks = !checks; }

        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); change_color(true); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); change_color(false); }
    }
}
