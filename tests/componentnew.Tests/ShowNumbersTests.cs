/*
 * Tests ShowNumbers, which makes SumNumber phone numbers between number1 and number2 and shows
 * them on a pool of 500 ButtonContent buttons with a page bar. Each test runs inside Ui.Run
 * through Host, sets the range, calls CreateNumber and then polls with Ui.Until, because the
 * buttons fill in later. Results are read from the visible buttons and from Numbers, a string of
 * "(number,flag);" entries.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using componentnew.NumberCreator;
using Xunit;

namespace componentnew.Tests
{
    public class ShowNumbersTests
    {
        // Shows a ShowNumbers on a form, waits for its 500 number buttons, then runs the body.
        static void Host(Action<ShowNumbers> body)
        {
            Ui.Run(() =>
            {
                using (Form f = new Form { Width = 600, Height = 500 })
                {
                    ShowNumbers numbers = new ShowNumbers { Dock = DockStyle.Fill };
                    f.Controls.Add(numbers);
                    f.Show();
                    // Both StateRun and the full pool of 500 buttons must be ready before a test
                    // sets a range; 500 is the pool size, not the count of numbers shown.
                    Ui.Until(() => numbers.StateRun && numbers.listnumber.Controls.Count == 500, "number buttons");
                    body(numbers);
                }
            });
        }

        static void Create(ShowNumbers numbers, string from, string to, long sum)
        {
            numbers.number1 = from;
            numbers.number2 = to;
            numbers.SumNumber = sum;
            numbers.CreateNumber();
        }

        static ButtonContent[] Shown(ShowNumbers numbers)
        {
            // Only visible buttons hold numbers; the unused buttons in the pool stay hidden.
            return numbers.listnumber.Controls.Cast<ButtonContent>().Where(b => b.Visible).ToArray();
        }

        static T Field<T>(ShowNumbers numbers, string name)
        {
            return (T)typeof(ShowNumbers).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(numbers);
        }

        static void Click(Control c)
        {
            // Calls the protected OnClick by reflection, which raises the Click event as a user's
            // click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void Creates_the_whole_range_in_order_when_the_count_equals_the_range()
        {
            Host(numbers =>
            {
                Create(numbers, "09120000000", "09120000009", 10);
                Ui.Until(() => Shown(numbers).Length == 10, "10 numbers shown");
                // SumNumber equals the range size (09120000000 to 09120000009 is 10 numbers), so
                // every number appears in order, each flagged false.
                Assert.Equal(string.Concat(Enumerable.Range(0, 10).Select(i => "(0912000000" + i + ",false);")), numbers.Numbers);
                Assert.Equal(10, numbers.count);
                Assert.Equal("09120000003", Shown(numbers)[3].Text);
            });
        }

        [Fact]
        public void Creates_unique_random_numbers_inside_the_range_otherwise()
        {
            Host(numbers =>
            {
                // Same 7-digit prefix: only the last four digits vary; different prefixes: the whole number varies.
                foreach (var range in new[] { new[] { "09120001000", "09120001099" }, new[] { "09120000000", "09139999999" } })
                {
                    // Cleared so the second range starts without the first range's 60 numbers.
                    numbers.Numbers = "";
                    // 60 numbers from a 100-number range and then from a far larger one, so
                    // neither request takes the whole range.
                    Create(numbers, range[0], range[1], 60);
                    Ui.Until(() => numbers.count == 60 && Shown(numbers).Length == 60, "60 numbers");
                    // ArrayNumbers can hold empty entries, which are skipped here.
                    string[] got = numbers.ArrayNumbers.Where(s => s != "").ToArray();
                    Assert.Equal(60, got.Distinct().Count());
                    Assert.All(got, s => Assert.InRange(long.Parse(s), long.Parse(range[0]), long.Parse(range[1])));
                    Assert.All(got, s => Assert.Equal(11, s.Length));
                }
            });
        }

        [Fact]
        public void Shows_500_numbers_a_page_and_the_page_bar_moves_between_pages()
        {
            Host(numbers =>
            {
                Create(numbers, "09120000000", "09120000999", 1000);
                Page_mover pages = Field<Page_mover>(numbers, "page_mover1");
                Ui.Until(() => pages.Controls.Count > 0 && Shown(numbers).Length == 500, "first page");
                // 1000 numbers at 500 per page give two page buttons.
                Assert.Equal(2, pages.Controls.Count);
                Assert.Equal("09120000000", Shown(numbers)[0].Text);

                // The second page button shows numbers 500 to 999 of the range.
                Click(pages.Controls[1]);
                Ui.Until(() => Shown(numbers)[0].Text == "09120000500", "second page");
                Assert.Equal(500, Shown(numbers).Length);
                Assert.Equal("09120000999", Shown(numbers)[499].Text);
            });
        }

        [Fact]
        public void Select_all_then_deleting_the_selected_keeps_only_the_unselected()
        {
            Host(numbers =>
            {
                Create(numbers, "09120000000", "09120000004", 5);
                Ui.Until(() => Shown(numbers).Length == 5, "5 numbers");

                Field<picture>(numbers, "select_all").onclick();
                Assert.All(Shown(numbers), b => Assert.True(b.checks));
                // Select all clears every false flag.
                Assert.DoesNotContain("false", numbers.Numbers);

                Click(Shown(numbers)[2]);
                // Clicking a selected button unselects it and sets its flag back to false.
                Assert.Equal("(09120000002,false)", Shown(numbers)[2].text);
                Assert.Contains("(09120000002,false);", numbers.Numbers);

                Field<ToolStripMenuItem>(numbers, "delete_select").PerformClick();
                Ui.Until(() => Shown(numbers).Length == 1, "1 number left");
                // Deleting the selected entries keeps only the one whose flag is false.
                Assert.Equal("(09120000002,false);", numbers.Numbers);
                Assert.Equal("09120000002", Shown(numbers)[0].Text);
            });
        }
    }
}
