/*
 * Shows a T02 meter as a WinForms control that stacks one WPF chart per reading unit, each in an
 * ElementHost inside ElementPanel, next to a ChannelPanel that lists the channels.
 * ChangeChannelInfoUI builds the hosts and lines from incoming readings and moves any line whose
 * unit has changed. AddLineData then appends the new samples to those lines, writes each kept
 * sample through T02DataRecordHelper and updates the current log record's count. Log and LogManual
 * set LogFlag and start or stop T02DataPicker reading. OnLogFlagChanging swaps the log button
 * image and starts timer1, which moves a progress bar one second per tick and stops logging once
 * the configured total is passed. Most members can be reached from worker threads, so UI work goes
 * through Invoke or DoActionInUI.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Forms.DataVisualization.Charting;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System.Data;
using System.Runtime;
using Selbera.DynamicDataDisplay;
using Selbera.DynamicDataDisplay.Controls;
using Selbera.DynamicDataDisplay.Controls.Lines;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.DynamicDataDisplay.Controls.Tick;
using Selbera.Comm.Data.TAU;
using BrareLia.Base;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.Forms;
using BrareLia.Model;
using BrareLia.Module;

namespace BrareLia.Module
{
  /// <summary>
  /// "T02" record
  /// </summary>
  public partial class T02Meter : MultiUcMeterBase,IWithChannelPanel
  {
    

    /// <summary>
    /// Pannel Expose
    /// </summary>
    public Panel ExposePanel { get; set; }
    /// <summary>
    /// Pannel contain Elements control
    /// </summary>
    public Panel ElementPanel { get; set; }
    /// <summary>
    /// Channel Hor Control panel
    /// </summary>
    public ChannelPanel ChannelPanel { get; set; }
    /// <summary>
    /// Channel collecter
    /// </summary>
    public T02DataPicker DataPickerInstance { get; set; }
    /// <summary>
    /// each channel has a line, assigned by order
    /// </summary>
    public TimeAxisLineChartLine<TimeAxisLineChartPoint> ChartLines { get; set; } 
    /// <summary>
    /// Like Line contain it's data Set, by channelName assigned
    /// </summary>
    public List<TimeAxisLineChartPoint> DataSource {get;set;} 
    /// <summary>
    /// Element host list match differnet unit chart
    /// </summary>
    public List<System.Windows.Forms.Integration.ElementHost> HostList { get; set; } 
    /// <summary>
    /// Get sample record Count for show
    /// </summary>
    public int TotalCount{ get; set; }

    /// <summary>
    /// Static, so it is shared by every T02Meter instance. ActiveOrStartT02Tips sets it while it
    /// runs, and btnClear_Click does not call it again while it is true.
    /// </summary>
    static bool IsRunnningT02Tips = false;
    /// <summary>
    /// if Start log action, this should be true
    /// </summary>
    private static bool isNeedClearChart = false;
    
    /// <summary>
    /// Both default to 7 and are overwritten by LoadDecimalSetting. They are passed as the
    /// ValueLength argument of GetRoundedValueAsT02Show; TempValueDecimal is used for readings
    /// whose unit code passes the temperature check.
    /// </summary>
    int ValueDecimal = 7;
    int TempValueDecimal = 7;

    /// <summary>
    /// Seeds DataSource, the line the constructor put on the first chart, with one point at the
    /// current time, zero elapsed time and a value of 0.
    /// </summary>
    private void T02Meter_Load(object sender, EventArgs e)
    {
      TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
      point.TimeAt = DateTime.Now;
      point.TimeLong = new TimeSpan(0, 0, 0);
      point.YValue = 0d;
      DataSource.Add(point);
    }

    /// <summary>
    /// Toggles logging. When starting and the data picker wants a record name, the name dialog must
    /// return OK with a non-empty name, or the click ends with logging unchanged. Stopping skips
    /// the dialog because LogFlag is already true.
    /// </summary>
    private void btnLog_Click(object sender, EventArgs e)
    {
      if (!Selected)
      {
        SelectMe();
      }
      if (!LogFlag && this.DataPicker.IsRecordName)
      {
        frmRecordNameEditor editor = new frmRecordNameEditor(MeterInfo.GaugeType, true);
        editor.ShowDialog();
        if (editor.DialogResult == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(editor.RecordName))
        {
          this.DataPicker.RecordName = editor.RecordName;
        }
        else
        {
          return;
        }
      }
      Log(!LogFlag);
    }

    /// <summary>
    /// The constructor wires this handler to the header panels, the labels and every button, so a
    /// click anywhere on the header selects this meter. The buttons still run their own handlers as
    /// well.
    /// </summary>
    private void label6_Click(object sender, EventArgs e)
    {
      if (!Selected) SelectMe();
    }

    /// <summary>
    /// Starts the external tips program or brings it to the front, through ActiveOrStartT02Tips.
    /// </summary>
    private void btnClear_Click(object sender, EventArgs e)
    {
      if (!IsRunnningT02Tips)
      {
        ActiveOrStartT02Tips();
      }
    }

    /// <summary>
    /// Export is refused with a prompt while logging. Otherwise the data manager opens modally for
    /// this meter's serial number.
    /// </summary>
    private void btnExport_Click(object sender, EventArgs e)
    {
      if (!Selected)
      {
        SelectMe();
      }
      if (LogFlag)
      {
        System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        frmDataManager dataManager = new frmDataManager(MeterInfo.SN);
        dataManager.ShowDialog();
      }
    }

    /// <summary>
    /// After the modal settings form closes, the decimal settings are reloaded from the profile, so
    /// changes apply to the next formatted value.
    /// </summary>
    private void btnSet_Click(object sender, EventArgs e)
    {
      if (!Selected) SelectMe();
      if (LogFlag)
      {
        System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        OpenSettingsForm(0);
        LoadDecimalSetting();
      }
    }

    /// <summary>
    /// With a 1000 ms interval, elapsed grows by 1 on each tick. The progress bar value is the
    /// elapsed time in seconds, because OnLogFlagChanging reset it to 0 and set Maximum to the
    /// configured total seconds. Nothing happens when NoSetTestTime is set.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
      if (LogFlag && DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
      {
        int elapsed = progressBarEx1.Value + timer1.Interval / 1000;
        if (elapsed >= progressBarEx1.Minimum && elapsed <= progressBarEx1.Maximum)
        {
          progressBarEx1.Value = elapsed;
          // Splits elapsed seconds into hours, minutes and seconds. Example: 3725 gives 1, 2 and
          // 5, which shows as 00:01:02:05. Days stay fixed at 00 because only hours are computed.
          int hours = elapsed / 3600;
          int minutes = (elapsed - hours * 3600) / 60;
          int seconds = elapsed - hours * 3600 - minutes * 60;
          string tip = string.Format("{0}: {1:D2}:{2:D2}:{3:D2}:00\r\n", LangService.Resources["Logduration"], DataPickerInstance.CollectSetting.TotalDays, DataPickerInstance.CollectSetting.TotalHours, DataPickerInstance.CollectSetting.TotalMinutes);
          tip += string.Format("{0}: 00:{1:D2}:{2:D2}:{3:D2}", LangService.Resources["ElapsedTime"], hours, minutes, seconds);
          toolTip1.SetToolTip(progressBarEx1, tip);
        }
        else if (elapsed > progressBarEx1.Maximum)
        {
          Log(false);
        }
      }
    }

    /// <summary>
    /// Paints panel1 with a vertical (90°) gradient and uses a different color pair while this
    /// meter is selected. SelectMe and SelectedSetFunction call panel1.Refresh so the selection
    /// change repaints.
    /// </summary>
    private void panel1_Paint(object sender, PaintEventArgs e)
    {
      Graphics graphics = e.Graphics;
      System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, panel1.Width, panel1.Height);
      if (Selected)
      {
        using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, MyColors.PanelOverflowBackgroundPressed, MyColors.PanelOverflowBackgroundSelectedSouth, 90f))
        {
          graphics.FillRectangle(brush, rect);
        }
      }
      else
      {
        using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, MyColors.Color1, MyColors.Color2, 90f))
        {
          graphics.FillRectangle(brush, rect);
        }
      }
    }

    /// <summary>
    /// Toggles the channel panel between zero width and ChannelPanelWidth and keeps the button's
    /// Press state matching. The constructor opens the panel at full width, and the button starts
    /// pressed.
    /// </summary>
    public void btnHelper_Click(object sender, EventArgs e)
    {
      if (ChannelPanel.Width == 0)
      {
        ChannelPanel.Width = ChannelPanelWidth;
        btnHelper.Press = true;
      }
      else
      {
        ChannelPanel.Width = 0;
        btnHelper.Press = false;
      }
    }

    /// <summary>
    /// Refused while logging. Otherwise CanCheckChannelAndStartedStateThreadGo is cleared while the
    /// modal upload dialog uses the picker's machine instance, and set again after the dialog
    /// closes.
    /// </summary>
    private void btnUpload_Click(object sender, EventArgs e)
    {
      if (!Selected)
      {
        SelectMe();
      }
      if (LogFlag)
      {
        System.Windows.Forms.MessageBox.Show(LangService.Resources["ExportWaitPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        DataPickerInstance.CanCheckChannelAndStartedStateThreadGo = false;
        frm685Upload uploader = new frm685Upload(DataPickerInstance.MachineInstance);
        uploader.ShowDialog();
        DataPickerInstance.CanCheckChannelAndStartedStateThreadGo = true;
      }
    }

    public override void Start()
    {
      DataPickerInstance.Start();
    }

    /// <summary>
    /// Repaints the header so panel1_Paint picks the gradient for the current selection state.
    /// </summary>
    public override void SelectedSetFunction()
    {
      panel1.Refresh();
    }

    /// <summary>
    /// Marshals to the UI thread. Starting is ignored unless the meter is Online, while stopping is
    /// always allowed. A start resets MeasureID to 0, sets Sum to NaN and flags the chart for
    /// clearing before reading begins. It differs from LogManual only in passing true to
    /// StopReadingValue.
    /// </summary>
    public override void Log(bool startup)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new SetLogValueDelegate(Log), startup);
      }
      else
      {
        if (MeterInfo.Status != MeterStatus.Online && startup)
        {
          return;
        }
        try
        {
          if (startup)
          {
            isNeedClearChart = true;
            this.DataPicker.MeasureID = 0;
            MeterInfo.Sum = double.NaN;
          }
          LogFlag = startup;
          if (LogFlag)
          {
            DataPickerInstance.StartReadingValue();
          }
          else
          {
            DataPickerInstance.StopReadingValue(true);
          }
        }
        catch (Exception ex)
        {
          LogWrapper.Exception(ex);
        }
      }
    }

    /// <summary>
    /// btnLog.Tag holds "1" or "0", and LogFlagGetFunction reads it back, so this tag is where the
    /// logging state is stored. The progress bar is shown only while logging with a test time set.
    /// Starting sets the bar range to 0..TotalSeconds and starts the one-second timer.
    /// </summary>
    public override void OnLogFlagChanging(bool logflag)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new SetLogValueDelegate(OnLogFlagChanging), logflag);
      }
      else
      {
        btnLog.Tag = logflag ? "1" : "0";
        if (DataPickerInstance != null && DataPickerInstance.CollectSetting != null && !DataPickerInstance.CollectSetting.NoSetTestTime)
        {
          progressBarEx1.Visible = logflag;
        }
        else
        {
          progressBarEx1.Visible = false;
        }
        if (logflag)
        {
          btnLog.Image = BrareLia.Properties.Resources.ballred;
          progressBarEx1.Minimum = 0;
          progressBarEx1.Maximum = DataPickerInstance.CollectSetting.TotalSeconds;
          progressBarEx1.Value = 0;
          timer1.Start();
        }
        else
        {
          btnLog.Image = BrareLia.Properties.Resources.ballgreen;
          timer1.Stop();
        }
      }
    }

    /// <summary>
    /// Tag is never null here, because InitializeComponent sets it to "0" before any call.
    /// </summary>
    public override bool LogFlagGetFunction()
    {
      return btnLog.Tag.ToString().Equals("1");
    }

    /// <summary>
    /// Marshals to the UI thread. It registers this meter as the main form's selected meter, moves
    /// focus to textBox1, applies the selected chart style, sets _Selected and raises the selection
    /// change before repainting the header.
    /// </summary>
    public override void SelectMe()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new NoParameterDelegate(SelectMe));
      }
      else
      {
        this.MainForm.SelectedUcMeter = this;
        textBox1.Focus();
        textBox1.Select();
        this.ActiveControl = textBox1;
        ApplyChartStyle(true);
        _Selected = true;
        SelectedItemChangedFun();
        panel1.Refresh();
      }
    }

    /// <summary>
    /// Forwards to the channel container. The dictionary is passed by reference, so the container
    /// can add entries to the caller's dictionary.
    /// </summary>
    public void AddChannelHorControl(List<DIFunctionChannelConfig> channelConfigs, ref Dictionary<string, List<int>> dic)
    {
      ChannelPanel.ChannelHorControlContainer.AddChannelHorControls(channelConfigs, ref dic);
    }

    /// <summary>
    /// Works in three passes over the readings, grouped by unit (TempUnit for temperature readings,
    /// Unit otherwise). Pass one creates a host for each unit not yet in HostList and lays the
    /// hosts out if any were added. Pass two adds a line for each channel missing from its unit's
    /// chart. Pass three moves lines whose reading now reports a different unit to that unit's
    /// host.
    /// </summary>
    public void ChangeChannelInfoUI(List<DIReading> List, Dictionary<string, List<int>> dic, bool isNeedToClearFirst = false)
    {
      IEnumerable<IGrouping<ushort, DIReading>> groups = List.GroupBy(t => t is DITemperatureReading ? (t as DITemperatureReading).TempUnit : t.Unit);
      int addCount = 0;

      foreach (IGrouping<ushort, DIReading> item in groups)
      {
        ushort key = item.Key;
        // Tag holds a boxed ushort, and Equals matches only when key is also a ushort with the
        // same value. An int key would never match.
        System.Windows.Forms.Integration.ElementHost hostTemp = HostList.FirstOrDefault(t => t.Tag.Equals(key));
        if (this.IsHandleCreated)
        {
          DoActionInUI(() =>
          {
            if (hostTemp == null)
            {
              System.Windows.Forms.Integration.ElementHost newHost = new System.Windows.Forms.Integration.ElementHost();
              newHost.Name = key.ToString();
              ChartView chartView = new ChartView(true);
              newHost.Child = chartView;
              newHost.Tag = item.Key;
              newHost.Height = HostHeight;
              newHost.Dock = DockStyle.Top;
              // The chart's left title comes from UnitDir. An unknown unit code shows as its
              // number.
              string unitName = UnitDir.Dic.Keys.Contains(item.Key) ? UnitDir.Dic[item.Key] : item.Key.ToString();
              chartView.LeftTitleText = unitName;
              chartView.plotter.IsHeaderVisible = true;
              HostList.Add(newHost);
              // addCount is captured by the lambda. Invoke runs synchronously, so the increment is
              // visible before the check below.
              addCount++;
            }
          });
        }
      }

      if (addCount > 0)
      {
        // With isNeedToClearFirst, ElementPanel is rebuilt from HostList. Otherwise only the
        // missing hosts are appended.
        RefreshPanelControls(isNeedToClearFirst);
      }

      foreach (IGrouping<ushort, DIReading> item in groups)
      {
        ushort key = item.Key;
        if (!this.IsHandleCreated)
        {
          // If the handle is gone, the method returns here and also skips the unit-move pass
          // below.
          return;
        }
        DoActionInUI(() =>
        {
          System.Windows.Forms.Integration.ElementHost host = HostList.FirstOrDefault(t => t.Tag.Equals(key));
          foreach (DIReading channel in item)
          {
            // Lines are matched by ChannelName. A new line takes the channel's color from dic when
            // an entry is present, else a random brush.
            TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> existing = (host.Child as ChartView).Lines.FirstOrDefault(t => t.Name.Equals(channel.ChannelName));
            if (existing == null)
            {
              List<TimeAxisLineChartPoint> points = new List<TimeAxisLineChartPoint>();
              SolidColorBrush brush = GetBrush();
              if (dic.Keys.Contains(channel.ChannelName))
              {
                List<int> rgb = dic[channel.ChannelName];
                brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]));
              }
              System.Windows.Media.Pen pen = new System.Windows.Media.Pen(brush, 1d);
              TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> newLine = new TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>(channel.ChannelName, points, pen);
              (host.Child as ChartView).Lines.Add(newLine);
            }
          }
        });
      }

      List<ChartUnitChangedHandle> changedList = new List<ChartUnitChangedHandle>();
      foreach (System.Windows.Forms.Integration.ElementHost host in HostList)
      {
        foreach (TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> line in (host.Child as ChartView).Lines)
        {
          DIReading reading = List.FirstOrDefault(t => t.ChannelName.Equals(line.Name));
          if (reading != null)
          {
            ushort unit = reading is DITemperatureReading ? (reading as DITemperatureReading).TempUnit : reading.Unit;
            // Comparing with the boxed host.Tag is true only for a ushort of the same value. A
            // mismatch means the channel's unit changed since its line was created.
            if (!unit.Equals(host.Tag))
            {
              changedList.Add(new ChartUnitChangedHandle((ushort)host.Tag, unit, line));
            }
          }
        }
      }

      try
      {
        foreach (ChartUnitChangedHandle item in changedList)
        {
          System.Windows.Forms.Integration.ElementHost host = HostList.Find(t => t.Tag.Equals(item.SourceUnit));
          // The lambda removes the line by name from the source host, then reassigns the captured
          // host variable to the target host. Any same-named line already there is replaced by the
          // converted line from GetTargetLine.
          Action moveLine = () =>
          {
            (host.Child as ChartView).Lines.Remove(item.Line.Name);
            TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> line = item.GetTargetLine();
            host = HostList.Find(t => t.Tag.Equals(item.TargetUnit));
            TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> existing = (host.Child as ChartView).Lines.FirstOrDefault(t => t.Name.Equals(line.Name));
            if (existing != null)
            {
              (host.Child as ChartView).Lines.Remove(existing);
            }
            (host.Child as ChartView).Lines.Add(line);
          };
          if (this.InvokeRequired)
          {
            this.Invoke(moveLine);
          }
          else
          {
            moveLine();
          }
        }
      }
      catch (Exception ex)
      {
        // An exception stops the remaining moves in changedList and is only written to the debug
        // log.
        LogWrapper.Debug(ex.ToString());
      }
    }

    /// <summary>
    /// Runs the container removal on the UI thread; Invoke blocks the caller until it is done.
    /// </summary>
    public void RemoveChannelHorControl(List<DIFunctionChannelConfig> cLsit)
    {
      Action action = () =>
      {
        ChannelPanel.ChannelHorControlContainer.RemoveChannelHorControls(cLsit);
      };
      DoActionInUI(action);
    }

    /// <summary>
    /// Runs the container update on the UI thread in the same way.
    /// </summary>
    public void UpdateChannelHorControl(List<DIFunctionChannelConfig> cLsit)
    {
      Action action = () =>
      {
        ChannelPanel.ChannelHorControlContainer.UpdateChannelHorControls(cLsit);
      };
      DoActionInUI(action);
    }

    /// <summary>
    /// Hides a line by giving it a transparent brush, so its points are kept. Showing it uses the
    /// picker's stored color for the channel when one exists, else the brush passed in. Scrolling
    /// applies only with more than two hosts. Example: 4 hosts of height 200 in a 300-high panel
    /// give a range of 500, so the host at index 2 scrolls to 333.
    /// </summary>
    public void SetLineShowWhereOrNot(string channelName, bool IsShow, SolidColorBrush brush, bool isSetWhrer = true)
    {
      for (int i = 0; i < HostList.Count; i++)
      {
        TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> line = (HostList[i].Child as ChartView).Lines.Find(t => t.Name == channelName);
        if (line != null)
        {
          if (isSetWhrer)
          {
            if (HostList.Count > 2)
            {
              double ratio = (double)i / (double)(HostList.Count - 1);
              int scrollRange = HostList[0].Height * HostList.Count - ElementPanel.Height;
              int position = (int)(scrollRange * ratio);
              if (position >= 0 && position < ElementPanel.VerticalScroll.Maximum)
              {
                ElementPanel.VerticalScroll.Value = position;
              }
            }
          }
          if (IsShow)
          {
            if (DataPickerInstance.NameAndColors.Keys.Contains(channelName))
            {
              List<int> rgb = DataPickerInstance.NameAndColors[channelName];
              brush = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)rgb[0], (byte)rgb[1], (byte)rgb[2]));
            }
            line.LineGraph.LinePen.Brush = brush;
          }
          else
          {
            line.LineGraph.LinePen.Brush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
          }
        }
      }
    }

    /// <summary>
    /// Highlights one channel. Every line on every host is reset to thickness 1, then lines with
    /// the matching name get thickness 5. lines is a lazy query and is re-evaluated by each Count
    /// and ToList.
    /// </summary>
    public void SetLineWhere(string channelName)
    {
      for (int i = 0; i < HostList.Count; i++)
      {
        IEnumerable<TimeAxisLineChartPolyLine<TimeAxisLineChartPoint>> lines = (HostList[i].Child as ChartView).Lines.Where(t => t.Name == channelName);
        if (lines != null && lines.Count() > 0)
        {
          if (HostList.Count > 2)
          {
            // Scrolls the other way from SetLineShowWhereOrNot. Example: 4 hosts, range 500: index
            // 0 gives ratio 1 and position 500, and index 3 gives 0.
            double ratio = 1d - (double)i / (double)(HostList.Count - 1);
            int scrollRange = HostList[0].Height * HostList.Count - ElementPanel.Height;
            int position = (int)(scrollRange * ratio);
            if (position >= 0 && position < ElementPanel.VerticalScroll.Maximum)
            {
              ElementPanel.VerticalScroll.Value = position;
              ElementPanel.PerformLayout();
            }
          }
        }
        (HostList[i].Child as ChartView).Lines.ForEach(t => t.LineGraph.LinePen.Thickness = 1d);
        if (lines != null && lines.Count() > 0)
        {
          lines.ToList().ForEach(t => t.LineGraph.LinePen.Thickness = 5d);
        }
      }
    }

    /// <summary>
    /// Passes the whole batch to every host. AddLineAndData skips readings without a line on that
    /// host, so each reading is plotted and saved only by a host whose chart has a line of that
    /// name.
    /// </summary>
    public void AddLineData(List<DIReading> dIReadings, DateTime dateTimeStart)
    {
      foreach (System.Windows.Forms.Integration.ElementHost host in HostList)
      {
        AddLineAndData(host.Child as ChartView, dIReadings, dateTimeStart);
      }
    }

    /// <summary>
    /// Same as Log except that stopping passes false to StopReadingValue.
    /// </summary>
    public void LogManual(bool startup)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new SetLogValueDelegate(LogManual), startup);
      }
      else
      {
        if (MeterInfo.Status != MeterStatus.Online && startup)
        {
          return;
        }
        try
        {
          if (startup)
          {
            isNeedClearChart = true;
            this.DataPicker.MeasureID = 0;
            MeterInfo.Sum = double.NaN;
          }
          LogFlag = startup;
          if (LogFlag)
          {
            DataPickerInstance.StartReadingValue();
          }
          else
          {
            DataPickerInstance.StopReadingValue(false);
          }
        }
        catch (Exception ex)
        {
          LogWrapper.Exception(ex);
        }
      }
    }

    /// <summary>
    /// GetProcessesByName matches the exact process name. When it finds one, the first match's main
    /// window is brought forward. Otherwise the program at T02TipsPath is started, provided the
    /// file exists.
    /// </summary>
    public static void ActiveOrStartT02Tips()
    {
      IsRunnningT02Tips = true;
      string processName = "T02_Tips";
      Process[] processes = Process.GetProcessesByName(processName);
      if (processes.Length != 0)
      {
        IntPtr handle = processes[0].MainWindowHandle;
        SwitchToThisWindow(handle, true);
      }
      else
      {
        string tipsPath = GlobalParameters.T02TipsPath;
        if (!File.Exists(tipsPath))
        {
          return;
        }
        Process process = new Process();
        process.StartInfo = new ProcessStartInfo(tipsPath);
        process.Start();
      }
      IsRunnningT02Tips = false;
    }

    /// <summary>
    /// Kills every process whose name contains the text, which is a wider match than
    /// ActiveOrStartT02Tips uses, and waits for each to exit. Kill or wait errors are shown in a
    /// message box, and the loop goes on.
    /// </summary>
    public static void StopT02TipIfExist()
    {
      Process[] processes = Process.GetProcesses();
      foreach (Process process in processes)
      {
        if (process.ProcessName.Contains("T02_Tips"))
        {
          try
          {
            process.Kill();
            process.WaitForExit();
          }
          catch (Win32Exception ex)
          {
            System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
          }
          catch (InvalidOperationException ex)
          {
            System.Windows.Forms.MessageBox.Show(ex.Message.ToString());
          }
        }
      }
    }

    /// <summary>
    /// Puts the hosts into ElementPanel on the UI thread. Without clearing, only enabled hosts not
    /// already present, looked up by Name, are added.
    /// </summary>
    private void RefreshPanelControls(bool isClear = false)
    {
      Action action = () =>
      {
        if (!isClear)
        {
          foreach (System.Windows.Forms.Integration.ElementHost host in HostList)
          {
            if (host.Enabled)
            {
              Control[] found = ElementPanel.Controls.Find(host.Name, false);
              if (found == null || found.Length == 0)
              {
                ElementPanel.Controls.Add(host);
              }
            }
          }
        }
        else
        {
          ElementPanel.Controls.Clear();
          ElementPanel.Controls.AddRange(HostList.ToArray());
        }
        // When all hosts fit at HostHeight, they share the panel height equally. Example: panel
        // height 600, two hosts, HostHeight 200: 400 ≤ 600, so each becomes 300. The Count > 0
        // test keeps the division away from zero.
        if (ElementPanel.Controls.Count * HostHeight <= ElementPanel.Height && ElementPanel.Controls.Count > 0)
        {
          int height = ElementPanel.Height / ElementPanel.Controls.Count;
          foreach (Control control in ElementPanel.Controls)
          {
            control.Height = height;
          }
        }
        else
        {
          // Otherwise each host gets HostHeight, and the panel height becomes count × HostHeight.
          foreach (Control control in ElementPanel.Controls)
          {
            control.Height = HostHeight;
          }
          ElementPanel.Height = ElementPanel.Controls.Count * HostHeight;
        }
        ElementPanel.PerformLayout();
      };
      DoActionInUI(action);
    }

    /// <summary>
    /// Invoke is synchronous, so callers can rely on the action having finished when this returns,
    /// whichever thread they are on.
    /// </summary>
    private void DoActionInUI(Action action)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(action);
      }
      else
      {
        action();
      }
    }

    /// <summary>
    /// For each reading that has a line on this chart and a known channel ID, it appends the new
    /// samples to the line and writes each kept sample to the record helper. It also refreshes the
    /// channel panel's current value text, then updates the log record with the number of samples
    /// saved.
    /// </summary>
    private void AddLineAndData(ChartView chartView, List<DIReading> dIReadings, DateTime StartTime)
    {
      int savedCount = 0;
      foreach (DIReading dIReading in dIReadings)
      {
        TimeAxisLineChartPolyLine<TimeAxisLineChartPoint> linex = chartView.Lines.FirstOrDefault(t => t.Name.Equals(dIReading.ChannelName));
        if (linex == null)
        {
          continue;
        }
        if (!DataPickerInstance.NameAndID.Keys.Contains(dIReading.ChannelName))
        {
          continue;
        }
        string channelId = DataPickerInstance.NameAndID[dIReading.ChannelName];
        List<double> values = GetChannelValue(dIReading);
        List<TimeTick> ticks = dIReading.DateTimeTicks;
        if (ticks == null || ticks.Count == 0 || values == null || values.Count == 0)
        {
          continue;
        }
        // Ticks and values are reversed together, so index i still pairs a tick with its value.
        ticks.Reverse();
        values.Reverse();
        int startIndex = 0;
        // Skips samples the line already has. Only ticks later than the last plotted point are
        // kept. If none is later, the whole batch is skipped.
        if (linex.DataSource.Collection.Count > 0)
        {
          DateTime time = linex.DataSource.Collection.Last().TimeAt;
          TimeTick nextTick = ticks.FirstOrDefault(t => t.TickTime > time);
          if (nextTick != null)
          {
            startIndex = ticks.IndexOf(nextTick);
          }
          else
          {
            startIndex = ticks.Count;
          }
        }

        List<TimeAxisLineChartPoint> list = new List<TimeAxisLineChartPoint>();
        // The loop runs to values.Count and indexes ticks with the same i, so ticks needs at least
        // as many entries as values. NaN, infinite values and samples before StartTime are
        // dropped, and TimeLong is the offset from StartTime.
        for (int i = startIndex; i < values.Count; i++)
        {
          if (double.IsInfinity(values[i]) || double.IsNaN(values[i]))
          {
            continue;
          }
          DateTime tickTime = ticks[i].TickTime;
          if (tickTime < StartTime)
          {
            continue;
          }
          TimeAxisLineChartPoint point = new TimeAxisLineChartPoint();
          point.TimeAt = tickTime;
          point.TimeLong = tickTime - StartTime;
          point.YValue = values[i];
          list.Add(point);
          ushort unit = dIReading is DITemperatureReading ? (dIReading as DITemperatureReading).TempUnit : dIReading.Unit;
          // Unit codes 999, 1000–1003 and 1005 count as temperature. They are formatted with the
          // reading's temperature decimals and a 7-digit width; all others use ValueDecimals and a
          // 9-digit width.
          bool isTemperature = unit == 999 || (unit >= 1000 && unit <= 1003) || unit == 1005;
          if (isTemperature)
          {
            T02DataRecordHelper.WriteChannelData(tickTime, channelId, unit, GetRoundedValueAsT02Show(values[i], GetDecimal(dIReading, false), TempValueDecimal, true, true));
          }
          else
          {
            T02DataRecordHelper.WriteChannelData(tickTime, channelId, unit, GetRoundedValueAsT02Show(values[i], GetDecimal(dIReading, true), ValueDecimal, false, true));
          }
          savedCount++;
        }

        // The panel text uses the last value after the reversal, even if that value is NaN, which
        // then shows as "- - -". An unknown unit is logged, and the value is shown without a unit
        // name.
        ChannelHorControlModel model = ChannelPanel.ChannelHorControlContainer.ModelList.FirstOrDefault(t => t.ChannelName.Equals(dIReading.ChannelName));
        if (model != null)
        {
          ushort unit = dIReading is DITemperatureReading ? (dIReading as DITemperatureReading).TempUnit : dIReading.Unit;
          if (!UnitDir.Dic.Keys.Contains(unit))
          {
            LogWrapper.Exception(new Exception("No Unit " + unit.ToString()));
          }
          string unitName = UnitDir.Dic.Keys.Contains(unit) ? UnitDir.Dic[unit] : "";
          string valueText;
          bool isTemperature = unit == 999 || (unit >= 1000 && unit <= 1003) || unit == 1005;
          if (isTemperature)
          {
            valueText = GetRoundedValueAsT02Show(values.Last(), GetDecimal(dIReading, false), TempValueDecimal, true, true);
          }
          else
          {
            valueText = GetRoundedValueAsT02Show(values.Last(), GetDecimal(dIReading, true), ValueDecimal, false, true);
          }
          model.UpdateCrrentValue(valueText + " " + unitName);
        }

        // Points go to the chart only while the handle exists. The record writes above happen
        // either way.
        if (list.Count > 0 && this.IsHandleCreated)
        {
          Action appendPoints = () =>
          {
            linex.AppendPoints(list);
          };
          if (this.InvokeRequired)
          {
            this.Invoke(appendPoints);
          }
          else
          {
            appendPoints();
          }
        }
      }

      // One update per call, passing this call's saved-sample count for the picker's current
      // RecordID.
      if (savedCount > 0)
      {
        BrareLia.DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter adapter = new BrareLia.DataAccess.BrareLiaDataSetTableAdapters.LogIIRecordTableAdapter();
        adapter.Connection = BrareLia.DataAccess.SQLiteDatabase.Instance.Connection;
        adapter.UpdateQuery(DateTime.Now, savedCount, "", "", "", "", DataPickerInstance.RecordID);
      }
    }

    /// <summary>
    /// Pads the integer part with leading zeros to 9 minus the decimal count (7 minus it for
    /// temperature), then cuts or zero-pads the fraction to the decimal count. The fraction is cut,
    /// not rounded. Example: 12.3456 with 2 decimals, not temperature, gives integer width 7 and
    /// "0000012.34". Values whose text has no fraction part, such as 5, fall back to
    /// Math.Round(value, 4).
    /// </summary>
    private string GetRoundedValueAsT02Show(double valueOri, int MaxDecimalDeviceShow, int ValueLength, bool isTemperature, bool isUseDeviceDecimal)
    {
      if (double.IsNaN(valueOri) || double.IsInfinity(valueOri))
      {
        return "- - -";
      }
      int integerLength = 9 - MaxDecimalDeviceShow;
      if (isTemperature) integerLength = 7 - MaxDecimalDeviceShow;
      if (integerLength < 1)
      {
        return Math.Round(valueOri, 4).ToString();
      }
      // This difference is replaced by MaxDecimalDeviceShow whenever isUseDeviceDecimal is true,
      // as in every call here.
      int decimalLength = ValueLength - integerLength;
      if (isUseDeviceDecimal) decimalLength = MaxDecimalDeviceShow;
      if (decimalLength < 0)
      {
        return Math.Round(valueOri, 4).ToString();
      }
      // Reads the current culture's decimal separator by formatting 0.1 and taking its second
      // character.
      char separator = ((decimal)0.1).ToString().ToCharArray()[1];
      bool isNegative = valueOri < 0d;
      // Casting to decimal keeps the text free of exponent notation. A double outside decimal's
      // range throws OverflowException here.
      string[] parts = ((decimal)Math.Abs(valueOri)).ToString().Split(separator);
      if (parts.Length != 2)
      {
        return Math.Round(valueOri, 4).ToString();
      }
      List<char> integerChars = new List<char>();
      List<char> decimalChars = new List<char>();
      char[] integerDigits = parts[0].ToCharArray();
      for (int i = integerDigits.Length; i < integerLength; i++)
      {
        integerChars.Add('0');
      }
      integerChars.AddRange(integerDigits);
      char[] decimalDigits = parts[1].ToCharArray();
      for (int i = 0; i < decimalLength; i++)
      {
        decimalChars.Add(i < decimalDigits.Length ? decimalDigits[i] : '0');
      }
      string result = string.Join("", integerChars) + separator.ToString() + string.Join("", decimalChars);
      return isNegative ? "-" + result : result;
    }

    /// <summary>
    /// With isCurrent, it returns ValueDecimals. Otherwise the decimal count depends on the reading
    /// type, and the first type test that matches wins, so the order of the checks matters.
    /// </summary>
    private int GetDecimal(DIReading dIReading, bool isCurrent)
    {
      if (isCurrent)
      {
        return dIReading.ValueDecimals;
      }
      else if (dIReading is DITemperatureReading)
      {
        return (dIReading as DITemperatureReading).TempDecimals;
      }
      else if (dIReading is DITCReading)
      {
        return (dIReading as DITCReading).CJCDecimals;
      }
      else if (dIReading is DISwitchRTDReading)
      {
        return (dIReading as DISwitchRTDReading).TempDecimals;
      }
      else if (dIReading is DITransmitterReading)
      {
        return (dIReading as DITransmitterReading).InputDecimals;
      }
      else
      {
        return dIReading.ValueDecimals;
      }
    }

    /// <summary>
    /// Switch readings have their ushort values copied into a new list of doubles. Other types
    /// return their type-specific value list, and the order of the type tests decides which list a
    /// reading yields.
    /// </summary>
    private List<double> GetChannelValue(DIReading dIReading)
    {
      if (dIReading is DISwitchRTDReading)
      {
        List<double> result = new List<double>();
        foreach (ushort value in (dIReading as DISwitchRTDReading).SwitchValues)
        {
          result.Add(value);
        }
        return result;
      }
      else if (dIReading is DISwitchTCReading)
      {
        List<double> result = new List<double>();
        foreach (ushort value in (dIReading as DISwitchTCReading).SwitchValues)
        {
          result.Add(value);
        }
        return result;
      }
      else if (dIReading is DITemperatureReading)
      {
        return (dIReading as DITemperatureReading).TempValues;
      }
      else if (dIReading is DITCReading)
      {
        return (dIReading as DITCReading).TempValues;
      }
      else if (dIReading is DITransmitterReading)
      {
        return (dIReading as DITransmitterReading).Values;
      }
      else
      {
        return dIReading.Values;
      }
    }

    private SolidColorBrush GetBrush()
    {
      // The seed folds the high and low 32 bits of the current ticks together, so calls within the
      // same tick give the same color.
      long ticks = DateTime.Now.Ticks;
      System.Random random = new System.Random((int)(ticks & 0xFFFFFFFFL) | (int)(ticks >> 32));
      int red = random.Next(255);
      int green = random.Next(255);
      int blue = random.Next(255);
      // Next(255) returns 0–254. When red plus green exceeds 400, blue becomes the excess.
      // Example: 250 and 200 make 450, so blue is 50; the excess can be at most 108.
      blue = red + green > 400 ? red + green - 400 : blue;
      blue = blue > 255 ? 255 : blue;
      return new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)red, (byte)green, (byte)blue));
    }

    /// <summary>
    /// Reads the "T02" section of the profile INI. A missing or unparseable value falls back to 7;
    /// the explicit reset is needed because a failed TryParse leaves the field at 0.
    /// </summary>
    private void LoadDecimalSetting()
    {
      try
      {
        string tempDecimal = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "T02", "TemptureDecimal");
        string valueDecimal = Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "T02", "Decimal");
        if (!int.TryParse(tempDecimal, out TempValueDecimal))
        {
          TempValueDecimal = 7;
        }
        if (!int.TryParse(valueDecimal, out ValueDecimal))
        {
          ValueDecimal = 7;
        }
      }
      catch (Exception ex)
      {
        LogWrapper.Debug(ex.ToString());
      }
    }

    /// <summary>
    /// Selects this meter first, then opens the collect settings form modally on the requested tab.
    /// </summary>
    private void OpenSettingsForm(int defaultSelectedTabPage)
    {
      if (!Selected)
      {
        SelectMe();
      }
      frmCollectSetting settingForm = new frmCollectSetting(MeterInfo);
      settingForm.SelectedTabPage = defaultSelectedTabPage;
      settingForm.ShowDialog();
    }

    /// <summary>
    /// Removes the hosts from ElementPanel on the UI thread but keeps them in HostList, so
    /// RefreshPanelControls can add them back.
    /// </summary>
    private void ClearPanelControls()
    {
      Action action = () =>
      {
        ElementPanel.Controls.Clear();
      };
      DoActionInUI(action);
    }

    /// <summary>
    /// Removes every line from every host's chart. ChangeChannelInfoUI adds a line again for each
    /// channel that is missing from its unit's chart.
    /// </summary>
    private void ClearChartData()
    {
      Action action = () =>
      {
        HostList.ForEach(t => (t.Child as ChartView).Lines.Clear());
      };
      DoActionInUI(action);
    }

    #region Forms Designer Code

    /// <summary>
    /// Native user32 call that ActiveOrStartT02Tips uses to bring the running tips window to the
    /// front.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
    public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The components container is disposed only on an explicit dispose, not from a finalizer. It
      // owns the tooltip and timer1.
      if (disposing) 
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion
  }
}
