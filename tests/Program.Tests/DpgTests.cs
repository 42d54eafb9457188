/*
 * Drives a serial gauge end to end through the program's main window. A fake gauge server is
 * started, the window's scanner verifies it, and the found meter then goes through logging, leak
 * testing, zeroing, virtual gauges and the logger window. Attached owns one gauge, window and
 * meter per test and tears them down in order. The meter buttons are pressed by raising OnClick
 * through reflection, because the layout hides them. Dialogs are answered by a UI-thread timer
 * armed with OnDialog before the step that opens them. Until keeps the message loop running while
 * the background picker updates the window. The last tests feed the logger's memory or file answer
 * directly and check how downloaded readings are parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrareLia;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.IOComm;
using BrareLia.Leak;
using BrareLia.Leak.Dapper;
using BrareLia.Module;
using BrareLia.Registeration;
using InstrumentServer;
using Xunit;
using static Program.Tests.Host;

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
        /// <summary>
        /// Besides the shared database, the program's language is loaded so that dialog button
        /// texts match the English words Click searches for.
        /// </summary>
        static DpgTests() { Host.UseDatabase(); Host.Call("BrareLia.Program", "InitializeLanguage"); }

        /// <summary>
        /// Reaches every field or method whatever its visibility or static-ness, as the tests touch
        /// private controls and protected handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// One gauge attached to a fresh trial main window. Construction returns only once the
        /// meter exists and has shown a first positive reading.
        /// </summary>
        sealed class Attached : IDisposable
        {
            public readonly DpgServer Gauge;
            public readonly MainForm Form = new MainForm(DeployVersionEnum.TrialDemo);
            public readonly UcMeterDPG Meter;

            public Attached(string sn)
            {
                Gauge = new DpgServer { SN = sn };
                // Start returns the name of the serial port the server answers on.
                string port = Gauge.Start();
                // Reading Handle forces the window handle to be created, which the meter's
                // background updates need to marshal onto the UI thread.
                IntPtr handle = Form.Handle;
                var scanner = new MeterScanner(Form);
                // The scanner's private Running flag is set as a scan in progress would leave it,
                // before it is handed the single machine to verify.
                Set(scanner, "Running", true);
                Invoke(scanner, "VerifyApparatus", new List<MachineBase> { new SELVENO211273Machine(port, 9600) });
                // Verification must have placed exactly one control, the serial gauge's meter, in
                // the meter panel.
                Meter = Assert.IsType<UcMeterDPG>(Assert.Single(Field<Panel>(Form, "meterPanel").Controls.Cast<Control>()));
                Until(() => Meter.MeterInfo.RealValue > 0);
            }

            /// <summary>
            /// Lets tests send commands to the instrument over the same connection the meter polls.
            /// </summary>
            public SELVENO211273Machine Machine { get { return (SELVENO211273Machine)Meter.DataPicker.MachineInstance; } }

            public void Dispose()
            {
                // The picker is stopped and awaited before the window is disposed and the gauge
                // stopped, so polling does not run against a disposed form or a closed port.
                Meter.DataPicker.Stop();
                Until(() => Meter.DataPicker.IsStop);
                Form.Dispose();
                Gauge.Stop();
            }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field fails here with a
        /// NullReferenceException.
        /// </summary>
        internal static void Set(object owner, string name, object value) { owner.GetType().GetField(name, Any).SetValue(owner, value); }

        /// <summary>Clicks the control held in owner's field name, as the user does.</summary>
        static void Press(object owner, string name) { typeof(Control).GetMethod("OnClick", Any).Invoke(Field<Control>(owner, name), new object[] { EventArgs.Empty }); }

        /// <summary>Keeps the window's messages flowing until done holds (at most 30 s).</summary>
        internal static void Until(Func<bool> done)
        {
            // The loop tests done before each pass, pumps queued window messages, then sleeps 20
            // ms. A final check after the 30 s limit turns a timeout into a failed assertion
            // rather than a hang.
            for (DateTime end = DateTime.Now.AddSeconds(30); !done() && DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
            Assert.True(done());
        }

        /// <summary>Answers the next dialog that opens with act.</summary>
        static void OnDialog(Action<Form> act)
        {
            // Forms already open are recorded now, so the timer only answers a modal form that
            // appears later.
            var open = Application.OpenForms.Cast<Form>().ToList();
            // A Windows Forms timer ticks on the UI thread, including inside a modal dialog's own
            // message loop. Its handler therefore runs while ShowDialog is blocking the caller,
            // which is why OnDialog must be armed before the press that opens the dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && !open.Contains(f));
                if (dialog == null) return;
                // The timer stops before act runs so each arming answers one dialog. Nested
                // OnDialog calls inside act arm their own timers for dialogs opened from this one.
                timer.Stop();
                try
                {
                    act(dialog);
                }
                catch (Exception ex)
                {
                    // A failed step closes the dialog, so the test goes on to fail instead of waiting.
                    Console.WriteLine(ex);
                    dialog.Close();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Ampersands are stripped because they mark keyboard mnemonics in button texts. First
        /// throws when no button matches, and OnDialog's catch then closes the dialog.
        /// </summary>
        static void Click(Form dialog, string text) { dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick(); }

        [Fact]
        public void TheScansProbe_OnAPortThatDoesNotAnswer_ReturnsNothingAtOnce()
        {
            var gauge = new DpgServer();
            var port = new MySerialPort(gauge.Start(), 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.Two);
            port.Open();
            try
            {
                // The gauge leaves a command it does not know unanswered, as a port with nothing on it does.
                var probe = System.Threading.Tasks.Task.Run(() => port.SendCommand("255:R:NONE", "\0", 3, 50));
                // The probe runs on a pool thread so a hang shows as a missed 5 s wait instead of
                // a blocked test. An unanswered command must come back as an empty string.
                Assert.True(probe.Wait(5000));
                Assert.Equal("", probe.Result);
            }
            finally
            {
                port.Close();
                gauge.Stop();
            }
        }

        [Fact]
        public void TheScanFindsTheGauge_AndItsMeterShowsTheLiveValue()
        {
            using (var dpg = new Attached("D0002"))
            {
                // The meter's serial, range and live reading come from the gauge server, whose
                // pressure lies between 300 and 400 kPa.
                Assert.Equal("D0002", dpg.Meter.MeterInfo.SN);
                Assert.Equal("(0~700) kPa", dpg.Meter.MeterInfo.Range);
                Assert.InRange(dpg.Meter.MeterInfo.RealValue, 300, 400);
                // The labels are updated from the picker asynchronously, so both are awaited
                // rather than read once.
                Until(() => Field<Label>(dpg.Meter, "lblPressure").Text == dpg.Meter.MeterInfo.RealPressure);
                Until(() => Field<Label>(dpg.Form, "lblCurrentPValue").Text == dpg.Meter.MeterInfo.RealValueString);
            }
        }

        [Fact]
        public void Logging_AsksToAndDoesStartAndStopTheInstrumentsRecording()
        {
            // The shared setting makes the log button ask whether to start the instrument's own
            // recording too. It is restored in finally so other tests are not asked.
            SystemSet.Instance.IsAskSyncDeviceRec = true;
            try
            {
                using (var dpg = new Attached("D0003"))
                {
                    bool asked = false;
                    // Armed before the press because the question opens as a modal box.
                    OnDialog(box => { asked = true; Click(box, "Yes"); });
                    Press(dpg.Meter, "btnLog");
                    Assert.True(asked);
                    Assert.True(dpg.Meter.LogFlag);
                    // The first field of the logging status reads 1 while the instrument records
                    // and 0 once it is stopped.
                    Assert.Equal("1", dpg.Machine.GetLoggingStatue()[0]);
                    Press(dpg.Meter, "btnLog");
                    Assert.False(dpg.Meter.LogFlag);
                    Assert.Equal("0", dpg.Machine.GetLoggingStatue()[0]);
                }
            }
            finally
            {
                SystemSet.Instance.IsAskSyncDeviceRec = false;
            }
        }

        [Fact]
        public void LeakTest_MarksStartAndEnd_ShowsTheDropAndRate_AndStoresARecordTheDataManagerLists()
        {
            // The leak store and the records share the program's database (DataTests points the records at the tests' one).
            foreach (Type row in new[] { typeof(LeakModel), typeof(LeakUUTInfo), typeof(LeakProgressData), typeof(LeakResultData), typeof(LeakData), typeof(int) })
                typeof(DapperHelper<>).MakeGenericType(row).GetField("connectionString", Any).SetValue(null, "data source=" + SQLiteDatabase.Instance.DBFileName);
            // Static fields belong to each closed generic type, so the connection string had to be
            // set on every DapperHelper row type above, int included, for all leak queries to
            // reach the test database.
            using (var dpg = new Attached("D0004"))
            {
                Press(dpg.Meter, "btnLeak");
                OnDialog(setting => { Field<TextBox>(setting, "txtTestName").Text = "Leak run"; Field<TextBox>(setting, "txtSetPoint").Text = "350"; Press(setting, "btnOK"); });
                Press(dpg.Meter, "btnLog");
                Assert.True(dpg.Meter.LogFlag);
                string id = dpg.Meter.DataPicker.RecordID;
                // The leak start needs a live point on the chart and a numeric current-pressure
                // label.
                Until(() => dpg.Meter.SourcePressure.Collection.Count > 0 && double.TryParse(Field<Label>(dpg.Form, "lblCurrentPValue").Text, out double shown));
                Press(dpg.Form, "btnLeakStart");
                // Re-queries the stored leak progress on each call, so the waits below see what
                // the window saved.
                Func<LeakProgressData> progress = () => LeakDBHelper.QueryRecordInfo().Single(t => t.ID == id).ProgressData;
                // The start value must be stored and a logged reading must be newer than the leak
                // start time before the rate can move.
                Until(() => progress().StartValue != "" && dpg.Meter.DataPicker.LastLogData.Date > progress().LeakStartTime);
                Until(() => Field<Label>(dpg.Form, "lblPressureLeakageRate").Text != "0");
                Assert.True(double.TryParse(Field<Label>(dpg.Form, "lblPressureLeakageRate").Text, out double rate));
                // The shown drop must equal current minus initial pressure as read from the
                // labels, rounded to 2 decimals. For example 352.40 − 355.15 gives −2.75.
                Assert.Equal(Math.Round(double.Parse(Field<Label>(dpg.Form, "lblCurrentPValue").Text) - double.Parse(Field<Label>(dpg.Form, "llLeakInitialPValue").Text), 2).ToString(), Field<Label>(dpg.Form, "lblLeakPressureDrop").Text);
                Press(dpg.Form, "btnLeakStop");
                Until(() => !string.IsNullOrEmpty(progress().EndValue));
                // The storage worker is run directly for this meter before logging stops, so the
                // leak record is complete when it is read back.
                Invoke(typeof(MainForm).GetProperty("StorageWorker", Any).GetValue(dpg.Form), "StorageUcMeter", dpg.Meter, 0);
                Press(dpg.Meter, "btnLog");
                Assert.False(dpg.Meter.LogFlag);

                LeakModel leak = LeakDBHelper.QueryRecordInfoAndData(id);
                Assert.NotEmpty(leak.DataList);
                // Stored leakage must equal end minus start value to 3 decimal places.
                Assert.Equal(double.Parse(leak.ProgressData.EndValue) - double.Parse(leak.ProgressData.StartValue), leak.ResultData.Leakage.Value, 3);
                var manager = new frmDataManager(dpg.Meter.MeterInfo.SN);
                Invoke(manager, "Seek", dpg.Meter.MeterInfo.SN);
                // The data manager lists the leak's record under the test name typed into the
                // settings dialog.
                var listed = ((List<BrareLiaDataSet.LogIIRecordRow>)Field<DataGridView>(manager, "dgvRecord").DataSource).Single(r => r.RecordID == id);
                Assert.Equal("Leak run", listed.RecordName);
            }
        }

        [Fact]
        public void Zero_OnTheSettingsZeroPage_ZeroesTheInstrumentAndLocksIt()
        {
            string profile = GlobalParameters.ProfileFilePath;
            // Setting Zero to 1 in the profile makes the settings dialog offer its zero page. The
            // value is cleared at the end of the test.
            Utilities.WriteINIValue(profile, "ZeroFunction", "Zero", "1");
            using (var dpg = new Attached("D0005"))
            {
                bool zeroPage = false;
                OnDialog(settings =>
                {
                    zeroPage = Field<TabControl>(settings, "tabControl1").TabPages.Contains(Field<TabPage>(settings, "tabZeroFunction"));
                    if (zeroPage)
                    {
                        // Armed inside the settings handler so it answers the confirmation box the
                        // zero button opens over the settings dialog.
                        OnDialog(box => Click(box, "OK"));
                        Press(settings, "btnZero");
                        // After zeroing, the dialog must have switched to the lock option.
                        Assert.True(Field<RadioButton>(settings, "rbtLock").Checked);
                    }
                    // Cancel closes settings whether or not the page was found. The false zeroPage
                    // then fails the assertion after the press.
                    Press(settings, "btnCancel");
                });
                Press(dpg.Meter, "btnSet");
                Assert.True(zeroPage);
                // The instrument must now report its zero locked, and live readings must fall to
                // within 5 kPa of zero.
                Assert.True(dpg.Machine.ReadZeroLockState());
                Until(() => Math.Abs(dpg.Meter.MeterInfo.RealValue) < 5);
            }
            Utilities.WriteINIValue(profile, "ZeroFunction", "Zero", "");
        }

        [Fact]
        public void AFormulaVirtualGaugeOverTheDpg_ComputesFromItsReading()
        {
            CommandsTests.MakeFormulaTypes();
            using (var dpg = new Attached("D0006"))
            {
                // The editor is accepted with its defaults, which place a virtual gauge in the
                // meter panel.
                OnDialog(editor => Press(editor, "btnOK"));
                Invoke(dpg.Form, "VirtualGEditorFun");
                VGUcMeter vg = Field<Panel>(dpg.Form, "meterPanel").Controls.OfType<VGUcMeter>().Single();
                try
                {
                    // The formula gauge must follow the serial gauge's reading to within 1 and
                    // show its value in kPa.
                    Until(() => Math.Abs(vg.MeterInfo.RealValue - dpg.Meter.MeterInfo.RealValue) < 1);
                    Until(() => Field<Label>(vg, "lblValue").Text.EndsWith(" kPa"));
                }
                finally
                {
                    // Attached stops only the serial meter's picker, so the virtual gauge's own
                    // picker is stopped here.
                    vg.DataPickerInstance.Stop();
                }
            }
        }

        [Fact]
        public void VirtualGaugeEditor_TickingLoadGaugeInfo_PutsThatGaugesSerialInTheSNBox()
        {
            CommandsTests.MakeFormulaTypes();
            using (var dpg = new Attached("D0007"))
            {
                // Ticking a row's load box takes that row's gauge serial into the SN box.
                string sn = null;
                OnDialog(editor =>
                {
                    var grid = Field<DataGridView>(editor, "dgvGaugeInfo");
                    Field<TextBox>(editor, "txtSN").Text = "";
                    // Column 5 is the row's load box. The content-click handler is raised
                    // directly, with the current cell set first, as a real click on the box would
                    // do.
                    grid.CurrentCell = grid.Rows[0].Cells[5];
                    typeof(DataGridView).GetMethod("OnCellContentClick", Any).Invoke(grid, new object[] { new DataGridViewCellEventArgs(5, 0) });
                    sn = Field<TextBox>(editor, "txtSN").Text;
                    // The button name is used as it stands in the editor.
                    Press(editor, "btnCancle");
                });
                Invoke(dpg.Form, "VirtualGEditorFun");
                Assert.Equal("D0007", sn);
            }
        }

        [Fact]
        public void AVirtualMultiChannelGaugeOverTheDpg_ShowsTheChannelsChosen()
        {
            using (var dpg = new Attached("D0008"))
            {
                OnDialog(editor => Press(editor, "btnOK"));
                Invoke(dpg.Form, "VirtualMultiGEditorFun");
                var multi = Field<Panel>(dpg.Form, "meterPanel").Controls.OfType<BrareLia.Controls.VG.Multi.VirtualMultiUcMeter>().Single();
                try
                {
                    var channel = LogIIChannelType.VG1;
                    // The VG1 channel must carry the serial gauge's value to within 1 and have
                    // chart points before the channel list is exercised.
                    Until(() => multi.MeterInfo.Pressures.ContainsKey(channel) && Math.Abs(multi.MeterInfo.Pressures[channel].Value - dpg.Meter.MeterInfo.RealValue) < 1);
                    Until(() => multi.DicChartPoints[channel].Collection.Count > 0);
                    // The channel choice: the helper button hides and shows the channel list; unticking the gauge's channel
                    // drops its curve, ticking it again brings it back.
                    Press(multi, "btnHelper");
                    // The first press collapses the channel list to width 0 and the second
                    // restores it to 300.
                    Assert.Equal(0, multi.selectChannelUserControl.Width);
                    Press(multi, "btnHelper");
                    Assert.Equal(300, multi.selectChannelUserControl.Width);
                    var box = Field<Panel>(multi.selectChannelUserControl, "panelFooter").Controls.OfType<CheckBox>().Single();
                    Assert.Equal("DPG211", box.Text);
                    box.Checked = false;
                    Press(multi.selectChannelUserControl, "button_Ok");
                    Assert.False(multi.DicChartPoints.ContainsKey(channel));
                    box.Checked = true;
                    Press(multi.selectChannelUserControl, "button_Ok");
                    Until(() => multi.DicChartPoints[channel].Collection.Count > 0);
                    // Selecting the tile during a timed log keeps the progress bar's end at the test time in seconds,
                    // the unit its timer counts.
                    multi.DataPickerInstance.CollectSetting = new BrareLia.Configuration.CollectionSetting { NoSetTestTime = false };
                    // Logging is switched on around SelectMe so the tile is selected during a
                    // timed log. It is switched off afterwards so the stop in finally follows a
                    // normal log end.
                    multi.OnLogFlagChanging(true);
                    multi.SelectMe();
                    Assert.Equal(600, Field<BrareLia.Controls.ProgressBarEx>(multi, "progressBarEx1").Maximum);
                    multi.OnLogFlagChanging(false);
                }
                finally
                {
                    multi.DataPickerInstance.Stop();
                }
            }
        }

        [Fact]
        public void LoggerWindow_SetsIntervalAndClock_StartsStopsAndDeletesTheInstrumentsLog()
        {
            using (var dpg = new Attached("D0009"))
            {
                bool done = false;
                OnDialog(upload =>
                {
                    Func<string, string> text = name => Field<Label>(upload, name).Text;
                    // Each setting is pressed in separately, and the label must echo what the
                    // instrument now reports.
                    Field<NumericUpDown>(upload, "nudInterval").Value = 2;
                    Press(upload, "btnInterval");
                    Assert.Equal("2 S", text("lblInterval"));
                    Field<DateTimePicker>(upload, "dtpDateTime").Value = new DateTime(2030, 1, 2, 3, 4, 5);
                    Press(upload, "btnDateTime");
                    Assert.StartsWith("2030-01-02 03:04", text("lblDateTime"));
                    Field<RadioButton>(upload, "rbtOn").Checked = true;
                    Press(upload, "btnLogging");
                    Assert.Equal("ON", text("lblState"));
                    // The refresh is pressed on each wait pass because the count label updates
                    // only on refresh.
                    Until(() => { Press(upload, "btnRefresh"); return text("lblDataCounts") != "0"; });
                    Field<RadioButton>(upload, "rbtOff").Checked = true;
                    Press(upload, "btnLogging");
                    Assert.Equal("OFF", text("lblState"));
                    // Deleting asks for confirmation, which is answered Yes so the count returns
                    // to 0.
                    OnDialog(box => Click(box, "Yes"));
                    Press(upload, "btnDelete");
                    Assert.Equal("0", text("lblDataCounts"));
                    // Set only after every step passed. A failed step closes the dialog early,
                    // leaving done false for the assertion after the press.
                    done = true;
                    Press(upload, "btnClose");
                });
                Press(dpg.Meter, "btnUpload");
                Assert.True(done);
            }
        }

        [Fact]
        public void LoggerWindow_UploadsWhatTheInstrumentLogged_ToTheDatabaseAndToExcel()
        {
            string file = Path.Combine(Host.Home, "D0010.xls");
            using (var dpg = new Attached("D0010"))
            {
                bool done = false;
                OnDialog(upload =>
                {
                    Field<NumericUpDown>(upload, "nudInterval").Value = 1;
                    Press(upload, "btnInterval");
                    Field<RadioButton>(upload, "rbtOn").Checked = true;
                    Press(upload, "btnLogging");
                    // At a 1 s interval, at least three logged readings are awaited before
                    // uploading.
                    Until(() => { Press(upload, "btnRefresh"); return int.Parse(Field<Label>(upload, "lblDataCounts").Text) >= 3; });
                    OnDialog(box => Click(box, "OK"));
                    Press(upload, "btnUploadToDataBase");
                    // The save dialog's empty combo box takes the path before Save is clicked.
                    OnDialog(save => { save.Controls.OfType<ComboBox>().Single(c => c.Text == "").Text = file; Click(save, "Save"); });
                    Press(upload, "btnUploadExport");
                    done = true;
                    Press(upload, "btnClose");
                });
                Press(dpg.Meter, "btnUpload");
                Assert.True(done);
                // Each reading the instrument logged, under one record of the upload.
                var record = LogIIRecord.Instance.GetLogIIRecords(DateTime.Today, DateTime.Now.AddDays(1), "D0010").Cast<BrareLiaDataSet.LogIIRecordRow>().Single();
                var readings = LogIIPressure.Instance.GetDataByRecordID(record.RecordID);
                Assert.True(readings.Count >= 3);
                Assert.Equal(readings.Count, record.Counts);
                Assert.All(readings, r => Assert.InRange(double.Parse(r.Pressure), 300, 400));
                var book = new NPOI.HSSF.UserModel.HSSFWorkbook(File.OpenRead(file));
                // The certificate sheet must show the first reading as text in row 13, cell 2.
                Assert.Equal(readings[0].Pressure, book.GetSheet("Certificate").GetRow(13).GetCell(2).StringCellValue);
            }
        }

        [Fact]
        public void LoggerUpload_KeepsTheLastReading_WhenTheLogEndsExactlyAtTheEndOfItsLastPackage()
        {
            using (var dpg = new Attached("D0011"))
            {
                // Two logging runs of 4 and 5 readings: 2 headers of 13 bytes and 9 readings of 6 bytes fill one package.
                lock (Field<object>(dpg.Gauge, "_lock"))
                {
                    // The server's memory and reading count are replaced under its own lock so the
                    // polling thread never sees half-written data.
                    var memory = Field<List<byte>>(dpg.Gauge, "_memory");
                    memory.Clear();
                    foreach (int run in new[] { 4, 5 })
                    {
                        memory.AddRange(new byte[] { 0xEB, 0xA5, 0xA5, 0xA7, 0, 0, 1, 0x26, 0x12, 0x14, 0x10, 0x00, 0x00 });
                        // Each reading is a 4-byte float followed by a 2-byte short, 6 bytes. The
                        // runs hold 301 to 304 and 301 to 305, so 2 × 13 + 9 × 6 = 80 bytes.
                        for (int i = 1; i <= run; i++) memory.AddRange(BitConverter.GetBytes(300f + i).Concat(BitConverter.GetBytes((short)230)));
                    }
                    Set(dpg.Gauge, "_readings", 9);
                }
                var items = dpg.Machine.GetLoggingFile();
                Assert.Equal(9, items.Count);
                // Nine readings must come back and the last must be 305. That is the final 6 bytes
                // of the memory, which must not be dropped at the package's end.
                Assert.Equal(305f, items[8].Pressure);
            }
        }

        /// <summary>A DPG 273: its logged file, framed by dash lines, answers the file read (FRDO).</summary>
        sealed class Dpg273Server : DpgServer
        {
            /// <summary>
            /// Dash lines frame the text, and each reading line carries a PV value and an SV value.
            /// </summary>
            public string LoggedFile;

            protected override byte[] Answer(string telegram)
            {
                // The third colon-separated field of the telegram selects the command. The file
                // answer ends with a NUL, the same terminator the probe above passes to
                // SendCommand, and other commands get the base gauge's answers.
                return telegram.Split(':')[2] == "FRDO" ? System.Text.Encoding.ASCII.GetBytes(LoggedFile + "\0") : base.Answer(telegram);
            }
        }

        [Fact]
        public void LoggedFileOf273_KeepsTheMinusSignOfReadingsBelowZero()
        {
            // One reading whose first value carries a unit and whose second is bare, both below
            // zero.
            var gauge = new Dpg273Server { LoggedFile = "------\r\nName:Vacuum;\r\nNumber:1\r\nScale:0~700KPA\r\nCount:1\r\nTIME:2024/01/02 03:04:05\r\n-12.5KPA\r\n-3.5\r\n------\r\n" };
            var machine = new SELVENO211273Machine(gauge.Start(), 9600);
            try
            {
                PGCFile file = machine.GetLoggingFile(0);
                Assert.Equal("Vacuum", file.Name);
                iPGCData reading = Assert.Single(file.Items);
                // The unit is stripped while the minus sign of both values is kept.
                Assert.Equal("-12.5", reading.PV);
                Assert.Equal("-3.5", reading.SV);
            }
            finally
            {
                machine.Dispose();
                gauge.Stop();
            }
        }
    }
}
