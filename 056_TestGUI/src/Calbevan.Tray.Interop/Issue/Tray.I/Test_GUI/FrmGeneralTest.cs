/*
 * Drives three device clients from one form: scale, caller ID and GSM, all reached through the
 * single combined interop object held in ClientAll. The constructor builds the controls, creates
 * that object and subscribes one handler per device event. Every handler marshals onto the UI
 * thread and appends a line to its tab's log. Toolbar and menu clicks read targets such as the
 * scale IP, service location or serial number from the Settings menu text boxes and issue
 * requests. Most requests return nothing and their results arrive later through the subscribed
 * events; GetDevices, IsScaleReady and the group send/clear calls return a value directly.
 * Settings are reloaded on Load and saved on FormClosing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Calbevan.Tray.Interop.All;

namespace Test_GUI
{
    public partial class FrmGeneralTest : Form
    {
        /// <summary>
        /// Shared by the Scale, CallerID and Communication (GSM) tabs; it must exist before any
        /// Initialize* method subscribes to its events.
        /// </summary>
        CalbevanAllActiveX ClientAll;
        IntPtr MainHandle;
        public object ServicePort { get; private set; } = 80;

        /// <summary>
        /// Read from the text box on every access, so an edit under Settings &gt; General takes
        /// effect at the next Connect click without restarting the form.
        /// </summary>
        private string ConnectionString
        {
            get { return tsTxtConnectionString.Text; }
        }

        /// <summary>
        /// Order matters: InitializeComponent creates the log boxes that the Initialize* methods
        /// write to, and ClientAll must be created before its events can be subscribed.
        /// </summary>
        public FrmGeneralTest()
        {
            InitializeComponent();

            ClientAll = new CalbevanAllActiveX();
            InitializeScale();
            InitializeCallerID();
            InitializeGsm();
            // The designer already sets this text from the same setting; this line assigns it
            // again after construction.
            tsTxtScaleGroup.Text = Properties.Settings.Default.ScaleGroupNumber;
        }

        /// <summary>
        /// Only wires events and writes local log lines; nothing is sent to a scale until a toolbar
        /// action runs.
        /// </summary>
        public void InitializeScale()
        {
            rchTxtLogScale.AppendText("\nCalbevan.Scale client Creating...");
            ClientAll.Scale.OnScaleDisconnect += new Calbevan.Tray.Interop.Scale.ActiveX.OnScaleDisconnect(Client_OnDisconnect);
            ClientAll.Scale.OnClearAllMemory += new Calbevan.Tray.Interop.Scale.ActiveX.OnResponse(Client_OnClearAllMemory);
            ClientAll.Scale.OnClearMemoryByNumber += new Calbevan.Tray.Interop.Scale.ActiveX.OnResponseByMemoryNumber(Client_OnClearMemoryByNumber);
            ClientAll.Scale.OnDeliveredProductToScale += new Calbevan.Tray.Interop.Scale.ActiveX.OnDeliverProductToScale(Client_OnDeliveredProductToScale);
            ClientAll.Scale.OnGetBlankMemoryNumber += new Calbevan.Tray.Interop.Scale.ActiveX.OnResponseByMemoryNumber(Client_OnGetBlankMemoryNumber);
            ClientAll.Scale.OnGetDateTime += new Calbevan.Tray.Interop.Scale.ActiveX.OnGetDateTime(Client_OnGetDateTime);
            ClientAll.Scale.OnGetFactor += new Calbevan.Tray.Interop.Scale.ActiveX.OnGetFactor(Client_OnGetFactor);
            ClientAll.Scale.OnGetProduct += new Calbevan.Tray.Interop.Scale.ActiveX.OnGetProducts(Client_OnGetProduct);
            ClientAll.Scale.OnScaleConnect += new Calbevan.Tray.Interop.Scale.ActiveX.OnScaleConnect(Client_OnScaleConnect);
            ClientAll.Scale.OnTest += new Calbevan.Tray.Interop.Scale.ActiveX.OnTest(Client_OnTest);
            ClientAll.Scale.OnGetMethods += new Calbevan.Tray.Interop.Scale.ActiveX.OnGetMethods(Client_OnGetMethods);
            ClientAll.Scale.OnException += new Calbevan.Tray.Interop.Scale.ActiveX.OnException(Client_OnException);
            ClientAll.Scale.OnWeightChange += new Calbevan.Tray.Interop.Scale.ActiveX.OnWeightChange(ClientScale_OnWeightChange);
            rchTxtLogScale.AppendText("\nIPC client Created");
        }

        /// <summary>
        /// Subscribes every caller ID event handled below; like InitializeScale, it does not
        /// contact a device.
        /// </summary>
        public void InitializeCallerID()
        {
            rchTxtLogCallerID.AppendText("\nCalbevan.CallerID client Creating...");
            ClientAll.CallerID.OnCallResive += new Calbevan.Tray.Interop.CallerID.ActiveX.OnCallResive(ClientCallerID_OnCallResive);
            ClientAll.CallerID.OnDeviceConnect += new Calbevan.Tray.Interop.CallerID.ActiveX.OnDeviceConnect(ClientCallerID_OnDeviceConnect);
            ClientAll.CallerID.OnDeviceDisconnect += new Calbevan.Tray.Interop.CallerID.ActiveX.OnDeviceDisconnect(ClientCallerID_OnDeviceDisconnect);
            ClientAll.CallerID.OnException += new Calbevan.Tray.Interop.CallerID.ActiveX.OnException(ClientCallerID_OnException);
            ClientAll.CallerID.OnGetMethods += new Calbevan.Tray.Interop.CallerID.ActiveX.OnGetMethods(ClientCallerID_OnGetMethods);
            ClientAll.CallerID.OnLineHookOff += new Calbevan.Tray.Interop.CallerID.ActiveX.OnLineHookOff(ClientCallerID_OnLineHookOff);
            ClientAll.CallerID.OnLineHookOn += new Calbevan.Tray.Interop.CallerID.ActiveX.OnLineHookOn(ClientCallerID_OnLineHookOn);
            ClientAll.CallerID.OnRingResive += new Calbevan.Tray.Interop.CallerID.ActiveX.OnRingResive(ClientCallerID_OnRingResive);
            ClientAll.CallerID.OnGetDevices += new Calbevan.Tray.Interop.CallerID.ActiveX.OnGetDevices(ClientCallerID_OnGetDevices);
            ClientAll.CallerID.OnGetSerialNumber += new Calbevan.Tray.Interop.CallerID.ActiveX.OnGetSerialNumber(ClientCallerID_OnGetSerialNumber);
            ClientAll.CallerID.OnTest += new Calbevan.Tray.Interop.CallerID.ActiveX.OnTest(ClientCallerID_OnTest);
            rchTxtLogCallerID.AppendText("\nIPC client Created");
        }

        /// <summary>
        /// Weight events update the status bar rather than a log. BeginInvoke on the caller ID log
        /// box works here because any control created on the form's UI thread can marshal the call.
        /// </summary>
        private void ClientScale_OnWeightChange(string ServiceLocation, string DeviceID, double weight)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                tsStatusWeight.Text = weight.ToString();
            }));
        }


        private void ClientCallerID_OnGetSerialNumber(string serialNumber)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText("\nReturn from get serialnumber method = " + serialNumber + ".");
            }));
        }

        /// <summary>
        /// Walks the collection by index from 0 to Count-1; an empty collection logs only the
        /// "return Devices =" header.
        /// </summary>
        private void ClientCallerID_OnGetDevices(Calbevan.Tray.Interop.CallerID.ActiveX.CallerIDDeviceSerialCollection device)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText("\nreturn Devices = ");
                for (int i = 0; i < device.Count; i++)
                {
                    rchTxtLogCallerID.AppendText("\n" + device[i]);

                }

            }));
        }

        private void ClientCallerID_OnTest(string Argument)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText("\nReturn from test method = " + Argument + ".");
            }));
        }

        private void ClientCallerID_OnRingResive(string serialNumber, int line, int rings)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText($"\nCallerID {serialNumber} Line {line} resive {rings} Ring.");
            }));
        }

        private void ClientCallerID_OnLineHookOn(string serialNumber, int line)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText($"\nCallerID {serialNumber} Line {line} HookOn.");
            }));
        }

        private void ClientCallerID_OnLineHookOff(string serialNumber, int line)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText($"\nCallerID {serialNumber} Line {line} HookOff.");
            }));
        }

        /// <summary>
        /// Items are numbered from 1 because i++ is post-increment: the first item prints 1 and
        /// leaves i at 2.
        /// </summary>
        private void ClientCallerID_OnGetMethods(Calbevan.Feature.Base.ActivX.MethodInfoCollection Methods)
        {

            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText("\nreturn Methods = \n");
                int i = 1;
                foreach (Calbevan.Feature.Base.ActivX.MethodInfo item in Methods)
                {
                    rchTxtLogCallerID.AppendText($"\n\t{i++}\t{item}");
                }
            }));


        }

        /// <summary>
        /// Joining a single string returns it unchanged, so the exception text is logged exactly as
        /// received.
        /// </summary>
        private void ClientCallerID_OnException(string exception)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText("\nException = \n" + string.Join("\n", exception));
            }));

        }

        private void ClientCallerID_OnDeviceDisconnect(string serialNumber)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText("\nCallerID Disconnected.");
            }));
            
        }

        private void ClientCallerID_OnDeviceConnect(string serialNumber)
        {
                
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText("\nCallerID Connect.");
            }));
        }

        /// <summary>
        /// The dialed or caller number arrives in Call, together with the device serial and line
        /// that reported it.
        /// </summary>
        private void ClientCallerID_OnCallResive(string serialNumber, int line, string Call)
        {
            rchTxtLogCallerID.BeginInvoke((Action)(() =>
            {
                rchTxtLogCallerID.AppendText($"\nCallerID Call resive {serialNumber} Line={line}  call={Call}.");
            }));
        }

        /// <summary>
        /// Scale-side exceptions go to the Scale log. Caller ID exceptions use their own handler
        /// and log box.
        /// </summary>
        private void Client_OnException(string exception)
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
            {
                
                    rchTxtLogScale.AppendText("\nException = \n" + string.Join("\n", exception));
            }));
        }
        /// <summary>
        /// Same 1-based numbering as the caller ID variant, written to the Scale log.
        /// </summary>
        private void Client_OnGetMethods(Calbevan.Feature.Base.ActivX.MethodInfoCollection Methods)
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
            {
                rchTxtLogScale.AppendText("\nreturn Methods = \n");
                int i = 1;
                foreach (var item in Methods)
                {
                    rchTxtLogScale.AppendText($"\n\t{i++}\t{item}");
                }
            }));


        }

        private void Client_OnTest(string Argument)
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
            {
                rchTxtLogScale.AppendText("\nreturn from Test Event = " + Argument);
            }));

        }

        private void Client_OnScaleConnect()
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
                 rchTxtLogScale.AppendText("\non Scale Connect")));
        }

        private void Client_OnDeliveredProductToScale(Calbevan.Tray.Interop.Scale.ActiveX.ScaleProduct product)
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
            {
                rchTxtLogScale.AppendText("\nreturn Product info " + product.MemoryNumber + "-" + product.Name);
            }));
        }

        /// <summary>
        /// Prints a summary line, then one tab-separated row per factor item under a fixed header.
        /// Row indexes start at 1, so a factor with three items shows rows 1, 2 and 3.
        /// </summary>
        private void Client_OnGetFactor(Calbevan.Tray.Interop.Scale.ActiveX.ScaleFactor factor)
        {

            rchTxtLogScale.BeginInvoke((Action)(() =>
            {
                rchTxtLogScale.AppendText("\nFactor MemoryNumber:" + factor.MemoryNumber + " , FactorNumber:" + factor.Number + " , Sum:" + factor.SumAll);
                int count = 1;
                rchTxtLogScale.AppendText("\n\tIndex\tMem\tPCode\tCount\t*UPrice\t=Price");
                foreach (Calbevan.Tray.Interop.Scale.ActiveX.FactorItem item in factor.Items)
                {
                    rchTxtLogScale.AppendText($"\n\t{count++}\t{item.MemoryNumber}\t{item.ProductCode}\t{item.WeightOrCount}\t{item.UnitPrice}\t{item.Price}");
                }
            }));

        }

        private void Client_OnGetDateTime(DateTime datetime)
        {
            rchTxtLogScale.BeginInvoke((Action)(() => rchTxtLogScale.AppendText($"\nScale Date time in '{datetime}'")));
        }

        private void Client_OnGetBlankMemoryNumber(int MemoryNumber)
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
            {
                rchTxtLogScale.AppendText($"\nResponse of memory blank is '{MemoryNumber}'");
            }));
        }

        /// <summary>
        /// Lists products under a header row. Each row is numbered from 1 and shows memory number,
        /// code, name and type.
        /// </summary>
        private void Client_OnGetProduct(Calbevan.Tray.Interop.Scale.ActiveX.ScaleProductCollection products)
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
             {
                 rchTxtLogScale.AppendText("\nDelivred Product from scale is done");
                 rchTxtLogScale.AppendText("\nindex\tmemNumber\tpCode\tpName\tpType");
                 int count = 1;
                 foreach (Calbevan.Tray.Interop.Scale.ActiveX.ScaleProduct item in products)
                 {
                     rchTxtLogScale.AppendText($"\n{count++}\t{item.MemoryNumber}\t{item.Code}\t{item.Name}\t{item.Type}");
                 }
             }));
        }

        private void Client_OnClearMemoryByNumber(int MemoryNumber)
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
                rchTxtLogScale.AppendText($"\nClear memory by number '{MemoryNumber}' is done.")));
        }

        private void Client_OnDisconnect()
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
                 rchTxtLogScale.AppendText("\nScale port Disconnect")));
        }

        private void Client_OnClearAllMemory()
        {
            rchTxtLogScale.BeginInvoke((Action)(() =>
                rchTxtLogScale.AppendText("\nClear All Memory is Done.")));
        }

        /// <summary>
        /// Writes three local log lines and makes no client call.
        /// </summary>
        private void TsBtnTestConnection_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nIPC client Connecting");
            rchTxtLogScale.AppendText("\nIPC client Closing");
            rchTxtLogScale.AppendText("\nIPC client Closed");
        }

        private void TsBtnScaleTest_ClickAsync(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The "Closed" line is written once Close returns. If Close throws, the exception
        /// propagates and that line is not written.
        /// </summary>
        private void TsBtnDisconnect_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nIPC client Closing");
            ClientAll.Scale.Close();
            rchTxtLogScale.AppendText("\nIPC client Closed");
        }

        /// <summary>
        /// Sends a Test request with a fixed argument to the IP in Settings &gt; Scale &gt; Scale
        /// IP.
        /// </summary>
        private void ToolStripButton2_Click(object sender, EventArgs e)
        {
            ClientAll.Scale.Test(tsTxtScaleIP.Text, "testttttt");
        }

        /// <summary>
        /// Only exceptions raised synchronously by RefreshSettings are caught. On failure, "Error"
        /// and the message follow the "Send refresh parameter ..." text on the same line.
        /// </summary>
        private void sendSettingRefreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                rchTxtLogScale.AppendText("\nSend refresh parameter ... ");
                ClientAll.Scale.RefreshSettings(tsTxtRefreshSettings.Text);
                rchTxtLogScale.AppendText("Done");
            }
            catch (Exception ex)
            {
                rchTxtLogScale.AppendText("Error\n" + ex.Message);
            }
        }

        /// <summary>
        /// With the designer defaults this calls GetProducts(ip, 0, 100). Non-numeric offset or
        /// count text makes Convert.ToInt32 throw a FormatException, and this handler does not
        /// catch it.
        /// </summary>
        private void GetProductsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nScale Test GetProducts");
            ClientAll.Scale.GetProducts(tsTxtScaleIP.Text,
                Convert.ToInt32(toolStripTextBoxProductOffset.Text),
                Convert.ToInt32(toolStripTextBoxProductCount.Text));

        }

        private void TestToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Test Request");
            ClientAll.Scale.Test(tsTxtScaleIP.Text, "testttttttsssssttttt");
        }

        /// <summary>
        /// Only sends the request. A reply raised as OnGetFactor is logged by Client_OnGetFactor.
        /// </summary>
        private void GetFactorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Get Unread Factors Request");
            ClientAll.Scale.GetUnReadFactors(tsTxtScaleIP.Text);
        }

        private void GetMethodsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Get Methods Request");
            ClientAll.Scale.GetMethods(tsTxtScaleIP.Text);
        }

        /// <summary>
        /// The menu item is labeled ClearAllMemory, but the request sent is ClearProducts for the
        /// configured scale IP.
        /// </summary>
        private void ClearAllMemoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Clear Products Request");
            ClientAll.Scale.ClearProducts(tsTxtScaleIP.Text);

        }

        private void GetBlankMemoryNumberToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Get First Blank Memory Number Request");
            ClientAll.Scale.GetFirstBlankMemoryNumber(tsTxtScaleIP.Text);
        }

        private void GetDateTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Get Datetime Request");
            ClientAll.Scale.GetDateTime(tsTxtScaleIP.Text);
        }

        /// <summary>
        /// The dialog receives p as its Value, and p itself is sent afterward. This relies on the
        /// dialog editing that same object. Cancelling or closing the dialog sends nothing.
        /// </summary>
        private void SendProductToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Calbevan.Tray.Interop.Scale.ActiveX.ScaleProduct p =
                new Calbevan.Tray.Interop.Scale.ActiveX.ScaleProduct();

            var FrmSetObject = new FrmSetObject
            {
                Value = p,
            };

            if (FrmSetObject.ShowDialog() == DialogResult.OK)
            {
                ClientAll.Scale.SetProduct(tsTxtScaleIP.Text, p);
            }
        }

        /// <summary>
        /// The memory number text is parsed as an integer, so the default "00000" is sent as 0.
        /// Non-numeric text throws a FormatException.
        /// </summary>
        private void GetFactor0ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClientAll.Scale.GetFactor(tsTxtScaleIP.Text, Convert.ToInt32(tsTxtFactorMemoryNumber.Text));
        }

        /// <summary>
        /// "Client Connected" is logged as soon as Init returns. An exception from Init is not
        /// caught here.
        /// </summary>
        private void TsBtnCallerIDConnect_Click(object sender, EventArgs e)
        {
            ClientAll.CallerID.Init(ConnectionString);
            rchTxtLogCallerID.AppendText("\nClient Connected");
        }

        /// <summary>
        /// The "Disconnected" line is written before Close runs. If Close throws, the exception
        /// message is appended after it.
        /// </summary>
        private void TsBtnCallerIDDisconect_Click(object sender, EventArgs e)
        {

            try
            {
                rchTxtLogCallerID.AppendText("\nClient Disconnected");
                ClientAll.CallerID.Close();
            }
            catch (Exception ex)
            {

                rchTxtLogCallerID.AppendText(ex.Message);
            }
        }

        /// <summary>
        /// Targets the device whose serial number is set under Settings &gt; CallerID &gt; Serial
        /// Number.
        /// </summary>
        private void TsBtnCallerIDTest_Click(object sender, EventArgs e)
        {
            try
            {
                rchTxtLogCallerID.AppendText("\nSend test request");
                ClientAll.CallerID.Test(tsTxtCallerIDSerialNumber.Text, "this is test from callerid client");
            }
            catch (Exception ex)
            {

                rchTxtLogCallerID.AppendText(ex.Message);
            }
        }

        private void TsBtnCallerIDGetMethods_Click(object sender, EventArgs e)
        {
            try
            {
                rchTxtLogCallerID.AppendText("\nSend get Methods request");
                ClientAll.CallerID.GetMethods(tsTxtCallerIDSerialNumber.Text);
            }
            catch (Exception ex)
            {

                rchTxtLogCallerID.AppendText(ex.Message);
            }
        }

        /// <summary>
        /// Unlike most requests, GetDevices returns its result directly. The array is logged here,
        /// one entry per line, and an empty array leaves only the header.
        /// </summary>
        private void GetDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                rchTxtLogCallerID.AppendText("\nSend get Device List request");
                var deviceList = ClientAll.CallerID.GetDevices(tsTxtCallerIDServiceIP.Text);

                rchTxtLogCallerID.AppendText("\nreturn Devices = ");
                for (int i = 0; i < deviceList.Length; i++)
                {
                    rchTxtLogCallerID.AppendText("\n" + deviceList[i]);

                }
            }
            catch (Exception ex)
            {
                rchTxtLogCallerID.AppendText(ex.Message);
            }

        }

        private void GetSerialNumberToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                rchTxtLogCallerID.AppendText("\nSend get SerialNumber request");
                ClientAll.CallerID.GetSerialNumber(tsTxtCallerIDSerialNumber.Text);
            }
            catch (Exception ex)
            {

                rchTxtLogCallerID.AppendText(ex.Message);
            }

        }

        /// <summary>
        /// Rereads persisted settings. Text boxes that were already filled from settings during
        /// construction are not reassigned here.
        /// </summary>
        private void FrmGeneralTest_Load(object sender, EventArgs e)
        {
            Properties.Settings.Default.Reload();
        }

        /// <summary>
        /// The barcode text is passed as entered, with no numeric conversion and no scale IP.
        /// </summary>
        private void GetFactorToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            ClientAll.Scale.GetFactorByBarcode(tsTxtFactorBarcodeNumber.Text);
        }

        /// <summary>
        /// Sends a raw window message to the handle read by RegistrySettings. The message id and
        /// both parameters are fixed values.
        /// </summary>
        private void ToolStripButton1_Click(object sender, EventArgs e)
        {
            NativeMethods.SendMessage(RegistrySettings.ReadMainViewHandle(), 0x74EA, new IntPtr(20350000), new IntPtr(997091701));
        }

        /// <summary>
        /// Unlike the other scale requests, this call passes both the service location and the
        /// scale IP.
        /// </summary>
        private void GetGetWeightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Get Weight Request");
            ClientAll.Scale.GetScaleWeight(tsTxtServiceLocation.Text, tsTxtScaleIP.Text);
        }

        private void SetZeroToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nSend Set Weight to Zero");
            ClientAll.Scale.SetZero("", tsTxtScaleIP.Text);
        }

        /// <summary>
        /// The second argument is the checked state of the Add toggle. It starts checked and flips
        /// on each click (CheckOnClick), so Add's own click handler needs no code.
        /// </summary>
        private void TsBtnConnect_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText("\nIPC client Connecting");
            ClientAll.Scale.Init(ConnectionString, tsBtnAddScale.Checked);
        }

        private void TsBtnAddScale_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The group text must parse as an integer, otherwise a FormatException is thrown. The
        /// boolean result decides whether " is Done" or " is not Done" completes the log line.
        /// </summary>
        private void btnSendByGroup_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText($"\nSend Product By Group {tsTxtScaleGroup.Text}");
            if (ClientAll.Scale.SendProductByScaleGroup(Convert.ToInt32(tsTxtScaleGroup.Text)))
                rchTxtLogScale.AppendText(" is Done");
            else
                rchTxtLogScale.AppendText(" is not Done");
        }

        /// <summary>
        /// IsScaleReady is evaluated before AppendText runs, so the whole line appears only after
        /// the check returns.
        /// </summary>
        private void isReadyToolStripMenuItem_Click(object sender, EventArgs e)
        {

            rchTxtLogScale.AppendText("\nSend Scale Ready Check ... " +
                                      ClientAll.Scale.IsScaleReady(tsTxtScaleIP.Text).ToString());
        }

        private void FrmGeneralTest_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Writes the current in-memory settings to the user configuration before the form closes.
        /// </summary>
        private void FrmGeneralTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Mirrors btnSendByGroup_Click, using the same group text box, parsing rule and Done/not
        /// Done logging.
        /// </summary>
        private void clearProductsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rchTxtLogScale.AppendText($"\nClear Product By Group {tsTxtScaleGroup.Text}");
            if (ClientAll.Scale.ClearProductByScaleGroup(Convert.ToInt32(tsTxtScaleGroup.Text)))
                rchTxtLogScale.AppendText(" is Done");
            else
                rchTxtLogScale.AppendText(" is not Done");
        }


        /// <summary>
        /// Sends the caller ID parameter text from its menu box. As with the scale refresh, only
        /// synchronous exceptions are caught, and they are logged after the "..." on the same line.
        /// </summary>
        private void SendCallerIDSettingParam_Click(object sender, EventArgs e)
        {
            try
            {
                rchTxtLogCallerID.AppendText("\nSend refresh parameter ... ");
                ClientAll.CallerID.RefreshSettings(CallerIDSettingParamTxt.Text);
                rchTxtLogCallerID.AppendText("Done");
            }
            catch (Exception ex)
            {
                rchTxtLogCallerID.AppendText("Error\n" + ex.Message);
            }
        }

        private void sendMultiProductForTestToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds count test products and then sends them. For count = 3, products 1 to 3 get Code
        /// and MemoryNumber "1", "2", "3" and a hotkey whose KeyNumber and MemoryNumber equal i, on
        /// page 0 of group "0". A non-numeric count throws a FormatException before anything is
        /// sent.
        /// </summary>
        private void sendMultiProductForTestSendToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<Calbevan.Tray.Interop.Scale.ActiveX.ScaleProduct> scaleProducts = new List<Calbevan.Tray.Interop.Scale.ActiveX.ScaleProduct>();

            var count = Convert.ToInt32(ProductCounttoolStripTextBox.Text);
            // The seed is the current second (0 to 59), so runs started at the same second of any
            // minute produce the same prices and types.
            Random rnxSoures = new Random(DateTime.Now.Second);
            for (int i = 1; i <= count; i++)
            {
                // Price comes from Next(90000), which gives 0 to 89999. Type is cast from Next(0,
                // 2), which gives only 0 or 1 because the upper bound is exclusive.
                scaleProducts.Add(new Calbevan.Tray.Interop.Scale.ActiveX.ScaleProduct()
                {
                    BarCode = "",
                    Code = i.ToString(),
                    MemoryNumber = i.ToString(),
                    Name = "محصول " + i.ToString(),
                    Price = rnxSoures.Next(90000).ToString(),
                    ScaleName = tsTxtScaleNumber.Text,
                    Type = (Calbevan.Tray.Interop.Scale.ActiveX.EnProductType)rnxSoures.Next(0, 2),
                    Shortcut = new Calbevan.Tray.Interop.Scale.ActiveX.ScaleHotKey
                    {
                        Group = "0",
                        KeyNumber = i,
                        MemoryNumber = i,
                        PageNumber = 0
                    }
                });
            }
            rchTxtLogScale.AppendText($"\n\tMem\tPCode\tCount\tName\tType\t=Price");
            // Products are sent one at a time in list order, and each is logged right after its
            // SetProduct call returns.
            foreach (var item in scaleProducts)
            {
                ClientAll.Scale.SetProduct(tsTxtScaleIP.Text, item);
                rchTxtLogScale.AppendText($"\n{item.MemoryNumber}\t{item.Code}\t{item.Name}\t{item.Type}\t{item.Price}");
            }

        }
    }
}
