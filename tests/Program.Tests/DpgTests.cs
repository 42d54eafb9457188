using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrareLia;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using BrareLia.Module;
using BrareLia.Registeration;
using InstrumentServer;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Jobs with a DPG 211 on a serial port: the instrument stand-in answers on a pseudo-terminal (the test run
    /// preloads libptymodemlines.so so that Mono opens it), the program's scan verifies it and the main window
    /// adds its meter as it does for a found device; a test of a meter button presses it there (the trial's
    /// single-device layout hides the meter's button row).
    /// </summary>
    public class DpgTests
    {
        static DpgTests() { Host.UseDatabase(); }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        sealed class Attached : IDisposable
        {
            public readonly DpgServer Gauge;
            public readonly MainForm Form = new MainForm(DeployVersionEnum.TrialDemo);
            public readonly UcMeterDPG Meter;

            public Attached(string sn)
            {
                Gauge = new DpgServer { SN = sn };
                string port = Gauge.Start();
                IntPtr handle = Form.Handle;
                var scanner = new MeterScanner(Form);
                Set(scanner, "Running", true);
                Call(scanner, "VerifyApparatus", new List<MachineBase> { new SELVENO211273Machine(port, 9600) });
                Meter = Assert.IsType<UcMeterDPG>(Assert.Single(Get<Panel>(Form, "meterPanel").Controls.Cast<Control>()));
                Until(() => Meter.MeterInfo.RealValue > 0);
            }

            public SELVENO211273Machine Machine { get { return (SELVENO211273Machine)Meter.DataPicker.MachineInstance; } }

            public void Dispose()
            {
                Meter.DataPicker.Stop();
                Until(() => Meter.DataPicker.IsStop);
                Form.Dispose();
                Gauge.Stop();
            }
        }

        static T Get<T>(object owner, string name) { return (T)owner.GetType().GetField(name, Any).GetValue(owner); }
        static void Set(object owner, string name, object value) { owner.GetType().GetField(name, Any).SetValue(owner, value); }
        static object Call(object owner, string name, params object[] args) { return owner.GetType().GetMethod(name, Any).Invoke(owner, args); }

        /// <summary>Clicks the control held in owner's field name, as the user does.</summary>
        static void Press(object owner, string name) { typeof(Control).GetMethod("OnClick", Any).Invoke(Get<Control>(owner, name), new object[] { EventArgs.Empty }); }

        /// <summary>Keeps the window's messages flowing until done holds (at most 10 s).</summary>
        static void Until(Func<bool> done)
        {
            for (DateTime end = DateTime.Now.AddSeconds(10); !done() && DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
            Assert.True(done());
        }

        /// <summary>Answers the next dialog that opens with act.</summary>
        static void OnDialog(Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                timer.Stop();
                act(dialog);
            };
            timer.Start();
        }

        static void Click(Form dialog, string text) { dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick(); }

        [Fact]
        public void TheScanFindsTheGauge_AndItsMeterShowsTheLiveValue()
        {
            using (var dpg = new Attached("J1301"))
            {
                Assert.Equal("J1301", dpg.Meter.MeterInfo.SN);
                Assert.Equal("(0~700) kPa", dpg.Meter.MeterInfo.Range);
                Assert.InRange(dpg.Meter.MeterInfo.RealValue, 300, 400);
                Until(() => Get<Label>(dpg.Meter, "lblPressure").Text == dpg.Meter.MeterInfo.RealPressure);
                Until(() => Get<Label>(dpg.Form, "lblCurrentPValue").Text == dpg.Meter.MeterInfo.RealValueString);
            }
        }

        [Fact]
        public void Logging_AsksToAndDoesStartAndStopTheInstrumentsRecording()
        {
            SystemSet.Instance.IsAskSyncDeviceRec = true;
            using (var dpg = new Attached("J1901"))
            {
                OnDialog(box => Click(box, "Yes"));
                Press(dpg.Meter, "btnLog");
                Assert.True(dpg.Meter.LogFlag);
                Assert.Equal("1", dpg.Machine.GetLoggingStatue()[0]);
                Press(dpg.Meter, "btnLog");
                Assert.False(dpg.Meter.LogFlag);
                Assert.Equal("0", dpg.Machine.GetLoggingStatue()[0]);
            }
            SystemSet.Instance.IsAskSyncDeviceRec = false;
        }
    }
}
