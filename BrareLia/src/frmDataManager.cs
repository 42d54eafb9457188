/*
 * Lists logged measurement records from the main database and from the separate leak store,
 * filtered by date range, device serial and gauge type, and lets the user view, chart, delete,
 * export or merge-export them, and back up, restore or compact the database. Seek builds the
 * filtered, newest-first row list, and ViewReocrdData binds it to the grid; every other action
 * then reads the grid's selected rows. Viewing and export choose a viewer form by testing the
 * Model text for substrings, and export shows that viewer off the taskbar and calls its own Export
 * routine. Merged export runs IsMeetMergeExport, UserSelectContents, DeleteCacheAndCreateFolder,
 * CovertDataToExcel, SummaryExcel and AddReportToExcel in that order, then optionally converts to
 * PDF; these steps share temp folders and the static PDF flags. Handlers that re-query stay muted
 * until the first load has run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Media.Imaging;

using LanguageSelect;

using Microsoft.Research.DynamicDataDisplay.DataSources;

using Selbera.Domain.DataProcessing;
using Selbera.DynamicDataDisplay.Controls.Charts;
using Selbera.DynamicDataDisplay.Controls.Points;
using Selbera.NPOI.Excel;
using Selbera.DynamicDataDisplay.NPOI.Excel;

using BrareLia.BizLogic;
using BrareLia.Base;
using BrareLia.DataAccess;
using BrareLia.DataAccess.NewDSet;
using BrareLia.DataAccess.VG;
using BrareLia.Forms;
using BrareLia.Module;
using BrareLia.Leak;

using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Threading;
using System.Windows.Forms.Integration;
using System.Windows.Threading;
using System.Data.SQLite;
using System.Data;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using static BrareLia.DataAccess.BrareLiaDataSet;
using System.Xml;
using Selbera.DynamicDataDisplay.Controls;

using NPOI.XSSF.Streaming;
using NPOI.HPSF;
using System.Data.Common;
namespace BrareLia {
 /// <summary>
 /// Window holding the record grid and every toolbar action on it. Every action works on the grid's
 /// current selection, so each depends on Seek having bound rows first. Model names decide which
 /// viewer, deletion path or export routine applies to a row.
 /// </summary>
 public class frmDataManager : Form {
  #region Fields

  private static readonly object locker = new object();

  /// <summary>
  /// Restore target: the chosen backup is copied to this path rather than over the live database
  /// file. Because it is static, one value is shared by every instance of the window.
  /// </summary>
  public static string RecoveringDBFile { get; set; } = GlobalParameters.RecoveryDatabaseFilePath;

  private ToolStrip miniToolStrip;
  /// <summary>
  /// Column names passed to the single-record workbook writer and to the XML and CSV writers for
  /// models without 760 in their name. The 760 paths build their column list from the readings
  /// table instead.
  /// </summary>
  private List<string> viewColumns = new List<string>() { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature" };

  private ToolStrip toolStrip;
  private ToolStripButton tsbExport;
  private ToolStripButton tsbDelete;
  private ToolStripSeparator toolStripSeparator1;
  private ToolStripSeparator toolStripSeparator2;
  private ToolStripButton tsbCancel;
  private Panel panel1;
  private GroupBox groupBox2;
  private RadioButton rbtnCSV;
  private RadioButton rbtnXML;
  private RadioButton rbtnWorkbook;
  private GroupBox groupBox1;
  private ComboBox cbxSN;
  private Label label2;
  private Label label1;
  private DateTimePicker dtEnd;
  private DateTimePicker dtStart;
  private RadioButton rbtnCustom;
  private RadioButton rbtnMonth;
  private RadioButton rbtnWeek;
  private RadioButton rbtnToday;
  private ToolStripDropDownButton tsbDBManager;
  private ToolStripMenuItem backupToolStripMenuItem;
  private ToolStripMenuItem recoveryToolStripMenuItem;
  private ToolStripSeparator toolStripMenuItem1;
  private ToolStripMenuItem compressToolStripMenuItem;
  private ToolStripButton tsbClear;
  private ToolStripButton tsbOpen;
  private ToolStripSeparator toolStripSeparator3;
  private StatusStrip statusStrip1;
  private ToolStripStatusLabel tsslRecordCount;
  private DataGridView dgvRecord;

  /// <summary>
  /// Set only by the constructor that takes the main window. When it is null, the logging-meter
  /// check before backup, restore and compact is skipped, and those actions go ahead without it.
  /// </summary>
  private MainForm parentForm = null;

  /// <summary>
  /// Stays false until Load has run the first Seek. Every filter handler checks it, so control
  /// values set while the form is being built do not each start a query.
  /// </summary>
  private bool eventHandlerEnable = false;
  /// <summary>
  /// Empty unless a serial was passed to the constructor. When set, Seek always filters by it and
  /// never rebuilds the serial list.
  /// </summary>
  private string defaultDeviceSN = "";
  private RadioButton rbtnAll;
  private ToolStripButton tsbChartView;
  private ToolStripSeparator toolStripSeparator4;
  private GroupBox groupBox3;
  private RadioButton rbtK;
  private RadioButton rbtF;
  private RadioButton rbtC;
  private ToolStripButton tsbMergeExport;

  /// <summary>
  /// Static and shared by all instances. The format radio handlers set it, and merged export copies
  /// it into IsChoosePDFExport when it starts.
  /// </summary>
  public static bool IsChoosePDF { get; set; }
  private RadioButton rbtnPDF;
  /// <summary>
  /// Working PDF flag for one export run. UserSelectContents and ExportSingle overwrite it from the
  /// extension of the chosen file, so it can end up differing from IsChoosePDF.
  /// </summary>
  public static bool IsChoosePDFExport { get; set; }
  private System.ComponentModel.IContainer components = null;
  #endregion
  private ComboBox cbxType;
  private Label label3;
  private GroupBox groupBox4;
  private RadioButton radioButton2;
  /// <summary>
  /// Starts checked in the designer; its checked state is passed to the leak viewer when a leak
  /// record is opened or exported.
  /// </summary>
  private RadioButton radioButton3;
  #region Constructors

  /// <summary>
  /// Builds the controls and sets the default filters. No query runs here; the first Seek happens
  /// in Load, after these defaults are in place.
  /// </summary>
  public frmDataManager() {
   InitializeComponent();

   // Both pickers use the main window's short date format.
   dtStart.CustomFormat = dtEnd.CustomFormat = MainForm.ShortDateFormat;
   // Checking Today raises the shared range handler, but eventHandlerEnable is still false at this
   // point, so no query starts.
   rbtnToday.Checked = true;
   // The pickers default to the last 90 days, but Today is checked, so they only matter once
   // Custom is chosen.
   dtStart.Value = DateTime.Now.AddDays(-90);
   dtEnd.Value = DateTime.Now;
   // The merge button tooltip comes from the localized resources.
   tsbMergeExport.ToolTipText = LangService.Resources["MergeExport"];
   // Workbook is the default export format, which keeps IsChoosePDF false at start.
   rbtnWorkbook.Checked = true;
   rbtnPDF.Checked = false;
   IsChoosePDF = false;
   List<string> cbxTypeList = new List<string>();
   // The empty first entry means no type filter. Seek compares the box text only with the two
   // localized names added next, so it falls back to All for this entry.
   cbxTypeList.Add("");
   cbxTypeList.Add(LangService.Resources["VirtualGauge"]);
   cbxTypeList.Add(LangService.Resources["PressureGauge"]);
   // Binding the list may raise SelectedIndexChanged; the handler ignores it while handlers are
   // still muted.
   this.cbxType.DataSource = cbxTypeList;
  }

  /// <summary>
  /// A fixed serial locks the serial box and hides the database tools, so this window only shows
  /// that device's records.
  /// </summary>
  public frmDataManager(string serialNumber):this() {
   // Stored even when empty, because Seek tests for an empty value to decide on the all-serials
   // branch.
   defaultDeviceSN = serialNumber;
   if (!string.IsNullOrEmpty(serialNumber)) {
    // The Simple drop-down style also marks the fixed-serial case in Seek's all-serials test.
    cbxSN.DropDownStyle = ComboBoxStyle.Simple;
    cbxSN.Text = defaultDeviceSN;
    cbxSN.Enabled = false;
    // The separator and the database tools button are hidden together, so backup, restore and
    // compact are not offered here.
    toolStripSeparator2.Visible = tsbDBManager.Visible = false;
   }
  }

  /// <summary>
  /// Chains with an empty serial, so this variant always starts showing all serials with the
  /// database tools visible.
  /// </summary>
  public frmDataManager(MainForm mainForm):this("") {
   // Kept for the logging-meter check made before backup, restore and compact.
   this.parentForm = mainForm;
  }
  #endregion

  #region Event Handler

  private void frmDataManager_SizeChanged(object sender, EventArgs e) {
   // Column fill mode depends on the form width, so it is recomputed on every size change.
   ResizeGridColumnWidth();
  }

  /// <summary>
  /// Handlers stay muted until the first query has run, so setting controls in the constructors
  /// does not trigger queries before the form loads.
  /// </summary>
  private void frmDataManager_Load(object sender, EventArgs e) {
   // Runs the first query with the fixed serial, or empty for all serials; the range comes from
   // the buttons set in the constructor.
   Seek(defaultDeviceSN);
   // Enabled only now, so filter changes from here on re-query.
   eventHandlerEnable = true;
  }

  /// <summary>
  /// Export work runs on a background thread that immediately marshals back with Invoke, so the
  /// dialogs and grid access run on the UI thread.
  /// </summary>
  private void tsbExport_Click(object sender, EventArgs e) {
   // A background thread does not keep the process alive, so closing the application is not held
   // up by a pending export. The thread body immediately marshals back to the UI thread.
   Thread exportData = new Thread(new ParameterizedThreadStart(ExportData));
   exportData.IsBackground = true;
   exportData.Name = "ExportData";
   exportData.Start();
  }

  private void tsbMergeExport_Click(object sender, EventArgs e) {
	  
   // Same pattern as single export: ExportMergeData runs all its work on the UI thread through
   // Invoke while this thread waits.
   Thread exportMergeData = new Thread(new ParameterizedThreadStart(ExportMergeData));
   exportMergeData.IsBackground = true;
   exportMergeData.Name = "ExportMergeData";
   exportMergeData.Start();
  }

  /// <summary>
  /// Known single-record model families open the per-record viewer; any other selection is charted
  /// together in one merged chart window.
  /// </summary>
  private void tsbChartView_Click(object sender, EventArgs e) {
   // Only the first selected row's Model picks the path; the other selected rows matter only for
   // the merged chart.
   if (dgvRecord.SelectedRows != null && dgvRecord.SelectedRows.Count > 0) {
    string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
    // Each of these model groups opens the per-record viewer by calling the double-click handler
    // with null arguments, which it does not read.
    if (ModelType.Contains("875") || ModelType.Contains("878") || ModelType.Contains("286") || ModelType.Contains("760")) {
     dgvRecord_CellDoubleClick(null, null);
    } else if (ModelType.Contains("DPCEX") || ModelType.Contains("DDT") || ModelType.Contains("DPC2")) {
     dgvRecord_CellDoubleClick(null, null);
    } else if (ModelType.Contains("160") || ModelType.Contains("CDP") || ModelType.Contains("161")) { //高速数据没有曲线图
     dgvRecord_CellDoubleClick(null, null);
    } else {
     // Other models chart every selected row together; rows are gathered in SelectedRows order.
     List<DataGridViewRow> selectedList = new List<DataGridViewRow>();
     foreach (DataGridViewRow row in dgvRecord.SelectedRows) {
      ModelType = row.Cells["Model"].Value.ToString();
      selectedList.Add(row);
     }
     // Only the RecordID text of each row is passed on; the merged chart window loads the data
     // itself.
     List<string> selectedRecordIDList = selectedList.Select(t => t.Cells["RecordID"].Value.ToString()).ToList();
     // Modal, so the manager waits until the merged chart window is closed.
     frmMergeChartView frm = new frmMergeChartView(selectedRecordIDList);
     frm.ShowDialog();
    }
   }
  }

  private void tsbOpen_Click(object sender, EventArgs e) {
   // Open and double-click share ShowExportWindow; only the thread name differs.
   Thread showExportWindow = new Thread(new ParameterizedThreadStart(ShowExportWindow));
   showExportWindow.IsBackground = true;
   showExportWindow.Name = "ShowExportWindow_Open";
   showExportWindow.Start();
  }

  private void tsbDelete_Click(object sender, EventArgs e) {
   // With nothing selected the user is told to select, and nothing is deleted.
   if (dgvRecord.SelectedRows == null || dgvRecord.SelectedRows.Count == 0) {
    MessageBox.Show(LangService.Resources["DataManager_SelectPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
    return;
   }

   // Cancel is the default button, so pressing Enter does not delete.
   DialogResult choice = MessageBox.Show(LangService.Resources["DataManager_DeletePrompt"], LangService.Resources["Question"], MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
   if (choice == DialogResult.Cancel) {
    return;
   }

   // Rows are walked from the last selected index down; each row's storage is chosen from its
   // virtual type or model text, and the grid is reloaded once at the end.
   try {
    for (int i = dgvRecord.SelectedRows.Count - 1; i > -1; i--) {
     DataGridViewRow row = dgvRecord.SelectedRows[i];
     string recordID = row.Cells["RecordID"].Value.ToString();
     // Rows with an empty RecordID are skipped without touching any store.
     if (recordID == null || recordID.ToString() == "") {
      continue;
     }
     // VirtualGaugeTypeID decides the store before Model is looked at, so a virtual or leak row
     // never reaches the model tests below.
     string IsVirtualType = dgvRecord.SelectedRows[i].Cells["VirtualGaugeTypeID"].Value.ToString();
     string ModelType = dgvRecord.SelectedRows[i].Cells["Model"].Value.ToString();

     // A non-empty virtual type containing LEAK, in any case, goes to the leak store; any other
     // non-empty virtual type is deleted as a virtual gauge record.
     if (!string.IsNullOrEmpty(IsVirtualType)) {
      bool isLeakRecord = IsVirtualType.ToUpper().Contains("LEAK");
      bool isVirtualRecord = !isLeakRecord;

      if (isVirtualRecord) {
       DeleteVirtualData(recordID.ToString());
      }

      if (isLeakRecord) {
       LeakDBHelper.DeleteLeakRecord(recordID.ToString());
      }
     } else {
      // Model matching uses substring tests in this order, so a model whose text contains several
      // of these tokens takes the first matching branch.
      if (ModelType.Contains("760") || ModelType.Contains("810") || ModelType.Contains("DPG2") || ModelType.Contains("PGC2") || ModelType.Contains("DDT") || ModelType.Contains("DPCEX") || ModelType.Contains("DPC2") || ModelType.Contains("DPG3") || ModelType.Contains("P26b") || ModelType.Contains("P26c") || ModelType.Contains("P26d")) {
       // Delete760Data removes the record, its channel info and the channel data, building the
       // channel data IDs in a way that depends on the model text.
       Delete760Data(recordID.ToString(), ModelType);
      } else if (ModelType.Contains("Telveria793") || ModelType.Contains("Telveria783") || ModelType.Contains("Telveria773") || ModelType.Contains("ConST860(Liquid)") || ModelType.Contains("ConST860(Gas)") || ModelType.Contains("ConST860(Micro)")) {
       // This second group of named model families uses the same channel deletion as the first.
       Delete760Data(recordID.ToString(), ModelType);
      }else if  (ModelType.Contains("286")||ModelType.Contains("685")) {
          // These models go through their own record helper, which carries out the whole delete
          // for them.
          T02DataRecordHelper.DeleteRecord(recordID.ToString());
      } else {
       // The result is not checked; the loop goes on to the next row whether or not the delete
       // succeeded.
       Boolean deleteResult = DataAccess.LogIIRecord.Instance.Delete(recordID.ToString());
       // High-speed models also keep pressure samples in a separate table, which is removed after
       // the main record.
       if (ModelType.Contains("CDP") || ModelType.Contains("160") || ModelType.Contains("161")) {
        LogIIHignSpeedPressure.Instance.Delete(recordID.ToString());
       }
      }
      // Alarm rows are removed only for non-virtual records; virtual and leak records skip this
      // step.
      DeleteAlarmData(recordID.ToString());
     }
    }
    // One reload after all deletions, which also refreshes the record count and button states.
    Seek(cbxSN.Text);
   } catch(Exception ex) {
    // An exception ends the loop, so rows after the failing one stay, and the grid is not
    // reloaded.
    LogWrapper.Exception(ex);
    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
   }
  }

  private void tsbClear_Click(object sender, EventArgs e) {
   try {
    // An empty grid returns at once, without a prompt.
    if (dgvRecord.Rows.Count == 0) return;
    DialogResult choice = MessageBox.Show(LangService.Resources["DataManager_ClearPrompt"], LangService.Resources["Question"], MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
    if (choice == DialogResult.Cancel) {
     return;
    }
    // Clear removes every row currently shown, not just the selection, and only through the main
    // record store, unlike the per-type delete above.
    for (int i = dgvRecord.Rows.Count - 1; i > -1; i--) {
     DataGridViewRow row = dgvRecord.Rows[i];
     Object recordID = row.Cells["RecordID"].Value;
     if (recordID == null || recordID is DBNull || recordID.ToString() == "") {
      continue;
     }
     Boolean deleteResult = DataAccess.LogIIRecord.Instance.Delete(recordID.ToString());
    }
    // Reload after clearing; with no filter change the grid shows whatever remains in the range.
    Seek(cbxSN.Text);
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
   }
  }

  private void backupToolStripMenuItem_Click(object sender, EventArgs e) {
   try {
    // Backup, restore and compact are refused while the main window reports an active logging
    // meter, since each touches the database file.
    if (parentForm != null && parentForm.HasLoggingMeter()) {
     MessageBox.Show(LangService.Resources["DataManager_StopLogPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
     return;
    }

    // Only the .db3 extension is offered as a backup target.
    SaveFileDialog sfd = new SaveFileDialog();
    sfd.Filter = "Database Files(*.db3)|*.db3";
    sfd.Title = LangService.Resources["DataManager_BackupPrompt"];

    if (sfd.ShowDialog() == DialogResult.OK) {
     //backup
     SQLiteDatabase.Instance.Connection.Close();
     // Overwrite is on, so an existing backup with the same name is replaced.
     File.Copy(SQLiteDatabase.Instance.DBFileName, sfd.FileName, true);
     MessageBox.Show(LangService.Resources["DataManager_BackupSuccess"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
   } catch (Exception ex) {
    MessageBox.Show(LangService.Resources["DataManager_BackupFail"] + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    LogWrapper.Exception(ex);
   }
  }

  private void recoveryToolStripMenuItem_Click(object sender, EventArgs e) {
   try {
    if (parentForm != null && parentForm.HasLoggingMeter()) {
     MessageBox.Show(LangService.Resources["DataManager_StopLogPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
     return;
    }

    OpenFileDialog ofd = new OpenFileDialog();
    ofd.Filter = "Database Files(*.db3)|*.db3";
    ofd.Title = LangService.Resources["DataManager_SelectFile"];
    if (ofd.ShowDialog() == DialogResult.OK) {
     // As with backup, the connection is closed before the copy and not reopened here.
     SQLiteDatabase.Instance.Connection.Close();
     // Restore writes the chosen file to the recovery path rather than over the live database
     // file.
     File.Copy(ofd.FileName, RecoveringDBFile, true);
     // Success is reported once the copy to the recovery path is done.
     MessageBox.Show(LangService.Resources["DataManager_RecoverySuccess"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
    }
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
    MessageBox.Show(LangService.Resources["DataManager_RecoveryFail"] + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
   }
  }

  private void compressToolStripMenuItem_Click(object sender, EventArgs e) {
   try {
    if (parentForm != null && parentForm.HasLoggingMeter()) {
     MessageBox.Show(LangService.Resources["DataManager_StopLogPrompt"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Warning);
     return;
    }
    // Compaction runs through the shared database helper; any failure is shown with its reason and
    // logged.
    SQLiteDatabase.Instance.CompressDatabase();
    MessageBox.Show(LangService.Resources["Success"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
   } catch (Exception ex) {
    MessageBox.Show(LangService.Resources["DataManager_CompressFailReason"] + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    LogWrapper.Exception(ex);
   }
  }

  private void tsbCancel_Click(object sender, EventArgs e) {
   // Closing only this window; no other state is changed.
   this.Close();
  }

  /// <summary>
  /// One handler serves all date-range radio buttons; Seek runs only for the button that became
  /// checked, so one switch queries once, not twice.
  /// </summary>
  private void rbtnCustom_CheckedChanged(object sender, EventArgs e) {
   // Pickers are enabled only while Custom is checked. This line runs for every range button, both
   // when it is checked and when it is unchecked.
   dtStart.Enabled = dtEnd.Enabled = rbtnCustom.Checked;
   // The sender is always a RadioButton, because only the five range buttons are wired to this
   // handler in the designer.
   RadioButton rb = sender as RadioButton;
   if (eventHandlerEnable && rb.Checked) {
    Seek(cbxSN.Text);
   }
  }

  /// <summary>
  /// Wired to both pickers, so changing either date re-queries even while a preset range is checked
  /// and the dates are not used.
  /// </summary>
  private void dtStart_ValueChanged(object sender, EventArgs e) {
   if (eventHandlerEnable) {
    Seek(cbxSN.Text);
   }
  }

  /// <summary>
  /// In the designer this is wired to SelectedIndexChanged, not TextChanged, so it runs when a list
  /// entry is chosen. Seek detaches it while refilling the list.
  /// </summary>
  private void cbxSN_TextChanged(object sender, EventArgs e) {
   if (eventHandlerEnable) {
    Seek(cbxSN.Text);
   }
  }

  private void dgvRecord_CellDoubleClick(object sender, DataGridViewCellEventArgs e) {
   // Same viewer path as Open. The event arguments are not read, which lets tsbChartView_Click
   // call this with nulls.
   Thread exportData = new Thread(new ParameterizedThreadStart(ShowExportWindow));
   exportData.IsBackground = true;
   exportData.Name = "ShowExportWindow_Cell";
   exportData.Start();
  }

  /// <summary>
  /// For uploaded records whose model contains 760, XML and CSV export choices are turned off.
  /// </summary>
  private void dgvRecord_CellClick(object sender, DataGridViewCellEventArgs e) {
   // Only the first selected row is checked, so with several rows selected that row alone sets the
   // format choices.
   if (dgvRecord.SelectedRows.Count > 0) {
    // IsUpload holds the localized display text written by ViewReocrdData, and it is compared with
    // the literal Yes, so the test matches only where that display text is Yes.
    if (dgvRecord.SelectedRows[0].Cells["IsUpload"].Value.ToString().Equals("Yes") && dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString().Contains("760")) {
     //不能导出XML和CSV
     rbtnXML.Enabled = false;
     rbtnCSV.Enabled = false;
    } else {
     rbtnXML.Enabled = true;
     rbtnCSV.Enabled = true;
    }
   }
  }

  /// <summary>
  /// Both format handlers derive the flag from the Workbook button alone, so the result is the same
  /// whichever of the pair fires.
  /// </summary>
  private void rbtnWorkbook_CheckedChanged(object sender, EventArgs e) {
   // The flag only seeds merged export; the extension picked in its save dialog decides the final
   // format.
   if (rbtnWorkbook.Checked) {
    IsChoosePDF = false;
   } else {
    // Choosing XML or CSV also unchecks Workbook, so IsChoosePDF becomes true for those too, and
    // merged export then lists PDF first in its filter.
    IsChoosePDF = true;
   }
  }

  private void rbtnPDF_CheckedChanged(object sender, EventArgs e) {
   if (rbtnWorkbook.Checked) {
    IsChoosePDF = false;
   } else {
    IsChoosePDF = true;
   }
  }

  /// <summary>
  /// Gauge type changes re-query with the serial currently in the box.
  /// </summary>
  private void cbxType_SelectedIndexChanged(object sender, EventArgs e) {
   if (eventHandlerEnable) {
    Seek(cbxSN.Text);
   }
  }
  #endregion

  #region Private Methods

  /// <summary>
  /// query db.
  /// </summary>
  /// <param name="sn">serial number</param>
  private void Seek(string sn) {
   try {
    //startDate deault : ToDay
    DateTime startDate;
    DateTime endDate;

    // Each preset range ends at tomorrow's midnight so records started today are included; Week is
    // 7 calendar days (today minus 6), Month is 30 (today minus 29).
    if (rbtnToday.Checked) {
     startDate = DateTime.Now.Date;
     endDate = DateTime.Now.Date.AddDays(1);
    } else if (rbtnWeek.Checked) {
     startDate = DateTime.Now.Date.AddDays(-6);
     endDate = DateTime.Now.Date.AddDays(1);
    } else if (rbtnMonth.Checked) {
     startDate = DateTime.Now.Date.AddDays(-29);
     endDate = DateTime.Now.Date.AddDays(1);
    } else if (rbtnAll.Checked) {
     // All starts at 1 January 1900 and ends one day after the current time, not at a midnight.
     startDate = new DateTime(1900, 1, 1);
     endDate = DateTime.Now.AddDays(1);
    } else {
     // Custom range: end date is pushed one day forward so the whole end day is included, e.g. 1
     // to 3 March covers 1 March 00:00 up to 4 March 00:00.
     startDate = dtStart.Value.Date;
     endDate = dtEnd.Value.Date.AddDays(1);
    }

    List<LogIIRecordRow> temp = null;
    LogIIRecordDataTable data = null;
    // With no device serial fixed and an empty serial box, records for every serial are loaded;
    // otherwise only those matching sn.
    if (defaultDeviceSN == "" && sn == "" && cbxSN.DropDownStyle != ComboBoxStyle.Simple) {

     data = DataAccess.LogIIRecord.Instance.GetLogIIRecords(startDate,endDate, "");
    } else {
     data = DataAccess.LogIIRecord.Instance.GetLogIIRecords(startDate,endDate, sn);
    }

    // The always-true filter just copies the typed table's rows into a list that can be extended
    // and filtered.
    temp = data.Where(row => true)
     .ToList();
      // Leak records are kept in a separate store, so they are converted to the same row type,
      // filtered by the same date range and serial here, and appended.
      List<LogIIRecordRow> add = LeakDBHelper.QueryRecordInfo().Select(t => LeakDBHelper.ConvertLeakModelToDBRow(t))
       .ToList();
      // Same all-serials test as the main query. Both date ends are inclusive for leak rows, so
      // one starting exactly at endDate is kept.
      if (defaultDeviceSN == "" && sn == "" && cbxSN.DropDownStyle != ComboBoxStyle.Simple) {
           add = add.Where(t => t.StartDateTime >= startDate && t.StartDateTime <= endDate).ToList();
      } else {
           // The serial match for leak rows is exact and case-sensitive.
           add = add.Where(t => t.StartDateTime >= startDate && t.StartDateTime <= endDate && t.SerialNumber.Equals(sn)).ToList();
      }

      // Leak rows are appended after the main rows; the sort below interleaves them by start time.
      temp.AddRange(add);

    // An empty type selection, or any text not matching the two localized names, leaves All in
    // force and no gauge-type filter is applied.
    GaugeTypeToFind gaugeTypeToFind = GaugeTypeToFind.All;
    // The displayed text is compared, so the localized names must be the same strings the
    // constructor put in the list.
    if (cbxType.Text.Equals(LangService.Resources["VirtualGauge"])) {
     gaugeTypeToFind = GaugeTypeToFind.Virtual;
    } else if (cbxType.Text.Equals(LangService.Resources["PressureGauge"])) {
     gaugeTypeToFind = GaugeTypeToFind.Pressure;
    }

    // Virtual and leak records are told apart from pressure records only by a non-empty
    // VirtualGaugeTypeID.
    switch (gaugeTypeToFind) {
     case GaugeTypeToFind.Pressure:
      temp = temp.FindAll(t => string.IsNullOrEmpty(t.VirtualGaugeTypeID));
      break;
     case GaugeTypeToFind.Virtual:
      temp = temp.FindAll(t => !string.IsNullOrEmpty(t.VirtualGaugeTypeID));
      break;
    }

    // SID is overwritten below as a display counter, so rows are dropped here only while SID still
    // holds the stored value.
    temp = temp.FindAll(t => t.SID != 685);

    // Sorts newest first; null rows are ordered ahead of non-null ones.
    temp.Sort((r1, r2) => {
     // Null checks come before the time comparison; when both are null the first check returns -1.
     if (r1 == null)
      return -1;
     if (r2 == null)
      return 1;
     // Multiplying by -1 reverses the order, so the latest start comes first; equal start times
     // compare as 0 and keep no set order.
     return r1.StartDateTime.CompareTo(r2.StartDateTime) * -1;
    });

          // SID is reused as a 1-based row number in newest-first order, e.g. the most recent
          // record shows 1.
          for (int index = 0; index < temp.Count; index++) {
                temp[index].SID = index + 1;
          }

    // The serial list is rebuilt only when viewing all serials; the handler is detached first so
    // clearing and refilling the box does not re-enter Seek.
    if (defaultDeviceSN == "" && sn == "" && cbxSN.DropDownStyle != ComboBoxStyle.Simple) {
     cbxSN.SelectedIndexChanged -= cbxSN_TextChanged;
     cbxSN.Items.Clear();
     // The empty entry at the top lets the user return to all serials.
     cbxSN.Items.Add("");
     List<string> SNList = new List<string>();
     // Serials are added once each, in the order they first appear in the newest-first list.
     foreach (LogIIRecordRow item in temp) {
      // Each serial is added once, in newest-first order of first appearance, e.g. rows from
      // serials A, B, A give the list A, B.
      if (!SNList.Contains(item.SerialNumber)) {
       SNList.Add(item.SerialNumber);
      }
     }
     cbxSN.Items.AddRange(SNList.ToArray());
     // The text is reset to empty so the box shows the all-serials choice after refilling.
     cbxSN.Text = "";
     cbxSN.SelectedIndexChanged += cbxSN_TextChanged;
    } else if (!string.IsNullOrEmpty(defaultDeviceSN)) {
     sn = defaultDeviceSN;
    }


    // Binding happens last, after the serial list has been rebuilt.
    ViewReocrdData(temp);
   } catch (Exception ex) {
    // Failures are only logged; the grid keeps its previous rows and no message is shown.
    LogWrapper.Exception(ex);
   }
  }

  /// <summary>
  /// fill datagridview.
  /// </summary>
  /// <param name="recordTable">data</param>
  private void ViewReocrdData(List<LogIIRecordRow> recordTable) {
      // Binding a list of typed rows creates a column for each public property, including the ones
      // the row class inherits, which is why ResizeGridColumnWidth hides every column not in its
      // list.
      dgvRecord.DataSource = recordTable;
      // The count is read from the grid after binding, so it includes appended leak rows.
      int count = dgvRecord.Rows.Count;
      if (count == 0) {
          tsslRecordCount.Text = LangService.Resources["ShowRecordCount0"];
      }
      else if (count == 1) {
          tsslRecordCount.Text = LangService.Resources["ShowRecordCount1"];
      }
      else {
          // For example, 12 rows show 12 followed by the localized plural suffix.
          tsslRecordCount.Text = string.Format("{0}{1}", count, LangService.Resources["ShowRecordCountN"]);
      }



    // A null list returns here before any resizing; an empty list still resizes so the headers get
    // their captions, and leaves the buttons disabled.
    if (recordTable == null || recordTable.Count == 0) {
     tsbExport.Enabled = false;
     tsbDelete.Enabled = false;
     tsbClear.Enabled = false;
     tsbOpen.Enabled = false;
     tsbChartView.Enabled = false;
     tsbMergeExport.Enabled = false;
     if (recordTable == null) {
      return;
     }

    }
    ResizeGridColumnWidth();
    if (recordTable != null && recordTable.Count > 0) {
     for (int i = 0; i < dgvRecord.Rows.Count; i++) {
      // The format affects display only; the cell still holds a DateTime, which
      // GetUnregualDatatable checks for when it builds the info table.
      dgvRecord.Rows[i].Cells["StartDateTime"].Style.Format = MainForm.DateTimeFormat;
      dgvRecord.Rows[i].Cells["EndDateTime"].Style.Format = MainForm.DateTimeFormat;

      // The upload flag is stored as 1, 2 or true for uploaded; every other value is shown as No,
      // and the cell then holds display text instead of the stored value.
      if (dgvRecord.Rows[i].Cells["IsUpload"].Value.Equals("1") || dgvRecord.Rows[i].Cells["IsUpload"].Value.Equals("2") || dgvRecord.Rows[i].Cells["IsUpload"].Value.Equals("true")) {
       dgvRecord.Rows[i].Cells["IsUpload"].Value = LangService.Resources["Yes"];
      } else {
       dgvRecord.Rows[i].Cells["IsUpload"].Value = LangService.Resources["No"];
      }
      //赋予空值
      if (string.IsNullOrEmpty(dgvRecord.Rows[i].Cells["Range"].Value.ToString())) {
       dgvRecord.Rows[i].Cells["Range"].Value = "---";
      }
      if (string.IsNullOrEmpty(dgvRecord.Rows[i].Cells["Counts"].Value.ToString())) {
       dgvRecord.Rows[i].Cells["Counts"].Value = "---";
      }
      if (string.IsNullOrEmpty(dgvRecord.Rows[i].Cells["RealUnit"].Value.ToString())) {
       dgvRecord.Rows[i].Cells["RealUnit"].Value = "---";
      }
      if (string.IsNullOrEmpty(dgvRecord.Rows[i].Cells["MaxValue"].Value.ToString())) {
       dgvRecord.Rows[i].Cells["MaxValue"].Value = "---";
      }
      if (string.IsNullOrEmpty(dgvRecord.Rows[i].Cells["MinValue"].Value.ToString())) {
       dgvRecord.Rows[i].Cells["MinValue"].Value = "---";
      }
      if (string.IsNullOrEmpty(dgvRecord.Rows[i].Cells["AvgValue"].Value.ToString())) {
       dgvRecord.Rows[i].Cells["AvgValue"].Value = "---";
      }
     }

     // The first row, the newest record after sorting, is selected so export and open have a
     // target without an extra click.
     dgvRecord.Rows[0].Selected = true;
     // Focus goes to the grid so the keyboard acts on the selected row.
     dgvRecord.Focus();

     // All record actions are enabled only when at least one row is shown.
     tsbDelete.Enabled = true;
     tsbExport.Enabled = true;
     tsbClear.Enabled = true;
     tsbOpen.Enabled = true;
     tsbChartView.Enabled = true;
     tsbMergeExport.Enabled = true;
    }
    // Brings this window to the front after each load or reload.
    this.Activate();
   
  }

  /// <summary>
  /// show the frm is double click the row or open button.
  /// </summary>
  /// <param name="param"></param>
  private void ShowExportWindow(object param) {
   // Invoke rethrows an exception from the delegate on this thread, where it is logged.
   try {
       this.Invoke(new MethodInvoker(() => {
           // No selection opens nothing.
           if (dgvRecord.SelectedRows == null || dgvRecord.SelectedRows.Count == 0) {
               return;
           }
           string model = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
           Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
           // A row without a RecordID opens nothing.
           if (recordID == null || recordID is DBNull || recordID.ToString() == "") {
               return;
           }
           // Kept as an object so an empty type string can be told apart below.
           Object isVirtual = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value;

           // A type without LEAK counts as virtual, but this only matters once the type string is
           // non-empty.
           bool isLeakRecord = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value.ToString().ToUpper().Contains("LEAK");
           bool isVirtualRecord = !isLeakRecord;

           // Models in the 211/273 name list use the single-record template; all others are
           // treated as multi-module.
           TempletStyleType t = (ExportHelper.NameList211Or273.Exists(name => model.Contains(name))) ? TempletStyleType.Original211 : TempletStyleType.MultiModule;
           // An empty type marks a device record, for which the template style picks the viewer.
           if (string.IsNullOrEmpty(isVirtual.ToString())) {
               if (t == TempletStyleType.Original211) {
                   ShowFrmSingleData();
               } else if (t == TempletStyleType.MultiModule) {
                   // ShowFrmUnused holds the long model-by-model dispatch for the remaining device
                   // records.
                   ShowFrmUnused();
               }
           } else if (isVirtualRecord) {
               ShowLogIIVirtual();
           } else if (isLeakRecord) {
               ShowLogIILeak();
           }
       }));
   } catch(Exception ex) {
    LogWrapper.Exception(ex);
   }
  }

  /// <summary>
  /// show frmsingledata
  /// </summary>
  private void ShowFrmSingleData() {
   // Reads the first selected row; the ID, the unit and whether the model contains 760 go to the
   // constructor, and the name, number and serial are set as properties.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
   string Intervals = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value.ToString();
   Object IsUpload = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   // Viewers are modal; a record number the user changed in the viewer is written back to the grid
   // cell on close.
   using (frmSingleData frm = new frmSingleData(recordID.ToString(), GetCurrentTemperatureUnit(), ModelType.Contains("760"))) {
    frm.RecordName = DataConverter.ObjectToString(recordName);
    frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
    // The serial is read from the cell again rather than from the variable above.
    frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
    // Tag carries the info table built from the same selected row.
    frm.Tag = GetUnregualDatatable();
    frm.ShowDialog();
    if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
     dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
    }
   }
  }

  /// <summary>
  /// HignSpeedData not contains chart
  /// </summary>
  private void ShowFrmHignSpeedData() {
      // Same flow as ShowFrmSingleData, but with the high-speed viewer.
      Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
      Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
      Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
      Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
      Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
      string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
      string Intervals = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value.ToString();
      Object IsUpload = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
      // The last argument is whether the model text contains 760.
      using (frmHignSpeedData frm = new frmHignSpeedData(recordID.ToString(), GetCurrentTemperatureUnit(), ModelType.Contains("760"))) {
          frm.RecordName = DataConverter.ObjectToString(recordName);
          frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
          frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
          frm.Tag = GetUnregualDatatable();
          frm.ShowDialog();
          if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
              dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
          }
      }
  }

  /// <summary>
  /// showfrmmultidata.
  /// </summary>
  private void ShowFrmMultiData() {
   // This viewer receives the record fields as constructor strings, so every listed cell must be
   // non-null for ToString to succeed.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
   string Intervals = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value.ToString();
   Object IsUpload = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   using (frmMultiData frm = new frmMultiData(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
    frm.RecordName = DataConverter.ObjectToString(recordName);
    frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
    frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
    frm.Tag = GetUnregualDatatable();
    frm.ShowDialog();
    if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
     // The change is detected on RecordNumber, while the value written back comes from
     // RecordNumberResult.
     dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
    }
   }
  }

  /// <summary>
  /// Opens the leak viewer for the selected row; its last constructor argument is radioButton3's
  /// checked state.
  /// </summary>
  private void ShowLogIILeak() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object virtualType = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
   string Intervals = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value.ToString();
   Object IsUpload = dgvRecord.SelectedRows[0].Cells["IsUpload"].Value;
   Object RecordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   bool isLeakRecord = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value.ToString().ToUpper().Contains("LEAK");
   bool isVirtualRecord = !isLeakRecord;

   // The third argument is always true for leak records.
   using (frmLeakData frm = new frmLeakData(recordID.ToString(), GetCurrentTemperatureUnit(), true,radioButton3.Checked)) {
    frm.RecordName = DataConverter.ObjectToString(recordName);
    frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
    frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
    frm.Tag = GetUnregualDatatable();
    frm.ShowDialog();
    if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
     dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
    }
   }
  }

  /// <summary>
  /// show virtual gauge record data.
  /// </summary>
  private void ShowLogIIVirtual() {
   // Virtual gauge records open VGfrmData, whose constructor takes the unit first, then the ID,
   // then the model text.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object virtualType = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
   string Intervals = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value.ToString();
   Object IsUpload = dgvRecord.SelectedRows[0].Cells["IsUpload"].Value;
   Object RecordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   bool isLeakRecord = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value.ToString().ToUpper().Contains("LEAK");
   bool isVirtualRecord = !isLeakRecord;

   // The number written back to the grid is the one left in the viewer after it closes.
   using (VGfrmData frm = new VGfrmData(GetCurrentTemperatureUnit(), recordID.ToString(), ModelType)) {
    frm.RecordName = DataConverter.ObjectToString(recordName);
    frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
    frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
    frm.Tag = GetUnregualDatatable();
    frm.ShowDialog();
    if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
     dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
    }
   }
  }

  /// <summary>
  /// show form the 760 sereies record data.
  /// </summary>
  private void ShowFrmUnused() {
   // Dispatches on Model substrings in a fixed order: the first matching branch wins, and a model
   // matching none opens nothing.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
   string Intervals = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value.ToString();
   Object IsUpload = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   // Models containing 760 or 810 are tested first, so later branches never see them.
   if (ModelType.Contains("760") || ModelType.Contains("810")) {
    using (frm760UploadDataShow frm = new frm760UploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if ((ModelType.Contains("660") || ModelType.Contains("875")) && (!ModelType.Contains("1210") && !ModelType.Contains("875"))) {   //660系列  但不包括875 和1210
    using (frm660UploadDataShow frm = new frm660UploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("1210") || ModelType.Contains("875")) {   //416数据记录 1210 875
    using (frmUTCUploadDataShow frm = new frmUTCUploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("670") || ModelType.Contains("878") || ModelType.Contains("835") || ModelType.Contains("650")) {   //board type no.:67*  878 835
    using (frmRTCUploadDataShow frm = new frmRTCUploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("T02")|| ModelType.Contains("286") || ModelType.Contains("685")) {   //685
    // The status text is saved, replaced with a wait message while the viewer is constructed, and
    // restored before it is shown.
    string findingData = tsslRecordCount.Text;

    tsslRecordCount.Text = LangService.Resources["FindingData_Wait"];
    // Disabling the form blocks input while the constructor loads the record.
    this.Enabled = false;
    this.Cursor = Cursors.WaitCursor;
    using (frm685UploadDataShow frm = new frm685UploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     tsslRecordCount.Text = findingData;
     this.Enabled = true;
     this.Cursor = Cursors.Default;
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("Telveria793") || ModelType.Contains("Telveria783") || ModelType.Contains("Telveria773") || ModelType.Contains("ConST860(Liquid)") || ModelType.Contains("ConST860(Gas)") || ModelType.Contains("ConST860(Micro)")) {
    using (frmDataMPC2 frm = new frmDataMPC2(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("P02") || ModelType.Contains("820") || ModelType.Contains("821") || ModelType.Contains("822") || ModelType.Contains("836") || ModelType.Contains("MPC") || ModelType.Contains("780") || ModelType.Contains("770")) {
    using (frmData82X frm = new frmData82X(recordID.ToString(), GetCurrentTemperatureUnit(), ModelType.Contains("760"))) {
     frm.RecordName = DataConverter.ObjectToString(recordName);
     frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
     frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
     frm.Tag = GetUnregualDatatable();
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
     }
    }
   } else if (ModelType.Contains("761A") || ModelType.Contains("811A")) {
    // The last argument is always true for these models.
    using (frmDataAPC2 frm = new frmDataAPC2(recordID.ToString(), GetCurrentTemperatureUnit(), true)) {
     frm.RecordName = DataConverter.ObjectToString(recordName);
     frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
     frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
     frm.Tag = GetUnregualDatatable();
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
     }
    }
   } else if (ModelType.Contains("DPC2")) {
    ShowFrmMultiData();
   } else if (ModelType.Contains("PGC2") || ModelType.Contains("PGC2_S")) {
    using (frmPGC2UploadDataShow frm = new frmPGC2UploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.RecordName = DataConverter.ObjectToString(recordName);
     frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
     frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
     frm.Tag = GetUnregualDatatable();
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
     }
    }
   } else if (ModelType.Contains("DPG2") || ModelType.Contains("DPG3") || ModelType.Contains("P26b") || ModelType.Contains("P26c")|| ModelType.Contains("P26d")) {
    // P26b, P26c and P26d use the same viewer as DPG2 and DPG3 but without the ATM display.
    bool isShowATM = true;
    if (ModelType.Contains("P26b") || ModelType.Contains("P26c") || ModelType.Contains("P26d")) isShowATM = false;
    using (frmDPG2UploadDataShow frm = new frmDPG2UploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString(), GetCurrentTemperatureUnit(), isShowATM)) {
     frm.RecordName = DataConverter.ObjectToString(recordName);
     frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
     frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
     frm.Tag = GetUnregualDatatable();
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
     }
    }
   } else if (ModelType.Contains("DPCEX")) {
    using (frmDPCEXUploadDataShow frm = new frmDPCEXUploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("DDT")) {
    using (frmDDTUploadDataShow frm = new frmDDTUploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("DPC2")) {
    using (frmDDTUploadDataShow frm = new frmDDTUploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("CDP") || ModelType.Contains("160") || ModelType.Contains("161")) {
    ShowFrmHignSpeedData();
   } else if (ModelType.Contains("VirtualMult")) {
    using (frmVirtualMultUploadDataShow frm = new frmVirtualMultUploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   } else if (ModelType.Contains("PPI")) {
    using (frmPPIUploadDataShow frm = new frmPPIUploadDataShow(recordID.ToString(), startTime.ToString(), Intervals.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString())) {
     frm.ShowDialog();
     if (frm.RecordNumber != DataConverter.ObjectToString(recordNumber)) {
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     }
     frm.Close();
     frm.Dispose();
    }
   }

  }

  /// <summary>
  /// Export for one record: the same dispatch as the viewer, but each branch drives a hidden
  /// viewer's own export routine.
  /// </summary>
  private void ExportData(object param) {
   // The whole body runs on the UI thread; the calling thread blocks until it returns.
   this.Invoke(new MethodInvoker(() => {
    try {
     // No selection exports nothing.
     if (dgvRecord.SelectedRows == null || dgvRecord.SelectedRows.Count == 0) {
      return;
     }
     Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
     if (recordID == null || recordID is DBNull || recordID.ToString() == "") {
      return;
     }
     // Model text and virtual type together decide the export routine below.
     string model = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
     Object isVirtual = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value;
     // XML and CSV hold the record's fields and its readings, written to the file chosen here (the dialog starts in the
     // export directory).
     if (rbtnXML.Checked || rbtnCSV.Checked) {
      // An empty setting falls back to the software's documents folder.
      string defaultdir = DataAccess.SystemSet.Instance["DefaultDirectory"];
      SaveFileDialog sfd = new SaveFileDialog { InitialDirectory = string.IsNullOrEmpty(defaultdir) ? GlobalParameters.SoftwareMyDocumentsDirectoryPath : defaultdir, Filter = rbtnXML.Checked ? "XML File(*.xml)|*.xml" : "CSV File(*.csv)|*.csv", Title = LangService.Resources["DataManager_ExportFile"] };
      if (sfd.ShowDialog() != DialogResult.OK) {
       return;
      }
      // Readings are loaded only after the user has confirmed a file.
      DataTable readings = GetExportReadings(recordID.ToString());
      // Each call builds a fresh info table, which the XML and CSV writers then change in place.
      if (rbtnXML.Checked) ExportXMLSheet(readings, GetUnregualDatatable(), sfd.FileName, model); else ExportCSV(readings, GetUnregualDatatable(), sfd.FileName, model);
      return;
     }

     // As in the viewer, a non-empty type without LEAK counts as virtual.
     bool isLeakRecord = dgvRecord.SelectedRows[0].Cells["VirtualGaugeTypeID"].Value.ToString().ToUpper().Contains("LEAK");
     bool isVirtualRecord = !isLeakRecord;
     TempletStyleType t = (ExportHelper.NameList211Or273.Exists(name => model.Contains(name))) ? TempletStyleType.Original211 : TempletStyleType.MultiModule;
     if (string.IsNullOrEmpty(isVirtual.ToString())) {
      if (t == TempletStyleType.Original211) {
       // The 211/273 test comes before the high-speed test, so a model matching both lists uses
       // the single-record export.
       ExportSingleData();

      } else if (model.Contains("CDP") || model.Contains("160") || model.Contains("161")) {
       // High-speed models outside the 211/273 list get their own export.
       ExportHignSpeedData();
      
      } else if (t == TempletStyleType.MultiModule) {
       // ExportLogIIRecordUnUse repeats a Model dispatch like the viewer's, calling the Open
       // routines.
       ExportLogIIRecordUnUse();
      }
     } else if (isVirtualRecord) {
      // Virtual gauge records export through VGfrmData.
      ExportLogIIVirtual();
     } else if (isLeakRecord) {
      // Leak records export through the leak viewer.
      ExportLogIILeak();
     }
    } catch (Exception ex) {
     // Errors are logged only; the user gets no message from this level.
     LogWrapper.Exception(ex);
    }
   }));
  }

  /// <summary>
  /// The record's readings for the XML and CSV exports, the temperature in the chosen unit as the record's viewer shows
  /// it (frmDPGData.GetTempertature); an absent one (NaN) is left empty.
  /// </summary>
  private LogIIPressureDataTable GetExportReadings(string recordID) {
   // Readings are loaded by record ID, and their Temperature text is rewritten in place below.
   LogIIPressureDataTable readings = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
   foreach (LogIIPressureRow row in readings) {
    double t;
    // For example 25 becomes 77.0 with Fahrenheit checked; Kelvin adds 273.15, and Celsius keeps
    // the value, each to one decimal. Text that does not parse also becomes empty.
    row.Temperature = !double.TryParse(row.Temperature, out t) || double.IsNaN(t) ? "" : (rbtF.Checked ? t * 9 / 5 + 32 : rbtK.Checked ? t + 273.15 : t).ToString("F1");
   }
   return readings;
  }

  /// <summary>
  /// Merged export: check the selection is compatible, ask for a target, build one workbook per
  /// record in a temp folder, merge them, insert charts, then optionally convert to PDF.
  /// </summary>
  private void ExportMergeData(object param) {
   // Runs on the UI thread like single export; the merge steps below are called in a fixed order.
   this.Invoke(new MethodInvoker(() => {
    try {
     // The PDF choice is copied to a second flag because the save dialog step can change it from
     // the chosen file extension.
     frmDataManager.IsChoosePDFExport = frmDataManager.IsChoosePDF;
     // Unkbown survives only when the check fails, and in that case the method has already
     // returned.
     TempletStyleType tempsheetstyle = TempletStyleType.Unkbown;

     List<String> arrFileName = new List<String>();
     // Keys are report sheet names; values are the chart image files for that record.
     Dictionary<string, List<String>> DicSheetNameToImage = new Dictionary<string, List<string>>();
     bool IsUseXlsx = false;
     // Sets the template style and whether output is xlsx; false means a message was shown or
     // nothing is selected.
     bool isCanBeExport = IsMeetMergeExport(ref tempsheetstyle, ref IsUseXlsx);
     if (!isCanBeExport)
       return;

     // The dialog object is passed on so later steps use the chosen file name, which may be
     // rewritten to .xls.
     SaveFileDialog xBrowser = new SaveFileDialog();
     isCanBeExport = UserSelectContents(tempsheetstyle, ref xBrowser, ref IsUseXlsx);
     if (!isCanBeExport)
       return;
     // Temp folders and the temp template are cleared first so files from a previous export cannot
     // be merged in.
     DeleteCacheAndCreateFolder();
     try {
      List<ExportHelper> Listmeh = new List<ExportHelper>();

      // Builds one temp workbook per selected row and collects its file name, sheet names and
      // chart images.
      CovertDataToExcel(tempsheetstyle, ref arrFileName, ref DicSheetNameToImage, ref Listmeh);

      // Merges the temp workbooks into the chosen file.
      SummaryExcel(tempsheetstyle, xBrowser, ref arrFileName, ref Listmeh, ref IsUseXlsx);
     } catch (Exception ex) {
      // On failure the temp files are removed here, because AddReportToExcel, whose cleanup runs
      // in a finally, is never reached.
      if (Directory.Exists(GlobalParameters.ExportTempFolderDir)) {
       Directory.Delete(GlobalParameters.ExportTempFolderDir, true);
      }
      if (Directory.Exists(GlobalParameters.ExportImageTempFolderDir)) {
       Directory.Delete(GlobalParameters.ExportImageTempFolderDir, true);
      }
      if (File.Exists(GlobalParameters.ExportTempTemplatePath)) {
       File.Delete(GlobalParameters.ExportTempTemplatePath);
      }

      LogWrapper.Exception(ex);
      MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
      return;
     }
     // Runs only after a successful merge; its own finally clears the temp folders.
     AddReportToExcel(tempsheetstyle, xBrowser, ref DicSheetNameToImage);
     // Without PDF this is the path offered to open.
     String ResultFilePath = xBrowser.FileName;
     if (frmDataManager.IsChoosePDFExport) {
      string pdfpath = xBrowser.FileName;
      // The PDF path is the workbook path with .xls replaced by .PDF; the workbook is deleted only
      // after conversion succeeds.
      ResultFilePath = pdfpath.Replace(".xls", ".PDF");
      // If conversion fails the method returns without a message, and the workbook stays in place.
      if (ExportHelper.XLSConvertToPDF(xBrowser.FileName, ResultFilePath)) {
       if (System.IO.File.Exists(xBrowser.FileName)) {
        try {
         System.IO.File.Delete(xBrowser.FileName);
        } catch (Exception ex) {
         LogWrapper.Exception(ex);
        }
       }
      } else {
       return;
      }
     }
     if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
      // Process.Start with a file path opens it in the program registered for its extension.
      Process.Start(ResultFilePath);
     }
    } catch (Exception ex) {
     // Errors outside the merge block are logged without a message.
     LogWrapper.Exception(ex);
    }
   }));
  }

  /// <summary>
  /// export single single data.
  /// </summary>
  private void ExportSingleData() {
   // Reads the first selected row; only the ID, name, number and serial are used by this routine.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   // The manager is held topmost while the helper form is shown, then released after a short wait
   // so the helper does not come to the front during export.
   TopMost = true;
   // Passes false as the last argument, unlike ShowFrmSingleData, which passes whether the model
   // contains 760.
   frmSingleData frm = new frmSingleData(recordID.ToString(), GetCurrentTemperatureUnit(), false);
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   // Show rather than ShowDialog, so this method keeps control and can call Export while the form
   // is open.
   frm.Show();
   // The wait blocks the UI thread for half a second.
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   // The viewer's Export is given a fresh object as its parameter.
   frm.Export(new object());
   // Export may assign a new record number, so the grid cell is refreshed afterward.
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   // Close disposes a form that was shown with Show, so no using block is needed.
   frm.Close();
  }

  /// <summary>
  /// export multi-date.
  /// </summary>
  private void ExportMultiData() {
    // Reached only for DPC2 models from ExportLogIIRecordUnUse.
    Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
    Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
    Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
    Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
    Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
    Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

    TopMost = true;
    // This viewer takes the record fields as constructor strings, so every listed cell must be
    // non-null.
    frmMultiData frm = new frmMultiData(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
    frm.ShowInTaskbar = false;
    frm.RecordName = DataConverter.ObjectToString(recordName);
    frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
    frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
    frm.Tag = GetUnregualDatatable();
    frm.Show();
    System.Threading.Thread.Sleep(500);
    TopMost = false;
    // After export the viewer's RecordNumber is written back to the grid.
    frm.Export(new object());
    dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
    frm.Close();
  }

  /// <summary>
  /// export hignspeed board data
  /// </summary>
  private void ExportHignSpeedData() {
      // Same hidden-viewer pattern as ExportSingleData, with the high-speed viewer.
      Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
      Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
      Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
      Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
      Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
      Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

      TopMost = true;
      // The last argument is false, as in the single-record export.
      frmHignSpeedData frm = new frmHignSpeedData(recordID.ToString(), GetCurrentTemperatureUnit(), false);
      frm.ShowInTaskbar = false;
      frm.RecordName = DataConverter.ObjectToString(recordName);
      frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
      frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
      frm.Tag = GetUnregualDatatable();
      frm.Show();
      System.Threading.Thread.Sleep(500);
      TopMost = false;
      frm.Export(new object());
      dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
      frm.Close();
  }

  /// <summary>
  /// export virtual data.
  /// </summary>
  private void ExportLogIIVirtual() {
   // Unlike the other export routines, this one does not write the record number back to the grid
   // after export.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   string model = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
   TopMost = true;
   VGfrmData frm = new VGfrmData(GetCurrentTemperatureUnit(), recordID.ToString(), model);
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   // The virtual viewer's Export is called without arguments.
   frm.Export();
   frm.Close();
  }

  /// <summary>
  /// Leak export uses the same constructor as the leak viewer, including radioButton3's state.
  /// </summary>
  private void ExportLogIILeak() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   // The third argument is always true, matching the viewer path.
   frmLeakData frm = new frmLeakData(recordID.ToString(), GetCurrentTemperatureUnit(), true,radioButton3.Checked);
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export();
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// Branch order differs from ShowFrmUnused: 650 and 835 go with 660 here, and 875 is taken by
  /// Open660 rather than the 1210 viewer. A model matching none, such as one containing only 1210,
  /// exports nothing.
  /// </summary>
  private void ExportLogIIRecordUnUse() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   string ModelType = dgvRecord.SelectedRows[0].Cells["Model"].Value.ToString();
   string Intervals = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value.ToString();
   Object IsUpload = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   if (ModelType.Contains("760") || ModelType.Contains("810")) {
    Open760();
   } else if (ModelType.Contains("660") || ModelType.Contains("875") || ModelType.Contains("650") || ModelType.Contains("835")) {
    Open660();
   } else if (ModelType.Contains("670") || ModelType.Contains("878")) {
    Open670();
   } else if (ModelType.Contains("286") || ModelType.Contains("685")) {
    Open685();
   } else if (ModelType.Contains("Telveria793") || ModelType.Contains("Telveria783") || ModelType.Contains("Telveria773") || ModelType.Contains("ConST860(Liquid)") || ModelType.Contains("ConST860(Gas)") || ModelType.Contains("ConST860(Micro)")) {
    OpenMPC2();
   } else if (ModelType.Contains("P02") || ModelType.Contains("820") || ModelType.Contains("821") || ModelType.Contains("822") || ModelType.Contains("836") || ModelType.Contains("MPC") || ModelType.Contains("780") || ModelType.Contains("770")) {
    Open82X();
   } else if (ModelType.Contains("761A") || ModelType.Contains("811A")) {
    OpenAPC2();
   } else if (ModelType.Contains("PGC2") || ModelType.Contains("PGC2_S")) {
    OpenPGC2();
   } else if (ModelType.Contains("DPG2") || ModelType.Contains("DPG3") || ModelType.Contains("P26b") || ModelType.Contains("P26c") || ModelType.Contains("P26d")) {
    // ATM display is on only for DPG2 or DPG3; the P26 models pass false.
    OpenDPG2(ModelType.Contains("DPG2") || ModelType.Contains("DPG3"));
   } else if (ModelType.Contains("DPC2")) {
    ExportMultiData();
   } else if (ModelType.Contains("DPCEX")) {
    OpenDPCEX();
   } else if (ModelType.Contains("DDT")) {
    OpenDDT();
   } else if (ModelType.Contains("VirtualMult")) {
    OpenVirtualMult();
   } else if (ModelType.Contains("PPI")) {
    OpenPPI();
   }

  }

  /// <summary>
  /// delete virtual record.
  /// </summary>
  /// <param name="recordID"></param>
  private void DeleteVirtualData(string recordID) {
   // Errors are logged only; a failure partway leaves the remaining rows in place.
   try {
    // The main record goes first; each gauge info row then has its readings removed, then itself.
    Boolean result = DataAccess.LogIIRecord.Instance.Delete(recordID);
    VGDataSet.VGSingleGaugeInfosDataTable dt = VGSingleGaugeInfo.Instance.GetDataByRecordID(recordID);
    foreach (VGDataSet.VGSingleGaugeInfosRow row in dt) {
     // Readings are deleted by the gauge info ID, not by the record ID.
     DataAccess.LogIIPressure.Instance.Delete(row.VGSingGaugeInfoID);
     VGSingleGaugeInfo.Instance.DeleteByID(row.VGSingGaugeInfoID);
    }
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
   }
  }

  /// <summary>
  /// delete alarm data if alarm.
  /// </summary>
  /// <param name="recordID"></param>
  private void DeleteAlarmData(string recordID) {
   // Both the single-channel and the multi-channel alarm tables are cleared for the record ID;
   // failures are logged.
   try {
    BrareLia.DataAccess.NewDSet.Alarm.Instance.Delete(recordID);
    MultiChannelAlarm.Instance.Delete(recordID);
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
   }
  }

  /// <summary>
  /// delete adt760chaannelinfo
  /// </summary>
  /// <param name="recordID"></param>
  /// <param name="model"></param>
  private void Delete760Data(string recordID, string model) {
      // Channel info IDs are read before the channel info rows are deleted, because the data
      // deletion below uses them.
      try {
          List<string> adt760Channelinfoids = new List<string>();
          List<ADT760ChannelDataDataTable> adt760ChannelDatas = new List<ADT760ChannelDataDataTable>();
          ADT760ChannelInfoDataTable arr = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);
          bool delete1, delete2;
          for (int i = 0; i < arr.Rows.Count; i++) {
              // Column 0 of each channel info row holds its ID.
              adt760Channelinfoids.Add(arr.Rows[i].ItemArray[0].ToString());
          }

          //delete record
          delete1 = DataAccess.LogIIRecord.Instance.Delete(recordID);

          //delete channelinfo
          delete2= DataAccess.ADT760ChannelInfo.Instance.Delete(recordID);

          //delete channeldata
          if (model.Contains("DPG2") || model.Contains("PGC2")) {

              // For DPG2 and PGC2 models, channel data is deleted once per stored channel info ID.
              for (int i = 0; i < adt760Channelinfoids.Count; i++) {
                  try {
                      bool delete3 = DataAccess.ADT760ChannelData.Instance.Delete(adt760Channelinfoids[i]);
                  }
                  catch (Exception ex) {
                      LogWrapper.Exception(ex);
                  }
              }
          } else if (model.Contains("DDT") || model.Contains("DPCEX") || model.Contains("DPC2")) {
              // For DDT, DPCEX and DPC2 the ID is the record ID with the index appended, e.g.
              // record R with 3 channels gives R0, R1 and R2.
              for (int i = 0; i < adt760Channelinfoids.Count; i++) {
                  try {
                      bool delete3 = DataAccess.ADT760ChannelData.Instance.Delete(recordID + i);
                  } catch (Exception ex) {
                      LogWrapper.Exception(ex);
                  }
              }
          }


          else {
              // Other models try two IDs per entry of the module type list: the record ID plus the
              // type name, and the record ID plus the index.
              for (int i = 0; i < ModuleTypeList.Instance.Count; i++) {
                  // Each attempt has its own catch, so one failed delete does not stop the rest.
                  try {
                      bool delete3 = DataAccess.ADT760ChannelData.Instance.Delete(recordID + ModuleTypeList.Instance[i]);
                      delete3 = DataAccess.ADT760ChannelData.Instance.Delete(recordID+i);
                  } catch (Exception ex) {
                      LogWrapper.Exception(ex);
                  }
              }
          }


      } catch (Exception e) {
          LogWrapper.Exception(e);
      }
  }

  /// <summary>
  /// Exporte DPG2.
  /// </summary>
  /// <param name="isShowATM"></param>
  private void OpenDPG2(bool isShowATM) {
   // Exports a DPG2-family record through its viewer, shown off the taskbar.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmDPG2UploadDataShow frm = new frmDPG2UploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString(), GetCurrentTemperatureUnit(), isShowATM);
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   // Export takes a name string, whose value differs per viewer.
   frm.Export("frmDPG2UploadDataShow");
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// Same pattern for PGC2 records.
  /// </summary>
  private void OpenPGC2() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmPGC2UploadDataShow frm = new frmPGC2UploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export("frmPGC2UploadDataShow");
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// Export APC2 data.
  /// </summary>
  private void OpenAPC2() {
   // APC2 export; the last constructor argument is always true.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmDataAPC2 frm = new frmDataAPC2(recordID.ToString(), GetCurrentTemperatureUnit(), true);
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export();
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// Export MPC2 data;
  /// </summary>
  private void OpenMPC2() {
   // This viewer gets no name, number, serial or Tag properties; all record fields go through the
   // constructor.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmDataMPC2 frm = new frmDataMPC2(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export("frmDataMPC2");
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
   frm.Close();
  }

  /// <summary>
  /// Export P02 data.ADT681 AND ADT672
  /// </summary>
  private void Open82X() {
   // Export for the 82X-style models; the last constructor argument is false.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmData82X frm = new frmData82X(recordID.ToString(), GetCurrentTemperatureUnit(), false);
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export();
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// Export 685 record data.
  /// </summary>
  private void Open685() {
   // The status text and disabled state wrap only the constructor, as in the viewer branch for
   // these models.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;

   string findingData = tsslRecordCount.Text;
   tsslRecordCount.Text = LangService.Resources["FindingData_Wait"];
   this.Enabled = false;
   this.Cursor = Cursors.WaitCursor;
   frm685UploadDataShow frm = new frm685UploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   tsslRecordCount.Text = findingData;
   this.Enabled = true;
   this.Cursor = Cursors.Default;
   frm.Show();
   Thread.Sleep(500);
   TopMost = false;
   // Open685, Open660, Open670 and Open760 all pass the same name string to Export.
   frm.Export("frm760Upload");
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
   frm.Close();
  }

  /// <summary>
  /// Export 660 record data.
  /// </summary>
  private void Open660() {
   // The 660 viewer is built with constructor arguments only, then exported.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frm660UploadDataShow frm = new frm660UploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.Show();
   Thread.Sleep(500);
   TopMost = false;
   frm.Export("frm760Upload");
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
   frm.Close();
  }

  /// <summary>
  /// export ADT670 series board record data.ADT670 and ADT678
  /// </summary>
  private void Open670() {
   // Used for models containing 670 or 878.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmRTCUploadDataShow frm = new frmRTCUploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.Show();
   Thread.Sleep(500);
   TopMost = false;
   frm.Export("frm760Upload");
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
   frm.Close();
  }

  /// <summary>
  /// Export 760 record data.
  /// </summary>
  private void Open760() {
   // Used for models containing 760 or 810.
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frm760UploadDataShow frm = new frm760UploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.Show();
   Thread.Sleep(500);
   TopMost = false;
   frm.Export("frm760Upload");
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumberResult;
   frm.Close();
  }

  /// <summary>
  /// DDT export sets the properties as well as the constructor arguments.
  /// </summary>
  private void OpenDDT() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmDDTUploadDataShow frm = new frmDDTUploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export();
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// VirtualMult export follows the same pattern as DDT.
  /// </summary>
  private void OpenVirtualMult() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmVirtualMultUploadDataShow frm = new frmVirtualMultUploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export();
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// DPCEX export follows the same pattern as DDT.
  /// </summary>
  private void OpenDPCEX() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmDPCEXUploadDataShow frm = new frmDPCEXUploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export();
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// PPI export follows the same pattern as DDT.
  /// </summary>
  private void OpenPPI() {
   Object recordID = dgvRecord.SelectedRows[0].Cells["RecordID"].Value;
   Object startTime = dgvRecord.SelectedRows[0].Cells["StartDateTime"].Value;
   Object interval = dgvRecord.SelectedRows[0].Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value;
   Object recordName = dgvRecord.SelectedRows[0].Cells["RecordName"].Value;
   Object recordNumber = dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value;

   TopMost = true;
   frmPPIUploadDataShow frm = new frmPPIUploadDataShow(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
   frm.ShowInTaskbar = false;
   frm.RecordName = DataConverter.ObjectToString(recordName);
   frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
   frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells["SerialNumber"].Value);
   frm.Tag = GetUnregualDatatable();
   frm.Show();
   System.Threading.Thread.Sleep(500);
   TopMost = false;
   frm.Export();
   dgvRecord.SelectedRows[0].Cells["RecordNumber"].Value = frm.RecordNumber;
   frm.Close();
  }

  /// <summary>
  /// export single-sheet excel.
  /// </summary>
  /// <param name="dgvRecordRow"></param>
  /// <param name="fileName"></param>
  /// <param name="imagePath"></param>
  private void ExportSingle(DataGridViewRow dgvRecordRow, string fileName, ref List<string> imagePath) {
   // The outer catch shows the raw exception text; the inner one around file work shows the
   // localized failure text.
   try {
    // RecordID and RecordNumber are read from the row passed in, not from the grid selection.
    string recordID = dgvRecordRow.Cells["RecordID"].Value.ToString();
    string recordNumber = dgvRecordRow.Cells["RecordNumber"].Value.ToString();
    // A record without a number gets the next certificate number; the counter is advanced and
    // saved only if writing it to the record succeeded, so a failed write does not consume a
    // number.
    if (string.IsNullOrEmpty(recordNumber)) {
     CertificateNumber cn = new CertificateNumber();
     cn.LoadSetting();
     recordNumber = cn.ToString();
     bool updateRecordNumberResult = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(recordID, recordNumber);
     if (updateRecordNumberResult) {
      cn.CertNumber++;
      cn.Save();
     }
    }
    try {
     if (fileName.Contains(".PDF")) {
      frmDataManager.IsChoosePDFExport = true;
      // A PDF target is written as .xls first and converted afterwards, e.g. report.PDF is built
      // as report.xls. The replace is case-sensitive, so only an upper-case .PDF triggers it.
      fileName = fileName.Replace(".PDF", ".xls");
     } else {
      frmDataManager.IsChoosePDFExport = false;
     }
    } catch (Exception ex) {
     LogWrapper.Exception(ex);
    }
    LogIIPressureDataTable dt = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
    DataTable unregualDatatable = null;
    // The index below needs this form's Tag to hold the info table; it is not built from the row
    // passed in.
    if (Tag != null) {
     unregualDatatable = (DataTable)Tag;
    }

    // Row 12 of the info table holds RecordNumber (the thirteenth field added by
    // GetUnregualDatatable), so a newly assigned number replaces the stale one.
    if (unregualDatatable.Rows[12][1].ToString() != recordNumber) {
     unregualDatatable.Rows[12][1] = recordNumber;
    }
    String templatePath = string.Empty;
    // The shipped English template is the default, replaced by the current language's file for
    // other languages.
    templatePath = Application.StartupPath + "\\Templates\\Template_en-US_WithoutT.xls";
    if (!SoftwareLangService.CurrentLanguageName.Equals("en-US")) {
     templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xls", SoftwareLangService.CurrentLanguageName);
    }
    // With the Custom template style the template is read from the custom folder, seeded from the
    // shipped copy on first use.
    if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom") {
     templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_WithoutT.xls", SoftwareLangService.CurrentLanguageName);
     if (!File.Exists(templatePath)) {
      File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xls", SoftwareLangService.CurrentLanguageName), templatePath);
     }
    }
    try {
     // The template is copied over the target, so the target starts as a copy of the template.
     System.IO.File.Copy(templatePath, fileName, true);
     // The read-only flag that a copied template may carry is removed before writing.
     Utilities.RemoveFileReadOnly(fileName);
     int startLine = 0;
     // Writes the readings with the viewColumns names and the info table into the copy.
     ExportHelper.DataTable211ExcelbookNPOI(dt, unregualDatatable, viewColumns.ToArray(), fileName, "ADT681,ADT672", false, ref startLine, "");

     //Copy chart
     string imageSheetName = "Chart";
     List<BitmapSource> imageList = new List<BitmapSource>();
     // Chart images are taken from every WPF chart hosted in panel1, fitted to view first so the
     // screenshot shows all data.
     foreach (Control ctrl in panel1.Controls) {
      // Controls are checked by type; only ElementHost children add a chart image.
      if (ctrl is ElementHost) {
       ElementHost host = (ElementHost)ctrl;
       ((ChartView)host.Child).FitToView();
       TimeAxisLineChart chart = new TimeAxisLineChart();
       chart = ((ChartView)host.Child).plotter;
       imageList.Add(chart.CreateScreenshot());
      }
     }
     // Images go to a sheet named Chart.
     ExportHelper.ExportExcel(fileName, imageSheetName, imageList);
     String ResultFilePath = fileName;
     if (frmDataManager.IsChoosePDFExport) {
      string pdfpath = fileName;
      ResultFilePath = pdfpath.Replace(".xls", ".PDF");
      // The workbook is deleted only after a successful conversion; otherwise an error is shown
      // and the workbook stays.
      if (ExportHelper.XLSConvertToPDF(fileName, ResultFilePath)) {
       if (System.IO.File.Exists(fileName)) {
        try {
         System.IO.File.Delete(fileName);
        } catch (Exception ex) {
         LogWrapper.Exception(ex);
        }
       }
      } else {
       MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
       LogWrapper.Info("XLSConvertToPDF false");
       return;
      }
     }
     // The user may open the result, which is either the workbook or the PDF.
     if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
      Process.Start(ResultFilePath);
     }
    } catch (Exception ex) {
     LogWrapper.Exception(ex);
     MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
     return;
    }
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
   }
  }

  /// <summary>
  /// export multiple-sheet excel.
  /// </summary>
  /// <param name="dgvRecordRow"></param>
  /// <param name="imagePathList"></param>
  private void ExportMultiple(DataGridViewRow dgvRecordRow, ref int sheetNum, string path, ref List<string> imagePathList) {
   // Same number-assignment rule as ExportSingle; the multi-channel template is used instead.
   try {
    string recordID = dgvRecordRow.Cells["RecordID"].Value.ToString();
    string recordNumber = dgvRecordRow.Cells["RecordNumber"].Value.ToString();
    if (string.IsNullOrEmpty(recordNumber)) {
     CertificateNumber cn = new CertificateNumber();
     cn.LoadSetting();
     recordNumber = cn.ToString();
     bool updateRecordNumberResult = DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(recordID, recordNumber);
     if (updateRecordNumberResult) {
      cn.CertNumber++;
      cn.Save();
     }
    }

    LogIIPressureDataTable dtLogIIRecord = DataAccess.LogIIPressure.Instance.GetDataByRecordID(recordID);
    ADT760ChannelInfoDataTable dtChannelInfo = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(recordID);
    DataTable unregualDatatable = null;
    if (Tag != null) {
     unregualDatatable = (DataTable)Tag;
    }
    String templatePath = string.Empty;
    // With the Custom style, the multi-channel template is read from the custom folder and copied
    // there from the shipped file if missing.
    if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom") {
     templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_MultiChannels.xls", SoftwareLangService.CurrentLanguageName);
     if (!File.Exists(templatePath)) {
      File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_MultiChannels.xls", SoftwareLangService.CurrentLanguageName), templatePath);
     }
    } else {
     templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_MultiChannels.xls", SoftwareLangService.CurrentLanguageName);
    }
    try {
     string fileName = path;
     System.IO.File.Copy(templatePath, fileName, true);
     Utilities.RemoveFileReadOnly(fileName);
     // GetGlobalTable flattens every channel into one table, one row per sample index.
     DataTable dtGlobal = GetGlobalTable(dtChannelInfo, dgvRecordRow);

     // Every column of the flattened table is exported, in table order.
     List<string> allColumnNames = new List<string>();
     for (int i = 0; i < dtGlobal.Columns.Count; i++) {
      allColumnNames.Add(dtGlobal.Columns[i].ColumnName);
     }

     // sheetNum is reset to 1 before the helper writes data sheets and reports through ref how
     // many were used.
     sheetNum = 1;
     ExportHelper.DataTableMultiExcelbookNPOI(dtChannelInfo, dtGlobal, unregualDatatable, allColumnNames.ToArray(), fileName, "ADT760Upload", ref sheetNum);

     //Copy chart
     string imageSheetName = "Chart";
     List<BitmapSource> imageList = new List<BitmapSource>();
     foreach (Control ctrl in panel1.Controls) {
      if (ctrl is ElementHost) {
       ElementHost host = (ElementHost)ctrl;
       ((ChartView)host.Child).FitToView();
       TimeAxisLineChart chart = new TimeAxisLineChart();
       chart = ((ChartView)host.Child).plotter;
       imageList.Add(chart.CreateScreenshot());
      }
     }
     // This overload also returns the saved image paths through imagePathList.
     ExportHelper.ExportExcel(fileName, imageSheetName, imageList, ref imagePathList);
    } catch (Exception ex) {
     LogWrapper.Exception(ex);
     MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
     return;
    }
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
   }
  }

  /// <summary>
  /// Builds one table: ID, Time, then one column per channel named by its sensor name (column 5 of
  /// the channel info row).
  /// </summary>
  private DataTable GetGlobalTable(ADT760ChannelInfoDataTable dtChannelInfo, DataGridViewRow dgvRecordRow) {
   // Start time, interval, serial and name come from the row passed in.
   string startDateTime = dgvRecordRow.Cells["StartDateTime"].Value.ToString();
   Object interval = dgvRecordRow.Cells["CollectInterval"].Value;
   Object serialNumber = dgvRecordRow.Cells["SerialNumber"].Value;
   Object recordName = dgvRecordRow.Cells["RecordName"].Value;

   DataTable dtGlobal = new DataTable();
   DataColumn dcId = new DataColumn("ID");//需要新增才能对应 
   dtGlobal.Columns.Add(dcId);
   DataColumn dcTime = new DataColumn("Time");//需要新增才能对应
   dtGlobal.Columns.Add(dcTime);

   List<string> lstChannelInfoID = new List<string>();
   List<string> lstChannelSensorName = new List<string>();

   for (int i = 0; i < dtChannelInfo.Rows.Count; i++) {
    lstChannelInfoID.Add(dtChannelInfo.Rows[i].ItemArray[0].ToString());
    string channelList = dtChannelInfo.Rows[i].ItemArray[5].ToString();
    lstChannelSensorName.Add(channelList);
   }

   foreach (string channelName in lstChannelSensorName) {
    // Two channels with the same sensor name make Columns.Add throw, since DataTable column names
    // must be unique.
    DataColumn dcChannel = new DataColumn(channelName);
    dtGlobal.Columns.Add(dcChannel);
   }


   List<ADT760ChannelDataDataTable> dtChannelDatas = new List<ADT760ChannelDataDataTable>();
   for (int i = 0; i < lstChannelInfoID.Count; i++) {
    // Each channel's data is loaded once and kept by position, so index j here matches
    // lstChannelSensorName[j].
    ADT760ChannelDataDataTable dtChannelData = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(lstChannelInfoID[i]);
    dtChannelDatas.Add(dtChannelData);
   }

   // Channel 0 sets the row count and time base; every other channel is read by the same index, so
   // each must have at least as many rows.
   ADT760ChannelDataDataTable dtChannelDataTime = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(lstChannelInfoID[0]);

   // DateTime.Parse uses the current culture, so the start time text must be in a form it accepts.
   DateTime dtCollectDateTime = DateTime.Parse(startDateTime);
   // The interval is read as a number of seconds by AddSeconds below.
   double dInterval = Convert.ToDouble(interval);
   for (int i = 0; i < dtChannelDataTime.Rows.Count; i++) {
    DataRow dr = dtGlobal.NewRow();
    // The ID column is 1-based.
    dr[0] = i + 1;
    // If channel 0's first row has no stored time, times are computed from the start plus index
    // times interval, e.g. a 10 s interval gives row 3 at start + 30 s; otherwise channel 0's
    // stored times are used.
    if (string.IsNullOrEmpty(dtChannelDatas[0].Rows[0].ItemArray[3].ToString())) {
     dr[1] = dtCollectDateTime.AddSeconds(dInterval * i);
     for (int j = 0; j < dtChannelDatas.Count; j++) {
      if (!string.IsNullOrEmpty(dtChannelDatas[j].Rows[i].ItemArray[1].ToString())) {
       // Values are rounded to 4 decimals; empty samples leave the cell blank.
       dr[lstChannelSensorName[j]] = Math.Round(Convert.ToDouble(dtChannelDatas[j].Rows[i].ItemArray[1]), 4);
      }
     }
     dtGlobal.Rows.Add(dr);
    } else {
     // Stored times come from column 3 of channel 0 for every row.
     dr[1] = dtChannelDatas[0].Rows[i].ItemArray[3];
     for (int j = 0; j < dtChannelDatas.Count; j++) {
      if (!string.IsNullOrEmpty(dtChannelDatas[j].Rows[i].ItemArray[1].ToString())) {
       dr[lstChannelSensorName[j]] = Math.Round(Convert.ToDouble(dtChannelDatas[j].Rows[i].ItemArray[1]), 4);
      }
     }
     dtGlobal.Rows.Add(dr);
    }
   }
   return dtGlobal;
  }
  #endregion

  #region For Mergeex211

  /// <summary>
  /// Merge export needs every selected row in one family: all 211/273 models, or all high-speed;
  /// any virtual or leak row or any mix is refused.
  /// </summary>
  private bool IsMeetMergeExport(ref TempletStyleType tempetStyle, ref bool isUsexlsx) {
   // An empty selection returns false without a message.
   if (dgvRecord.SelectedRows.Count == 0) {
    return false;
   } else {
    int count = 0;
    int HsdCount = 0;
            int CalHsdCount = 0;
            for (int i = 0; i < dgvRecord.SelectedRows.Count; i++) {
                string ModelType = dgvRecord.SelectedRows[i].Cells["Model"].Value.ToString();
                // Any virtual or leak row refuses the whole selection at once.
                if (!string.IsNullOrEmpty(dgvRecord.SelectedRows[i].Cells["VirtualGaugeTypeID"].Value.ToString())) {
                    MessageBox.Show(LangService.Resources["SelectSuitableRecord"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                // Counts rows whose model is in the 211/273 list.
                if (ExportHelper.NameList211Or273.Exists(name => ModelType.Contains(name))) {
                    count++;
                }

                // High-speed rows are told apart by their interval text, which decides which count
                // they join.
                if (ModelType.Contains("160") || ModelType.Contains("CDP") || ModelType.Contains("161")) {
                    string Frequency = dgvRecord.SelectedRows[i].Cells["CollectInterval"].Value.ToString();

                    // HsdCount is never increased, so the all-high-speed xlsx path is taken only
                    // when the selection is empty, which the first check excludes.
                    if (Frequency.Contains("Hz") && (int)dgvRecord.SelectedRows[i].Cells["Counts"].Value < 400000) {
                        // A Hz-rated high-speed row with fewer than 400000 counts is skipped
                        // before the count below, so it cannot make the selection all calculated
                        // high-speed.
                        continue; 
                    }
                    if (!Frequency.Contains("Hz")) {
                        // Rows whose interval has no Hz unit count toward the xls high-speed path.
                        CalHsdCount++;
                    }
                }
            }

            // Every selected row must be in the 211/273 list for the single-record merge.
            if (count == dgvRecord.SelectedRows.Count) {
                // The update guide is shipped next to the templates under a fixed English name.
                String templateVideoPath = Application.StartupPath + "\\TemplatesVideo\\Template_en-US.mp4";

                bool isTemplateType = true;//是否显示T温度值
                tempetStyle = TempletStyleType.Original211;
                // The template with the temperature column is checked.
                string originalTemplateFilePath = SetTemplatePath(isTemplateType);

                // The merge step finds chart positions by cell comment, so a template without
                // comments is rejected and the user is offered the update guide.
                if (ExportHelper.CheckIsTheTemplateVersion(originalTemplateFilePath) != TemplateVersion.WithComment) {
                    if (MessageBox.Show(LangService.Resources["211TemplateDontSupportMultiExportPleaseUpdate"], LangService.Resources["Info"], MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) {
                        // The guide text file has the same name as the video, with txt in place of
                        // mp4.
                        string videoFile = templateVideoPath.Replace("mp4", "txt");
                        System.Diagnostics.Process.Start(videoFile);
                        System.Diagnostics.Process.Start(templateVideoPath);
                    }
                    return false;
                }
            } else if (HsdCount == dgvRecord.SelectedRows.Count || CalHsdCount == dgvRecord.SelectedRows.Count) {
                // The xlsx flag is set only on the all-Hz path.
                if (HsdCount == dgvRecord.SelectedRows.Count) isUsexlsx = true;
                else isUsexlsx = false;
                 String templateVideoPath = Application.StartupPath + "\\TemplatesVideo\\Template_en-US.mp4";
                 bool isTemplateType = true;//是否显示T温度值
                 tempetStyle = TempletStyleType.HignSpeedDPS_EX;
                 // The high-speed template comes from the high-speed viewer's own path helper.
                 string originalTemplateFilePath = frmHignSpeedData.SetTemplatePath(isTemplateType);
                 if (ExportHelper.CheckIsTheTemplateVersion(originalTemplateFilePath) != TemplateVersion.WithComment) {
                     if (MessageBox.Show(LangService.Resources["211TemplateDontSupportMultiExportPleaseUpdate"], LangService.Resources["Info"], MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK) {
                         string videoFile = templateVideoPath.Replace("mp4", "txt");
                         System.Diagnostics.Process.Start(videoFile);
                         System.Diagnostics.Process.Start(templateVideoPath);
                     }
                     return false;
                 } 
            } else {
             MessageBox.Show(LangService.Resources["SelectSuitableRecord"], LangService.Resources["Info"], MessageBoxButtons.OK, MessageBoxIcon.Information);
             return false;
            }
    // Reached only when one of the two family checks passed.
    return true;
   }
  }

  /// <summary>
  /// Returns false when the dialog is cancelled or the style has no merge template.
  /// </summary>
  private bool UserSelectContents(TempletStyleType tempetStyle, ref SaveFileDialog xBrowser, ref bool isUsexlsx) {
   string defaultdir = DataAccess.SystemSet.Instance["DefaultDirectory"];
   if (string.IsNullOrEmpty(defaultdir)) {
    defaultdir = GlobalParameters.SoftwareMyDocumentsDirectoryPath;
   }
   xBrowser.InitialDirectory = defaultdir;

   // The xlsx flag from the family check picks the workbook extension.
   String Ext = isUsexlsx ? "Excel Files(*.xlsx)|*.xlsx" : "Excel Files(*.xls)|*.xls";
   String ExtPdf = "PDF File(*.PDF)|*.PDF";
   // The filter order puts the format last chosen on the form first, so the dialog opens on it.
   if (!frmDataManager.IsChoosePDFExport) {
    xBrowser.Filter = Ext + "|" + ExtPdf;
   } else {
    xBrowser.Filter = ExtPdf + "|" + Ext;
   }

   xBrowser.Title = LangService.Resources["DataManager_ExportFile"];
   // The default name is the merge prefix plus the date as yy-MM-dd.
   xBrowser.FileName = ExportHelper.MergeExportFNStart + "_" + DateTime.Now.ToString("yy-MM-dd");
   if (xBrowser.ShowDialog() == DialogResult.OK) {
    String TemplatePath = String.Empty;
    // Original211 and high-speed use the single merge template, MultiModule the multi one; any
    // other style fails this step.
    if (tempetStyle == TempletStyleType.Original211 || tempetStyle == TempletStyleType.HignSpeedDPS_EX) {
     TemplatePath = Application.StartupPath + "\\Templates\\Template_Single_Merge.xls";
    } else if (tempetStyle == TempletStyleType.MultiModule) {
     TemplatePath = Application.StartupPath + "\\Templates\\Template_Multi_Merge.xls";
    }
    if (String.IsNullOrEmpty(TemplatePath)) {
     return false;
    }
    try {
     // A PDF target is saved as .xls under the same name first; conversion happens at the end of
     // the merge.
     if (Path.GetExtension(xBrowser.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase)) {
      frmDataManager.IsChoosePDFExport = true;
      // For example Report.PDF becomes Report.xls; the PDF path is built back from it at the end.
      xBrowser.FileName = Path.ChangeExtension(xBrowser.FileName, ".xls");
     } else {
      frmDataManager.IsChoosePDFExport = false;
     }
    } catch (Exception ex) {
     LogWrapper.Exception(ex);
    }
   } else {
    // A cancelled dialog stops the merge.
    return false;
   }
   return true;
  }

  private void DeleteCacheAndCreateFolder() {
   // Deletion errors are logged and creation still runs, so a folder that could not be deleted is
   // reused with its contents.
   try {
    if (System.IO.Directory.Exists(GlobalParameters.ExportTempFolderDir)) {
     System.IO.Directory.Delete(GlobalParameters.ExportTempFolderDir,true);
    }
    if (System.IO.Directory.Exists(GlobalParameters.ExportImageTempFolderDir)) {
     System.IO.Directory.Delete(GlobalParameters.ExportImageTempFolderDir,true);
    }
    if (System.IO.File.Exists(GlobalParameters.ExportTempTemplatePath)) {
     System.IO.File.Delete(GlobalParameters.ExportTempTemplatePath);
    }
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
   }
   if (!System.IO.Directory.Exists(GlobalParameters.ExportTempFolderDir)) {
    System.IO.Directory.CreateDirectory(GlobalParameters.ExportTempFolderDir);
   }
   if (!System.IO.Directory.Exists(GlobalParameters.ExportImageTempFolderDir)) {
    System.IO.Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
   }
  }

  

  /// <summary>
  /// For each selected row, in SelectedRows order, shows the matching viewer, has it export into a
  /// temp workbook, and records that file, its sheet names and its chart images for SummaryExcel.
  /// </summary>
  private void CovertDataToExcel(TempletStyleType tempetStyle, ref List<string> ListFileName,
   ref Dictionary<string, List<string>> DicSheetNameToImage, ref List<ExportHelper> Listmeh) {
   // The manager stays topmost while the helper viewers are shown.
   TopMost = true;
   for (int i = 0; i < dgvRecord.SelectedRows.Count; i++) {
    string SN = dgvRecord.SelectedRows[i].Cells["SerialNumber"].Value.ToString();
    // The suffix counter starts at 1 for each record.
    int ctn = 1;
    bool nameChosen = false;
    // Each record's temp workbook is named by serial number; repeats get -1, -2, e.g. two records
    // from one serial give SN and SN-1.
    string tempFileName = GlobalParameters.ExportTempFolderDir + "\\" + SN;
    ExportHelper eh = new ExportHelper();
    // The first record from a serial uses the bare serial as its file name.
    if (!ListFileName.Exists(temper => temper.Equals(tempFileName))) {
     ListFileName.Add(tempFileName);
     eh.FilePath = tempFileName;
     nameChosen = true;
    } else {
     // The counter goes up from 1 until an unused name is found, e.g. SN, SN-1 and SN-2 for three
     // records of one serial.
     while (!nameChosen) {
      tempFileName = string.Format("{0}\\{1}", GlobalParameters.ExportTempFolderDir, SN + "-" + ctn.ToString());
      if (!ListFileName.Exists(temper => temper.Equals(tempFileName))) {
       ListFileName.Add(tempFileName);
       eh.FilePath = tempFileName;
       nameChosen = true;
      }
      ctn++;
     }
    }



    // Only the multi-module export changes this count; the other styles leave it at 1.
    int dataSheetNum = 1;

    if (tempetStyle == TempletStyleType.Original211) {
     Object recordID = dgvRecord.SelectedRows[i].Cells["RecordID"].Value;
     Object startTime = dgvRecord.SelectedRows[i].Cells["StartDateTime"].Value;
     Object interval = dgvRecord.SelectedRows[i].Cells["CollectInterval"].Value;
     Object serialNumber = dgvRecord.SelectedRows[i].Cells["SerialNumber"].Value;
     Object recordName = dgvRecord.SelectedRows[i].Cells["RecordName"].Value;
     Object recordNumber = dgvRecord.SelectedRows[i].Cells["RecordNumber"].Value;
     var frm = new frmSingleData(recordID.ToString(), GetCurrentTemperatureUnit(), false);
     frm.ShowInTaskbar = false;
     frm.RecordName = DataConverter.ObjectToString(recordName);
     frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
     frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[i].Cells["SerialNumber"].Value);
     // The info table is built from row i, not from the first selected row.
     frm.Tag = GetUnregualDatatable(i);
     frm.Show();
     List<string> ImagePath = new List<string>();
     // The viewer writes its workbook to tempFileName and fills ImagePath with its chart image
     // files.
     frm.Export(tempFileName, ref ImagePath);
     dgvRecord.SelectedRows[i].Cells["RecordNumber"].Value = frm.RecordNumber;
     // Chart image paths are keyed by report sheet name; two records giving the same name make Add
     // throw.
     DicSheetNameToImage.Add(eh.SheetReportName, ImagePath);
     frm.Close();
    } else if (tempetStyle == TempletStyleType.HignSpeedDPS_EX) {
     Object recordID = dgvRecord.SelectedRows[i].Cells["RecordID"].Value;
     Object startTime = dgvRecord.SelectedRows[i].Cells["StartDateTime"].Value;
     Object interval = dgvRecord.SelectedRows[i].Cells["CollectInterval"].Value;
     Object serialNumber = dgvRecord.SelectedRows[i].Cells["SerialNumber"].Value;
     Object recordName = dgvRecord.SelectedRows[i].Cells["RecordName"].Value;
     Object recordNumber = dgvRecord.SelectedRows[i].Cells["RecordNumber"].Value;
     var frm = new frmHignSpeedData(recordID.ToString(), GetCurrentTemperatureUnit(), false);
     frm.ShowInTaskbar = false;
     frm.RecordName = DataConverter.ObjectToString(recordName);
     frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
     frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[i].Cells["SerialNumber"].Value);
     frm.Tag = GetUnregualDatatable(i);
     frm.Show();
     List<string> ImagePath = new List<string>();
     frm.Export(tempFileName, ref ImagePath);
     dgvRecord.SelectedRows[i].Cells["RecordNumber"].Value = frm.RecordNumber;
     DicSheetNameToImage.Add(eh.SheetReportName, ImagePath);
     frm.Close();
    } else if (tempetStyle == TempletStyleType.MultiModule) {
     Object recordID = dgvRecord.SelectedRows[i].Cells["RecordID"].Value;
     Object startTime = dgvRecord.SelectedRows[i].Cells["StartDateTime"].Value;
     Object interval = dgvRecord.SelectedRows[i].Cells["CollectInterval"].Value;
     Object serialNumber = dgvRecord.SelectedRows[i].Cells["SerialNumber"].Value;
     Object recordName = dgvRecord.SelectedRows[i].Cells["RecordName"].Value;
     Object recordNumber = dgvRecord.SelectedRows[i].Cells["RecordNumber"].Value;
     var frm = new frmMultiData(recordID.ToString(), startTime.ToString(), interval.ToString(), GetUnregualDatatable(i), serialNumber.ToString(), recordName.ToString(), recordNumber.ToString());
     frm.ShowInTaskbar = false;
     frm.RecordName = DataConverter.ObjectToString(recordName);
     frm.RecordNumber = DataConverter.ObjectToString(recordNumber);
     frm.SN = DataConverter.ObjectToString(dgvRecord.SelectedRows[i].Cells["SerialNumber"].Value);
     frm.Tag = GetUnregualDatatable(i);
     frm.Show();
     List<string> ImagePath = new List<string>();
     // dataSheetNum comes back holding the number of data sheets the viewer wrote.
     frm.Export(ref dataSheetNum, tempFileName, ref ImagePath);
     dgvRecord.SelectedRows[i].Cells["RecordNumber"].Value = frm.RecordNumberResult;
     DicSheetNameToImage.Add(eh.SheetReportName, ImagePath);
     frm.Close();
    }
    // The data sheet count is kept per record for the copy loop in SummaryExcel.
    eh.DataSheetNum = dataSheetNum;
    // Listmeh grows in step with ListFileName, so SummaryExcel can pair them by index.
    Listmeh.Add(eh);
    eh = null;
   }
   // The topmost hold is released half a second after the last viewer.
   System.Threading.Thread.Sleep(500);
   TopMost = false;
  }

  /// <summary>
  /// Clears formulas from a copy of the template, copies it to the target, then appends each
  /// record's report and data sheets with evaluated values; errors are logged and rethrown.
  /// </summary>
  private void SummaryExcel(TempletStyleType tempetStyle, SaveFileDialog xBrowser, ref List<string> ListFileName, ref List<ExportHelper> Listmeh,
   ref bool isUsexlsx) {
   try {
    // One variable per workbook role: the cleaned template, and the merge result for each format.
    NPOI.HSSF.UserModel.HSSFWorkbook workBookResult = null;
    NPOI.XSSF.Streaming.SXSSFWorkbook workBookXResult = null;

    NPOI.XSSF.Streaming.SXSSFWorkbook xworkBookResult = null;

    //Copy Source data manipulate
    string TempleExcelOriginPath = "";
    // The template source depends on the style chosen by IsMeetMergeExport.
    if (tempetStyle == TempletStyleType.Original211) {
     TempleExcelOriginPath = SetTemplatePath(true);
    }
    if (tempetStyle == TempletStyleType.HignSpeedDPS_EX) {
     // The high-speed path helper receives !isUsexlsx, so an xlsx merge uses its other template.
     TempleExcelOriginPath = frmHignSpeedData.SetTemplatePath(!isUsexlsx);
    }
    if (tempetStyle == TempletStyleType.MultiModule) {
     // Multi-module merges use the 760 viewer's template.
     TempleExcelOriginPath = Forms.frm760UploadDataShow.SetTemplatePath();
    }

    // The template's report and first data sheet have formulas and text values reset so the merged
    // copies hold plain text.
    using (FileStream fs = new FileStream(TempleExcelOriginPath, FileMode.Open, FileAccess.Read, FileShare.Delete)) {
     // The extension of the chosen template, not of the target, picks the NPOI workbook type in
     // every step below.
     if (TempleExcelOriginPath.EndsWith(".xlsx"))
      workBookXResult = new SXSSFWorkbook(new XSSFWorkbook(fs));
     else
      workBookResult = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
     NPOI.SS.UserModel.ISheet sheets;
     if (TempleExcelOriginPath.EndsWith(".xlsx"))
      sheets = workBookXResult.XssfWorkbook.GetSheet(ExportHelper.TempletSheetReportName);
     else
      sheets = workBookResult.GetSheet(ExportHelper.TempletSheetReportName);
     int LastrowNum = sheets.LastRowNum;
     // The widest row is found by scanning all rows, starting from row 0's width.
     int LastcellNum = sheets.GetRow(0).LastCellNum;
     //检查确认最后有几列
     for (int m = 0; m <= LastrowNum; m++) {
      int tempValue = 0;
      // Rows that are null throw on LastCellNum and are skipped by the empty catch.
      try {
       tempValue = sheets.GetRow(m).LastCellNum;
       if (LastcellNum < tempValue) {
        LastcellNum = tempValue;
       }
      } catch { }
     }
     //对Sheet所有列进行去公式化
     for (int r = 0; r <= LastrowNum; r++) {
      for (int s = 0; s <= LastcellNum; s++) {
       try {
        // GetCell on a missing row throws, which the catch logs.
        NPOI.SS.UserModel.ICell temp = sheets.GetRow(r).GetCell(s);
        if (temp != null && temp.CellType == CellType.String) {
         string tempValue = temp.StringCellValue;
         //存在值和不存在公式时候则成立
         if (!string.IsNullOrEmpty(tempValue)) {
          // An empty formula followed by the String type turns a text cell into a plain string
          // cell.
          temp.CellFormula = "";
          temp.SetCellType(CellType.String);
          continue;
         }
        }
        if (temp != null && temp.CellType == CellType.Formula) {
         String cformulaStr = temp.CellFormula;
         //存在公式内容值
         if (!string.IsNullOrEmpty(cformulaStr)) {
          temp.CellFormula = "";
          temp.SetCellType(CellType.String);
         }
        }
       } catch (Exception ex) {
        LogWrapper.Exception(ex);
       }
      }
     }

     // The same cleanup is then applied to the first data sheet, named by the data name plus 1.
     if (TempleExcelOriginPath.EndsWith(".xlsx"))
      sheets = workBookXResult.XssfWorkbook.GetSheet(ExportHelper.TempletSheetDataName + "1");
     else
      sheets = workBookResult.GetSheet(ExportHelper.TempletSheetDataName + "1");

     LastrowNum = sheets.LastRowNum;
     LastcellNum = sheets.GetRow(0).LastCellNum;

     for (int m = 0; m <= LastrowNum; m++) {
      try {
       int tempValue = sheets.GetRow(m).LastCellNum;
       if (LastcellNum < tempValue) {
        LastcellNum = tempValue;
       }
      } catch (Exception ex) {
       LogWrapper.Exception(ex);
      }
     }
     //get datasheet

     for (int r = 0; r <= LastrowNum; r++) {
      for (int s = 0; s <= LastcellNum; s++) {
       try {
        NPOI.SS.UserModel.ICell temp = sheets.GetRow(r).GetCell(s);
        if (temp != null && temp.CellType == CellType.String) {
         String tempValue = temp.StringCellValue;
         //存在值和不存在公式时候则成立
         if (!string.IsNullOrEmpty(tempValue)) {
          temp.SetCellFormula("");
          temp.SetCellType(CellType.String);
          continue;
         }
        }
        if (temp != null && temp.CellType == CellType.Formula) {
         String tempValue = temp.CellFormula;
         //存在公式内容值
         if (!string.IsNullOrEmpty(tempValue)) {
          temp.SetCellFormula("");
          temp.SetCellType(CellType.String);
         }
        }
       } catch (Exception ex) {
        LogWrapper.Exception(ex);
       }
      }
     }
    }
    // The cleaned template is saved to the temp template path.
    using (FileStream fs = new FileStream(GlobalParameters.ExportTempTemplatePath, FileMode.Create, FileAccess.Write)) {
     if (TempleExcelOriginPath.EndsWith(".xlsx"))
      workBookXResult.Write(fs);
     else
      workBookResult.Write(fs);
    }
    // The cleaned template is copied to the target path and read back as the merge base; the file
    // is deleted while still open, which FileShare.Delete permits.
    System.IO.File.Copy(GlobalParameters.ExportTempTemplatePath, xBrowser.FileName, true);
    // The copy at the target loses any read-only flag before it is reopened.
    Utilities.RemoveFileReadOnly(xBrowser.FileName);



    //ReadSheets and Merge
    HSSFWorkbook workBookExXResult = null;
    // Opened with delete sharing so the file can be removed while the workbook is read.
    using (FileStream fs = new FileStream(xBrowser.FileName, FileMode.Open, FileAccess.Read, System.IO.FileShare.Delete)) {
     if (TempleExcelOriginPath.EndsWith(".xlsx"))
      xworkBookResult = new SXSSFWorkbook(new XSSFWorkbook(fs));
     else
      workBookExXResult = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
      System.IO.File.Delete(xBrowser.FileName);
    }

    // Each temp workbook is loaded, its file deleted while still open, and its sheets copied into
    // the result.
    for (int i = 0; i < ListFileName.Count; i++) {
     NPOI.HSSF.UserModel.HSSFWorkbook workBookTemp = null;
     NPOI.XSSF.Streaming.SXSSFWorkbook xworkBookTemp = null;
     using (FileStream fs = new FileStream(ListFileName[i], FileMode.Open, FileAccess.Read, System.IO.FileShare.Delete)) {
      if (TempleExcelOriginPath.EndsWith(".xlsx"))
       xworkBookTemp = new SXSSFWorkbook(new XSSFWorkbook(fs));
      else
       workBookTemp = new NPOI.HSSF.UserModel.HSSFWorkbook(fs);
        System.IO.File.Delete(ListFileName[i]);
     }

     //先将模板隐藏
     int SheetIndex1 = (TempleExcelOriginPath.EndsWith(".xlsx")) ? xworkBookResult.XssfWorkbook.GetSheetIndex(ExportHelper.TempletSheetReportName):workBookExXResult.GetSheetIndex(ExportHelper.TempletSheetReportName);
     if (TempleExcelOriginPath.EndsWith(".xlsx"))
      xworkBookResult.SetSheetHidden(SheetIndex1, NPOI.SS.UserModel.SheetState.Hidden);
     else
      workBookExXResult.SetSheetHidden(SheetIndex1,true);

     int SheetIndex2 = (TempleExcelOriginPath.EndsWith(".xlsx")) ? xworkBookResult.XssfWorkbook.GetSheetIndex(ExportHelper.TempletSheetDataName + "1"): workBookExXResult.GetSheetIndex(ExportHelper.TempletSheetDataName + "1");
     if (TempleExcelOriginPath.EndsWith(".xlsx")) {
       xworkBookResult.SetSheetHidden(SheetIndex2, NPOI.SS.UserModel.SheetState.Hidden);
       // For xlsx results, sheets named Sheet2 to Sheet5 are hidden as well.
       for (int j = 2; j < 6; j++) {
         NPOI.SS.UserModel.ISheet xsheet = xworkBookResult.GetSheet("Sheet"+j.ToString());
         int xsheetindex = xworkBookResult.GetSheetIndex(xsheet);
         xworkBookResult.SetSheetHidden(xsheetindex, NPOI.SS.UserModel.SheetState.Hidden);
       }
      } else {
       workBookExXResult.SetSheetHidden(SheetIndex2,true);
      }

     //获取模板
     NPOI.SS.UserModel.ISheet curSheet = TempleExcelOriginPath.EndsWith(".xlsx") ? xworkBookTemp.XssfWorkbook.GetSheet(ExportHelper.TempletSheetReportName):workBookTemp.GetSheet(ExportHelper.TempletSheetReportName);
     // Listmeh[i] belongs to ListFileName[i], so the sheet names match this temp workbook.
     string SourceSheetName = Listmeh[i].SheetReportName;
     NPOI.SS.UserModel.ISheet realUsingDSheet = curSheet;
     string CopySheetname = Listmeh[i].SheetReportName;
     // Each record gets a copy of the template report sheet renamed to its own sheet name, then
     // filled with that record's evaluated values.
     NPOI.SS.UserModel.ISheet copySheet = TempleExcelOriginPath.EndsWith(".xlsx") ? xworkBookResult.XssfWorkbook.GetSheet(ExportHelper.TempletSheetReportName).CopySheet(CopySheetname,true): workBookExXResult.GetSheet(ExportHelper.TempletSheetReportName).CopySheet(CopySheetname, true);
     //复制更新源模板代码开始....
     int s1lastrownum = realUsingDSheet.LastRowNum;
     // The copy width is row 0's cell count only.
     int s1lastcellnum = realUsingDSheet.GetRow(0).LastCellNum;
     // This loop uses < LastRowNum, so the template report's last row is not copied, unlike the
     // data copy below, which uses <=.
     for (int r = 0; r < s1lastrownum; r++) {
      // Empty source rows are skipped and stay empty in the copy.
      if (realUsingDSheet.GetRow(r) == null) {
       continue;
      }
      if (copySheet.GetRow(r) == null) {
       copySheet.CreateRow(r);
      }
      for (int s = 0; s < s1lastcellnum; s++) {
       if (realUsingDSheet.GetRow(r).GetCell(s) == null) {
        continue;
       }
       NPOI.SS.UserModel.ICell value = null;
       if (TempleExcelOriginPath.EndsWith(".xlsx")) {
        // Formulas are evaluated in the source workbook and only their results are written, so the
        // merged file does not hold links to the temp files.
        XSSFFormulaEvaluator evaluator = new XSSFFormulaEvaluator(xworkBookTemp.XssfWorkbook);
        // EvaluateInCell replaces a formula cell with its result in the source workbook; a new
        // evaluator is created for every cell.
        value = evaluator.EvaluateInCell(realUsingDSheet.GetRow(r).GetCell(s));
       } else {
        HSSFFormulaEvaluator evaluator = new HSSFFormulaEvaluator(workBookTemp);
        value = evaluator.EvaluateInCell(realUsingDSheet.GetRow(r).GetCell(s));
       }
       
       if (copySheet.GetRow(r).GetCell(s) == null) {
        copySheet.GetRow(r).CreateCell(s);
       }
       // Every value is written as text through StringCellValue.
       copySheet.GetRow(r).GetCell(s).SetCellValue(value.StringCellValue);
      }
     }
     //复制更新源模板代码结束....

     //现在将获取的数据使用新的Sheet替换
     for (int j = 0; j < Listmeh[i].DataSheetNum; j++) {
      // The data sheets of record i are named Sheet1..SheetN in its temp file and become
      // SheetDataNameBase plus 1..N in the result.
      NPOI.SS.UserModel.ISheet dataSheet = TempleExcelOriginPath.EndsWith(".xlsx")? xworkBookTemp.XssfWorkbook.GetSheet("Sheet" + (j + 1).ToString()): workBookTemp.GetSheet("Sheet" + (j + 1).ToString());
      // Sheet names are the record's data name base plus 1 to N.
      string copySheetName = Listmeh[i].SheetDataNameBase + (j + 1).ToString();
      // Each data sheet starts as a copy of the result's sheet1 under the new name, then is
      // overwritten cell by cell.
      NPOI.SS.UserModel.ISheet copy2Sheet = TempleExcelOriginPath.EndsWith(".xlsx") ? xworkBookResult.XssfWorkbook.GetSheet("sheet1").CopySheet(Listmeh[i].SheetDataNameBase + (j + 1).ToString(), true) : workBookExXResult.GetSheet("sheet1").CopySheet(Listmeh[i].SheetDataNameBase + (j + 1).ToString(), true);
      //start copy 
      int s1lastrownump = dataSheet.LastRowNum;
      int s1lastcellnump = dataSheet.GetRow(0).LastCellNum;
      for (int r = 0; r <= s1lastrownump; r++) {
       if (dataSheet.GetRow(r) == null) {
        continue;
       }
       if (copy2Sheet.GetRow(r) == null) {
        copy2Sheet.CreateRow(r);
       }
       for (int s = 0; s < s1lastcellnump; s++) {

        if (dataSheet.GetRow(r).GetCell(s) == null) {
         continue;
        }

        NPOI.SS.UserModel.ICell value = null;
        if (TempleExcelOriginPath.EndsWith(".xlsx")) {
          XSSFFormulaEvaluator evaluator = new XSSFFormulaEvaluator(xworkBookTemp.XssfWorkbook);
          value = evaluator.EvaluateInCell(dataSheet.GetRow(r).GetCell(s));
        } else {
          HSSFFormulaEvaluator evaluator = new HSSFFormulaEvaluator(workBookTemp);
          value = evaluator.EvaluateInCell(dataSheet.GetRow(r).GetCell(s));
        }
        
        // A cell with no evaluated value is skipped.
        if (value == null) {
         continue;
        }
        if (copy2Sheet.GetRow(r).GetCell(s) == null) {
         copy2Sheet.GetRow(r).CreateCell(s);
        }
        try {
         copy2Sheet.GetRow(r).GetCell(s).SetCellValue(value.StringCellValue);
        } catch {
          // The message is built from the row and column indexes; the copy then goes on with the
          // next cell.
          MessageBox.Show("rowIndex=" + r.ToString() + "/r/ncolIndex=" + s.ToString() + "/r/n" + (value == null).ToString());
        }
       }
      }
     }
    }
    // The first record's report sheet is made active so the file opens on it.
    if (TempleExcelOriginPath.EndsWith(".xlsx")) {
      // Listmeh must hold at least one entry here, which the non-empty selection makes sure of.
      xworkBookResult.SetActiveSheet(xworkBookResult.XssfWorkbook.GetSheetIndex(Listmeh[0].SheetReportName));
      xworkBookResult.SetSelectedTab(xworkBookResult.XssfWorkbook.GetSheetIndex(Listmeh[0].SheetReportName));
    } else {
      workBookExXResult.SetActiveSheet(workBookExXResult.GetSheetIndex(Listmeh[0].SheetReportName));
      workBookExXResult.SetSelectedTab(workBookExXResult.GetSheetIndex(Listmeh[0].SheetReportName));
    }
    // FileMode.Create writes over the path whose file was deleted earlier.
    using (FileStream fs = new FileStream(xBrowser.FileName, FileMode.Create, FileAccess.Write)) {
     if (TempleExcelOriginPath.EndsWith(".xlsx")) {
       xworkBookResult.Write(fs);
     } else {
       workBookExXResult.Write(fs);
     }
    }
   } catch (Exception ex) {
    LogWrapper.Exception(ex);
    // Rethrown so ExportMergeData cleans up temp files and reports the error.
    throw;
   }
  }

  /// <summary>
  /// 引用Npoi生結論型報告書
  /// </summary>
  /// <param name="tempetStyle"></param>
  /// <param name="xBrowser"></param>
  /// <param name="DicSheetNameToImage"></param>
  private void AddReportToExcel(TempletStyleType tempetStyle, SaveFileDialog xBrowser, ref Dictionary<string, List<string>> DicSheetNameToImage) {
   // Inserts each record's chart pictures at the commented cells, hides template sheets, and
   // always clears the temp folders at the end.
   try {
    try {
     // Chart pictures are inserted only for .xls output; xlsx returns here and cleanup still runs
     // in finally.
     if (xBrowser.FileName.EndsWith(".xlsx")) {
      return;
     }
     // The workbook is loaded through the helper, then its file is deleted and later written
     // afresh by WriteToFile.
     NPOIExcelApplication eh = new NPOIExcelApplication(xBrowser.FileName);
     System.IO.File.Delete(xBrowser.FileName);
     HSSFWorkbook workBookResult;
     // Keys are read by position through Keys.ToArray, so sheets are processed in the dictionary's
     // enumeration order.
     for (int i = 0; i < DicSheetNameToImage.Keys.Count; i++) {
      if (tempetStyle == TempletStyleType.Original211) {
       // Single-record reports expect two images per record, pressure first then temperature,
       // placed at the cells whose comments mark those charts.
       Image ImageToInsert = Image.FromFile(DicSheetNameToImage[DicSheetNameToImage.Keys.ToArray()[i]][0]);
       // The Tag names the picture by channel and record index, e.g. record 0 gets the pressure
       // name followed by _0.
       ImageToInsert.Tag = string.Format("{0}_{1}", LogIIChannelName.Pressure, i);
       Image ImageToInsert2 = Image.FromFile(DicSheetNameToImage[DicSheetNameToImage.Keys.ToArray()[i]][1]);
       ImageToInsert2.Tag = string.Format("{0}_{1}", LogIIChannelName.Temperature, i);
       string SheetName = DicSheetNameToImage.Keys.ToArray()[i];
       eh.InsertCommentPicture(SheetName, ExportHelper.PressureChartComment, ImageToInsert);
       eh.InsertCommentPicture(SheetName, ExportHelper.TemperatureChartComment, ImageToInsert2);
      } else if (tempetStyle == TempletStyleType.HignSpeedDPS_EX) {
       Image ImageToInsert = Image.FromFile(DicSheetNameToImage[DicSheetNameToImage.Keys.ToArray()[i]][0]);
       ImageToInsert.Tag = string.Format("{0}_{1}", LogIIChannelName.Pressure, i);
       Image ImageToInsert2 = null;
       // High-speed reports may lack a temperature image, so a missing second file is logged and
       // insertion goes on with none.
       try {
        ImageToInsert2 = Image.FromFile(DicSheetNameToImage[DicSheetNameToImage.Keys.ToArray()[i]][1]);
        ImageToInsert2.Tag = string.Format("{0}_{1}", LogIIChannelName.Temperature, i);
       } catch (Exception ex) {
        LogWrapper.Exception(ex);
       }
       string SheetName = DicSheetNameToImage.Keys.ToArray()[i];
       eh.InsertCommentPicture(SheetName, ExportHelper.PressureChartComment, ImageToInsert);
       eh.InsertCommentPicture(SheetName, ExportHelper.TemperatureChartComment, ImageToInsert2);
      } else if (tempetStyle == TempletStyleType.MultiModule) {
       List<PictureFunctionInfo> pictureInfo = new List<PictureFunctionInfo>();
       // One comment location lookup per image, using the multi comment list at the same index.
       for (int j = 0; j < DicSheetNameToImage[DicSheetNameToImage.Keys.ToArray()[i]].ToArray().Length; j++) {
        List<PictureFunctionInfo> tempPictureInfo =
         eh.GetPictureCellCommentLocation(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[j]);
        pictureInfo.AddRange(tempPictureInfo);
       }
       // Multi-module picture places are found by comment in the template report sheet; if none
       // are found the method returns without writing the file.
       if (pictureInfo == null || pictureInfo.Count == 0) {
        return;
       }
       for (int m = 0; m < pictureInfo.Count; m++) {
        try {
         ISheet CurrentSheetWork = eh.Workbook.GetSheet(DicSheetNameToImage.Keys.ToArray()[i]);
         IRow row = CurrentSheetWork.GetRow(pictureInfo[m].RowIndex);
         // The row height is read from the sheet named by the record's key.
         short oldheight = CurrentSheetWork.GetRow(pictureInfo[m].RowIndex).Height;
         // Rows holding pictures are made taller by the helper's factor so the images fit.
         row.Height = (short)(oldheight * ExportHelper.RaiseTimesForMulti);
        } catch (Exception ex) {
         LogWrapper.Exception(ex);
        }
       }
       
       for (int j = 0; j < DicSheetNameToImage[DicSheetNameToImage.Keys.ToArray()[i]].ToArray().Length; j++) {
        // Every image in the multi-module list is tagged with the pressure name and its index.
        Image ImageTemp = Image.FromFile(DicSheetNameToImage[DicSheetNameToImage.Keys.ToArray()[i]][j]);
        ImageTemp.Tag = string.Format("{0}_{1}", LogIIChannelName.Pressure, j);
        // Each image is placed at the comment with the same index in the multi comment list.
        eh.InsertCommentPicture(DicSheetNameToImage.Keys.ToArray()[i], ExportHelper.ListCommentContentForMulti[j], ImageTemp);
       }
      }
     }
     // Written before hiding, because hiding is done on a fresh HSSF load of the file.
     eh.WriteToFile(xBrowser.FileName);
     using (FileStream file2 = new FileStream(xBrowser.FileName, FileMode.Open, FileAccess.Read, System.IO.FileShare.Delete)) {

      // Read back and its file deleted while still open, so the hidden-sheet pass writes to a
      // fresh file.
      workBookResult = new HSSFWorkbook(file2);
      System.IO.File.Delete(xBrowser.FileName);
     }
     // Every template sheet name is hidden; a missing name is logged and skipped.
     for (int k = 0; k < ExportHelper.ListTempletSheetName.Count; k++) {
      try {
       int sheetindex = workBookResult.GetSheetIndex(ExportHelper.ListTempletSheetName[k]);
       workBookResult.SetSheetHidden(sheetindex,true);
      } catch (Exception ex) {
       LogWrapper.Exception(ex);
      }
     }

     using (FileStream file3 = new FileStream(xBrowser.FileName, FileMode.Create, FileAccess.Write)) {

      workBookResult.Write(file3);
     }
    } catch (Exception ex) {
     LogWrapper.Exception(ex);
     MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
     // Rethrown after the message; the finally block still removes the temp folders.
     throw;
    }

   }
   finally {
    // Temp folders are removed whether the merge succeeded or not.
    try {
     if (System.IO.Directory.Exists(GlobalParameters.ExportTempFolderDir)) {
      System.IO.Directory.Delete(GlobalParameters.ExportTempFolderDir,true);
     }
     if (System.IO.Directory.Exists(GlobalParameters.ExportImageTempFolderDir)) {
      System.IO.Directory.Delete(GlobalParameters.ExportImageTempFolderDir,true);
     }
     if (File.Exists(GlobalParameters.ExportTempTemplatePath)) {
      File.Delete(GlobalParameters.ExportTempTemplatePath);
     }
    } catch (Exception ex) {
     LogWrapper.Exception(ex);
    }
   }
  }
  #endregion

  #region Public Methods


  #endregion

  #region Helper Methods
  /// <summary>
  /// get current temperature unit.
  /// </summary>
  /// <returns></returns>
  private string GetCurrentTemperatureUnit() {
   // Celsius is the fallback whenever neither Fahrenheit nor Kelvin is checked.
   if (rbtF.Checked) return "℉";
   else if (rbtK.Checked) return "K";
   else return "℃";
  }

  /// <summary>
  /// set base sheet.
  /// </summary>
  /// <param name="isShowT"></param>
  /// <returns></returns>
  private static string SetTemplatePath(bool isShowT) {
   // isShowT picks the template with the temperature column; the language name sets the file and
   // the Custom style reads from the custom folder, seeded once from the shipped file.
   if (isShowT) {
    // For example, with language de-DE the shipped file is Template_de-DE.xls.
    string templatePath = string.Empty;
    templatePath = Application.StartupPath + "\\Templates\\Template_en-US.xls";
    if (!SoftwareLangService.CurrentLanguageName.Equals("en-US")) {
     templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName);
    }
    // The Custom style reads from the custom certificate folder and copies the shipped file there
    // only when it is missing.
    if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom") {
     templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName);
     if (!File.Exists(templatePath)) {
      File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}.xls", SoftwareLangService.CurrentLanguageName), templatePath);
     }
    }
    return templatePath;
   } else {
    // The WithoutT branch follows the same rules with the template lacking the temperature column.
    String templatePath = String.Empty;
    templatePath = Application.StartupPath + "\\Templates\\Template_en-US_WithoutT.xls";
    if (!SoftwareLangService.CurrentLanguageName.Equals("en-US")) {
     templatePath = Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xls", SoftwareLangService.CurrentLanguageName);
    }
    if (Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom") {
     templatePath = GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format("\\Template_{0}_WithoutT.xls", SoftwareLangService.CurrentLanguageName);
     if (!File.Exists(templatePath)) {
      File.Copy(Application.StartupPath + string.Format("\\Templates\\Template_{0}_WithoutT.xls", SoftwareLangService.CurrentLanguageName), templatePath);
     }
    }
    return templatePath;
   }
  }

  /// <summary>
  /// define datatable.
  /// </summary>
  /// <returns></returns>
  private DataTable GetUnregualDatatable() {
   // Five columns are declared, but each row fills only three: key, value, and an empty third.
   DataTable dt = new DataTable();
   dt.Columns.Add("C1");
   dt.Columns.Add("C2");
   dt.Columns.Add("C3");
   dt.Columns.Add("C4");
   dt.Columns.Add("C5");
   string[] orignal = new string[] { "Model", "SN", "Range", "Start Time", "End Time", "Intervals", "Number", "Real Unit", "MaxValue", "MinValue", "AvgValue", "RecordName", "RecordNumber" };
   // Row order is fixed: index 12 is RecordNumber, which ExportSingle updates by that index, and a
   // fourteenth row holds the temperature unit.
   string[] english = new string[] { "Model", "SerialNumber", "Range", "StartDateTime", "EndDateTime", "CollectInterval", "Counts", "RealUnit", "MaxValue", "MinValue", "AvgValue", "RecordName", "RecordNumber" };
   for (int i = 0; i < english.Length; i++) {
    // DateTime cells are formatted with the main window's format; every other value becomes a
    // string.
    if (dgvRecord.SelectedRows[0].Cells[english[i]].Value is DateTime) {
     dt.Rows.Add(english[i], DataConverter.ObjectToDateTimeString(dgvRecord.SelectedRows[0].Cells[english[i]].Value, MainForm.DateTimeFormat), "");

    } else {
     dt.Rows.Add(english[i], DataConverter.ObjectToString(dgvRecord.SelectedRows[0].Cells[english[i]].Value), "");
    }
   }
   dt.Rows.Add("TemperatureUnit", GetCurrentTemperatureUnit(), "");
   return dt;
  }

  /// <summary>
  /// Same layout, read from the selected row at index, used by merged export for each record.
  /// </summary>
  private DataTable GetUnregualDatatable(int index) {
   // Same as the parameterless version but for SelectedRows[index]; index must be below the
   // selection count.
   DataTable dt = new DataTable();
   dt.Columns.Add("C1");
   dt.Columns.Add("C2");
   dt.Columns.Add("C3");
   dt.Columns.Add("C4");
   dt.Columns.Add("C5");

   string[] orignal = new string[] { "Model", "SN", "Range", "Start Time", "End Time", "Intervals", "Number", "Real Unit", "MaxValue", "MinValue", "AvgValue", "RecordName", "RecordNumber" };
   string[] english = new string[] { "Model", "SerialNumber", "Range", "StartDateTime", "EndDateTime", "CollectInterval", "Counts", "RealUnit", "MaxValue", "MinValue", "AvgValue", "RecordName", "RecordNumber" };
   for (int i = 0; i < english.Length; i++) {
    if (dgvRecord.SelectedRows[index].Cells[english[i]].Value is DateTime) {
     dt.Rows.Add(english[i], DataConverter.ObjectToDateTimeString(dgvRecord.SelectedRows[index].Cells[english[i]].Value, MainForm.DateTimeFormat), "");
    } else {
     dt.Rows.Add(english[i], DataConverter.ObjectToString(dgvRecord.SelectedRows[index].Cells[english[i]].Value), "");
    }
   }
   dt.Rows.Add("TemperatureUnit", GetCurrentTemperatureUnit(), "");
   return dt;
  }

  /// <summary>
  /// resize datagridview.
  /// </summary>
  private void ResizeGridColumnWidth() {
   // These widths follow the order of visibleColumns; columns fill the grid only when the form is
   // wider than their sum, 1545 pixels.
   int[] col = new int[] { 50, 100, 80, 80, 85, 150, 150, 150, 80, 80, 80, 80,200, 100, 80 };
   int gridWidth = 0;

   // The widths add up to 1545: 50+100+80+80+85+3×150+4×80+200+100+80.
   for (int i = 0; i < col.Length; i++) {
    gridWidth += col[i];
   }
   // Width is the form's outer width, so its borders count toward the comparison.
   if (this.Width > gridWidth) {
    dgvRecord.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
   } else {
    dgvRecord.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
   }

   // The localized caption list must hold at least fifteen comma-separated names, one per visible
   // column, or indexing below throws.
   string[] caption = LangService.Resources["DataManager_Grid_ColumnCaption"].Split(',');
   if (caption.Length == 0) {
    caption = new string[] { "ID", "S/N", "Model", "Range", "Number", "Start DateTime", "End DateTime", "Intervals(HH:mm:ss.s)", "RealUnit", "MaxValue", "MinValue", "AvgValue", "RecordName", "RecordNumber",  "IsUpload" };
   }
   List<string> visibleColumns = new List<string>() { "SID", "SerialNumber", "Model", "Range", "Counts", "StartDateTime", "EndDateTime", "CollectInterval", "RealUnit", "MaxValue", "MinValue", "AvgValue", "RecordName", "RecordNumber", "IsUpload" };

   // Before the first binding there are no columns to set up.
   if (dgvRecord.Columns.Count > 0) {
    for (int i = 0; i < dgvRecord.Columns.Count; i++)
     if (!visibleColumns.Contains(dgvRecord.Columns[i].Name)) {
      // Hidden columns include the inherited row properties created by list binding.
      dgvRecord.Columns[i].Visible = false;
     }

    for (int i = 0; i < visibleColumns.Count; i++) {
     // Display order, caption and width share one index, e.g. index 1 is SerialNumber with caption
     // 1 and 100 pixels.
     dgvRecord.Columns[visibleColumns[i]].DisplayIndex = i;
     dgvRecord.Columns[visibleColumns[i]].HeaderText = caption[i];
     dgvRecord.Columns[visibleColumns[i]].Width = col[i];
     // Every visible column is read-only and centred.
     dgvRecord.Columns[visibleColumns[i]].ReadOnly = true;
     dgvRecord.Columns[visibleColumns[i]].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
    }
   }
  }

  /// <summary>
  /// inseer picture.
  /// </summary>
  /// <param name="temp"></param>
  /// <param name="workBookResult"></param>
  /// <param name="current"></param>
  /// <param name="tempetStyle"></param>
  /// <param name="anchor"></param>
  private void InsertPictureToExcel(NPOI.SS.UserModel.IPictureData temp,
   NPOI.HSSF.UserModel.HSSFWorkbook workBookResult, NPOI.SS.UserModel.ISheet current, TempletStyleType tempetStyle, NPOI.SS.UserModel.IClientAnchor anchor) {
   // No anchor means nothing is inserted.
   if (anchor == null) {
    return;
   }
   Image image = Image.FromStream(new MemoryStream(temp.Data));
   MemoryStream stream = new MemoryStream();
   // The picture data is decoded and saved again as BMP bytes before being added to the workbook.
   image.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);

   byte[] drawings = stream.ToArray();
   int pictureIdx = workBookResult.AddPicture(drawings, NPOI.SS.UserModel.PictureType.JPEG);
   // A drawing patriarch is created on the given sheet for each picture.
   NPOI.SS.UserModel.IDrawing patriarch = current.CreateDrawingPatriarch();

   NPOI.SS.UserModel.IPicture pic = patriarch.CreatePicture(anchor, pictureIdx);
   // Resize sets the picture to its image's own size from the anchor's top-left cell.
   pic.Resize();
  }

  /// <summary>
  /// Datatable to excel.
  /// </summary>
  /// <param name="data"></param>
  /// <param name="sheetName"></param>
  /// <param name="isColumnWritten"></param>
  /// <param name="fileName"></param>
  /// <returns></returns>
  private int DataTableToExcel(System.Data.DataTable data, string sheetName, bool isColumnWritten, string fileName) {
   // Returns the number of sheet rows written, header included, or -1 on error; e.g. 3 data rows
   // with headers give 4.
   int i = 0;
   int j = 0;
   int count = 0;
   ISheet sheet = null;

   // The stream is opened for reading and writing, and the new workbook is written into it.
   FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
   HSSFWorkbook workbook = new HSSFWorkbook();

   try {
    if (workbook != null) {
     sheet = workbook.CreateSheet(sheetName);
    } else {
     return -1;
    }

    // With headers, data starts on sheet row 1.
    if (isColumnWritten == true) { //写入DataTable的列名
     IRow row = sheet.CreateRow(0);
     for (j = 0; j < data.Columns.Count; ++j) {
      row.CreateCell(j).SetCellValue(data.Columns[j].ColumnName);
     }
     count = 1;
    } else {
     count = 0;
    }

    for (i = 0; i < data.Rows.Count; ++i) {
     IRow row = sheet.CreateRow(count);
     for (j = 0; j < data.Columns.Count; ++j) {
      // Every value is written as text through ToString.
      row.CreateCell(j).SetCellValue(data.Rows[i][j].ToString());
     }
     ++count;
    }
    workbook.Write(fs); //写入到excel
    return count;
   } catch (Exception ex) {
    Console.WriteLine("Exception: " + ex.Message);
    return -1;
   }
  }

  /// <summary>
  /// excel to datatable.
  /// </summary>
  /// <param name="sheetName"></param>
  /// <param name="isFirstRowColumn"></param>
  /// <param name="fileName"></param>
  /// <returns></returns>
  private DataTable ExcelToDataTable(string sheetName, bool isFirstRowColumn, string fileName) {
   // Reads one sheet into a table of strings; any error returns null.
   ISheet sheet = null;
   DataTable data = new DataTable();
   int startRow = 0;
   try {
    var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
    HSSFWorkbook workbook = new HSSFWorkbook(fs);
    if (sheetName != null) {
     sheet = workbook.GetSheet(sheetName);
     if (sheet == null) //如果没有找到指定的sheetName对应的sheet，则尝试获取第一个sheet
     {
      // A missing sheet name falls back to the first sheet.
      sheet = workbook.GetSheetAt(0);
     }
    } else {
     sheet = workbook.GetSheetAt(0);
    }
    if (sheet != null) {
     IRow firstRow = sheet.GetRow(0);
     // The first row's last cell number sets the column count for every row.
     int cellCount = firstRow.LastCellNum; //一行最后一个cell的编号 即总的列数

     if (isFirstRowColumn) {
      for (int i = firstRow.FirstCellNum; i < cellCount; ++i) {
       ICell cell = firstRow.GetCell(i);
       if (cell != null) {
        string cellValue = cell.StringCellValue;
        if (cellValue != null) {
         DataColumn column = new DataColumn(cellValue);
         data.Columns.Add(column);
        }
       }
      }
      // With a header row, data starts one row below the sheet's first row.
      startRow = sheet.FirstRowNum + 1;
     } else {
      startRow = sheet.FirstRowNum;
     }

     //最后一行的标号
     int rowCount = sheet.LastRowNum;
     for (int i = startRow; i <= rowCount; ++i) {
      IRow row = sheet.GetRow(i);
      if (row == null) continue; //没有数据的行默认是null　　　　　　　

      DataRow dataRow = data.NewRow();
      // Values go in by column index j, and null cells are left empty.
      for (int j = row.FirstCellNum; j < cellCount; ++j) {
       if (row.GetCell(j) != null) //同理，没有数据的单元格都默认是null
        dataRow[j] = row.GetCell(j).ToString();
      }
      data.Rows.Add(dataRow);
     }
    }
    return data;
   } catch (Exception ex) {
    Console.WriteLine("Exception: " + ex.Message);
    return null;
   }
  }

  /// <summary>
  /// Excel to Xml.
  /// </summary>
  /// <param name="dt"></param>
  /// <param name="fileName"></param>
  /// <param name="whitchOne"></param>
  private void ExportXMLSheet(DataTable dt, DataTable unregualDatatable, string fileName, string whitchOne) {
   // Keys are wrapped in *_* markers, presumably for template substitution; the table passed in is
   // changed in place and gains a temperature unit row.
   string xmlPath = "";

   if (unregualDatatable != null && unregualDatatable.Rows.Count > 0) {
    // A TemperatureUnit row is appended; a table from GetUnregualDatatable already ends with one,
    // so it then holds two.
    unregualDatatable.Rows.Add("TemperatureUnit", GetCurrentTemperatureUnit(), "");
    for (int i = 0; i < unregualDatatable.Rows.Count; i++) {
     // For example, Model becomes *_*Model*_*.
     unregualDatatable.Rows[i][0] = string.Format("*_*{0}*_*", unregualDatatable.Rows[i][0].ToString());
    }
   }

   try {
    // Models containing 760 use the upload XML template, others the standard one; each has a
    // localized file for languages other than en-US.
    if (whitchOne.Contains("760")) {
     xmlPath = Application.StartupPath + "\\Templates\\XMLTemplatesEN_Upload.xml";
     if (!SoftwareLangService.CurrentLanguageName.Equals("en-US")) {
      xmlPath = Application.StartupPath + string.Format("\\Templates\\XMLTemplates_Upload_{0}.xml", SoftwareLangService.CurrentLanguageName);
     }
    } else {
     xmlPath = Application.StartupPath + "\\Templates\\XMLTemplatesEN.xml";
     if (!SoftwareLangService.CurrentLanguageName.Equals("en-US")) {
      xmlPath = Application.StartupPath + string.Format("\\Templates\\XMLTemplates_{0}.xml", SoftwareLangService.CurrentLanguageName);
     }
    }

    // The template is copied over the target, then filled in place.
    System.IO.File.Copy(xmlPath, fileName, true);
    Utilities.RemoveFileReadOnly(fileName);

    if (whitchOne.Contains("760")) {
     // For 760 models the columns come from the readings table itself, not from viewColumns.
     string[] viewColumns = new string[dt.Columns.Count];
     for (int i = 0; i < dt.Columns.Count; i++) {
      viewColumns[i] = dt.Columns[i].ColumnName;
     }

     // The success prompt appears only when the writer reports success.
     if (ExportHelper.DataTableToExcelXml(dt, unregualDatatable, viewColumns, fileName)) {
      if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
       Process.Start(fileName);
      }
     }
    } else {
     if (ExportHelper.DataTableToExcelXml(dt, unregualDatatable, viewColumns.ToArray(), fileName)) {
      if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
       Process.Start(fileName);
      }
     }
    }

   } catch (Exception ex) {
    LogWrapper.Exception(ex);
    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
   }
  }

  /// <summary>
  /// export to csv.
  /// </summary>
  /// <param name="dt"></param>
  /// <param name="fileName"></param>
  /// <param name="whitchOne"></param>
  private void ExportCSV(DataTable dt, DataTable unregualDatatable, string fileName, string whitchOne) {
    // Localized captions replace the first keys of the info table, then header and spacer rows are
    // added round it, changing the table passed in.
    string[] arr = LangService.Resources["DataManager_ExportCSVColumn"].Replace(" ", string.Empty).Split(new char[] { ',' });
   // Captions replace keys from row 0 onward; rows beyond the caption count keep their keys, and
   // captions beyond the row count are ignored.
   for (int i = 0; i < arr.Length; i++) {
    if (i < unregualDatatable.Rows.Count) {
     unregualDatatable.Rows[i][0] = arr[i];
    }
   }

   try {
    DataRow dr = unregualDatatable.NewRow();
    dr.ItemArray = new string[] { "", LangService.Resources["DataManager_RecordInfo"], "" };
    // Inserted at index 0, so the heading row comes before the record fields.
    unregualDatatable.Rows.InsertAt(dr, 0);

    dr = unregualDatatable.NewRow();
    dr.ItemArray = new string[] { "", "", "" };
    // A blank spacer row separates the record fields from the readings heading.
    unregualDatatable.Rows.Add(dr);

    dr = unregualDatatable.NewRow();
    dr.ItemArray = new string[] { "", LangService.Resources["DataManager_PressureData"], "" };
    unregualDatatable.Rows.Add(dr);

    dr = unregualDatatable.NewRow();
     // Five values fill all five columns for the readings header, the last naming the temperature
     // unit.
     dr.ItemArray = new string[] { LangService.Resources["DataManager_ExportID"], LangService.Resources["DateTime"], LangService.Resources["Pressure"], LangService.Resources["Unit"], string.Format("{0}({1})", LangService.Resources["Temperature"],GetCurrentTemperatureUnit()) };
    unregualDatatable.Rows.Add(dr);

    if (whitchOne.Contains("760")) {
     string[] viewColumns = new string[dt.Columns.Count];
     for (int i = 0; i < dt.Columns.Count; i++) {
      viewColumns[i] = dt.Columns[i].ColumnName;
     }
     // For 760 models the readings table supplies its own column names.
     if (ExportHelper.DataTableToCSV(dt, unregualDatatable, viewColumns, fileName)) {
      if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
       Process.Start(fileName);
      }
     }
    } else {
     if (ExportHelper.DataTableToCSV(dt, unregualDatatable, viewColumns.ToArray(), fileName)) {
      if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"], MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
       Process.Start(fileName);
      }
     }
    }

   } catch (Exception ex) {
    LogWrapper.Exception(ex);
    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
   }

  }

  /// <summary>
  /// get chart image.
  /// </summary>
  /// <param name="dt"></param>
  /// <param name="isPressure"></param>
  /// <param name="height"></param>
  /// <param name="width"></param>
  /// <returns></returns>
  private BitmapSource GetChartSnapShot(DataTable dt, bool isPressure, int height, int width) {
   // The header shows only for pressure, and the bottom title only for temperature.
   ChartView chartView = new ChartView(false);
   chartView.HeaderText = LangService.Resources["ChartView_ChartHeader"];
   chartView.plotter.IsHeaderVisible = isPressure;
   chartView.BottomTitleText = LangService.Resources["ChartView_HorizontialTitle_Temperature"];
   chartView.plotter.IsBottomTitleVisible = !isPressure;

   ObservableDataSource<TimeAxisLineChartPoint> data = new ObservableDataSource<TimeAxisLineChartPoint>();
   ObservableDataSource<TimeAxisLineChartPoint> temp = new ObservableDataSource<TimeAxisLineChartPoint>();
   // The table must be a LogIIPressureDataTable, since as gives null for any other type.
   LogIIPressureDataTable dtpp = dt as LogIIPressureDataTable;
   double maxValue = double.NaN;
   double minValue = double.NaN;
   for (int i = 0; i < dtpp.Count; i++) {
    TimeAxisLineChartPoint p = new TimeAxisLineChartPoint();
    p.TimeAt = dtpp[i].CollectTime;
    // TimeLong is elapsed time from the first sample, so the first point is at zero; an empty
    // table makes the unit read below throw.
    p.TimeLong = dtpp[i].CollectTime - dtpp[0].CollectTime;
    // Values are parsed with the current culture, and text that does not parse throws.
    p.YValue = double.Parse(isPressure ? dtpp[i].Pressure : dtpp[i].Temperature);
    temp.Collection.Add(p);
    // Starting from NaN lets the first point set both extremes.
    if (double.IsNaN(maxValue) || maxValue < p.YValue) {
     maxValue = p.YValue;
    }
    if (double.IsNaN(minValue) || minValue > p.YValue) {
     minValue = p.YValue;
    }
   }
   data.Collection.Clear();
   // Points are built in a scratch source and appended in one call.
   data.AppendMany(temp.Collection);

   // The pressure axis title is the first reading's unit; temperature uses the checked unit.
   chartView.LeftTitleText = isPressure ? dtpp[0].Unit : GetCurrentTemperatureUnit();
   chartView.AddLineGraph(data, isPressure ? System.Windows.Media.Colors.Red : System.Windows.Media.Colors.Blue, 2, isPressure ? LangService.Resources["ChartView_Pressure"] : LangService.Resources["ChartView_Temperature"]);
   chartView.FitToView();
   return chartView.plotter.CreateScreenshot();
  }
  /// <summary>
  /// get chart image.
  /// </summary>
  /// <param name="dt"></param>
  /// <param name="isPressure"></param>
  /// <param name="height"></param>
  /// <param name="width"></param>
  /// <returns></returns>
  private BitmapSource GetChartSnapShot(DataTable dt, bool isPressure, int height, int width,string recordID) {
   // Same chart as the other overload, plus alarm lines for recordID when alarms are stored.
   ChartView chartView = new ChartView(false);
   chartView.HeaderText = LangService.Resources["ChartView_ChartHeader"];
   chartView.plotter.IsHeaderVisible = isPressure;
   chartView.BottomTitleText = LangService.Resources["ChartView_HorizontialTitle_Temperature"];
   chartView.plotter.IsBottomTitleVisible = !isPressure;

   ObservableDataSource<TimeAxisLineChartPoint> data = new ObservableDataSource<TimeAxisLineChartPoint>();
   ObservableDataSource<TimeAxisLineChartPoint> alarmUpLine = new ObservableDataSource<TimeAxisLineChartPoint>();
   ObservableDataSource<TimeAxisLineChartPoint> alarmDownLine = new ObservableDataSource<TimeAxisLineChartPoint>();
   ObservableDataSource<TimeAxisLineChartPoint> temp = new ObservableDataSource<TimeAxisLineChartPoint>();
   LogIIPressureDataTable dtpp = dt as LogIIPressureDataTable;
   double maxValue = double.NaN;
   double minValue = double.NaN;

   //add alarm line
   try {
    // Alarm lines span the record's first to last sample time; any failure reading alarms is
    // ignored and the chart is drawn without them.
    NewDataSet.AlarmDataTable alarm = Alarm.Instance.GetDataByChannelInfoID(recordID);
    if (alarm != null && alarm.Rows.Count > 0) {
     // The valid flags are compared as text with bool.TrueString.
     if (alarm[0].IsUpValid.Equals(bool.TrueString)) {
      TimeAxisLineChartPoint start = new TimeAxisLineChartPoint();
      start.TimeAt = dtpp[0].CollectTime;
      start.TimeLong = new TimeSpan(0, 0, 0);
      start.YValue = alarm[0].AlarmUp;
      TimeAxisLineChartPoint end = new TimeAxisLineChartPoint();
      end.TimeAt = dtpp[dtpp.Count - 1].CollectTime;
      end.TimeLong = dtpp[dtpp.Count - 1].CollectTime - dtpp[0].CollectTime;
      end.YValue = alarm[0].AlarmUp;
      alarmUpLine.Collection.Clear();
      alarmUpLine.Collection.Add(start);
      alarmUpLine.Collection.Add(end);
      chartView.AddLineGraph(alarmUpLine, Module.UcMeterBase.AlarmLineUpColorMainForm, Module.UcMeterBase.LineWidthInMainForm, Module.UcMeterBase.AlarmLineUpInMainFormName);
     }
     if (alarm[0].IsDownValid.Equals(bool.TrueString)) {
      TimeAxisLineChartPoint start = new TimeAxisLineChartPoint();
      start.TimeAt = dtpp[0].CollectTime;
      start.TimeLong = new TimeSpan(0, 0, 0);
      start.YValue = alarm[0].AlarmDown;
      TimeAxisLineChartPoint end = new TimeAxisLineChartPoint();
      end.TimeAt = dtpp[dtpp.Count - 1].CollectTime;
      end.TimeLong = dtpp[dtpp.Count - 1].CollectTime - dtpp[0].CollectTime;
      end.YValue = alarm[0].AlarmDown;
      alarmDownLine.Collection.Clear();
      alarmDownLine.Collection.Add(start);
      alarmDownLine.Collection.Add(end);
      // Both alarm lines use the up-line colour and name.
      chartView.AddLineGraph(alarmDownLine, Module.UcMeterBase.AlarmLineUpColorMainForm, Module.UcMeterBase.LineWidthInMainForm, Module.UcMeterBase.AlarmLineUpInMainFormName);
     }
    }
   } catch { }



   for (int i = 0; i < dtpp.Count; i++) {
    TimeAxisLineChartPoint p = new TimeAxisLineChartPoint();
    p.TimeAt = dtpp[i].CollectTime;
    p.TimeLong = dtpp[i].CollectTime - dtpp[0].CollectTime;
    p.YValue = double.Parse(isPressure ? dtpp[i].Pressure : dtpp[i].Temperature);
    temp.Collection.Add(p);
    if (double.IsNaN(maxValue) || maxValue < p.YValue) {
     maxValue = p.YValue;
    }
    if (double.IsNaN(minValue) || minValue > p.YValue) {
     minValue = p.YValue;
    }
   }
   data.Collection.Clear();
   data.AppendMany(temp.Collection);

   chartView.LeftTitleText = isPressure ? dtpp[0].Unit : GetCurrentTemperatureUnit();
   chartView.AddLineGraph(data, isPressure ? System.Windows.Media.Colors.Red : System.Windows.Media.Colors.Blue, 2, isPressure ? LangService.Resources["ChartView_Pressure"] : LangService.Resources["ChartView_Temperature"]);
   chartView.FitToView();
   return chartView.plotter.CreateScreenshot();
  }

  /// <summary>
  /// not used.
  /// </summary>
  private void ChartView() {
   // Opens a user-chosen .cht file in the chart viewer; a cancelled dialog gives an empty name,
   // and the method returns.
   OpenFileDialog ofd = new OpenFileDialog();
   ofd.Filter = "Charting Data(*.cht)|*.cht";
   ofd.ShowDialog();
   string path = ofd.FileName;
   if (path == null || path == string.Empty) {
    return;
   }

   frmChartView frm = new frmChartView(path);
   frm.ShowDialog();
  }
  #endregion

  #region Windows Form Designer generated code 120,17
  /// <summary>
  /// Disposes designer components, then the base form.
  /// </summary>
  protected override void Dispose(bool disposing) {
   if (disposing && (components != null)) {
    components.Dispose();
   }
   base.Dispose(disposing);
  }

  /// <summary>
  /// Designer layout: creates the controls, wires events and applies resource text. cbxSN's
  /// SelectedIndexChanged goes to cbxSN_TextChanged, and both date pickers go to
  /// dtStart_ValueChanged.
  /// </summary>
  private void InitializeComponent() {
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDataManager));
      this.panel1 = new System.Windows.Forms.Panel();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.rbtK = new System.Windows.Forms.RadioButton();
      this.rbtF = new System.Windows.Forms.RadioButton();
      this.rbtC = new System.Windows.Forms.RadioButton();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.rbtnPDF = new System.Windows.Forms.RadioButton();
      this.rbtnWorkbook = new System.Windows.Forms.RadioButton();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.cbxType = new System.Windows.Forms.ComboBox();
      this.label3 = new System.Windows.Forms.Label();
      this.rbtnCSV = new System.Windows.Forms.RadioButton();
      this.rbtnAll = new System.Windows.Forms.RadioButton();
      this.rbtnXML = new System.Windows.Forms.RadioButton();
      this.cbxSN = new System.Windows.Forms.ComboBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.dtEnd = new System.Windows.Forms.DateTimePicker();
      this.dtStart = new System.Windows.Forms.DateTimePicker();
      this.rbtnCustom = new System.Windows.Forms.RadioButton();
      this.rbtnMonth = new System.Windows.Forms.RadioButton();
      this.rbtnWeek = new System.Windows.Forms.RadioButton();
      this.rbtnToday = new System.Windows.Forms.RadioButton();
      this.statusStrip1 = new System.Windows.Forms.StatusStrip();
      this.tsslRecordCount = new System.Windows.Forms.ToolStripStatusLabel();
      this.dgvRecord = new System.Windows.Forms.DataGridView();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.tsbExport = new System.Windows.Forms.ToolStripButton();
      this.tsbMergeExport = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbChartView = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbOpen = new System.Windows.Forms.ToolStripButton();
      this.tsbDelete = new System.Windows.Forms.ToolStripButton();
      this.tsbClear = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbDBManager = new System.Windows.Forms.ToolStripDropDownButton();
      this.backupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.recoveryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.compressToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbCancel = new System.Windows.Forms.ToolStripButton();
      this.miniToolStrip = new System.Windows.Forms.ToolStrip();
      this.groupBox4 = new System.Windows.Forms.GroupBox();
      this.radioButton2 = new System.Windows.Forms.RadioButton();
      this.radioButton3 = new System.Windows.Forms.RadioButton();
      this.panel1.SuspendLayout();
      this.groupBox3.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.statusStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvRecord)).BeginInit();
      this.toolStrip.SuspendLayout();
      this.groupBox4.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.groupBox4);
      this.panel1.Controls.Add(this.groupBox3);
      this.panel1.Controls.Add(this.groupBox2);
      this.panel1.Controls.Add(this.groupBox1);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // groupBox3
      // 
      this.groupBox3.BackColor = System.Drawing.Color.Transparent;
      this.groupBox3.Controls.Add(this.rbtK);
      this.groupBox3.Controls.Add(this.rbtF);
      this.groupBox3.Controls.Add(this.rbtC);
      resources.ApplyResources(this.groupBox3, "groupBox3");
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.TabStop = false;
      // 
      // rbtK
      // 
      resources.ApplyResources(this.rbtK, "rbtK");
      this.rbtK.Name = "rbtK";
      this.rbtK.UseVisualStyleBackColor = true;
      // 
      // rbtF
      // 
      resources.ApplyResources(this.rbtF, "rbtF");
      this.rbtF.Name = "rbtF";
      this.rbtF.UseVisualStyleBackColor = true;
      // 
      // rbtC
      // 
      resources.ApplyResources(this.rbtC, "rbtC");
      this.rbtC.Checked = true;
      this.rbtC.Name = "rbtC";
      this.rbtC.TabStop = true;
      this.rbtC.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      this.groupBox2.BackColor = System.Drawing.Color.Transparent;
      this.groupBox2.Controls.Add(this.rbtnCSV);
      this.groupBox2.Controls.Add(this.rbtnXML);
      this.groupBox2.Controls.Add(this.rbtnPDF);
      this.groupBox2.Controls.Add(this.rbtnWorkbook);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // rbtnPDF
      // 
      resources.ApplyResources(this.rbtnPDF, "rbtnPDF");
      this.rbtnPDF.Name = "rbtnPDF";
      this.rbtnPDF.UseVisualStyleBackColor = true;
      this.rbtnPDF.CheckedChanged += new System.EventHandler(this.rbtnPDF_CheckedChanged);
      // 
      // rbtnWorkbook
      // 
      resources.ApplyResources(this.rbtnWorkbook, "rbtnWorkbook");
      this.rbtnWorkbook.Checked = true;
      this.rbtnWorkbook.Name = "rbtnWorkbook";
      this.rbtnWorkbook.TabStop = true;
      this.rbtnWorkbook.UseVisualStyleBackColor = true;
      this.rbtnWorkbook.CheckedChanged += new System.EventHandler(this.rbtnWorkbook_CheckedChanged);
      // 
      // groupBox1
      // 
      this.groupBox1.BackColor = System.Drawing.Color.Transparent;
      this.groupBox1.Controls.Add(this.cbxType);
      this.groupBox1.Controls.Add(this.label3);
      this.groupBox1.Controls.Add(this.rbtnAll);
      this.groupBox1.Controls.Add(this.cbxSN);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Controls.Add(this.dtEnd);
      this.groupBox1.Controls.Add(this.dtStart);
      this.groupBox1.Controls.Add(this.rbtnCustom);
      this.groupBox1.Controls.Add(this.rbtnMonth);
      this.groupBox1.Controls.Add(this.rbtnWeek);
      this.groupBox1.Controls.Add(this.rbtnToday);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // cbxType
      // 
      this.cbxType.DropDownHeight = 104;
      this.cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbxType, "cbxType");
      this.cbxType.FormattingEnabled = true;
      this.cbxType.Name = "cbxType";
      this.cbxType.SelectedIndexChanged += new System.EventHandler(this.cbxType_SelectedIndexChanged);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // rbtnCSV
      // 
      resources.ApplyResources(this.rbtnCSV, "rbtnCSV");
      this.rbtnCSV.Name = "rbtnCSV";
      this.rbtnCSV.UseVisualStyleBackColor = true;
      // 
      // rbtnAll
      // 
      resources.ApplyResources(this.rbtnAll, "rbtnAll");
      this.rbtnAll.Name = "rbtnAll";
      this.rbtnAll.TabStop = true;
      this.rbtnAll.UseVisualStyleBackColor = true;
      this.rbtnAll.CheckedChanged += new System.EventHandler(this.rbtnCustom_CheckedChanged);
      // 
      // rbtnXML
      // 
      resources.ApplyResources(this.rbtnXML, "rbtnXML");
      this.rbtnXML.Name = "rbtnXML";
      this.rbtnXML.UseVisualStyleBackColor = true;
      // 
      // cbxSN
      // 
      this.cbxSN.DropDownHeight = 104;
      this.cbxSN.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      resources.ApplyResources(this.cbxSN, "cbxSN");
      this.cbxSN.FormattingEnabled = true;
      this.cbxSN.Name = "cbxSN";
      this.cbxSN.SelectedIndexChanged += new System.EventHandler(this.cbxSN_TextChanged);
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
      // dtEnd
      // 
      resources.ApplyResources(this.dtEnd, "dtEnd");
      this.dtEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtEnd.Name = "dtEnd";
      this.dtEnd.ValueChanged += new System.EventHandler(this.dtStart_ValueChanged);
      // 
      // dtStart
      // 
      resources.ApplyResources(this.dtStart, "dtStart");
      this.dtStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtStart.Name = "dtStart";
      this.dtStart.ValueChanged += new System.EventHandler(this.dtStart_ValueChanged);
      // 
      // rbtnCustom
      // 
      resources.ApplyResources(this.rbtnCustom, "rbtnCustom");
      this.rbtnCustom.Name = "rbtnCustom";
      this.rbtnCustom.UseVisualStyleBackColor = true;
      this.rbtnCustom.CheckedChanged += new System.EventHandler(this.rbtnCustom_CheckedChanged);
      // 
      // rbtnMonth
      // 
      resources.ApplyResources(this.rbtnMonth, "rbtnMonth");
      this.rbtnMonth.Name = "rbtnMonth";
      this.rbtnMonth.UseVisualStyleBackColor = true;
      this.rbtnMonth.CheckedChanged += new System.EventHandler(this.rbtnCustom_CheckedChanged);
      // 
      // rbtnWeek
      // 
      resources.ApplyResources(this.rbtnWeek, "rbtnWeek");
      this.rbtnWeek.Name = "rbtnWeek";
      this.rbtnWeek.UseVisualStyleBackColor = true;
      this.rbtnWeek.CheckedChanged += new System.EventHandler(this.rbtnCustom_CheckedChanged);
      // 
      // rbtnToday
      // 
      resources.ApplyResources(this.rbtnToday, "rbtnToday");
      this.rbtnToday.Name = "rbtnToday";
      this.rbtnToday.UseVisualStyleBackColor = true;
      this.rbtnToday.CheckedChanged += new System.EventHandler(this.rbtnCustom_CheckedChanged);
      // 
      // statusStrip1
      // 
      this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslRecordCount});
      resources.ApplyResources(this.statusStrip1, "statusStrip1");
      this.statusStrip1.Name = "statusStrip1";
      // 
      // tsslRecordCount
      // 
      this.tsslRecordCount.BackColor = System.Drawing.Color.Transparent;
      this.tsslRecordCount.Name = "tsslRecordCount";
      resources.ApplyResources(this.tsslRecordCount, "tsslRecordCount");
      // 
      // dgvRecord
      // 
      this.dgvRecord.AllowUserToAddRows = false;
      this.dgvRecord.AllowUserToDeleteRows = false;
      dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
      this.dgvRecord.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.dgvRecord.BackgroundColor = System.Drawing.SystemColors.ButtonFace;
      this.dgvRecord.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
      dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
      dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 10.5F);
      dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
      dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvRecord.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
      resources.ApplyResources(this.dgvRecord, "dgvRecord");
      this.dgvRecord.Name = "dgvRecord";
      this.dgvRecord.RowTemplate.Height = 23;
      this.dgvRecord.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.dgvRecord.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRecord_CellClick);
      this.dgvRecord.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRecord_CellDoubleClick);
      // 
      // toolStrip
      // 
      this.toolStrip.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
      resources.ApplyResources(this.toolStrip, "toolStrip");
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbExport,
            this.tsbMergeExport,
            this.toolStripSeparator3,
            this.tsbChartView,
            this.toolStripSeparator4,
            this.tsbOpen,
            this.tsbDelete,
            this.tsbClear,
            this.toolStripSeparator1,
            this.tsbDBManager,
            this.toolStripSeparator2,
            this.tsbCancel});
      this.toolStrip.Name = "toolStrip";
      // 
      // tsbExport
      // 
      this.tsbExport.Image = global::BrareLia.Properties.Resources.export32;
      resources.ApplyResources(this.tsbExport, "tsbExport");
      this.tsbExport.Name = "tsbExport";
      this.tsbExport.Click += new System.EventHandler(this.tsbExport_Click);
      // 
      // tsbMergeExport
      // 
      resources.ApplyResources(this.tsbMergeExport, "tsbMergeExport");
      this.tsbMergeExport.Name = "tsbMergeExport";
      this.tsbMergeExport.Click += new System.EventHandler(this.tsbMergeExport_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // tsbChartView
      // 
      this.tsbChartView.Image = global::BrareLia.Properties.Resources.Powerpoint32x32;
      resources.ApplyResources(this.tsbChartView, "tsbChartView");
      this.tsbChartView.Name = "tsbChartView";
      this.tsbChartView.Click += new System.EventHandler(this.tsbChartView_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // tsbOpen
      // 
      this.tsbOpen.Image = global::BrareLia.Properties.Resources.database;
      resources.ApplyResources(this.tsbOpen, "tsbOpen");
      this.tsbOpen.Name = "tsbOpen";
      this.tsbOpen.Click += new System.EventHandler(this.tsbOpen_Click);
      // 
      // tsbDelete
      // 
      this.tsbDelete.Image = global::BrareLia.Properties.Resources.delete;
      resources.ApplyResources(this.tsbDelete, "tsbDelete");
      this.tsbDelete.Name = "tsbDelete";
      this.tsbDelete.Click += new System.EventHandler(this.tsbDelete_Click);
      // 
      // tsbClear
      // 
      this.tsbClear.Image = global::BrareLia.Properties.Resources.Delete2;
      resources.ApplyResources(this.tsbClear, "tsbClear");
      this.tsbClear.Name = "tsbClear";
      this.tsbClear.Click += new System.EventHandler(this.tsbClear_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // tsbDBManager
      // 
      this.tsbDBManager.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.backupToolStripMenuItem,
            this.recoveryToolStripMenuItem,
            this.toolStripMenuItem1,
            this.compressToolStripMenuItem});
      this.tsbDBManager.Image = global::BrareLia.Properties.Resources.applications32;
      resources.ApplyResources(this.tsbDBManager, "tsbDBManager");
      this.tsbDBManager.Name = "tsbDBManager";
      // 
      // backupToolStripMenuItem
      // 
      this.backupToolStripMenuItem.Image = global::BrareLia.Properties.Resources.saveas;
      this.backupToolStripMenuItem.Name = "backupToolStripMenuItem";
      resources.ApplyResources(this.backupToolStripMenuItem, "backupToolStripMenuItem");
      this.backupToolStripMenuItem.Click += new System.EventHandler(this.backupToolStripMenuItem_Click);
      // 
      // recoveryToolStripMenuItem
      // 
      this.recoveryToolStripMenuItem.Image = global::BrareLia.Properties.Resources.import;
      this.recoveryToolStripMenuItem.Name = "recoveryToolStripMenuItem";
      resources.ApplyResources(this.recoveryToolStripMenuItem, "recoveryToolStripMenuItem");
      this.recoveryToolStripMenuItem.Click += new System.EventHandler(this.recoveryToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // compressToolStripMenuItem
      // 
      this.compressToolStripMenuItem.Image = global::BrareLia.Properties.Resources.compress;
      this.compressToolStripMenuItem.Name = "compressToolStripMenuItem";
      resources.ApplyResources(this.compressToolStripMenuItem, "compressToolStripMenuItem");
      this.compressToolStripMenuItem.Click += new System.EventHandler(this.compressToolStripMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // tsbCancel
      // 
      this.tsbCancel.Image = global::BrareLia.Properties.Resources.cancel;
      resources.ApplyResources(this.tsbCancel, "tsbCancel");
      this.tsbCancel.Name = "tsbCancel";
      this.tsbCancel.Click += new System.EventHandler(this.tsbCancel_Click);
      // 
      // miniToolStrip
      // 
      resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
      this.miniToolStrip.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
      this.miniToolStrip.CanOverflow = false;
      this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.miniToolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
      this.miniToolStrip.Name = "miniToolStrip";
      // 
      // groupBox4
      // 
      this.groupBox4.BackColor = System.Drawing.Color.Transparent;
      this.groupBox4.Controls.Add(this.radioButton2);
      this.groupBox4.Controls.Add(this.radioButton3);
      resources.ApplyResources(this.groupBox4, "groupBox4");
      this.groupBox4.Name = "groupBox4";
      this.groupBox4.TabStop = false;
      // 
      // radioButton2
      // 
      resources.ApplyResources(this.radioButton2, "radioButton2");
      this.radioButton2.Name = "radioButton2";
      this.radioButton2.UseVisualStyleBackColor = true;
      // 
      // radioButton3
      // 
      resources.ApplyResources(this.radioButton3, "radioButton3");
      this.radioButton3.Checked = true;
      this.radioButton3.Name = "radioButton3";
      this.radioButton3.TabStop = true;
      this.radioButton3.UseVisualStyleBackColor = true;
      // 
      // frmDataManager
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
      this.Controls.Add(this.dgvRecord);
      this.Controls.Add(this.statusStrip1);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.toolStrip);
      this.Name = "frmDataManager";
      this.ShowInTaskbar = false;
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Load += new System.EventHandler(this.frmDataManager_Load);
      this.SizeChanged += new System.EventHandler(this.frmDataManager_SizeChanged);
      this.panel1.ResumeLayout(false);
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.statusStrip1.ResumeLayout(false);
      this.statusStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dgvRecord)).EndInit();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.groupBox4.ResumeLayout(false);
      this.groupBox4.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

  }
  #endregion

  /// <summary>
  /// Delegate type with the same signature as Seek.
  /// </summary>
  public delegate void SeekDelegate(string sn);
 }
}
