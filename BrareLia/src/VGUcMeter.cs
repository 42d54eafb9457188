using System.Drawing;
using System.Windows.Forms;
using BrareLia.Module;

namespace BrareLia
{
    /// <summary>
    /// The meter tile of one virtual gauge: it shows the value that the gauge's formula computes from its
    /// source gauges, and starts or stops the logging of its VGDataPicker.
    /// </summary>
    public class VGUcMeter : MultiUcMeterBase
    {
        public delegate void ChangeChartDelegate(SinglesGaugeInfoControl sender);

        private readonly Label lblValue = new Label();
        private bool logFlag;

        public VirtualGauge PGAUGE { get; set; }
        public new VGDataPicker DataPickerInstance { get; set; }

        public VGUcMeter(VirtualGauge vg, MainForm mainForm)
        {
            PGAUGE = vg;
            MainForm = mainForm;
            MeterInfo = vg.PressureGauge;
            MeterInfo.SetMeterControl(this);
            DataPickerInstance = new VGDataPicker(this, mainForm);
            // The typed property hides the base one, so both are set to keep base-class code and
            // this class on the same picker.
            base.DataPickerInstance = DataPickerInstance;
            Height = 115;
            lblValue.Dock = DockStyle.Fill;
            lblValue.Font = MaxPressureFont;
            lblValue.TextAlign = ContentAlignment.MiddleCenter;
            lblValue.Click += (sender, e) => SelectMe();
            Controls.Add(lblValue);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = vg.VGName });
        }

        public override void Start()
        {
            DataPickerInstance.Start();
        }

        public override bool LogFlagGetFunction()
        {
            return logFlag;
        }

        public override void OnLogFlagChanging(bool logflag)
        {
            // The flag is kept in this tile, and LogFlagGetFunction reports it back.
            logFlag = logflag;
        }

        /// <summary>Starting a log opens a new record (VGDataPicker.Log) before rows are queued.</summary>
        public override void Log(bool startup)
        {
            if (startup)
            {
                DataPickerInstance.Log();
            }
            LogFlag = startup;
        }

        public override void SelectMe()
        {
            MainForm.SelectedUcMeter = this;
            _Selected = true;
            SelectedItemChangedFun();
        }

        public void UpdateUI(bool showText, bool showAllCurve, bool showAbbrCurve, int count, double timeValue, VirtualGauge pGauge)
        {
            // This is called off the UI thread, so BeginInvoke posts the label update to the
            // control's thread. BeginInvoke throws while the control's handle is not created.
            BeginInvoke(new MethodInvoker(() => lblValue.Text = pGauge.PressureGauge.RealValueString + " " + pGauge.VGUnitShow));
        }

        public override void SetNoValueShow()
        {
            BeginInvoke(new MethodInvoker(() => lblValue.Text = "---"));
        }
    }
}
