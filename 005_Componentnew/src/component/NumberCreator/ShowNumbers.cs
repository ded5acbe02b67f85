/*
 * Keeps a list of numbers as one string of "(number,flag);" entries, fills it on a background
 * worker with either every value in a range or random unique values, and shows it in pages of 500
 * reused buttons. Creation runs CreateNumber, then bgworkerCreateNumber_DoWork appends to
 * numberTMP, then RunWorkerCompleted sizes the page mover and calls CreateContent. CreateContent
 * copies one page of entries into the buttons from its own thread through Invoke. Button clicks,
 * select-all and the delete menu edit that same string, so the string, not the buttons, holds the
 * selection that deletes, counts and PersonList read. Busy and person-list state reach the host
 * through the process event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Data.SqlClient;
using System.ComponentModel;
using componentnew;

namespace componentnew.NumberCreator
{
    /// <summary>
    /// Slots are built once as 500 hidden ButtonContent controls in listnumber and rewritten on
    /// each page change instead of being recreated.
    /// </summary>
    public class ShowNumbers : UserControl
    {
        /// <summary>
        /// Zero-based page shown; slot i shows entry page * 500 + i, so page 2 starts at entry
        /// 1000.
        /// </summary>
        private int page = 0;

        /// <summary>
        /// How many numbers DoWork must produce; when it equals number2 - number1 + 1 the whole
        /// range is listed in order instead of drawn at random.
        /// </summary>
        public long SumNumber = 0;
        /// <summary>
        /// Range bounds as digit strings; they go through Convert.ToInt64, and the random path cuts
        /// them at characters 0-3, 4-6 and 7-10, so both need at least 11 characters there.
        /// </summary>
        public string number1;
        public string number2;

        private myGroupBo uiGroupBox4;
        private TableLayoutPanel tableLayoutPanel7;
        private TableLayoutPanel tbl_header_content;
        private labels grbMobile;
        private picture picture4;
        private picture Delete;
        private picture select_all;
        private Panel panel4;
        private Page_mover page_mover1;
        private BackgroundWorker bgworkerCreateNumber;
        private ContextMenuStrip delete_menu;
        private ToolStripMenuItem delete_all;
        private ToolStripMenuItem delete_select;
        private ToolStripMenuItem delete_unselect;
        public FlowLayoutPanel listnumber;
        private BackgroundWorker backgroundWorker1;
        private DataTable dtnumber = new DataTable();
        private IContainer components = null;

        #region page change

        /// <summary>
        /// CreateContent starts its own thread and returns at once, so the header is re-enabled as
        /// soon as the refresh starts, not when it ends; an exception while starting it is
        /// swallowed.
        /// </summary>
        private void page_view(int page1)
        {
            page = page1;
            enble_disenable(false);
            try
            {
                CreateContent();
            }
            catch { }
            enble_disenable(true);
        }

        #region state

        /// <summary>
        /// Payload of the process event: states is true when work starts and false when it ends,
        /// and listperson carries the PersonList result.
        /// </summary>
        public class state : EventArgs
        {
            private bool i;
            private bool ch;


            public bool states { get { return i; } set { i = value; } }
            public bool listperson { get => ch; set => ch = value; }
        }
        public delegate void StateProcessEventHandler(state e);

        public event StateProcessEventHandler process;

        /// <summary>
        /// The delegate is copied before the null check so a handler removed between the check and
        /// the call cannot leave a null to invoke.
        /// </summary>
        protected virtual void onpross(state e)
        {
            StateProcessEventHandler handle = process;
            if (handle != null)
            {
                handle(e);
            }
        }


        /// <summary>
        /// Pending UI messages are pumped before handlers run; this is also called from worker
        /// threads (CreateContent, backgroundWorker1), so handlers can run off the UI thread.
        /// </summary>
        private void ShowNumbers_process(state e)
        {
            Application.DoEvents();
            onpross(e);
        }
        #endregion

        #endregion

        private ButtonContent[] n;

        public ShowNumbers()
        {
            InitializeComponent();
            // ResizeRedraw with double buffering makes the control repaint fully on resize without
            // flicker.
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer | System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        }

        private void enble_disenable(bool b)
        {
            picture4.Enabled = b;
            tbl_header_content.Enabled = b;

        }

        public bool DeleteShow
        {
            get { return Delete.Visible; }

            set
            {
                Delete.Visible = value;

            }

        }

        public bool SelectShow
        {

            get
            {
                return select_all.Visible;
            }
            set
            {
                select_all.Visible = value;
            }

        }

        private void n_Click(object sender, EventArgs e)
        {
            ButtonContent button = (ButtonContent)sender;
            // button.text is a whole entry such as "(X,true)"; the flag never sits at index 0, so
            // > 0 is enough. Replacing that entry text inside Numbers flips it, every identical
            // entry flips with it, and the Numbers setter then re-normalises the string.
            if (button.text.IndexOf("true") > 0)
            {
                Numbers = Numbers.Replace(button.text, button.text.Replace("true", "false"));
            }
            else Numbers = Numbers.Replace(button.text, button.text.Replace("false", "true"));
            button.selected();
        }

        /// <summary>
        /// Busy is raised before the worker starts; number1, number2 and SumNumber must be set
        /// first, and RunWorkerAsync throws if an earlier run is still busy.
        /// </summary>
        public void CreateNumber()
        {
            state s = new state();
            s.states = true;
            ShowNumbers_process(s);
            bgworkerCreateNumber.RunWorkerAsync();

        }
         
        /// <summary>
        /// With all 500 slots present the page is filled at once; otherwise slots are built and a
        /// helper thread polls once a second until there are 500 before filling.
        /// </summary>
        public void Run1()
        {
            
            try
            {

                if (listnumber.Controls.Count == 500)
                {
                    
                    CreateContent();
                }
                else
                {
                    createcontent500();
                    create = false;
                    Thread thr = new Thread(() =>
                    {
                        while (!(listnumber.Controls.Count == 500))
                        {
                            Thread.Sleep(1000);
                        }
                        CreateContent();
                    });
                    thr.Start();
                }
            }
            catch { }


        }



        private string numberTMP = "";
        /// <summary>
        /// The setter normalises every non-empty ';' piece into "(number,flag);": a piece without a
        /// comma gets ",false", and a piece with one keeps its flag. Example: "A;(B,true)" becomes
        /// "(A,false);(B,true);". Empty input is stored as is.
        /// </summary>
        public string Numbers
        {
            get { return numberTMP; }
            set
            {
                numberTMP = value;

                string newNumber = "";
                if (value != "")
                {
                    for (int i = 0; i < numberTMP.Split(';').Length; i++)
                    {

                        if (numberTMP.Split(';')[i] != "")
                        {


                            if (numberTMP.Split(';')[i].Split(',').Length < 2)
                            {
                                newNumber = newNumber + "(" + numberTMP.Split(';')[i].ToString().Replace("(", "").Replace(")", "") + ",false);";

                            }
                            else
                            {
                                newNumber = newNumber + "(" + numberTMP.Split(';')[i].Replace("(", "").Replace(")", "") + ");";
                            }
                        }
                    }

                    numberTMP = newNumber;

                }

            }

        }

        /// <summary>
        /// Strips parentheses and flags; because the stored string ends with ';', the last element
        /// is an empty string.
        /// </summary>
        public string[] ArrayNumbers
        {
            //بدون ,False و ()
            get
            {
                string[] s = numberTMP.Replace("(", "").Replace(")", "").Split(';');
                for (int i = 0; i < s.Length; i++)
                {
                    s[i] = s[i].Split(',')[0];
                }
                return s;

            }

        }
        public int count
        {
            get
            {
                // Every entry ends in ';', so pieces minus one is the entry count:
                // "(A,false);(B,false);" splits into 3 and gives 2, and an empty list gives 0.
                return Numbers.Split(';').Length - 1;
            }

        }

        /// <summary>
        /// A plain substring search over the whole list string; DoWork uses it to reject a number
        /// already present.
        /// </summary>
        private bool FindNumber(string strNum)
        {
            return numberTMP.Contains(strNum);
        }

        /// <summary>
        /// Percent done, updated after each appended number: 50 of 200 gives 25.
        /// </summary>
        float radprog_value = 0;
        public bool StateRun = false;
        private void bgworkerCreateNumber_DoWork(object sender, DoWorkEventArgs e)
        {
            ButtonContent n = new ButtonContent();
            BackgroundWorker worker = sender as BackgroundWorker;
            long sum = 0;
            int i_process = 0;
            // Parsing to long drops leading zeros, so part1 prefixes one "0" again: a bound "0X…"
            // still yields "0X…" strings.
            long numer11 = Convert.ToInt64(number1);
            long numer21 = Convert.ToInt64(number2);
            // Inclusive range size: bounds 100 and 199 give 100.
            long count = numer21 - numer11 + 1;

            long sumnumber = Convert.ToInt64(SumNumber);
            // Listing the whole range needs no duplicate check, because each value comes up once.
            if (count == sumnumber)
            {
                // part1	
                sum = numer21 - numer11 + 1;
                long startnumber = numer11 - 1;
                for (long i = numer11; i <= numer21; i++)
                {
                    startnumber = startnumber + 1;

                    string str = "0" + startnumber.ToString();
                    System.Threading.Thread.Sleep(1);
                    numberTMP = numberTMP + "(" + str + ",false);";
                    i_process = i_process + 1;
                    radprog_value = (float)i_process / (float)sum;
                    radprog_value = radprog_value * 100;

                }

            }
            else
            {
                //part2
                sum = Convert.ToInt64(sumnumber);
                Random r = new Random();
                bool s = false;
                try
                {
                    // s is true when both bounds share their first 7 characters; a bound too short
                    // for the substrings throws and falls to the catch as false.
                    s = number1.ToString().Substring(0, 4) == number2.ToString().Substring(0, 4) &&
                  number1.ToString().Substring(4, 3) == number2.ToString().Substring(4, 3)
                  ? true : false;

                }
                catch { s = false; }

                if ((number1 != "" && number2 != "") && (number1 != null && number2 != null))
                {
                    // With a shared 7-character prefix only the last 4 digits vary, drawn between
                    // digits 7-10 of each bound.
                    if (s)
                    {

                        int start = int.Parse(number1.ToString().Substring(7, 4));
                        int end = int.Parse(number2.ToString().Substring(7, 4));


                        // The retry loop ends only when an unused value is drawn, so SumNumber has
                        // to stay within the count of distinct values the bounds allow.
                        for (int i = 0; i < sumnumber; i++)
                        {
                            string str1 = "";
                            bool btn = false;
                            do
                            {
                                // Next excludes its upper bound, hence end + 1 so end itself can
                                // be drawn.
                                int num1 = r.Next(start, end + 1);
                                string str = num1.ToString();
                                int length = str.Length;
                                // Pads to 4 digits: 42 becomes "0042".
                                if (length < 4)
                                {
                                    for (int j = 0; j < (4 - length); j++)
                                        str = "0" + str;
                                }
                                str1 = number1.ToString().Substring(0, 7) + str;
                                btn = FindNumber(str1);
                            } while (btn == true);
                            numberTMP = numberTMP + "(" + str1 + ",false);";
                            i_process = i_process + 1;
                            radprog_value = (float)i_process / (float)sum;
                            radprog_value = radprog_value * 100;
                        }

                    }
                    else
                    {

                        // Different prefixes: a 4-digit head between the bounds' first four
                        // digits, then 3 and 4 random digits, giving 11 digits. A draw already
                        // listed or outside [numer11, numer21] is retried.
                        int start = int.Parse(number1.ToString().Substring(0, 4));
                        int end = int.Parse(number2.ToString().Substring(0, 4));

                        for (int i = 0; i < sumnumber; i++)
                        {
                            string str1 = "";
                            bool btn = false;
                            do
                            {
                                int num1 = r.Next(start, end + 1);
                                string str = num1.ToString();
                                int length = str.Length;
                                if (length < 4)
                                {
                                    for (int j = 0; j < (4 - length); j++)
                                        str = "0" + str;
                                }

                                int num2 = r.Next(0, 1000);
                                string str2 = num2.ToString();
                                int length2 = str2.Length;
                                if (length2 < 3)
                                {
                                    for (int j = 0; j < (3 - length2); j++)
                                        str2 = "0" + str2;
                                }


                                int num3 = r.Next(0, 10000);
                                string str3 = num3.ToString();
                                int length3 = str3.Length;
                                if (length3 < 4)
                                {
                                    for (int j = 0; j < (4 - length3); j++)
                                        str3 = "0" + str3;
                                }
                                str1 = str + str2 + str3;
                                btn = FindNumber(str1);
                                long n1 = long.Parse(str1);
                                // The head alone does not keep the value in range: a head equal to
                                // the low bound's head with a smaller tail falls below it, so the
                                // full value is compared.
                                if ((n1 >= numer11 && n1 <= numer21) == false)
                                    btn = true;
                            } while (btn == true);

                            numberTMP = numberTMP + "(" + str1 + ",false);";
                            i_process = i_process + 1;
                            radprog_value = (float)i_process / (float)sum;
                            radprog_value = radprog_value * 100;
                        }

                    }

                }

            }
        }

        bool create = false;
        public string strMobileNum = null;
        /// <summary>
        /// Builds the 500 hidden slots on a new thread and adds them on the UI thread through
        /// Invoke. StateRun and create go false at the start and true when the thread ends, whether
        /// or not slots were built.
        /// </summary>
        private void createcontent500()
        {

            StateRun = false;
            create = false;
            try
            {
                Thread thr = new Thread(() =>
                {
                    // A full set of 500 is kept; a partial set is cleared and rebuilt.
                    if (listnumber.Controls.Count < 500)
                    {
                        try
                        {
                            listnumber.Controls.Clear();
                            n = new ButtonContent[500];
                            for (int i = 0; i < 500; i++)
                            {
                                n[i] = new ButtonContent();
                                n[i].Click += new EventHandler(n_Click);

                                n[i].Visible = false;
                            }
                            this.Invoke(new MethodInvoker(() => { listnumber.Controls.AddRange(n); }));
                        }
                        catch { }

                    }

                    create = true;
                    StateRun = true;
                });
                thr.Start();


            }
            catch { }
        }
        private void CreateContent()
        {

            try
            {
                Thread thr = new Thread(() =>
                {

                    n = new ButtonContent[500];
                    if (page != -1) pg = page;// عکس العمل در هنگام تغییر صفحه اگر صفحه مو کلا عوض شده باشد

                    string[] num = numberTMP.Split(';');
                    for (int i = 0; i < 500; i++)
                    {
                        // Entry i of this page exists when the entry count (pieces minus the
                        // trailing empty one) reaches page*500+i+1: on page 1, slot 3 needs at
                        // least 504 entries.
                        if ((num.Length - 1) >= (page * 500) + (i + 1))
                        {
                            // Slots may still be under construction by createcontent500, so the
                            // thread waits in 10 ms steps until slot i exists.
                            if (listnumber.Controls.Count == 0) createcontent500();
                            while (listnumber.Controls.Count <= i) Thread.Sleep(10);
                            this.listnumber.Invoke((MethodInvoker)delegate
                            {
                                if (listnumber.Controls.Count == 0)
                                    createcontent500();

                                ((ButtonContent)listnumber.Controls[i]).text = num[(page * 500) + i];

                                ((ButtonContent)listnumber.Controls[i]).PHONENUMBER = num[(page * 500) + i];
                                ((ButtonContent)listnumber.Controls[i]).change_color(false);
                                if (num[(page * 500) + i].IndexOf("true") != -1)
                                {
                                    ((ButtonContent)listnumber.Controls[i]).checks = true;
                                }
                                else ((ButtonContent)listnumber.Controls[i]).checks = false;
                            });

                        }
                        else
                        {
                            // At the first missing entry every later visible slot is hidden, so
                            // leftovers from a fuller page do not show, and the loop stops.
                            if (listnumber.Controls.Count == 0) createcontent500();
                            for (int i1 = i; i1 < 500; i1++)
                            {

                                while (listnumber.Controls.Count <= i1) Thread.Sleep(10);
                                if (listnumber.Controls[i1].Visible == true)
                                {
                                    this.listnumber.Invoke((MethodInvoker)delegate
                                    {
                                        this.listnumber.Controls[i1].Visible = false;
                                    });
                                }
                            }
                            break;

                        }

                    }
                    try
                    {
                        // The label shows the entry total over all pages, not the count on this
                        // page.
                        this.listnumber.Invoke((MethodInvoker)delegate
                        {
                            string[] num1 = numberTMP.Split(';');
                            grbMobile.Text = (num1.Length - 1).ToString();
                            listnumber.Controls.AddRange(n);
                        });
                    }
                    catch (Exception ex)
                    {

                        MessageBox.Show(ex.Message + "2");
                    }

                    // Busy is cleared once the page has been filled.
                    state st = new state();
                    st.states = false;
                    ShowNumbers_process(st);
                });
                thr.Start();
            }
            catch { }


        }


        /// <summary>
        /// Page count is entries / 500 rounded up: 1201 entries give 2 remainder 201, so 3 pages.
        /// An exception in DoWork still ends here, and whatever was appended before it is shown.
        /// </summary>
        private void bgworkerCreateNumber_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            int remainder;
            int page_count = Math.DivRem(numberTMP.Split(';').Length - 1, 500, out remainder);
            if (remainder > 0) page_count++;
            page_mover1.create_page(page_count);
            CreateContent();
        }

        /// <summary>
        /// Slot creation starts as soon as the control is created; the catch covers a worker that
        /// is already running.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            try
            {
                backgroundWorker1.RunWorkerAsync();
            }
            catch { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void page_mover1_SelectedItem(selected e)
        {
            page_view(e.IndexSelect);
        }
        /// <summary>
        /// The backing field is static, so one connection string serves every instance; PersonList
        /// needs it set first.
        /// </summary>
        public static string connecttion { get => cb; set => cb = value; }
        private static string cb;

        /// <summary>
        /// True when the list is empty, or when the count of PerInf rows whose mobile matches a
        /// listed number is above zero and equals the count of distinct listed numbers. Example: A,
        /// B, A gives 2 distinct, so 2 matching rows return true and 1 returns false. Any error
        /// shows a message box and returns false.
        /// </summary>
        public bool PersonList
        {
            get
            {
                try
                {
                    if (Numbers == "") return true;
                    string mobilennumber = "";
                    string[] mobilenum = Numbers.Split(';');
                    for (int i2 = 0; i2 < mobilenum.Length; i2++)
                    {
                        if (mobilenum[i2] != "")
                        {
                            // Each number is wrapped in single quotes with inner quotes doubled
                            // for the SQL literal; the trailing ", " is cut off before use.
                            mobilennumber = mobilennumber + "'" + mobilenum[i2].Split(',')[0].Replace("(", "").Replace("'", "''") + "', ";
                        }

                    }
                    int count;
                    using (SqlConnection conn2 = new SqlConnection(componentnew.NumberCreator.ShowNumbers.connecttion))
                    using (SqlCommand cmd2 = new SqlCommand("select COUNT(*) from PerInf where mobile in (" + mobilennumber.Substring(0, mobilennumber.Length - 2) + ")", conn2))
                    {
                        conn2.Open();
                        count = Convert.ToInt32(cmd2.ExecuteScalar());
                    }



                    string[] aa = mobilennumber.Substring(0, mobilennumber.Length - 2).Replace("'", "").Replace(" ", "").Split(',');
                    // Sorting puts equal numbers side by side, so counting changes between
                    // neighbours counts distinct values.
                    Array.Sort(aa);
                    int count1 = 0;
                    string pre = "";
                    for (int i3 = 0; i3 < aa.Length; i3++)
                    {
                        if (pre.Trim() != aa[i3].Trim())
                        {
                            count1 = count1 + 1;
                        }
                        pre = aa[i3];
                    }
                    if (count > 0)
                    {
                        if (count1 == count)
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                catch (Exception m) { MessageBox.Show(m.Message); return false; }
            }
        }

        /// <summary>
        /// Hiding listnumber acts as a signal: it is shown again, the entry named in slot 1's
        /// deletes is removed with its ';', and the count label is refreshed. Slot 1 must exist.
        /// Every visibility change then runs PersonList, a database query, and reports the result.
        /// </summary>
        private void listnumber_VisibleChanged(object sender, EventArgs e)
        {

            if (listnumber.Visible == false)
            {
                listnumber.Visible = true;
                if (((ButtonContent)listnumber.Controls[1]).deletes != "")
                {
                    int a = numberTMP.IndexOf(((ButtonContent)listnumber.Controls[1]).deletes);
                    numberTMP = numberTMP.Remove(a, (((ButtonContent)listnumber.Controls[1]).deletes + ";").Length);
                }
                string[] num = numberTMP.Split(';');
                grbMobile.Text = (num.Length - 1).ToString();
            }
            state s = new state();
            s.listperson = PersonList;
            ShowNumbers_process(s);
        }

        /// <summary>
        /// Marks every slot and flips every flag in the string, so entries on all pages become
        /// selected, not only those on the shown page.
        /// </summary>
        private void select_all_Click(object sender, EventArgs e)
        {

            for (int i = 0; i < listnumber.Controls.Count; i++)
            {
                ((ButtonContent)listnumber.Controls[i]).checks = true;
            }
            numberTMP = numberTMP.Replace("false", "true");
            this.Refresh();
        }

        private void Delete_Click(object sender, EventArgs e)
        {
            // Opens the delete menu just below the icon.
            delete_menu.Show(Delete, 0, Delete.Height);
        }


        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            // create_page(0) resets the page mover after the list is emptied.
            numberTMP = "";
            page_mover1.create_page(0);

        }

        private void btnDeleteSelected_Click(object sender, EventArgs e)
        {
            // Entries are removed from the string by exact text plus ';', so sorting the pieces
            // does not change the result; copies of a removed entry go with it.
            string[] num = numberTMP.Split(';');
            Array.Sort(num);

            for (int i = 0; i < num.Length; i++)
            {
                if (num[i].IndexOf("true") > -1)
                {
                    numberTMP = numberTMP.Replace(num[i] + ";", "");
                }
            }
            page_mover1.create_page(0);
        }

        private void btnDeleteNotSelected_Click(object sender, EventArgs e)
        {
            // Same removal as above, for entries flagged false.
            string[] num = numberTMP.Split(';');
            for (int i = 0; i < num.Length; i++)
            {

                if (num[i].IndexOf("false") > -1)
                {
                    numberTMP = numberTMP.Replace(num[i] + ";", "");
                }
            }
            page_mover1.create_page(0);
        }

        int pg = 0;

        /// <summary>
        /// createcontent500 starts its own thread and returns, so RunWorkerCompleted clears busy
        /// possibly before the slots exist.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            state s = new state();
            s.states = true;
            ShowNumbers_process(s);
            createcontent500();
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            state s = new state();
            s.states = false;
            ShowNumbers_process(s);
        }

        /// <summary>
        /// Designer layout: listnumber fills row 0, the 28-pixel row 1 holds Delete, select_all, a
        /// spacer, the count label and picture4, and page_mover1 sits in row 2. Handlers for both
        /// workers, the menu items, the icons, page selection and list visibility are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowNumbers));
            this.bgworkerCreateNumber = new System.ComponentModel.BackgroundWorker();
            this.uiGroupBox4 = new myGroupBo();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.tbl_header_content = new System.Windows.Forms.TableLayoutPanel();
            this.grbMobile = new labels();
            this.panel4 = new System.Windows.Forms.Panel();
            this.listnumber = new System.Windows.Forms.FlowLayoutPanel();
            this.page_mover1 = new Page_mover();
            this.delete_menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.delete_all = new System.Windows.Forms.ToolStripMenuItem();
            this.delete_select = new System.Windows.Forms.ToolStripMenuItem();
            this.delete_unselect = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.picture4 = new picture(this.components);
            this.Delete = new picture(this.components);
            this.select_all = new picture(this.components);
            this.uiGroupBox4.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tbl_header_content.SuspendLayout();
            this.delete_menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.select_all)).BeginInit();
            this.SuspendLayout();
            // 
            // bgworkerCreateNumber
            // 
            this.bgworkerCreateNumber.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgworkerCreateNumber_DoWork);
            this.bgworkerCreateNumber.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgworkerCreateNumber_RunWorkerCompleted);
            // 
            // uiGroupBox4
            // 
            this.uiGroupBox4.ActualBackColor = System.Drawing.Color.Transparent;
            this.uiGroupBox4.BackColor = System.Drawing.Color.Transparent;
            this.uiGroupBox4.BackColorForRadius = false;
            this.uiGroupBox4.changecolorwith = true;
            this.uiGroupBox4.Colorboreder = System.Drawing.Color.Empty;
            this.uiGroupBox4.ColorForRadius = System.Drawing.Color.Empty;
            this.uiGroupBox4.Controls.Add(this.tableLayoutPanel7);
            this.uiGroupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiGroupBox4.Location = new System.Drawing.Point(0, 0);
            this.uiGroupBox4.Margin = new System.Windows.Forms.Padding(0);
            this.uiGroupBox4.Name = "uiGroupBox4";
            this.uiGroupBox4.radius = 3;
            this.uiGroupBox4.Size = new System.Drawing.Size(289, 358);
            this.uiGroupBox4.TabIndex = 3;
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 1;
            this.tableLayoutPanel7.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Controls.Add(this.tbl_header_content, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.listnumber, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.page_mover1, 0, 2);
            this.tableLayoutPanel7.Location = new System.Drawing.Point(1, 1);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 3;
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel7.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel7.Size = new System.Drawing.Size(287, 356);
            this.tableLayoutPanel7.TabIndex = 0;
            // 
            // tbl_header_content
            // 
            this.tbl_header_content.BackColor = System.Drawing.Color.White;
            this.tbl_header_content.ColumnCount = 6;
            this.tbl_header_content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tbl_header_content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tbl_header_content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tbl_header_content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tbl_header_content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tbl_header_content.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tbl_header_content.Controls.Add(this.grbMobile, 4, 0);
            this.tbl_header_content.Controls.Add(this.picture4, 5, 0);
            this.tbl_header_content.Controls.Add(this.Delete, 1, 0);
            this.tbl_header_content.Controls.Add(this.select_all, 2, 0);
            this.tbl_header_content.Controls.Add(this.panel4, 3, 0);
            this.tbl_header_content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbl_header_content.Location = new System.Drawing.Point(0, 328);
            this.tbl_header_content.Margin = new System.Windows.Forms.Padding(0);
            this.tbl_header_content.Name = "tbl_header_content";
            this.tbl_header_content.RowCount = 1;
            this.tbl_header_content.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tbl_header_content.Size = new System.Drawing.Size(287, 28);
            this.tbl_header_content.TabIndex = 6;
            // 
            // grbMobile
            // 
            this.grbMobile.AutoSize = true;
            this.grbMobile.BackColor = System.Drawing.Color.Transparent;
            this.grbMobile.ChangeColorWiththeme = false;
            this.grbMobile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grbMobile.Font = new System.Drawing.Font("B Roya", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.grbMobile.Location = new System.Drawing.Point(232, 0);
            this.grbMobile.Margin = new System.Windows.Forms.Padding(0);
            this.grbMobile.Name = "grbMobile";
            this.grbMobile.Size = new System.Drawing.Size(20, 28);
            this.grbMobile.TabIndex = 0;
            this.grbMobile.Text = "0";
            this.grbMobile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(130, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(102, 28);
            this.panel4.TabIndex = 8;
            // 
            // listnumber
            // 
            this.listnumber.AutoScroll = true;
            this.listnumber.BackColor = System.Drawing.Color.White;
            this.listnumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listnumber.Location = new System.Drawing.Point(0, 0);
            this.listnumber.Margin = new System.Windows.Forms.Padding(0);
            this.listnumber.Name = "listnumber";
            this.listnumber.Size = new System.Drawing.Size(287, 328);
            this.listnumber.TabIndex = 0;
            this.listnumber.VisibleChanged += new System.EventHandler(this.listnumber_VisibleChanged);
            // 
            // page_mover1
            // 
            this.page_mover1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(240)))), ((int)(((byte)(241)))));
            this.page_mover1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.page_mover1.Font = new System.Drawing.Font("B Roya", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.page_mover1.items = "";
            this.page_mover1.Location = new System.Drawing.Point(0, 334);
            this.page_mover1.Margin = new System.Windows.Forms.Padding(0);
            this.page_mover1.Name = "page_mover1";
            this.page_mover1.Size = new System.Drawing.Size(287, 22);
            this.page_mover1.TabIndex = 9;
            this.page_mover1.SelectedItem += new SelectedItemEventHandler(this.page_mover1_SelectedItem);
            // 
            // delete_menu
            // 
            this.delete_menu.Font = new System.Drawing.Font("B Roya", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.delete_menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.delete_all,
            this.delete_select,
            this.delete_unselect});
            this.delete_menu.Name = "select_menu";
            this.delete_menu.Size = new System.Drawing.Size(156, 82);
            // 
            // delete_all
            // 
            this.delete_all.Name = "delete_all";
            this.delete_all.Size = new System.Drawing.Size(155, 26);
            this.delete_all.Text = "حذف همه";
            this.delete_all.Click += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // delete_select
            // 
            this.delete_select.Name = "delete_select";
            this.delete_select.Size = new System.Drawing.Size(155, 26);
            this.delete_select.Text = "حذف انتخابی";
            this.delete_select.Click += new System.EventHandler(this.btnDeleteSelected_Click);
            // 
            // delete_unselect
            // 
            this.delete_unselect.Name = "delete_unselect";
            this.delete_unselect.Size = new System.Drawing.Size(155, 26);
            this.delete_unselect.Text = "حذف غیر انتخابی";
            this.delete_unselect.Click += new System.EventHandler(this.btnDeleteNotSelected_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // picture4
            // 
            this.picture4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picture4.BackgroundImage")));
            this.picture4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picture4.chagecolor = true;
            this.picture4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picture4.Location = new System.Drawing.Point(252, 0);
            this.picture4.Margin = new System.Windows.Forms.Padding(0);
            this.picture4.Name = "picture4";
            this.picture4.replacecolor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.picture4.Size = new System.Drawing.Size(35, 28);
            this.picture4.TabIndex = 5;
            this.picture4.TabStop = false;
            // 
            // Delete
            // 
            this.Delete.BackColor = System.Drawing.Color.Transparent;
            this.Delete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Delete.BackgroundImage")));
            this.Delete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Delete.chagecolor = false;
            this.Delete.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Delete.Location = new System.Drawing.Point(10, 5);
            this.Delete.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.Delete.Name = "Delete";
            this.Delete.replacecolor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Delete.Size = new System.Drawing.Size(60, 18);
            this.Delete.TabIndex = 6;
            this.Delete.TabStop = false;
            this.Delete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // select_all
            // 
            this.select_all.BackColor = System.Drawing.Color.Transparent;
            this.select_all.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("select_all.BackgroundImage")));
            this.select_all.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.select_all.chagecolor = false;
            this.select_all.Dock = System.Windows.Forms.DockStyle.Fill;
            this.select_all.Location = new System.Drawing.Point(70, 5);
            this.select_all.Margin = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.select_all.Name = "select_all";
            this.select_all.replacecolor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.select_all.Size = new System.Drawing.Size(60, 18);
            this.select_all.TabIndex = 7;
            this.select_all.TabStop = false;
            this.select_all.Click += new System.EventHandler(this.select_all_Click);
            // 
            // ShowNumbers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uiGroupBox4);
            this.DoubleBuffered = true;
            this.Name = "ShowNumbers";
            this.Size = new System.Drawing.Size(289, 358);
            this.uiGroupBox4.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tbl_header_content.ResumeLayout(false);
            this.tbl_header_content.PerformLayout();
            this.delete_menu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.select_all)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
