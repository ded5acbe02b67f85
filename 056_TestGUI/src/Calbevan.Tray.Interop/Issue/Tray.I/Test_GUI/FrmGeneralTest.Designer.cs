using System;
using System.Windows.Forms;

namespace Test_GUI
{
    partial class FrmGeneralTest
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public void InitializeGsm()
        {
            rchTxtLogCommunication.AppendText("\nCalbevan.Scale client Creating...");
            ClientAll.Communication.OnDeviceDisconnect += new Calbevan.Tray.Interop.Communication.ActiveX.OnDeviceDisconnect(Client_OnCommunicationDisconnect);
            ClientAll.Communication.OnDeviceConnect += new Calbevan.Tray.Interop.Communication.ActiveX.OnDeviceConnect(Client_OnCommunicationConnect);
            ClientAll.Communication.OnGetDelivery += new Calbevan.Tray.Interop.Communication.ActiveX.OnGetDelivery(Client_OnGetDelivery);
            ClientAll.Communication.OnGetMessage += new Calbevan.Tray.Interop.Communication.ActiveX.OnGetMessage(Client_OnGetMessage);
            ClientAll.Communication.OnGetUSSDResponse += new Calbevan.Tray.Interop.Communication.ActiveX.OnGetUSSDResponse(Client_OnGetUSSDResponse);
            ClientAll.Communication.OnTest += new Calbevan.Tray.Interop.Communication.ActiveX.OnTest(Client_OnTest);
            ClientAll.Communication.OnGetMethods += new Calbevan.Tray.Interop.Communication.ActiveX.OnGetMethods(Client_OnGetMethods);
            ClientAll.Communication.OnException += new Calbevan.Tray.Interop.Communication.ActiveX.OnException(Client_OnException);
            rchTxtLogCommunication.AppendText("\nIPC client Created");
        }

