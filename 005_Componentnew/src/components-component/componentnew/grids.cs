/*
 * A DataGridView subclass that adds optional edit and delete icon columns, styles itself when the
 * control is created, and restores row selection after data is rebound. OnCreateControl calls
 * intelize to rebuild the icon columns from the ColumnsEdit and ColumnsDelete flags, then applies
 * fonts, colors and alignment. OnSelectionChanged whitens the icons on the selected row and
 * records the current row in rowindex and the row before it in rowindex1. OnDataBindingComplete
 * reads rowindex1 and rowcount to choose the row to reselect. Delete, F7 and F5 go through
 * RaiseCellClick, so they reach the same CellClick handlers as a mouse click on the icon columns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using componentnew.Properties;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.ComponentModel;
using System.Runtime;

namespace componentnew {
    public class grids : System.Windows.Forms.DataGridView {


        /// <summary>
        /// Created by intelize only when the matching flag is set and null otherwise; the key
        /// handlers and OnSelectionChanged wrap their uses in try blocks for that case.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn coledit;
        private System.Windows.Forms.DataGridViewImageColumn coldelete;
        private labels labels1;
        /// <summary>
        /// Row count from the last binding that produced rows; OnDataBindingComplete compares it
        /// with the new count to decide which row to reselect.
        /// </summary>
        private int rowcount = 0;
        private GraphicsHelper c = new GraphicsHelper();
        private System.ComponentModel.IContainer components = null;


        public grids() {
            
            InitializeComponent();
            // Double buffering and redraw on resize are set only by this constructor; the
            // container overload does not apply them.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public grids(System.ComponentModel.IContainer container) {
            // Registers with the designer container before InitializeComponent, so the container
            // disposes this grid along with its owner.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Index of a column whose cells get the "#,#" format in OnCreateControl; only values above
        /// zero are applied, so column 0 cannot be chosen this way.
        /// </summary>
        public int SeparatorColumn {
            get {
                return be;
            }
            set {
                be = value;
            }
        }
        public int SeparatorColumn1 {
            get {
                return bf;
            }
            set {
                bf = value;
            }
        }
        private int be;
        private int bf;
        /// <summary>
        /// When true, intelize appends the edit icon column; set it before the control is created,
        /// because the columns are built only from OnCreateControl.
        /// </summary>
        public bool ColumnsEdit {
            get {
                return bg;
            }
            set {
                bg = value;
            }
        }
        private bool bg;
        public bool ColumnsDelete {
            get {
                return bh;
            }
            set {
                bh = value;
            }
        }
        private bool bh;


        protected override void OnDataBindingComplete(System.Windows.Forms.DataGridViewBindingCompleteEventArgs e) {
            base.OnDataBindingComplete(e);

            try {
                try {
                    // Example: 10 rows, one deleted and rebound, gives 9 rows with rowcount 10, so
                    // the last row (index 8) is selected and scrolled into view. With an unchanged
                    // count the row in rowindex1 is restored. A larger count leaves selection to
                    // the grid.
                    if (this.Rows.Count > 0)
                        if (rowcount > this.Rows.Count) {
                            this.Rows[this.Rows.Count - 1].Selected = true;
                            this.FirstDisplayedScrollingRowIndex = this.Rows.Count - 1;
                        }
                        else if (rowcount == this.Rows.Count) {
                            // rowindex1 stays -1 until two selection changes have happened;
                            // indexing Rows with -1 throws, and the inner catch skips the
                            // reselect.
                            this.Rows[rowindex1].Selected = true;
                            this.FirstDisplayedScrollingRowIndex = rowindex1;
                        }
                }
                catch { }

                // An empty result leaves rowcount unchanged, so the next non-empty binding is
                // compared with the last non-empty count.
                if (this.Rows.Count > 0)
                    rowcount = this.Rows.Count;
            }
            catch { }
        }

        /// <summary>
        /// Sends a synthetic click to CellClick subscribers. Row -1 means a column header, so that
        /// column is switched to automatic sorting first, because OnCreateControl made every column
        /// NotSortable.
        /// </summary>
        public void RaiseCellClick(int row, int column)
        {
            if (row == -1) {
                this.Columns[column].SortMode = DataGridViewColumnSortMode.Automatic;
            }
            // DataGridViewCellEventArgs takes the column index first, then the row.
            DataGridViewCellEventArgs obj = new DataGridViewCellEventArgs(column, row);
            base.OnCellClick(obj);
        }





        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);

            // Delete and F7 act as a click on the delete icon of the current row, and F5 as a
            // click on the edit icon; the catch absorbs the cases with no current cell or with the
            // icon column not created.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.F7) {
                try {
                    this.RaiseCellClick(this.CurrentCell.RowIndex, coldelete.HeaderCell.ColumnIndex);
                }
                catch { }
            }
            else if (e.KeyCode == Keys.F5) {

                try {
                    this.RaiseCellClick(this.CurrentCell.RowIndex, coledit.HeaderCell.ColumnIndex);
                }
                catch { }
            }
        }


        /// <summary>
        /// Removes image columns left from an earlier build, then appends fresh edit and delete
        /// columns after whatever columns exist at that point.
        /// </summary>
        private void intelize() {


            try {
                this.Columns.Remove("dataGridViewImageColumn1");
            }
            catch { }
            try {
                this.Columns.Remove("dataGridViewImageColumn2");
            }
            catch { }

            // Walks backwards because each removal shifts later indices down. Names shorter than
            // 23 characters make Substring throw; the catch leaves Name11 empty, so those columns
            // are kept.
            for (int i = this.Columns.Count - 1; i > -1; i--) {
                string Name11 = "";
                try {
                    Name11 = this.Columns[i].Name.ToLower().Substring(0, 23);
                }
                catch { }
                if (Name11 == "datagridviewimagecolumn") {
                    try {
                        this.Columns.Remove(this.Columns[i].Name);
                    }
                    catch { }
                }
            }


            if (this.ColumnsEdit) {
                coledit = new DataGridViewImageColumn();
                coledit.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                coledit.FillWeight = 30F;
                coledit.HeaderText = "";
                coledit.Image = Resources.ic_lst_edit_green;
                coledit.MinimumWidth = 30;
                coledit.Name = "coledit";
                coledit.Width = 30;
                this.Columns.Add(coledit);

            }
            if (ColumnsDelete) {
                coldelete = new DataGridViewImageColumn();
                coldelete.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                coldelete.FillWeight = 30F;
                coldelete.HeaderText = "";
                coldelete.Image = Resources.ic_lst_delete_red;
                coldelete.MinimumWidth = 30;
                coldelete.Name = "coldelete";
                coldelete.Width = 30;
                this.Columns.Add(coldelete);

            }

            // Right-to-left layout puts the first column on the right, so the icon columns
            // appended last show at the left edge.
            GridColor = Color.FromArgb(221, 221, 221);
            RightToLeft = RightToLeft.Yes;
        }
        protected override void OnCreateControl() {
            base.OnCreateControl();
            // intelize must run before the per-column loop below, so the new icon columns also get
            // centered alignment and NotSortable mode.
            intelize();
            // labels1 is hidden and only supplies its font, which replaces the header font set in
            // InitializeComponent.
            this.DefaultCellStyle.Font = this.labels1.Font;
            this.ColumnHeadersDefaultCellStyle.Font = this.labels1.Font;
            this.ColumnHeadersDefaultCellStyle.ForeColor = c.color_panel_rhover;
            this.DefaultCellStyle.SelectionBackColor = c.color_headers_forms;
            this.DefaultCellStyle.ForeColor = c.colors_Prog_1;
            this.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Raised;
            this.RowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;

            this.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.AllowUserToResizeRows = false;
            this.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            this.GridColor = Color.FromArgb(221, 221, 221);
            RowHeadersVisible = false;
            this.RowTemplate.Height = 30;

            // Text columns align left and all others, including the icon columns, are centered;
            // sorting is turned off everywhere, and RaiseCellClick re-enables it per header click.
            for (int i = 0; i < this.Columns.Count; i++) {
                if (this.Columns[i] is System.Windows.Forms.DataGridViewTextBoxColumn)
                    this.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                else
                    this.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            if (SeparatorColumn > 0) {
                // With "#,#" a value of 1234567 shows as 1,234,567 using the culture's group
                // separator, and zero shows as an empty cell.
                Columns[SeparatorColumn].DefaultCellStyle.Format = "#,#";
            }
            if (SeparatorColumn1 > 0) {
                Columns[SeparatorColumn1].DefaultCellStyle.Format = "#,#";
            }
        }


        private int rowindex = -1;
        private int rowindex1 = -1;

               
        GraphicsHelper cls = new GraphicsHelper();
        /// <summary>
        /// Swaps icons on selection: the current row gets white copies from ReplaceColor, and the
        /// previously tracked row gets the original resource images back.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e) {
            base.OnSelectionChanged(e);
            try {
                if (ColumnsEdit) {
                    Rows[this.CurrentCell.RowIndex].Cells[coledit.HeaderCell.ColumnIndex].Value = (System.Drawing.Bitmap)ReplaceColor(cls.color_headers_forms, Resources.ic_lst_edit_green);

                    if (rowindex > -1)
                        Rows[rowindex].Cells[coledit.HeaderCell.ColumnIndex].Value = Resources.ic_lst_edit_green;

                }

                if (ColumnsDelete) {
                    Rows[this.CurrentCell.RowIndex].Cells[coldelete.HeaderCell.ColumnIndex].Value = (System.Drawing.Bitmap)ReplaceColor(cls.color_headers_forms, Resources.ic_lst_delete_red);

                    if (rowindex > -1)
                        Rows[rowindex].Cells[coldelete.HeaderCell.ColumnIndex].Value = Resources.ic_lst_delete_red;
                }
            }
            catch { }
            try {
                // Shifts the history so rowindex1 holds the row selected before and rowindex holds
                // the current one; OnDataBindingComplete later reads rowindex1.
                if (this.CurrentCell.RowIndex > -1) {
                    rowindex1 = rowindex;
                    this.rowindex = this.CurrentCell.RowIndex;
                }
            }
            catch { }

        }


        /// <summary>
        /// Returns a copy of p in which every pixel is white with its original alpha, so an icon
        /// keeps its shape and becomes white. The pixels of p itself are rewritten before the clone
        /// is taken, and a null bitmap comes back as null.
        /// </summary>
        public Image ReplaceColor(Color _colorNew, Bitmap p) {
            if (p != null) {
                Bitmap temp = (Bitmap)p;


                Color actualColor;

                // GetPixel and SetPixel handle one pixel per call, so the cost grows with the
                // icon's width times its height.
                for (int w = 0; w < temp.Width; w++) {
                    for (int h = 0; h < temp.Height; h++) {
                        actualColor = temp.GetPixel(w, h);
                        temp.SetPixel(w, h, Color.FromArgb(actualColor.A, Color.White));
                    }
                }
                return (Image)temp.Clone();
            }
            else {
                return p;
            }
        }

        public int columnssetcolor1 {
            get {
                return bi;
            }
            set {
                bi = value;
            }
        }
        private int bi;
        public int columnssetcolor2 {
            get {
                return bj;
            }
            set {
                bj = value;
            }
        }
        private int bj;
        public Image colimagetrue {
            get {
                return bk;
            }
            set {
                bk = value;
            }
        }
        private Image bk;

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) {
            base.OnCellFormatting(e);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a hidden label that supplies the font, full-row single selection, edits only
        /// through code, and no rows added, deleted or resized by the user; OnCreateControl later
        /// overrides parts of these styles.
        /// </summary>
        private void InitializeComponent() {
            DataGridViewCellStyle headerStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
            this.labels1 = new labels();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // labels1
            // 
            this.labels1.AutoSize = true;
            this.labels1.ChangeColorWiththeme = false;
            this.labels1.Font = new Font("B Roya", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.labels1.Location = new Point(0, 0);
            this.labels1.Name = "labels1";
            this.labels1.Size = new Size(100, 23);
            this.labels1.TabIndex = 0;
            this.labels1.TextAlign = ContentAlignment.TopCenter;
            this.labels1.Visible = false;
            // 
            // grids
            // 
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.BackgroundColor = Color.White;
            this.BorderStyle = BorderStyle.None;
            this.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            headerStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = Color.FromArgb(248, 248, 248);
            headerStyle.Font = new Font("B Roya", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            headerStyle.ForeColor = SystemColors.WindowText;
            headerStyle.SelectionBackColor = SystemColors.Highlight;
            headerStyle.SelectionForeColor = SystemColors.HighlightText;
            headerStyle.WrapMode = DataGridViewTriState.True;
            this.ColumnHeadersDefaultCellStyle = headerStyle;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            cellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cellStyle.BackColor = SystemColors.Window;
            cellStyle.Font = new Font("B Roya", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            cellStyle.ForeColor = SystemColors.ControlText;
            cellStyle.SelectionBackColor = SystemColors.Highlight;
            cellStyle.SelectionForeColor = SystemColors.HighlightText;
            cellStyle.WrapMode = DataGridViewTriState.False;
            this.DefaultCellStyle = cellStyle;
            this.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.EnableHeadersVisualStyles = false;
            this.GridColor = Color.FromArgb(221, 221, 221);
            this.MultiSelect = false;
            this.RowHeadersVisible = false;
            this.RowTemplate.Height = 30;
            this.RowTemplate.Resizable = DataGridViewTriState.False;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }







}
