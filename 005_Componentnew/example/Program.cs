// Short example of the componentnew library (new): a FormBase whose "panel1" holds a grids and a ShowNumbers.
// Esc closes, F5/Delete on the grid raise its edit/delete cell clicks, the ShowNumbers lists 120 numbers in one range.
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using componentnew;
using componentnew.NumberCreator;

static class Program
{
    [STAThread]
    static void Main()
    {
        FormBase form = new FormBase { Caption = "componentnew" };
        Panel panel1 = new Panel { Name = "panel1" };
        DataTable table = new DataTable();
        table.Columns.Add("Name");
        table.Columns.Add("Mobile");
        table.Rows.Add("Ali", "09121234567");
        table.Rows.Add("Sara", "09351234567");
        grids grid = new grids { ColumnsEdit = true, ColumnsDelete = true, Dock = DockStyle.Left, Width = 400, DataSource = table };
        grid.CellClick += (s, e) => Console.WriteLine("cell click: row " + e.RowIndex + ", column " + grid.Columns[e.ColumnIndex].Name);
        ShowNumbers numbers = new ShowNumbers { Dock = DockStyle.Fill, number1 = "09120000000", number2 = "09120000119", SumNumber = 120 };
        panel1.Controls.Add(numbers);
        panel1.Controls.Add(grid);
        form.Controls.Add(panel1);
        form.ClientSize = new Size(760, 420); // FormBase lays panel1 out under its header on resize
        Timer wait = new Timer { Interval = 200 };
        wait.Tick += (s, e) => { if (numbers.StateRun) { wait.Stop(); numbers.CreateNumber(); } };
        form.Shown += (s, e) => wait.Start();
        Application.Run(form);
    }
}
