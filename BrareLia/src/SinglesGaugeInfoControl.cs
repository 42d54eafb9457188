/*
 * Shows one gauge's calculator name, serial number and current value as labels. Pressure is shown
 * as given, while temperature is parsed and converted to the unit configured in SystemSet. A
 * hidden check box mirrors GaugeInfo.IsShowChart; when it is toggled, the new state is written
 * back and ChangeChart is raised with this control.
 */
using System;
using System.Windows.Forms;
using Selbera.Domain.DataProcessing;
using BrareLia.Properties;
using BrareLia.DataAccess;

namespace BrareLia
{
    public class SinglesGaugeInfoControl : UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LblValueShow;
        private System.Windows.Forms.Label lblSN;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lblCalPlayer;
        private System.Windows.Forms.CheckBox chkIsShowChart;

        /// <summary>
        /// Raised from the check box handler with this control as the argument, after
        /// GaugeInfo.IsShowChart has been updated.
        /// </summary>
        public event VGUcMeter.ChangeChartDelegate ChangeChart;

        public VGSingGaugeInfo GaugeInfo { get; set; }

        private System.ComponentModel.IContainer components = null;

        public SinglesGaugeInfoControl(VGSingGaugeInfo gaugeInfo)
        {
            GaugeInfo = gaugeInfo;
            InitializeComponent();
            chkIsShowChart.Visible = false;

            lblCalPlayer.Text = gaugeInfo.CalcuName;
            lblSN.Text = gaugeInfo.PressureGaugeInfo.SN;
            if (gaugeInfo.DataType == VGDataType.Pressure)
            {
                lblValue.Text = gaugeInfo.PressureGaugeInfo.RealPressure;
            }
            else
            {
                // If RealTemperatureStr does not parse, temperature stays 0 and the label shows 0
                // with the unit. Example: 25 becomes 77 for ℉ and 298.15 for K, and any other unit
                // setting shows the value only rounded to two places.
                double temperature = 0;

                if (DataConverter.ICStringToDouble(gaugeInfo.PressureGaugeInfo.RealTemperatureStr, out temperature))
                {
                    switch (SystemSet.Instance["TemperatureUnit"])
                    {
                        case "℉":
                            temperature = DataConverter.RoundDouble(temperature * 9.0 / 5.0 + 32, 2);
                            break;
                        case "K":
                            temperature = DataConverter.RoundDouble(temperature + 273.15, 2);
                            break;
                        default:
                            temperature = DataConverter.RoundDouble(temperature, 2);
                            break;
                    }
                }
                
                lblValue.Text = string.Format("{0} {1}", temperature, SystemSet.Instance["TemperatureUnit"]);
            }
            // Set after InitializeComponent wires the handler, so a true value fires
            // CheckedChanged during construction, while ChangeChart has no subscribers yet.
            chkIsShowChart.Checked = gaugeInfo.IsShowChart;
        }

        private void chkIsShowChart_CheckedChanged(object sender, EventArgs e)
        {
            GaugeInfo.IsShowChart = chkIsShowChart.Checked;
            if (ChangeChart != null)
            {
                ChangeChart(this);
            }
        }

        /// <summary>
        /// Releases the designer container when disposing managed resources, then lets the base
        /// class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text, size and position of each control come from the resource file, keyed by the
        /// control name.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SinglesGaugeInfoControl));
            this.label1 = new System.Windows.Forms.Label();
            this.LblValueShow = new System.Windows.Forms.Label();
            this.lblSN = new System.Windows.Forms.Label();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblCalPlayer = new System.Windows.Forms.Label();
            this.chkIsShowChart = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // LblValueShow
            // 
            resources.ApplyResources(this.LblValueShow, "LblValueShow");
            this.LblValueShow.Name = "LblValueShow";
            // 
            // lblSN
            // 
            resources.ApplyResources(this.lblSN, "lblSN");
            this.lblSN.Name = "lblSN";
            // 
            // lblValue
            // 
            resources.ApplyResources(this.lblValue, "lblValue");
            this.lblValue.Name = "lblValue";
            // 
            // lblCalPlayer
            // 
            resources.ApplyResources(this.lblCalPlayer, "lblCalPlayer");
            this.lblCalPlayer.Name = "lblCalPlayer";
            // 
            // chkIsShowChart
            // 
            resources.ApplyResources(this.chkIsShowChart, "chkIsShowChart");
            this.chkIsShowChart.Name = "chkIsShowChart";
            this.chkIsShowChart.UseVisualStyleBackColor = true;
            this.chkIsShowChart.CheckedChanged += new System.EventHandler(this.chkIsShowChart_CheckedChanged);
            // 
            // SinglesGaugeInfoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightCyan;
            this.Controls.Add(this.chkIsShowChart);
            this.Controls.Add(this.lblCalPlayer);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblSN);
            this.Controls.Add(this.LblValueShow);
            this.Controls.Add(this.label1);
            this.Name = "SinglesGaugeInfoControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
