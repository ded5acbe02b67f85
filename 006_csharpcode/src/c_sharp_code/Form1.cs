/*
 * Windows form whose button sends one hard-coded item (code 5, price 85420, PLU "4", scale 19)
 * through Program.GoodInfo_Register and confirms only a zero result.
 */
using System;
using System.Windows.Forms;
namespace DalbebexRegisterApp
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();

        }

        private void button1_Click(object sender, EventArgs e)
        {
            int i = Program.GoodInfo_Register(5, "hghd io", "", 85420, 0, 1, "", 0, 0, "4",19);
            
            if (i == 0)
            {
                MessageBox.Show("کالای  args[1] با موفقیت ارسال شد.");
            }

        }
    }
}