        public void Client_OnCommunicationConnect(string ServiceLocation, string DeviceID)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText("\nCommunication Device Connected");
            }));
        }

        public void Client_OnCommunicationDisconnect(string ServiceLocation, string DeviceID)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText("\nCommunication Device Disconnect");
            }));
        }

        public void Client_OnCommunicationException(string exception)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText("\nException = \n" + string.Join("\n", exception));
            }));
        }
        public void Client_OnCommunicationGetMethods(Calbevan.Feature.Base.MethodInfo[] Methods)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText("\nreturn Methods = \n");
                int i = 1;
                foreach (var item in Methods)
                {
                    rchTxtLogCommunication.AppendText($"\n\t{i++}\t{item}");
                }
            }));
        }

        public void Client_OnCommunicationTest(string Argument)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText("\nreturn from Test Event = " + Argument);
            }));

        }

        public void Client_OnGetDelivery(string ServiceLocation, string DeviceID, string Phone, int ReferenceNumber, DateTime TimeStamp, bool Status)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText($"\nMessage {ReferenceNumber} delivered from {Phone} with status {Status}");
            }));
        }

        public void Client_OnGetMessage(string ServiceLocation, string DeviceID, string Phone, int ReferenceNumber, int SequenceNumber, string TextMessage, DateTime TimeStamp, int TotalParts)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText($"\n[{TimeStamp.ToString()}]Message {ReferenceNumber} from {Phone} total parts  = {TotalParts}");
                rchTxtLogCommunication.AppendText("\n\tContent = " + TextMessage);
            }));
        }

        public void Client_OnGetUSSDResponse(string ServiceLocation, string DeviceID, string Message, string Status)
        {
            rchTxtLogCommunication.BeginInvoke((Action)(() =>
            {
                rchTxtLogCommunication.AppendText("\nUSSD Response = \"" + Message + "\" And status = \"" + Status + "\"");
            }));
        }

        public class Message
        {
            public string Text { get; set; }
            public string Phone { get; set; }
        }
        public class MessageUSSD
        {
            public string Text { get; set; }
        }
        public class Memory
        {
            public int Number { get; set; }
        }
        private void TsBtnGsmConnect_Click(object sender, EventArgs e)
        {
            ClientAll.Communication.Init(tsTxtConnectionString.Text);
            // the modem of Settings > GSM (DeviceID, Baudrate) on the service of Settings > Scale > Service IP
            ClientAll.Communication.RefreshSettings($"{{\"ServiceLocation\":\"{tsTxtServiceLocation.Text}\",\"DeviceID\":\"{tsTxtGsmDeviceID.Text}\",\"DeviceModel\":\"Gsm\",\"BaudRate\":\"{tsTxtGsmBaudrate.Text}\"}}");
        }

        private void TsBtnGsmDisconnect_Click(object sender, EventArgs e)
        {
            ClientAll.Communication.Close();
        }

        private void TsBtnSendMessage_Click(object sender, EventArgs e)
        {
            var pp = new Message();
            var FrmSetObject = new FrmSetObject
            {
                Value = pp,
            };

            if (FrmSetObject.ShowDialog() != DialogResult.OK)
                return;
            ClientAll.Communication.SendMessage(tsTxtServiceLocation.Text,
                tsTxtGsmDeviceID.Text, pp.Phone, pp.Text);
        }


        private void TsBtnSendUSSD_Click(object sender, EventArgs e)
        {
            var pp = new MessageUSSD();
            var FrmSetObject = new FrmSetObject
            {
                Value = pp,
            };

            if (FrmSetObject.ShowDialog() != DialogResult.OK)
                return;
            ClientAll.Communication.SendUSSD(tsTxtServiceLocation.Text,
                tsTxtGsmDeviceID.Text, pp.Text, 10000);
        }

        private void TsBtnReadMessageFromMemory_Click(object sender, EventArgs e)
        {
            var pp = new Memory();
            var FrmSetObject = new FrmSetObject
            {
                Value = pp,
            };

            if (FrmSetObject.ShowDialog() != DialogResult.OK)
                return;
            ClientAll.Communication.SendUSSD(tsTxtServiceLocation.Text,
                tsTxtGsmDeviceID.Text, pp.Number.ToString(), 10000);
        }

        private void tsBtnCommunicationGetMeth_Click(object sender, EventArgs e)
        {
            ClientAll.Communication.GetMethods(tsTxtServiceLocation.Text, tsTxtGsmDeviceID.Text);
        }

        private void tsBtnCommunicationTest_Click(object sender, EventArgs e)
        {
            ClientAll.Communication.Test(tsTxtServiceLocation.Text,
                tsTxtGsmDeviceID.Text, tsTxtGsmDeviceID.Text);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmGeneralTest));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.rchTxtLogScale = new System.Windows.Forms.RichTextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsBtnConnect = new System.Windows.Forms.ToolStripButton();
            this.tsBtnAddScale = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSelect = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripDropDownButton();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getMethodsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isReadyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.sendProductToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendMultiProductForTestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ProductCounttoolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.sendMultiProductForTestSendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getProductsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBoxProductOffset = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripTextBoxProductCount = new System.Windows.Forms.ToolStripTextBox();
            this.sendRequestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllMemoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getBlankMemoryNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getDateTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getGetWeightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setZeroToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendProductByGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtScaleGroup = new System.Windows.Forms.ToolStripTextBox();
            this.btnSendByGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.clearProductsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getFactorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendParameterToRefreshSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtRefreshSettings = new System.Windows.Forms.ToolStripTextBox();
            this.sendSettingRefreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.getFactorToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtFactorBarcodeNumber = new System.Windows.Forms.ToolStripTextBox();
            this.tsBtnGetFactorByBarcode = new System.Windows.Forms.ToolStripMenuItem();
            this.getFactor0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtFactorMemoryNumber = new System.Windows.Forms.ToolStripTextBox();
            this.getFactorToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnDisconnect = new System.Windows.Forms.ToolStripButton();
            this.TSDDownScaleType = new System.Windows.Forms.ToolStripComboBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.rchTxtLogCallerID = new System.Windows.Forms.RichTextBox();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.tsBtnCallerIDConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsBtnCallerIDTest = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.CallerIDSettingParamTxt = new System.Windows.Forms.ToolStripTextBox();
            this.SendCallerIDSettingParam = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnCallerIDGetMethods = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.getDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtCallerIDServiceIP = new System.Windows.Forms.ToolStripTextBox();
            this.getCallerIDDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getSerialNumberToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnCallerIDDisconect = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.rchTxtLogCommunication = new System.Windows.Forms.RichTextBox();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.tsBtnGsmConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsBtnCommunicationTest = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnCommunicationGetMeth = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.TsBtnSendMessage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnSendUSSD = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnReadMessageFromMemory = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnGsmDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsStatusWeight = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionStringToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtConnectionString = new System.Windows.Forms.ToolStripTextBox();
            this.scaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scaleIPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtScaleIP = new System.Windows.Forms.ToolStripTextBox();
            this.scaleNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtScaleNumber = new System.Windows.Forms.ToolStripTextBox();
            this.serviceIPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtServiceLocation = new System.Windows.Forms.ToolStripTextBox();
            this.callerIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.typeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsLboxCallerIDType = new System.Windows.Forms.ToolStripComboBox();
            this.serialNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtCallerIDSerialNumber = new System.Windows.Forms.ToolStripTextBox();
            this.lineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtCallerIDLineNumber = new System.Windows.Forms.ToolStripTextBox();
            this.gSMToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtGsmDeviceID = new System.Windows.Forms.ToolStripTextBox();
            this.baudrateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTxtGsmBaudrate = new System.Windows.Forms.ToolStripComboBox();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.toolStrip3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 24);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(648, 285);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.rchTxtLogScale);
            this.tabPage2.Controls.Add(this.toolStrip1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(640, 259);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Scale";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // rchTxtLogScale
            // 
            this.rchTxtLogScale.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rchTxtLogScale.Location = new System.Drawing.Point(3, 28);
            this.rchTxtLogScale.Name = "rchTxtLogScale";
            this.rchTxtLogScale.Size = new System.Drawing.Size(634, 228);
            this.rchTxtLogScale.TabIndex = 6;
            this.rchTxtLogScale.Text = "";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnConnect,
            this.tsBtnAddScale,
            this.tsBtnSelect,
            this.toolStripButton3,
            this.tsBtnDisconnect,
            this.TSDDownScaleType});
            this.toolStrip1.Location = new System.Drawing.Point(3, 3);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(634, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tsBtnConnect
            // 
            this.tsBtnConnect.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnConnect.Image")));
            this.tsBtnConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnConnect.Name = "tsBtnConnect";
            this.tsBtnConnect.Size = new System.Drawing.Size(72, 22);
            this.tsBtnConnect.Text = "Connect";
            this.tsBtnConnect.Click += new System.EventHandler(this.TsBtnConnect_Click);
            // 
            // tsBtnAddScale
            // 
            this.tsBtnAddScale.Checked = true;
            this.tsBtnAddScale.CheckOnClick = true;
            this.tsBtnAddScale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsBtnAddScale.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnAddScale.Image")));
            this.tsBtnAddScale.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnAddScale.Name = "tsBtnAddScale";
            this.tsBtnAddScale.Size = new System.Drawing.Size(49, 22);
            this.tsBtnAddScale.Text = "Add";
            this.tsBtnAddScale.Click += new System.EventHandler(this.TsBtnAddScale_Click);
            // 
            // tsBtnSelect
            // 
            this.tsBtnSelect.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnSelect.Image")));
            this.tsBtnSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnSelect.Name = "tsBtnSelect";
            this.tsBtnSelect.Size = new System.Drawing.Size(58, 22);
            this.tsBtnSelect.Text = "Select";
            this.tsBtnSelect.Click += new System.EventHandler(this.TsBtnScaleTest_ClickAsync);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.testToolStripMenuItem,
            this.getMethodsToolStripMenuItem,
            this.isReadyToolStripMenuItem,
            this.toolStripMenuItem2,
            this.sendProductToolStripMenuItem,
            this.sendMultiProductForTestToolStripMenuItem,
            this.getProductsToolStripMenuItem,
            this.clearAllMemoryToolStripMenuItem,
            this.getBlankMemoryNumberToolStripMenuItem,
            this.getDateTimeToolStripMenuItem,
            this.getGetWeightToolStripMenuItem,
            this.setZeroToolStripMenuItem,
            this.sendProductByGroupToolStripMenuItem,
            this.getFactorToolStripMenuItem,
            this.sendParameterToRefreshSettingsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.getFactorToolStripMenuItem1,
            this.getFactor0ToolStripMenuItem});
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(83, 22);
            this.toolStripButton3.Text = "Methods";
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.testToolStripMenuItem.Text = "Test";
            this.testToolStripMenuItem.Click += new System.EventHandler(this.TestToolStripMenuItem_Click);
            // 
            // getMethodsToolStripMenuItem
            // 
            this.getMethodsToolStripMenuItem.Name = "getMethodsToolStripMenuItem";
            this.getMethodsToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getMethodsToolStripMenuItem.Text = "GetMethods";
            this.getMethodsToolStripMenuItem.Click += new System.EventHandler(this.GetMethodsToolStripMenuItem_Click);
            // 
            // isReadyToolStripMenuItem
            // 
            this.isReadyToolStripMenuItem.Name = "isReadyToolStripMenuItem";
            this.isReadyToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.isReadyToolStripMenuItem.Text = "IsReady ?";
            this.isReadyToolStripMenuItem.Click += new System.EventHandler(this.isReadyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(249, 6);
            // 
            // sendProductToolStripMenuItem
            // 
            this.sendProductToolStripMenuItem.Name = "sendProductToolStripMenuItem";
            this.sendProductToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.sendProductToolStripMenuItem.Text = "Send Product";
            this.sendProductToolStripMenuItem.Click += new System.EventHandler(this.SendProductToolStripMenuItem_Click);
            // 
            // sendMultiProductForTestToolStripMenuItem
            // 
            this.sendMultiProductForTestToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ProductCounttoolStripTextBox,
            this.sendMultiProductForTestSendToolStripMenuItem});
            this.sendMultiProductForTestToolStripMenuItem.Name = "sendMultiProductForTestToolStripMenuItem";
            this.sendMultiProductForTestToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.sendMultiProductForTestToolStripMenuItem.Text = "Send Multi Product for Test";
            this.sendMultiProductForTestToolStripMenuItem.Click += new System.EventHandler(this.sendMultiProductForTestToolStripMenuItem_Click);
            // 
            // ProductCounttoolStripTextBox
            // 
            this.ProductCounttoolStripTextBox.Name = "ProductCounttoolStripTextBox";
            this.ProductCounttoolStripTextBox.Size = new System.Drawing.Size(100, 23);
            this.ProductCounttoolStripTextBox.Text = "10";
            // 
            // sendMultiProductForTestSendToolStripMenuItem
            // 
            this.sendMultiProductForTestSendToolStripMenuItem.Name = "sendMultiProductForTestSendToolStripMenuItem";
            this.sendMultiProductForTestSendToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sendMultiProductForTestSendToolStripMenuItem.Text = "Send";
            this.sendMultiProductForTestSendToolStripMenuItem.Click += new System.EventHandler(this.sendMultiProductForTestSendToolStripMenuItem_Click);
            // 
            // getProductsToolStripMenuItem
            // 
            this.getProductsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBoxProductOffset,
            this.toolStripTextBoxProductCount,
            this.sendRequestToolStripMenuItem});
            this.getProductsToolStripMenuItem.Name = "getProductsToolStripMenuItem";
            this.getProductsToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getProductsToolStripMenuItem.Text = "GetProducts";
            // 
            // toolStripTextBoxProductOffset
            // 
            this.toolStripTextBoxProductOffset.Name = "toolStripTextBoxProductOffset";
            this.toolStripTextBoxProductOffset.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBoxProductOffset.Text = "0";
            // 
            // toolStripTextBoxProductCount
            // 
            this.toolStripTextBoxProductCount.Name = "toolStripTextBoxProductCount";
            this.toolStripTextBoxProductCount.Size = new System.Drawing.Size(100, 23);
            this.toolStripTextBoxProductCount.Text = "100";
            // 
            // sendRequestToolStripMenuItem
            // 
            this.sendRequestToolStripMenuItem.Name = "sendRequestToolStripMenuItem";
            this.sendRequestToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sendRequestToolStripMenuItem.Text = "Send Request";
            this.sendRequestToolStripMenuItem.Click += new System.EventHandler(this.GetProductsToolStripMenuItem_Click);
            // 
            // clearAllMemoryToolStripMenuItem
            // 
            this.clearAllMemoryToolStripMenuItem.Name = "clearAllMemoryToolStripMenuItem";
            this.clearAllMemoryToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.clearAllMemoryToolStripMenuItem.Text = "ClearAllMemory";
            this.clearAllMemoryToolStripMenuItem.Click += new System.EventHandler(this.ClearAllMemoryToolStripMenuItem_Click);
            // 
            // getBlankMemoryNumberToolStripMenuItem
            // 
            this.getBlankMemoryNumberToolStripMenuItem.Name = "getBlankMemoryNumberToolStripMenuItem";
            this.getBlankMemoryNumberToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getBlankMemoryNumberToolStripMenuItem.Text = "GetBlankMemoryNumber";
            this.getBlankMemoryNumberToolStripMenuItem.Click += new System.EventHandler(this.GetBlankMemoryNumberToolStripMenuItem_Click);
            // 
            // getDateTimeToolStripMenuItem
            // 
            this.getDateTimeToolStripMenuItem.Name = "getDateTimeToolStripMenuItem";
            this.getDateTimeToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getDateTimeToolStripMenuItem.Text = "GetDateTime";
            this.getDateTimeToolStripMenuItem.Click += new System.EventHandler(this.GetDateTimeToolStripMenuItem_Click);
            // 
            // getGetWeightToolStripMenuItem
            // 
            this.getGetWeightToolStripMenuItem.Name = "getGetWeightToolStripMenuItem";
            this.getGetWeightToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getGetWeightToolStripMenuItem.Text = "GetWeight";
            this.getGetWeightToolStripMenuItem.Click += new System.EventHandler(this.GetGetWeightToolStripMenuItem_Click);
            // 
            // setZeroToolStripMenuItem
            // 
            this.setZeroToolStripMenuItem.Name = "setZeroToolStripMenuItem";
            this.setZeroToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.setZeroToolStripMenuItem.Text = "SetZero";
            this.setZeroToolStripMenuItem.Click += new System.EventHandler(this.SetZeroToolStripMenuItem_Click);
            // 
            // sendProductByGroupToolStripMenuItem
            // 
            this.sendProductByGroupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtScaleGroup,
            this.btnSendByGroup,
            this.clearProductsToolStripMenuItem});
            this.sendProductByGroupToolStripMenuItem.Name = "sendProductByGroupToolStripMenuItem";
            this.sendProductByGroupToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.sendProductByGroupToolStripMenuItem.Text = "Action By Group";
            // 
            // tsTxtScaleGroup
            // 
            this.tsTxtScaleGroup.Name = "tsTxtScaleGroup";
            this.tsTxtScaleGroup.Size = new System.Drawing.Size(100, 23);
            this.tsTxtScaleGroup.Text = Test_GUI.Properties.Settings.Default.ScaleGroupNumber;
            // 
            // btnSendByGroup
            // 
            this.btnSendByGroup.Name = "btnSendByGroup";
            this.btnSendByGroup.Size = new System.Drawing.Size(160, 22);
            this.btnSendByGroup.Text = "Send Product";
            this.btnSendByGroup.Click += new System.EventHandler(this.btnSendByGroup_Click);
            // 
            // clearProductsToolStripMenuItem
            // 
            this.clearProductsToolStripMenuItem.Name = "clearProductsToolStripMenuItem";
            this.clearProductsToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.clearProductsToolStripMenuItem.Text = "Clear Products";
            this.clearProductsToolStripMenuItem.Click += new System.EventHandler(this.clearProductsToolStripMenuItem_Click);
            // 
            // getFactorToolStripMenuItem
            // 
            this.getFactorToolStripMenuItem.Name = "getFactorToolStripMenuItem";
            this.getFactorToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getFactorToolStripMenuItem.Text = "GetUnReadFactor";
            this.getFactorToolStripMenuItem.Click += new System.EventHandler(this.GetFactorToolStripMenuItem_Click);
            // 
            // sendParameterToRefreshSettingsToolStripMenuItem
            // 
            this.sendParameterToRefreshSettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtRefreshSettings,
            this.sendSettingRefreshToolStripMenuItem});
            this.sendParameterToRefreshSettingsToolStripMenuItem.Name = "sendParameterToRefreshSettingsToolStripMenuItem";
            this.sendParameterToRefreshSettingsToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.sendParameterToRefreshSettingsToolStripMenuItem.Text = "Send parameter to refreshSettings";
            // 
            // tsTxtRefreshSettings
            // 
            this.tsTxtRefreshSettings.Name = "tsTxtRefreshSettings";
            this.tsTxtRefreshSettings.Size = new System.Drawing.Size(100, 23);
            this.tsTxtRefreshSettings.Text = "<Params DeviceType=\"2\" Static=\"1\" ServerIP=\"127.0.0.1\" ScaleIP=\"192.168.0.177\" Con" +
    "nectionType=\"Lan\" ScaleType=\"1\" ScaleModel=\"\" ScaleNumber=\"2\"/>";
            // 
            // sendSettingRefreshToolStripMenuItem
            // 
            this.sendSettingRefreshToolStripMenuItem.Name = "sendSettingRefreshToolStripMenuItem";
            this.sendSettingRefreshToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.sendSettingRefreshToolStripMenuItem.Text = "Send";
            this.sendSettingRefreshToolStripMenuItem.Click += new System.EventHandler(this.sendSettingRefreshToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(249, 6);
            // 
            // getFactorToolStripMenuItem1
            // 
            this.getFactorToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtFactorBarcodeNumber,
            this.tsBtnGetFactorByBarcode});
            this.getFactorToolStripMenuItem1.Name = "getFactorToolStripMenuItem1";
            this.getFactorToolStripMenuItem1.Size = new System.Drawing.Size(252, 22);
            this.getFactorToolStripMenuItem1.Text = "Get factor by Barcode";
            // 
            // tsTxtFactorBarcodeNumber
            // 
            this.tsTxtFactorBarcodeNumber.Name = "tsTxtFactorBarcodeNumber";
            this.tsTxtFactorBarcodeNumber.Size = new System.Drawing.Size(100, 23);
            this.tsTxtFactorBarcodeNumber.Text = "0";
            // 
            // tsBtnGetFactorByBarcode
            // 
            this.tsBtnGetFactorByBarcode.Name = "tsBtnGetFactorByBarcode";
            this.tsBtnGetFactorByBarcode.Size = new System.Drawing.Size(160, 22);
            this.tsBtnGetFactorByBarcode.Text = "Get factor";
            this.tsBtnGetFactorByBarcode.Click += new System.EventHandler(this.GetFactorToolStripMenuItem1_Click);
            // 
            // getFactor0ToolStripMenuItem
            // 
            this.getFactor0ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtFactorMemoryNumber,
            this.getFactorToolStripMenuItem2});
            this.getFactor0ToolStripMenuItem.Name = "getFactor0ToolStripMenuItem";
            this.getFactor0ToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getFactor0ToolStripMenuItem.Text = "GetFactor By Memory";
            // 
            // tsTxtFactorMemoryNumber
            // 
            this.tsTxtFactorMemoryNumber.Name = "tsTxtFactorMemoryNumber";
            this.tsTxtFactorMemoryNumber.Size = new System.Drawing.Size(100, 23);
            this.tsTxtFactorMemoryNumber.Text = "00000";
            this.tsTxtFactorMemoryNumber.ToolTipText = "Enter barcode number";
            // 
            // getFactorToolStripMenuItem2
            // 
            this.getFactorToolStripMenuItem2.Name = "getFactorToolStripMenuItem2";
            this.getFactorToolStripMenuItem2.Size = new System.Drawing.Size(160, 22);
            this.getFactorToolStripMenuItem2.Text = "Get factor";
            this.getFactorToolStripMenuItem2.Click += new System.EventHandler(this.GetFactor0ToolStripMenuItem_Click);
            // 
            // tsBtnDisconnect
            // 
            this.tsBtnDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnDisconnect.Image")));
            this.tsBtnDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnDisconnect.Name = "tsBtnDisconnect";
            this.tsBtnDisconnect.Size = new System.Drawing.Size(86, 22);
            this.tsBtnDisconnect.Text = "Disconnect";
            this.tsBtnDisconnect.Click += new System.EventHandler(this.TsBtnDisconnect_Click);
            // 
            // TSDDownScaleType
            // 
            this.TSDDownScaleType.Items.AddRange(new object[] {
            "Scale",
            "Dalbebex",
            "TozinLabel",
            "TozinPos"});
            this.TSDDownScaleType.Name = "TSDDownScaleType";
            this.TSDDownScaleType.Size = new System.Drawing.Size(75, 25);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.rchTxtLogCallerID);
            this.tabPage1.Controls.Add(this.toolStrip2);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(640, 259);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "CallerID";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // rchTxtLogCallerID
            // 
            this.rchTxtLogCallerID.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rchTxtLogCallerID.Location = new System.Drawing.Point(3, 28);
            this.rchTxtLogCallerID.Name = "rchTxtLogCallerID";
            this.rchTxtLogCallerID.Size = new System.Drawing.Size(634, 228);
            this.rchTxtLogCallerID.TabIndex = 5;
            this.rchTxtLogCallerID.Text = "";
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnCallerIDConnect,
            this.toolStripDropDownButton1,
            this.tsBtnCallerIDDisconect,
            this.toolStripButton1});
            this.toolStrip2.Location = new System.Drawing.Point(3, 3);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(634, 25);
            this.toolStrip2.TabIndex = 4;
            this.toolStrip2.Text = "CallerID";
            // 
            // tsBtnCallerIDConnect
            // 
            this.tsBtnCallerIDConnect.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnCallerIDConnect.Image")));
            this.tsBtnCallerIDConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnCallerIDConnect.Name = "tsBtnCallerIDConnect";
            this.tsBtnCallerIDConnect.Size = new System.Drawing.Size(72, 22);
            this.tsBtnCallerIDConnect.Text = "Connect";
            this.tsBtnCallerIDConnect.Click += new System.EventHandler(this.TsBtnCallerIDConnect_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnCallerIDTest,
            this.toolStripMenuItem3,
            this.tsBtnCallerIDGetMethods,
            this.toolStripSeparator1,
            this.getDevicesToolStripMenuItem,
            this.getSerialNumberToolStripMenuItem1});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(101, 22);
            this.toolStripDropDownButton1.Text = "CallerID Test";
            // 
            // tsBtnCallerIDTest
            // 
            this.tsBtnCallerIDTest.Name = "tsBtnCallerIDTest";
            this.tsBtnCallerIDTest.Size = new System.Drawing.Size(252, 22);
            this.tsBtnCallerIDTest.Text = "Test";
            this.tsBtnCallerIDTest.Click += new System.EventHandler(this.TsBtnCallerIDTest_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CallerIDSettingParamTxt,
            this.SendCallerIDSettingParam});
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(252, 22);
            this.toolStripMenuItem3.Text = "Send parameter to refreshSettings";
            // 
            // CallerIDSettingParamTxt
            // 
            this.CallerIDSettingParamTxt.Name = "CallerIDSettingParamTxt";
            this.CallerIDSettingParamTxt.Size = new System.Drawing.Size(100, 23);
            this.CallerIDSettingParamTxt.Text = "<params devicetype=\"11\" static=\"1\" serviceip=\"192.168.0.1\" deviceid=\"pos1\"/>";
            // 
            // SendCallerIDSettingParam
            // 
            this.SendCallerIDSettingParam.Name = "SendCallerIDSettingParam";
            this.SendCallerIDSettingParam.Size = new System.Drawing.Size(160, 22);
            this.SendCallerIDSettingParam.Text = "Send";
            this.SendCallerIDSettingParam.Click += new System.EventHandler(this.SendCallerIDSettingParam_Click);
            // 
            // tsBtnCallerIDGetMethods
            // 
            this.tsBtnCallerIDGetMethods.Name = "tsBtnCallerIDGetMethods";
            this.tsBtnCallerIDGetMethods.Size = new System.Drawing.Size(252, 22);
            this.tsBtnCallerIDGetMethods.Text = "GetMethods";
            this.tsBtnCallerIDGetMethods.Click += new System.EventHandler(this.TsBtnCallerIDGetMethods_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(249, 6);
            // 
            // getDevicesToolStripMenuItem
            // 
            this.getDevicesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtCallerIDServiceIP,
            this.getCallerIDDevicesToolStripMenuItem});
            this.getDevicesToolStripMenuItem.Name = "getDevicesToolStripMenuItem";
            this.getDevicesToolStripMenuItem.Size = new System.Drawing.Size(252, 22);
            this.getDevicesToolStripMenuItem.Text = "GetDevices";
            // 
            // tsTxtCallerIDServiceIP
            // 
            this.tsTxtCallerIDServiceIP.Name = "tsTxtCallerIDServiceIP";
            this.tsTxtCallerIDServiceIP.Size = new System.Drawing.Size(100, 23);
            this.tsTxtCallerIDServiceIP.Text = "127.0.0.1";
            // 
            // getCallerIDDevicesToolStripMenuItem
            // 
            this.getCallerIDDevicesToolStripMenuItem.Name = "getCallerIDDevicesToolStripMenuItem";
            this.getCallerIDDevicesToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.getCallerIDDevicesToolStripMenuItem.Text = "Get CallerID Devices";
            this.getCallerIDDevicesToolStripMenuItem.Click += new System.EventHandler(this.GetDevicesToolStripMenuItem_Click);
            // 
            // getSerialNumberToolStripMenuItem1
            // 
            this.getSerialNumberToolStripMenuItem1.Name = "getSerialNumberToolStripMenuItem1";
            this.getSerialNumberToolStripMenuItem1.Size = new System.Drawing.Size(252, 22);
            this.getSerialNumberToolStripMenuItem1.Text = "GetSerialNumber";
            this.getSerialNumberToolStripMenuItem1.Click += new System.EventHandler(this.GetSerialNumberToolStripMenuItem1_Click);
            // 
            // tsBtnCallerIDDisconect
            // 
            this.tsBtnCallerIDDisconect.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnCallerIDDisconect.Image")));
            this.tsBtnCallerIDDisconect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnCallerIDDisconect.Name = "tsBtnCallerIDDisconect";
            this.tsBtnCallerIDDisconect.Size = new System.Drawing.Size(86, 22);
            this.tsBtnCallerIDDisconect.Text = "Disconnect";
            this.tsBtnCallerIDDisconect.Click += new System.EventHandler(this.TsBtnCallerIDDisconect_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.ToolStripButton1_Click);
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.rchTxtLogCommunication);
            this.tabPage3.Controls.Add(this.toolStrip3);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(640, 259);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "GSM";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // rchTxtLogCommunication
            // 
            this.rchTxtLogCommunication.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rchTxtLogCommunication.Location = new System.Drawing.Point(3, 28);
            this.rchTxtLogCommunication.Name = "rchTxtLogCommunication";
            this.rchTxtLogCommunication.Size = new System.Drawing.Size(634, 228);
            this.rchTxtLogCommunication.TabIndex = 8;
            this.rchTxtLogCommunication.Text = "";
            // 
            // toolStrip3
            // 
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnGsmConnect,
            this.toolStripDropDownButton2,
            this.tsBtnGsmDisconnect,
            this.toolStripComboBox1});
            this.toolStrip3.Location = new System.Drawing.Point(3, 3);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(634, 25);
            this.toolStrip3.TabIndex = 7;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // tsBtnGsmConnect
            // 
            this.tsBtnGsmConnect.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnGsmConnect.Image")));
            this.tsBtnGsmConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnGsmConnect.Name = "tsBtnGsmConnect";
            this.tsBtnGsmConnect.Size = new System.Drawing.Size(72, 22);
            this.tsBtnGsmConnect.Text = "Connect";
            this.tsBtnGsmConnect.Click += new System.EventHandler(this.TsBtnGsmConnect_Click);
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnCommunicationTest,
            this.tsBtnCommunicationGetMeth,
            this.toolStripSeparator3,
            this.TsBtnSendMessage,
            this.tsBtnSendUSSD,
            this.tsBtnReadMessageFromMemory,
            this.toolStripSeparator4});
            this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
            this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new System.Drawing.Size(83, 22);
            this.toolStripDropDownButton2.Text = "Methods";
            // 
            // tsBtnCommunicationTest
            // 
            this.tsBtnCommunicationTest.Name = "tsBtnCommunicationTest";
            this.tsBtnCommunicationTest.Size = new System.Drawing.Size(226, 22);
            this.tsBtnCommunicationTest.Text = "Test";
            this.tsBtnCommunicationTest.Click += new System.EventHandler(this.tsBtnCommunicationTest_Click);
            // 
            // tsBtnCommunicationGetMeth
            // 
            this.tsBtnCommunicationGetMeth.Name = "tsBtnCommunicationGetMeth";
            this.tsBtnCommunicationGetMeth.Size = new System.Drawing.Size(226, 22);
            this.tsBtnCommunicationGetMeth.Text = "GetMethods";
            this.tsBtnCommunicationGetMeth.Click += new System.EventHandler(this.tsBtnCommunicationGetMeth_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(223, 6);
            // 
            // TsBtnSendMessage
            // 
            this.TsBtnSendMessage.Name = "TsBtnSendMessage";
            this.TsBtnSendMessage.Size = new System.Drawing.Size(226, 22);
            this.TsBtnSendMessage.Text = "Send Message";
            this.TsBtnSendMessage.Click += new System.EventHandler(this.TsBtnSendMessage_Click);
            // 
            // tsBtnSendUSSD
            // 
            this.tsBtnSendUSSD.Name = "tsBtnSendUSSD";
            this.tsBtnSendUSSD.Size = new System.Drawing.Size(226, 22);
            this.tsBtnSendUSSD.Text = "Send USSD";
            this.tsBtnSendUSSD.Click += new System.EventHandler(this.TsBtnSendUSSD_Click);
            // 
            // tsBtnReadMessageFromMemory
            // 
            this.tsBtnReadMessageFromMemory.Name = "tsBtnReadMessageFromMemory";
            this.tsBtnReadMessageFromMemory.Size = new System.Drawing.Size(226, 22);
            this.tsBtnReadMessageFromMemory.Text = "Read message from memory";
            this.tsBtnReadMessageFromMemory.Click += new System.EventHandler(this.TsBtnReadMessageFromMemory_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(223, 6);
            // 
            // tsBtnGsmDisconnect
            // 
            this.tsBtnGsmDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnGsmDisconnect.Image")));
            this.tsBtnGsmDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnGsmDisconnect.Name = "tsBtnGsmDisconnect";
            this.tsBtnGsmDisconnect.Size = new System.Drawing.Size(86, 22);
            this.tsBtnGsmDisconnect.Text = "Disconnect";
            this.tsBtnGsmDisconnect.Click += new System.EventHandler(this.TsBtnGsmDisconnect_Click);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Items.AddRange(new object[] {
            "Scale",
            "Dalbebex",
            "TozinLabel",
            "TozinPos"});
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(75, 25);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.tsStatusWeight});
            this.statusStrip1.Location = new System.Drawing.Point(0, 309);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(648, 22);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(45, 17);
            this.toolStripStatusLabel1.Text = "Weight";
            // 
            // tsStatusWeight
            // 
            this.tsStatusWeight.Name = "tsStatusWeight";
            this.tsStatusWeight.Size = new System.Drawing.Size(22, 17);
            this.tsStatusWeight.Text = "0.0";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(648, 24);
            this.menuStrip1.TabIndex = 9;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.generalToolStripMenuItem,
            this.scaleToolStripMenuItem,
            this.callerIDToolStripMenuItem,
            this.gSMToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // generalToolStripMenuItem
            // 
            this.generalToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionStringToolStripMenuItem1});
            this.generalToolStripMenuItem.Name = "generalToolStripMenuItem";
            this.generalToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.generalToolStripMenuItem.Text = "General";
            // 
            // connectionStringToolStripMenuItem1
            // 
            this.connectionStringToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtConnectionString});
            this.connectionStringToolStripMenuItem1.Name = "connectionStringToolStripMenuItem1";
            this.connectionStringToolStripMenuItem1.Size = new System.Drawing.Size(167, 22);
            this.connectionStringToolStripMenuItem1.Text = "ConnectionString";
            // 
            // tsTxtConnectionString
            // 
            this.tsTxtConnectionString.Name = "tsTxtConnectionString";
            this.tsTxtConnectionString.Size = new System.Drawing.Size(100, 23);
            this.tsTxtConnectionString.Text = "Data Source=.\\CALBEVAN;Initial Catalog=Calbevan;Persist Security Info=True;User ID=sa;Pa" +
    "ssword=<password>";
            // 
            // scaleToolStripMenuItem
            // 
            this.scaleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scaleIPToolStripMenuItem,
            this.scaleNumberToolStripMenuItem,
            this.serviceIPToolStripMenuItem});
            this.scaleToolStripMenuItem.Name = "scaleToolStripMenuItem";
            this.scaleToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.scaleToolStripMenuItem.Text = "Scale";
            // 
            // scaleIPToolStripMenuItem
            // 
            this.scaleIPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtScaleIP});
            this.scaleIPToolStripMenuItem.Name = "scaleIPToolStripMenuItem";
            this.scaleIPToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.scaleIPToolStripMenuItem.Text = "Scale IP";
            // 
            // tsTxtScaleIP
            // 
            this.tsTxtScaleIP.Name = "tsTxtScaleIP";
            this.tsTxtScaleIP.Size = new System.Drawing.Size(100, 23);
            this.tsTxtScaleIP.Text = "192.168.0.100";
            // 
            // scaleNumberToolStripMenuItem
            // 
            this.scaleNumberToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtScaleNumber});
            this.scaleNumberToolStripMenuItem.Name = "scaleNumberToolStripMenuItem";
            this.scaleNumberToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.scaleNumberToolStripMenuItem.Text = "Scale Number";
            // 
            // tsTxtScaleNumber
            // 
            this.tsTxtScaleNumber.Name = "tsTxtScaleNumber";
            this.tsTxtScaleNumber.Size = new System.Drawing.Size(100, 23);
            this.tsTxtScaleNumber.Text = "1";
            // 
            // serviceIPToolStripMenuItem
            // 
            this.serviceIPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtServiceLocation});
            this.serviceIPToolStripMenuItem.Name = "serviceIPToolStripMenuItem";
            this.serviceIPToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.serviceIPToolStripMenuItem.Text = "Service IP";
            // 
            // tsTxtServiceLocation
            // 
            this.tsTxtServiceLocation.Name = "tsTxtServiceLocation";
            this.tsTxtServiceLocation.Size = new System.Drawing.Size(100, 23);
            this.tsTxtServiceLocation.Text = "127.0.0.1";
            // 
            // callerIDToolStripMenuItem
            // 
            this.callerIDToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.typeToolStripMenuItem,
            this.serialNumberToolStripMenuItem,
            this.lineToolStripMenuItem});
            this.callerIDToolStripMenuItem.Name = "callerIDToolStripMenuItem";
            this.callerIDToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.callerIDToolStripMenuItem.Text = "CallerID";
            // 
            // typeToolStripMenuItem
            // 
            this.typeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsLboxCallerIDType});
            this.typeToolStripMenuItem.Name = "typeToolStripMenuItem";
            this.typeToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.typeToolStripMenuItem.Text = "Type";
            // 
            // tsLboxCallerIDType
            // 
            this.tsLboxCallerIDType.Items.AddRange(new object[] {
            "TLine",
            "Pos",
            "Danjeh",
            "All"});
            this.tsLboxCallerIDType.Name = "tsLboxCallerIDType";
            this.tsLboxCallerIDType.Size = new System.Drawing.Size(100, 23);
            this.tsLboxCallerIDType.Text = "Pos";
            // 
            // serialNumberToolStripMenuItem
            // 
            this.serialNumberToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtCallerIDSerialNumber});
            this.serialNumberToolStripMenuItem.Name = "serialNumberToolStripMenuItem";
            this.serialNumberToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.serialNumberToolStripMenuItem.Text = "Serial Number";
            // 
            // tsTxtCallerIDSerialNumber
            // 
            this.tsTxtCallerIDSerialNumber.Name = "tsTxtCallerIDSerialNumber";
            this.tsTxtCallerIDSerialNumber.Size = new System.Drawing.Size(180, 23);
            this.tsTxtCallerIDSerialNumber.Text = Test_GUI.Properties.Settings.Default.CallerIDSerialNumber;
            // 
            // lineToolStripMenuItem
            // 
            this.lineToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtCallerIDLineNumber});
            this.lineToolStripMenuItem.Name = "lineToolStripMenuItem";
            this.lineToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.lineToolStripMenuItem.Text = "Line";
            // 
            // tsTxtCallerIDLineNumber
            // 
            this.tsTxtCallerIDLineNumber.Name = "tsTxtCallerIDLineNumber";
            this.tsTxtCallerIDLineNumber.Size = new System.Drawing.Size(100, 23);
            this.tsTxtCallerIDLineNumber.Text = "1";
            // 
            // gSMToolStripMenuItem
            // 
            this.gSMToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deviceIDToolStripMenuItem,
            this.baudrateToolStripMenuItem});
            this.gSMToolStripMenuItem.Name = "gSMToolStripMenuItem";
            this.gSMToolStripMenuItem.Size = new System.Drawing.Size(115, 22);
            this.gSMToolStripMenuItem.Text = "GSM";
            // 
            // deviceIDToolStripMenuItem
            // 
            this.deviceIDToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtGsmDeviceID});
            this.deviceIDToolStripMenuItem.Name = "deviceIDToolStripMenuItem";
            this.deviceIDToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.deviceIDToolStripMenuItem.Text = "DeviceID";
            // 
            // tsTxtGsmDeviceID
            // 
            this.tsTxtGsmDeviceID.Name = "tsTxtGsmDeviceID";
            this.tsTxtGsmDeviceID.Size = new System.Drawing.Size(100, 23);
            this.tsTxtGsmDeviceID.Text = "Com01";
            // 
            // baudrateToolStripMenuItem
            // 
            this.baudrateToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsTxtGsmBaudrate});
            this.baudrateToolStripMenuItem.Name = "baudrateToolStripMenuItem";
            this.baudrateToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.baudrateToolStripMenuItem.Text = "Baudrate";
            // 
            // tsTxtGsmBaudrate
            // 
            this.tsTxtGsmBaudrate.Items.AddRange(new object[] {
            "110",
            "300",
            "1200",
            "2400",
            "4800",
            "9600",
            "14400",
            "19200",
            "38400",
            "57600",
            "115200",
            "230400",
            "460800",
            "921600"});
            this.tsTxtGsmBaudrate.Name = "tsTxtGsmBaudrate";
            this.tsTxtGsmBaudrate.Size = new System.Drawing.Size(100, 23);
            this.tsTxtGsmBaudrate.Text = "9600";
            // 
            // FrmGeneralTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(648, 331);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FrmGeneralTest";
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmGeneralTest_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmGeneralTest_FormClosed);
            this.Load += new System.EventHandler(this.FrmGeneralTest_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        System.Windows.Forms.TabControl tabControl1;
        System.Windows.Forms.TabPage tabPage1;
        System.Windows.Forms.RichTextBox rchTxtLogCallerID;
        System.Windows.Forms.ToolStrip toolStrip2;
        System.Windows.Forms.ToolStripButton tsBtnCallerIDConnect;
        ToolStripDropDownButton toolStripDropDownButton1;
        ToolStripMenuItem tsBtnCallerIDTest;
        ToolStripMenuItem tsBtnCallerIDGetMethods;
        ToolStripSeparator toolStripSeparator1;
        System.Windows.Forms.ToolStripButton tsBtnCallerIDDisconect;
        System.Windows.Forms.TabPage tabPage2;
        System.Windows.Forms.RichTextBox rchTxtLogScale;
        System.Windows.Forms.ToolStrip toolStrip1;
        System.Windows.Forms.ToolStripButton tsBtnSelect;
        ToolStripDropDownButton toolStripButton3;
        ToolStripMenuItem testToolStripMenuItem;
        ToolStripMenuItem getMethodsToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem2;
        ToolStripMenuItem sendProductToolStripMenuItem;
        ToolStripMenuItem getProductsToolStripMenuItem;
        ToolStripMenuItem clearAllMemoryToolStripMenuItem;
        ToolStripMenuItem getBlankMemoryNumberToolStripMenuItem;
        ToolStripMenuItem getDateTimeToolStripMenuItem;
        ToolStripMenuItem getGetWeightToolStripMenuItem;
        ToolStripMenuItem getFactorToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem1;
        ToolStripMenuItem getFactor0ToolStripMenuItem;
        ToolStripButton tsBtnDisconnect;
        ToolStripMenuItem getDevicesToolStripMenuItem;
        ToolStripMenuItem getSerialNumberToolStripMenuItem1;
        System.Windows.Forms.ToolStripButton toolStripButton1;
        System.Windows.Forms.ToolStripComboBox TSDDownScaleType;
        System.Windows.Forms.StatusStrip statusStrip1;
        System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        System.Windows.Forms.ToolStripStatusLabel tsStatusWeight;
        ToolStripMenuItem setZeroToolStripMenuItem;
        System.Windows.Forms.TabPage tabPage3;
        System.Windows.Forms.RichTextBox rchTxtLogCommunication;
        System.Windows.Forms.ToolStrip toolStrip3;
        System.Windows.Forms.ToolStripButton tsBtnGsmConnect;
        ToolStripDropDownButton toolStripDropDownButton2;
        ToolStripMenuItem tsBtnCommunicationTest;
        ToolStripMenuItem tsBtnCommunicationGetMeth;
        ToolStripSeparator toolStripSeparator3;
        ToolStripMenuItem TsBtnSendMessage;
        ToolStripMenuItem tsBtnSendUSSD;
        ToolStripMenuItem tsBtnReadMessageFromMemory;
        ToolStripSeparator toolStripSeparator4;
        System.Windows.Forms.ToolStripButton tsBtnGsmDisconnect;
        System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        System.Windows.Forms.ToolStripButton tsBtnConnect;
        System.Windows.Forms.ToolStripButton tsBtnAddScale;
        ToolStripMenuItem sendProductByGroupToolStripMenuItem;
        System.Windows.Forms.ToolStripTextBox tsTxtScaleGroup;
        private System.Windows.Forms.ToolStripMenuItem btnSendByGroup;
        private System.Windows.Forms.ToolStripMenuItem isReadyToolStripMenuItem;

        #endregion
        private System.Windows.Forms.ToolStripMenuItem sendParameterToRefreshSettingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtRefreshSettings;
        private System.Windows.Forms.ToolStripMenuItem sendSettingRefreshToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearProductsToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtCallerIDServiceIP;
        private System.Windows.Forms.ToolStripMenuItem getCallerIDDevicesToolStripMenuItem;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem generalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectionStringToolStripMenuItem1;
        private System.Windows.Forms.ToolStripTextBox tsTxtConnectionString;
        private System.Windows.Forms.ToolStripMenuItem scaleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scaleIPToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtScaleIP;
        private System.Windows.Forms.ToolStripMenuItem scaleNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtScaleNumber;
        private System.Windows.Forms.ToolStripMenuItem callerIDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem typeToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox tsLboxCallerIDType;
        private System.Windows.Forms.ToolStripMenuItem serialNumberToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtCallerIDSerialNumber;
        private System.Windows.Forms.ToolStripMenuItem lineToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtCallerIDLineNumber;
        private System.Windows.Forms.ToolStripMenuItem gSMToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceIDToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtGsmDeviceID;
        private System.Windows.Forms.ToolStripMenuItem baudrateToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox tsTxtGsmBaudrate;
        private System.Windows.Forms.ToolStripMenuItem getFactorToolStripMenuItem1;
        private System.Windows.Forms.ToolStripTextBox tsTxtFactorBarcodeNumber;
        private System.Windows.Forms.ToolStripMenuItem tsBtnGetFactorByBarcode;
        private System.Windows.Forms.ToolStripTextBox tsTxtFactorMemoryNumber;
        private System.Windows.Forms.ToolStripMenuItem getFactorToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem serviceIPToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox tsTxtServiceLocation;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxProductOffset;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxProductCount;
        private System.Windows.Forms.ToolStripMenuItem sendRequestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripTextBox CallerIDSettingParamTxt;
        private System.Windows.Forms.ToolStripMenuItem SendCallerIDSettingParam;
        private System.Windows.Forms.ToolStripMenuItem sendMultiProductForTestToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox ProductCounttoolStripTextBox;
        private System.Windows.Forms.ToolStripMenuItem sendMultiProductForTestSendToolStripMenuItem;
    }
}
