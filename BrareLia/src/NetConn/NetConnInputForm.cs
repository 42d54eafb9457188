/*
 * A dialog for entering a network device's IP address and either one port or a start/end port
 * range. The mode is held in panel heights: ShowPortPanel and ShowPortsPanel give one panel
 * PanelHeight and collapse the other, and the checkbox switches between them. On a valid click,
 * button1_Click writes the IP and the port list into Device, closes the form and then stores the
 * values through NetDeviceConfig.UpdateByID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrareLia.DataAccess;
using static BrareLia.DataAccess.DataSet;
using BrareLia.IOComm;

namespace BrareLia.NetConn
{
    public partial class NetConnInputForm : Form
    {
        public string ID { set; get; }

        /// <summary>
        /// This is the height of whichever port panel is shown. button1_Click reads
        /// panelPort.Height to tell single-port mode from range mode.
        /// </summary>
        public int PanelHeight { set; get; }

        public NetDeviceHelper Device { set; get; }

        public MySerialPort SerialPort { set; get; } = new MySerialPort();

        /// <summary>
        /// The form starts in single-port mode with a new Device and 8000 prefilled as the port.
        /// panelPorts is collapsed so the range fields are hidden.
        /// </summary>
        public NetConnInputForm()
        {
            InitializeComponent();
            this.SerialPort.AbortIOComm = false;
            this.SerialPort.AppendString = "";
            this.SerialPort.DiscardString = new string[] { "", "\r", "DONE" };
            this.SerialPort.ReadBufferSize = 1024 * 1024 * 10;
            this.SerialPort.ReadingTimeout = 30;
            this.PanelHeight = 45;

            this.panelPorts.Height = 0;
            this.Device = new NetDeviceHelper();
            this.txtPort.Text = "8000";
        }

        /// <summary>
        /// Prefills the form from an existing device. device.Ports needs at least one entry,
        /// because both branches read Ports[0]. With two or more entries the form opens in range
        /// mode, using the first two ports as start and end.
        /// </summary>
        public NetConnInputForm(NetDeviceHelper device, string id)
        {
            InitializeComponent();
            this.SerialPort.AbortIOComm = false;
            this.SerialPort.AppendString = "";
            this.SerialPort.DiscardString = new string[] { "", "\r", "DONE" };
            this.SerialPort.ReadBufferSize = 1024 * 1024 * 10;
            this.SerialPort.ReadingTimeout = 30;
            this.PanelHeight = 45;

            this.panelPorts.Height = 0;
            this.Device = device;
            this.ID = id;
            // If the box was unchecked, setting Checked raises chkIsPorts_CheckedChanged. The
            // branch below sets the panels explicitly in either case.
            if (device.Ports.Count > 1)
                this.chkIsPorts.Checked = true;

            if (this.chkIsPorts.Checked)
            {
                this.ShowPortsPanel();
                this.txtStartPort.Text = Device.Ports[0].ToString();
                this.txtEndPort.Text = Device.Ports[1].ToString();
            }
            else
            {
                this.ShowPortPanel();
                this.txtPort.Text = Device.Ports[0].ToString();
            }
            this.txtIP.Text = device.IP;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkIsPorts_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkIsPorts.Checked)
            {
                this.ShowPortsPanel();
            }
            else
            {
                this.ShowPortPanel();
            }
        }

        /// <summary>
        /// Every validation failure shows a message and returns before Device or the stored
        /// configuration is touched. The fields of the mode that is not in use are cleared first.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.txtIP.Text) || !this.CheckIPok(this.txtIP.Text))
            {
                MessageBox.Show(LangService.Resources["IPNotCorrect"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (this.panelPort.Height != 0)
            {
                this.txtStartPort.Text = "";
                this.txtEndPort.Text = "";
                if (string.IsNullOrEmpty(this.txtPort.Text))
                {
                    MessageBox.Show(LangService.Resources["PleaseInputCorrectPort"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                try
                {
                    // int.Parse throws on non-digits or values outside the int range, and the
                    // catch turns that into the port message. The 1–65535 range is checked
                    // separately.
                    int port = int.Parse(this.txtPort.Text);

                    if (!this.CheckPortIsValid(port))
                        return;

                    Device.IP = txtIP.Text;
                    this.Device.Ports = new List<int> { port };
                    // Close does not end this method, so on success execution continues to the
                    // save after the branches.
                    this.Close();
                }
                catch
                {
                    MessageBox.Show(LangService.Resources["PleaseInputCorrectPort"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

            }
            else
            {
                this.txtPort.Text = "";
                if (string.IsNullOrEmpty(this.txtStartPort.Text) || string.IsNullOrEmpty(this.txtEndPort.Text))
                {
                    MessageBox.Show(LangService.Resources["PleaseInputCorrectPort"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                try
                {
                    int i = int.Parse(this.txtStartPort.Text);
                    int j = int.Parse(this.txtEndPort.Text);

                    // Start must be strictly below end. For example, 8000 to 8000 is rejected and
                    // 8000 to 8010 passes.
                    if (i >= j)
                    {
                        MessageBox.Show(LangService.Resources["LeftBigThanRight"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    if (!this.CheckPortIsValid(i))
                        return;
                    if (!this.CheckPortIsValid(j))
                        return;
                    Device.IP = txtIP.Text;

                    this.Device.Ports = new List<int> { i, j };
                    this.Close();
                }
                catch
                {
                    MessageBox.Show(LangService.Resources["PleaseInputCorrectPort"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }

            // The new row is never added to the table here; it only carries values into
            // UpdateByID. NetID is set only when ID was given, and EndPort only for a range.
            NetDeviceConfigDataTable table = NetDeviceConfig.Instance.GetTable();
            if (!string.IsNullOrEmpty(this.Device.IP))
            {
                NetDeviceConfigRow row = table.NewNetDeviceConfigRow();
                if (!string.IsNullOrEmpty(this.ID))
                {
                    row.NetID = long.Parse(this.ID);
                }
                row.IP = this.Device.IP;
                row.FirstPort = this.Device.Ports[0].ToString();
                if (this.Device.Ports.Count > 1)
                {
                    row.EndPort = this.Device.Ports[1].ToString();
                }
                else
                {

                }
                row.Enabled = true;
                NetDeviceConfig.Instance.UpdateByID(row.IP, row.FirstPort, row.EndPort, row.Enabled, row.NetID);
            }
        }

        /// <summary>
        /// Exactly four dot-separated parts are required before IPAddress.TryParse is tried, so
        /// shortened IPv4 forms that TryParse alone accepts are rejected. An empty string splits
        /// into one part and fails.
        /// </summary>
        public bool CheckIPok(string ipx)
        {
            string[] str = ipx.Split(new char[] { '.' });

            if (str.Length != 4)
                return false;

            string ipStr = ipx;

            System.Net.IPAddress ip;

            if (System.Net.IPAddress.TryParse(ipStr, out ip))
                return true;
            else
                return false;

        }

        private void ShowPortPanel()
        {
            this.panelPorts.Height = 0;
            this.panelPort.Height = PanelHeight;
        }

        private void ShowPortsPanel()
        {
            this.panelPorts.Height = PanelHeight;
            this.panelPort.Height = 0;
        }

        /// <summary>
        /// This method shows its own message, so callers only return. For example, 0 and 65536 fail
        /// while 1 and 65535 pass.
        /// </summary>
        private bool CheckPortIsValid(int x)
        {
            if (x < 1 || x > 65535)
            {
                MessageBox.Show(LangService.Resources["PleaseInputCorrectPort65535"], LangService.Resources["Tip"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
