/*
 * Checks FormBase keyboard handling through a minimal subclass whose content sits in panel1: Esc
 * closes the form, numpad plus clicks Add_button, a ShortcutKey clicks or focuses the control it
 * names in panel1, and F1 with an AnchorId set throws when Training.exe is absent.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Xunit;

namespace componentnew.Tests
{
    public class FormBaseTests
    {
        // A form of the product: a FormBase whose content sits in "panel1"; keys arrive as the form's key events.
        class TestForm : FormBase
        {
            public readonly Panel panel1 = new Panel { Name = "panel1" };
            public TestForm() { Controls.Add(panel1); }
            /// <summary>
            /// OnKeyDown and OnKeyUp are protected, so these let the tests raise key events
            /// directly.
            /// </summary>
            public void Down(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
            public void Up(Keys k) { OnKeyUp(new KeyEventArgs(k)); }
        }

        [Fact]
        public void Esc_closes_the_form()
        {
            TestForm f = new TestForm();
            bool closed = false;
            f.FormClosed += (s, e) => closed = true;
            f.Show();
            f.Down(Keys.Escape);
            Assert.True(closed);
        }

        [Fact]
        public void Numpad_plus_clicks_the_add_button_a_cirbutton_or_a_picture()
        {
            using (TestForm f = new TestForm())
            {
                int clicks = 0;
                cirbuttonAll add = new cirbuttonAll();
                add.Click += (s, e) => clicks++;
                f.panel1.Controls.Add(add);
                f.Add_button = add;
                f.Show();
                f.Down(Keys.Add);
                // A single numpad plus press gives exactly one click on a cirbuttonAll.
                Assert.Equal(1, clicks);

                picture pic = new picture();
                pic.Click += (s, e) => clicks += 10;
                f.Add_button = pic;
                f.Down(Keys.Add);
                // 11 means the picture got one click (10) and the earlier cirbuttonAll got none.
                Assert.Equal(11, clicks);
            }
        }

        [Fact]
        public void Shortcut_clicks_the_named_button_when_enabled_and_focuses_a_text_box()
        {
            using (TestForm f = new TestForm())
            {
                int clicks = 0;
                buttonAll save = new buttonAll { Name = "save" };
                save.Click += (s, e) => clicks++;
                textboxwithborder search = new textboxwithborder { Name = "search" };
                f.panel1.Controls.Add(save);
                f.panel1.Controls.Add(search);
                // A shortcut names its target by control Name, and here both targets sit inside
                // panel1.
                f.shortcut.Add(new ShortcutKey { shortcutkeys = Keys.Control | Keys.S, button_name = "save" });
                f.shortcut.Add(new ShortcutKey { shortcutkeys = Keys.F3, button_name = "search" });
                f.Show();

                f.Down(Keys.Control | Keys.S);
                Assert.Equal(1, clicks);
                f.Down(Keys.S);
                save.Enabled = false;
                f.Down(Keys.Control | Keys.S);
                // Still 1: plain S matches no shortcut, and Ctrl+S no longer clicks once save is
                // disabled.
                Assert.Equal(1, clicks);

                f.Down(Keys.F3);
                // For a text box the shortcut gives it focus instead of a click.
                Assert.True(search.Focused);
            }
        }

        [Fact]
        public void F1_fails_when_Training_exe_is_absent()
        {
            using (TestForm f = new TestForm())
            {
                f.AnchorId = "621000001";
                f.Show();
                // The failure shows on key up, not on key down.
                Assert.Throws<Win32Exception>(() => f.Up(Keys.F1));
            }
        }
    }
}
