namespace componentnew
{
    partial class FormBase
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tblpanelheaderform = new System.Windows.Forms.TableLayoutPanel();
            this.tblpnl11 = new componentnew.TableLayoutPanle(this.components);
            this.min = new System.Windows.Forms.PictureBox();
            this.max = new System.Windows.Forms.PictureBox();
            this.close = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tblpanelheaderform.SuspendLayout();
            this.tblpnl11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.close)).BeginInit();
            this.SuspendLayout();
            // 
            // tblpanelheaderform
            // 
            this.tblpanelheaderform.ColumnCount = 1;
            this.tblpanelheaderform.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblpanelheaderform.Controls.Add(this.tblpnl11, 0, 0);
            this.tblpanelheaderform.Location = new System.Drawing.Point(12, 12);
            this.tblpanelheaderform.Name = "tblpanelheaderform";
            this.tblpanelheaderform.RowCount = 1;
            this.tblpanelheaderform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tblpanelheaderform.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 48F));
            this.tblpanelheaderform.Size = new System.Drawing.Size(813, 40);
            this.tblpanelheaderform.TabIndex = 0;
            this.tblpanelheaderform.Visible = false;
            // 
            // tblpnl11
            // 
            this.tblpnl11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(192)))), ((int)(((byte)(199)))));
            this.tblpnl11.ColumnCount = 11;
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
            this.tblpnl11.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblpnl11.Controls.Add(this.min, 3, 0);
            this.tblpnl11.Controls.Add(this.max, 2, 0);
            this.tblpnl11.Controls.Add(this.close, 1, 0);
            this.tblpnl11.Controls.Add(this.label1, 10, 0);
            this.tblpnl11.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblpnl11.Location = new System.Drawing.Point(0, 0);
            this.tblpnl11.Margin = new System.Windows.Forms.Padding(0);
            this.tblpnl11.Name = "tblpnl11";
            this.tblpnl11.RowCount = 1;
            this.tblpnl11.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tblpnl11.Size = new System.Drawing.Size(813, 40);
            this.tblpnl11.TabIndex = 0;
            // 
            // min
            // 
            this.min.BackColor = System.Drawing.Color.Transparent;
            this.min.BackgroundImage = componentnew.Properties.Resources.ic_header_min;
            this.min.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.min.Location = new System.Drawing.Point(65, 0);
            this.min.Margin = new System.Windows.Forms.Padding(0);
            this.min.Name = "min";
            this.min.Size = new System.Drawing.Size(30, 40);
            this.min.TabIndex = 3;
            this.min.TabStop = false;
            this.min.Visible = false;
            this.min.Click += new System.EventHandler(this.min_Click);
            // 
            // max
            // 
            this.max.BackColor = System.Drawing.Color.Transparent;
            this.max.BackgroundImage = componentnew.Properties.Resources.ic_header_max;
            this.max.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.max.Location = new System.Drawing.Point(35, 0);
            this.max.Margin = new System.Windows.Forms.Padding(0);
            this.max.Name = "max";
            this.max.Size = new System.Drawing.Size(30, 40);
            this.max.TabIndex = 2;
            this.max.TabStop = false;
            this.max.Visible = false;
            this.max.Click += new System.EventHandler(this.max_Click);
            // 
            // close
            // 
            this.close.BackColor = System.Drawing.Color.Transparent;
            this.close.BackgroundImage = componentnew.Properties.Resources.ic_header_close;
            this.close.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.close.Location = new System.Drawing.Point(5, 0);
            this.close.Margin = new System.Windows.Forms.Padding(0);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(30, 40);
            this.close.TabIndex = 0;
            this.close.TabStop = false;
            this.close.Click += new System.EventHandler(this.close_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("B Roya", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(804, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(7, 0, 7, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(2, 40);
            this.label1.TabIndex = 4;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.ClientSize = new System.Drawing.Size(837, 498);
            this.Controls.Add(this.tblpanelheaderform);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Form1";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Form1";
            this.tblpanelheaderform.ResumeLayout(false);
            this.tblpnl11.ResumeLayout(false);
            this.tblpnl11.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.close)).EndInit();
            this.ResumeLayout(false);
        }

        private componentnew.TableLayoutPanle tblpnl11;
        private System.Windows.Forms.PictureBox min;
        private System.Windows.Forms.PictureBox max;
        private System.Windows.Forms.PictureBox close;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TableLayoutPanel tblpanelheaderform;
    }
}
