/*
 * Checks the grids key mapping on a two-row table: with ColumnsEdit and ColumnsDelete on, F5
 * raises CellClick on the coledit cell, and Delete or F7 raises it on the coldelete cell of the
 * current row.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace componentnew.Tests
{
    public class GridsTests
    {
        class TestGrid : grids
        {
            public void Down(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
        }

        [Fact]
        public void F5_clicks_the_edit_cell_and_Delete_or_F7_the_delete_cell_of_the_current_row()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Rows.Add("Ali");
            table.Rows.Add("Sara");
            using (Form f = new Form())
            {
                TestGrid grid = new TestGrid { ColumnsEdit = true, ColumnsDelete = true, Dock = DockStyle.Fill };
                List<string> clicks = new List<string>();
                grid.CellClick += (s, e) => clicks.Add(e.RowIndex + ":" + grid.Columns[e.ColumnIndex].Name);
                f.Controls.Add(grid);
                grid.DataSource = table;
                f.Show();
                // Row 1 (Sara) is made current, so every expected click carries row index 1.
                grid.CurrentCell = grid.Rows[1].Cells[0];

                grid.Down(Keys.F5);
                grid.Down(Keys.Delete);
                grid.Down(Keys.F7);
                grid.Down(Keys.F6);
                // F6 adds nothing, leaving three clicks in key order.
                Assert.Equal(new[] { "1:coledit", "1:coldelete", "1:coldelete" }, clicks);
            }
        }
    }
}
