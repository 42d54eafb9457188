using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;
using BrareLia.Base;
using BrareLia.BizLogic;
using Selbera.Comm.Data.TAU;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using BrareLia.Forms;
using BrareLia.Controls;
using BrareLia.Model;
using System.Drawing;
using Selbera.Comm.Data;
using System.Collections.Concurrent;
using System.Windows.Media;
using System.Media;
using BrareLia.IOComm;
using Selbera.Comm.Core;
using Selbera.Domain.Thermology;
using Selbera.Domain.Mechanics;
using Selbera.Domain;

namespace BrareLia.Module
{
    partial class T02Meter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region fn Constructor
        public T02Meter() { InitializeComponent(); }
        /// <summary>
        /// Initialize a new instance of the T02Meter class.
        /// </summary>
        /// <param name="gauge">The gauge to display</param>
        public T02Meter(Gauge gauge):this()
        {
            LoadDecimalSetting();
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            panel1.Click += new EventHandler(label6_Click);
            panel3.Click += new EventHandler(label6_Click);
            panelButtons.Click += new EventHandler(label6_Click);
            btnLog.Click += new EventHandler(label6_Click);
            btnSet.Click += new EventHandler(label6_Click);
            btnClear.Click += new EventHandler(label6_Click);
            btnHelper.Click += new EventHandler(label6_Click);
            btnExport.Click += new EventHandler(label6_Click);
            btnUpload.Click += new EventHandler(label6_Click);

            label1.Click += new System.EventHandler(label6_Click);
            label2.Click += new System.EventHandler(label6_Click);
            label3.Click += new System.EventHandler(label6_Click);
            label4.Click += new System.EventHandler(label6_Click);

            label1.Text = LangService.Resources["Device_Type"] + ":";
            label1.Text += gauge.GaugeType;
            label2.Text = LangService.Resources["Device_SN"] + ":" + gauge.SN;
            label3.Text = LangService.Resources["Device_Address"] + ":" + gauge.PortName;
            ////////////////////////////////////////添加版本支持
            string version = (gauge.MachineInstance as TAUMachine).GetVersion();
            if (version.Contains("TAU-HOST"))
            {
                version = version.Replace("TAU-HOST", "").Trim();
            }
            label4.Text = LangService.Resources["Device_Version"] + ":" + version;

            ExposePanel = new Panel();
            ElementPanel = new Panel();
            ChannelPanel = new ChannelPanel(Random, this);
            ElementPanel.AutoScroll = true;
            ChannelPanel.AutoScroll = true;
            ChannelPanel.Width = ChannelPanelWidth;

            HostList = new List<System.Windows.Forms.Integration.ElementHost>();
            DeviceProfile deviceProfile = new DeviceProfile(gauge);
            MeterInfo = gauge;
            MeterInfo.DeviceProfile = deviceProfile;
            MeterInfo.SetMeterControl(this);

            DataPickerInstance = new T02DataPicker(this);

            System.Windows.Forms.Integration.ElementHost elementHost = new System.Windows.Forms.Integration.ElementHost();

            ChartView chartView = new ChartView(true);
            elementHost.Child = chartView;
            elementHost.Height = HostHeight;
            elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            

            

            DataSource = new List<TimeAxisLineChartPoint>();
            SolidColorBrush brush = GetBrush();
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen(brush, 1);
            TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> line = new TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>("", DataSource, pen) { };
            (elementHost.Child as ChartView).Lines.Add(line);

            ElementPanel.Controls.Add(elementHost);

            ExposePanel.Controls.Add(ElementPanel);
            ExposePanel.Controls.Add(ChannelPanel);
            ChannelPanel.Dock = System.Windows.Forms.DockStyle.Right;
            ElementPanel.Dock = DockStyle.Fill;
            this.DataPicker = new SingleDataPickerBase();
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(T02Meter));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnLog = new BrareLia.Controls.ExButton();
            this.btnSet = new BrareLia.Controls.ExButton();
            this.btnHelper = new BrareLia.Controls.ExButton();
            this.btnClear = new BrareLia.Controls.ExButton();
            this.btnExport = new BrareLia.Controls.ExButton();
            this.btnUpload = new BrareLia.Controls.ExButton();
            this.PanelChannels = new System.Windows.Forms.Panel();
            this.progressBarEx1 = new BrareLia.Controls.ProgressBarEx();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.PanelChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.textBox1);
            this.panel3.Name = "panel3";
            // 
            // textBox1
            // 
            resources.ApplyResources(this.textBox1, "textBox1");
            this.textBox1.Name = "textBox1";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.panelButtons);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panelButtons
            // 
            this.panelButtons.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnLog, 0, 0);
            this.panelButtons.Controls.Add(this.btnSet, 2, 0);
            this.panelButtons.Controls.Add(this.btnHelper, 10, 0);
            this.panelButtons.Controls.Add(this.btnClear, 8, 0);
            this.panelButtons.Controls.Add(this.btnExport, 4, 0);
            this.panelButtons.Controls.Add(this.btnUpload, 6, 0);
            this.panelButtons.ForeColor = System.Drawing.SystemColors.ControlText;
            this.panelButtons.Name = "panelButtons";
            // 
            // btnLog
            // 
            this.btnLog.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnLog.BackColor = System.Drawing.Color.Transparent;
            this.btnLog.CloseIcon = global::BrareLia.Properties.Resources.delete;
            resources.ApplyResources(this.btnLog, "btnLog");
            this.btnLog.Image = global::BrareLia.Properties.Resources.ballgreen;
            this.btnLog.Name = "btnLog";
            this.btnLog.Press = false;
            this.btnLog.PressEnable = false;
            this.btnLog.ShowCloseIcon = false;
            this.btnLog.Tag = "0";
            this.toolTip1.SetToolTip(this.btnLog, resources.GetString("btnLog.ToolTip"));
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            // 
            // btnSet
            // 
            this.btnSet.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnSet.BackColor = System.Drawing.Color.Transparent;
            this.btnSet.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnSet.CloseIcon")));
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Image = global::BrareLia.Properties.Resources.applications;
            this.btnSet.Name = "btnSet";
            this.btnSet.Press = false;
            this.btnSet.PressEnable = false;
            this.btnSet.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnSet, resources.GetString("btnSet.ToolTip"));
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // btnHelper
            // 
            this.btnHelper.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnHelper.BackColor = System.Drawing.Color.Transparent;
            this.btnHelper.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnHelper.CloseIcon")));
            resources.ApplyResources(this.btnHelper, "btnHelper");
            this.btnHelper.Image = global::BrareLia.Properties.Resources.find32;
            this.btnHelper.Name = "btnHelper";
            this.btnHelper.Press = true;
            this.btnHelper.PressEnable = true;
            this.btnHelper.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnHelper, resources.GetString("btnHelper.ToolTip"));
            this.btnHelper.Click += new System.EventHandler(this.btnHelper_Click);
            // 
            // btnClear
            // 
            this.btnClear.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnClear.BackColor = System.Drawing.Color.Transparent;
            this.btnClear.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnClear.CloseIcon")));
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.Press = false;
            this.btnClear.PressEnable = false;
            this.btnClear.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnClear, resources.GetString("btnClear.ToolTip"));
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnExport
            // 
            this.btnExport.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnExport.CloseIcon")));
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::BrareLia.Properties.Resources.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Press = false;
            this.btnExport.PressEnable = false;
            this.btnExport.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnExport, resources.GetString("btnExport.ToolTip"));
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.AdjustImageLocation = new System.Drawing.Point(0, 0);
            this.btnUpload.BackColor = System.Drawing.Color.Transparent;
            this.btnUpload.CloseIcon = ((System.Drawing.Image)(resources.GetObject("btnUpload.CloseIcon")));
            resources.ApplyResources(this.btnUpload, "btnUpload");
            this.btnUpload.Image = global::BrareLia.Properties.Resources.up;
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Press = false;
            this.btnUpload.PressEnable = false;
            this.btnUpload.ShowCloseIcon = false;
            this.toolTip1.SetToolTip(this.btnUpload, resources.GetString("btnUpload.ToolTip"));
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // PanelChannels
            // 
            this.PanelChannels.BackColor = System.Drawing.Color.Transparent;
            this.PanelChannels.Controls.Add(this.progressBarEx1);
            resources.ApplyResources(this.PanelChannels, "PanelChannels");
            this.PanelChannels.Name = "PanelChannels";
            // 
            // progressBarEx1
            // 
            resources.ApplyResources(this.progressBarEx1, "progressBarEx1");
            this.progressBarEx1.MarqueePercentage = 25;
            this.progressBarEx1.MarqueeSpeed = 30;
            this.progressBarEx1.MarqueeStep = 1;
            this.progressBarEx1.Maximum = 100;
            this.progressBarEx1.Minimum = 0;
            this.progressBarEx1.Name = "progressBarEx1";
            this.progressBarEx1.ProgressPadding = 0;
            this.progressBarEx1.ProgressType = BrareLia.Controls.ProgressType.Smooth;
            this.progressBarEx1.ShowPercentage = false;
            this.progressBarEx1.Value = 18;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // T02Meter
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.PanelChannels);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DisplayPressure = ((Selbera.Domain.Mechanics.Pressure)(resources.GetObject("$this.DisplayPressure")));
            this.DisplayTemperature = ((Selbera.Domain.Thermology.Temperature)(resources.GetObject("$this.DisplayTemperature")));
            this.Name = "T02Meter";
            this.Load += new System.EventHandler(this.T02Meter_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.PanelChannels.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel panelButtons;
        private BrareLia.Controls.ExButton btnHelper;
        private BrareLia.Controls.ExButton btnLog;
        private BrareLia.Controls.ExButton btnUpload;
        private BrareLia.Controls.ExButton btnExport;
        private BrareLia.Controls.ExButton btnClear;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel PanelChannels;
        private BrareLia.Controls.ProgressBarEx progressBarEx1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
        private BrareLia.Controls.ExButton btnSet;
    }
}
