/*
 * Dialog that builds a virtual gauge from one or more connected gauges. Choosing a computed type
 * in cboVirtualType rebuilds dgvGaugeInfo with one row per parameter of that type, and each row
 * pairs a parameter name and optional custom name with a source gauge and a data type. button1
 * reloads the gauge list from MF and rebuilds the same rows, and btnAddRow appends numbered rows.
 * Gauges are matched between grid cells and CurrentGiInfo only by the text "meter name(SN)". On OK
 * the rows become VGSingGaugeInfo entries, the type's parameter names are written back through
 * VirtualGaugeTypes, and the result is exposed in VG with DialogResult OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrareLia.DataAccess;
using BrareLia.DataAccess.VG;
using BrareLia.Model;
using System.Runtime.InteropServices;
using BrareLia.Module;
using Microsoft.Research.DynamicDataDisplay;
using System.Windows.Media;
using Selbera.DynamicDataDisplay.Controls.Points;

namespace BrareLia
{
    public partial class VirtualGEditor : Form
    {
        //virtualGaugeType下拉框首先就会选定virtualGaugeType中第一个元素的信息，
        //由于btnAddRow的存在，设置新增的行数应是index+1，所以这里应修改index，由4变为5
        int Index_Para = 1;
        /// <summary>
        /// Grid column positions: 0 row number, 1 parameter name, 2 custom name, 3 gauge combo, 4
        /// data type combo, 5 check box. They must match the column order given to dgvGaugeInfo in
        /// InitializeComponent, because every Rows.Add call and cell lookup here relies on them.
        /// </summary>
        int Index_ParaCustomName = 2;
        int Index_Gauge = 3;
        int Index_DataType = 4;
        int Index_LoadGaugeInfo = 5;

        /// <summary>
        /// Win32 SendMessage imported from user32, with lParam marshalled as a wide string.
        /// SetHintText uses it to pass text straight to a control's native window.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam,
            [MarshalAs(UnmanagedType.LPWStr)] string lParam);
        /// <summary>
        /// Gauges offered in each row's gauge combo. Rows refer back to an entry only through the
        /// text getMeterName() + "(" + SN + ")", so two gauges with the same name and SN cannot be
        /// told apart.
        /// </summary>
        public List<SingleUcMeterBase> CurrentGiInfo { get; set; }
        public List<VirtualGaugeType> VgtList { get; set; }
        /// <summary>
        /// Result of a successful OK. It stays unassigned when no grid row has both a gauge and a
        /// data type.
        /// </summary>
        public VirtualGauge VG { get; set; }
        /// <summary>
        /// Reset to an empty Gauge on construction and on refresh, then replaced by the MeterInfo
        /// of the gauge whose row check box is ticked.
        /// </summary>
        public BrareLia.Model.Gauge PressureGaugeShow { get; set; }
        /// <summary>
        /// Main form, used by button1_Click to fetch the currently online gauges again.
        /// </summary>
        public MainForm MF { get; set; }

        /// <summary>
        /// GiList becomes CurrentGiInfo; mf is only kept for later refreshes.
        /// </summary>
        public VirtualGEditor(List<SingleUcMeterBase> GiList, MainForm mf)
        {
            MF = mf;
            InitializeComponent();
            //初始化
            PressureGaugeShow = new Model.Gauge();
            // CurrentGiInfo is assigned before cboVirtualType gets its DataSource, so a selection
            // change raised by binding the list can already fill the grid from these gauges.
            CurrentGiInfo = GiList;
            VgtList = VirtualGaugeType.GetAllVirtualGaugeComputedModels();
            if (VgtList != null && VgtList.Count > 0)
            {
                cboVirtualType.DataSource = VgtList.Select(t => t.ShowNameInCombox).ToList();
            }

            // Sets the localized "CustomResultName" text on txtParaName through a native message;
            // the default virtual gauge name is filled in right after.
            SetHintText(txtParaName, LangService.Resources["CustomResultName"]);
            txtboxVGName.Text = "Virtual Gauge";
            try
            {
                txtParaName.Focus();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
            // Rows can only come from code, so Rows.Count always equals the rows built here, and
            // btnAddRow_Click uses it to number the next row.
            dgvGaugeInfo.AllowUserToAddRows = false;

            if (CurrentGiInfo != null && CurrentGiInfo.Count > 0)
            {
                // Only the first gauge's SN is copied into txtSN; with no gauges txtSN stays empty
                // and OK will ask for it.
                LoadGaugeInfo(CurrentGiInfo[0].MeterInfo);
            }
        }

        //virtualGaugeType下拉框首先就会选定virtualGaugeType中第一个元素的信息
        private void cboVirtualType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds from scratch on each type change, so custom names typed for the previous
            // type are discarded.
            dgvGaugeInfo.Rows.Clear();
            // The type is found by its display text, which is the same string list bound to the
            // combo. This needs a selected item, or ToString throws.
            VirtualGaugeType vt = VgtList.FirstOrDefault(t => t.ShowNameInCombox == cboVirtualType.SelectedItem.ToString());
            if (vt != null)
            {
                for (int i = 0; i < vt.PramName.Count; i++)
                {
                    // With no gauges every iteration is skipped, leaving the grid empty and
                    // txtParaName unchanged.
                    if (CurrentGiInfo == null || CurrentGiInfo.Count < 1)
                    {
                        continue;
                    }
                    // Parameter i takes gauge i while there are enough gauges, otherwise gauge 0.
                    // Example: 3 parameters and 2 gauges give rows 1 and 2 on gauges 0 and 1, and
                    // row 3 on gauge 0.
                    if (CurrentGiInfo.Count >= (i + 1))
                    {
                        // Cells in column order. The custom-name cell shows PramTempName[i] only
                        // when it differs from PramName[i], and the data type starts at the
                        // localized name of the first VGDataType value.
                        dgvGaugeInfo.Rows.Add(i + 1,
                                            vt.PramName.Count >= (i + 1) ? vt.PramName[i] : string.Empty,
                                            vt.PramTempName.Count < (i + 1) ? "" : ((vt.PramName[i].Equals(vt.PramTempName[i])) ? "" : vt.PramTempName[i]),
                                            CurrentGiInfo[i].getMeterName() + "(" + CurrentGiInfo[i].MeterInfo.SN + ")",
                                            GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList()[0]
                                            );
                        (dgvGaugeInfo.Rows[i].Cells[Index_Gauge] as DataGridViewComboBoxCell).DataSource =
                                                CurrentGiInfo.Select(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")").ToList();

                        // The data-type choices are localized VGDataType names; Temperature is
                        // removed when the IsTemperatureHidden setting reads "TRUE" in any letter
                        // case.
                        var getListByEnmu = GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList(); 
                        if (SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE"))
                            getListByEnmu.Remove(LangService.Resources[VGDataType.Temperature.ToString()]);
                        (dgvGaugeInfo.Rows[i].Cells[Index_DataType] as DataGridViewComboBoxCell).DataSource = getListByEnmu;
                    }
                    else
                    {
                        dgvGaugeInfo.Rows.Add(i + 1,
                                            vt.PramName.Count >= (i + 1) ? vt.PramName[i] : string.Empty,
                                            vt.PramTempName.Count < (i + 1) ? "" : ((vt.PramName[i].Equals(vt.PramTempName[i])) ? "" : vt.PramTempName[i]),
                                            CurrentGiInfo[0].getMeterName() + "(" + CurrentGiInfo[0].MeterInfo.SN + ")",
                                            GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList()[0]
                                            );
                        (dgvGaugeInfo.Rows[i].Cells[Index_Gauge] as DataGridViewComboBoxCell).DataSource =
                                                CurrentGiInfo.Select(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")").ToList();

                        var getListByEnmu = GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList(); 
                        if (SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE"))
                            getListByEnmu.Remove(LangService.Resources[VGDataType.Temperature.ToString()]);
                        (dgvGaugeInfo.Rows[i].Cells[Index_DataType] as DataGridViewComboBoxCell).DataSource = getListByEnmu;
                    }
                    // Set on every iteration to the same value, so it only takes effect when at
                    // least one row is built.
                    txtParaName.Text = vt.ResultName;
                }
                // Only multi-output types let the user append rows.
                btnAddRow.Visible = vt.IsMultiOutput;
            }
        }

        private void dgvGaugeInfo_CellClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void DgvGaugeInfo_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // A data type chosen in column 4 (Index_DataType) is copied to every row, keeping one
            // data type across the whole virtual gauge.
            int index = e.ColumnIndex;
            if (index == 4)
            {
                foreach (DataGridViewRow item in dgvGaugeInfo.Rows)
                {
                    item.Cells[4].Value = dgvGaugeInfo.Rows[e.RowIndex].Cells[4].Value;
                }
            }
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Name, SN and result name are all required; a blank one shows the FillInInfo message
            // and keeps the dialog open.
            if (string.IsNullOrEmpty(txtboxVGName.Text) || string.IsNullOrEmpty(txtSN.Text) || String.IsNullOrEmpty(txtParaName.Text))
            {
                MessageBox.Show(LangService.Resources["FillInInfo"]);
                return;
            }

            try
            {
                // Collects the result name plus each non-empty custom name. Any repeat blocks OK;
                // for example, result name "P" and a row custom name "P" form a group of 2. An
                // exception in this check is swallowed and processing continues.
                List<string> rows = new List<string>();
                rows.Add(txtParaName.Text);
                foreach (DataGridViewRow item in dgvGaugeInfo.Rows)
                {
                    if (item.Cells[2].Value != null && !string.IsNullOrEmpty(item.Cells[2].Value.ToString()))
                        rows.Add(item.Cells[2].Value.ToString());
                }
                if (rows.GroupBy(t => t).Any(g => g.Count() > 1))
                {
                    MessageBox.Show(LangService.Resources["FillInInfo"]);
                    return;
                }
            }
            catch
            {

            }

            // With no gauge connected there is nothing to build from: the dialog stays open, so a
            // gauge can be connected and Refresh pressed, and the stored names are left as they are.
            if (CurrentGiInfo == null || CurrentGiInfo.Count < 1)
                return;

            // The same display-text lookup as the selection handler; a missing type only shows
            // "Error!" and leaves the dialog open.
            VirtualGaugeType vt = VgtList.FirstOrDefault(t => t.ShowNameInCombox == cboVirtualType.SelectedItem.ToString());
            if (vt != null)
            {
                // PramName is emptied and refilled from the grid below, so the type's stored names
                // become whatever the rows finally hold.
                vt.PramName.Clear();
                List<VGSingGaugeInfo> vgInfoList = new List<VGSingGaugeInfo>();
                UcMeterBase gfToWrite = null;
                // The first row with both a gauge and a data type picks the gauge whose range and
                // units the virtual gauge inherits.
                foreach (DataGridViewRow item in dgvGaugeInfo.Rows)
                {
                    if (!string.IsNullOrEmpty(item.Cells[Index_Gauge].Value.ToString())
                        && !string.IsNullOrEmpty(item.Cells[Index_DataType].Value.ToString())
                        )
                    {
                        gfToWrite = CurrentGiInfo.FirstOrDefault(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")" == item.Cells[Index_Gauge].Value.ToString());
                        break;
                    }
                }
                Gauge vgInfo = new Gauge();//虚拟Gauge基础信息 
                vgInfo.GaugeType = txtboxVGName.Text;
                vgInfo.SN = txtSN.Text;

                // When no row resolves to a gauge, the first connected gauge supplies range and
                // units, with TargetUnit taken from its RangeUnit rather than its TargetUnit.
                if (gfToWrite == null)
                {
                    vgInfo.RangeHigh = CurrentGiInfo[0].MeterInfo.RangeHigh;
                    vgInfo.RangeLow = CurrentGiInfo[0].MeterInfo.RangeLow;
                    vgInfo.RangeUnit = CurrentGiInfo[0].MeterInfo.RangeUnit;
                    vgInfo.TargetUnit = vgInfo.RealUnit = CurrentGiInfo[0].MeterInfo.RangeUnit;
                }
                else
                {
                    vgInfo.RangeHigh = gfToWrite.MeterInfo.RangeHigh;
                    vgInfo.RangeLow = gfToWrite.MeterInfo.RangeLow;
                    vgInfo.RangeUnit = gfToWrite.MeterInfo.RangeUnit;
                    vgInfo.TargetUnit = vgInfo.RealUnit = gfToWrite.MeterInfo.TargetUnit;
                }
                // The new gauge is marked online, and a DeviceProfile built from it is attached
                // back to it.
                vgInfo.Status = BizLogic.MeterStatus.Online;

                BizLogic.DeviceProfile deviceProfileNode = new BizLogic.DeviceProfile(vgInfo);
                vgInfo.DeviceProfile = deviceProfileNode;

                // Only rows with non-empty gauge and data type cells become inputs; other rows are
                // skipped and add no parameter name.
                foreach (DataGridViewRow item in dgvGaugeInfo.Rows)//遍历每一行
                {
                    if (item.Cells[Index_Gauge].Value != null && item.Cells[Index_DataType].Value != null
                        && !string.IsNullOrEmpty(item.Cells[Index_Gauge].Value.ToString())
                        && !string.IsNullOrEmpty(item.Cells[Index_DataType].Value.ToString())
                        )
                    {
                        BrareLia.Module.SingleUcMeterBase gf = CurrentGiInfo.FirstOrDefault(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")" == item.Cells[Index_Gauge].Value.ToString());
                        // Defaults for the pressure (c1) and temperature (c2) colors, replaced
                        // below by the strokes of the source gauge's chart lines whose Brief
                        // matches the localized pressure or temperature title.
                        System.Drawing.Color c1 = System.Drawing.Color.FromName("Red");
                        System.Drawing.Color c2 = System.Drawing.Color.FromName("Blue");
                        List<LineGraph> lc = gf.ChartTemperature.Lines.Select(q => q.LineGraph).ToList();
                        lc.AddRange(gf.ChartPressure.Lines.Select(q => q.LineGraph).ToList());
                        if (lc != null && lc.Count() > 0)
                        {
                            foreach (LineGraph lineGraphIt in lc)
                            {
                                if (lineGraphIt.Description.Brief.Equals(LangService.Resources["ChartView_Pressure"]))
                                {
                                    // The WPF stroke is turned into a WPF Color via its string
                                    // form, then copied channel by channel into a System.Drawing
                                    // color.
                                    System.Windows.Media.Color tempColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(lineGraphIt.Stroke.ToString());
                                    c1 = System.Drawing.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                                }
                                if (lineGraphIt.Description.Brief.Equals(LangService.Resources["ChartView_Temperature"]))
                                {
                                    System.Windows.Media.Color tempColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(lineGraphIt.Stroke.ToString());
                                    c2 = System.Drawing.Color.FromArgb(tempColor.A, tempColor.R, tempColor.G, tempColor.B);
                                }
                            }
                        }

                        //指定参数名称
                        string paraName = item.Cells[Index_ParaCustomName].Value != null &&
                            !string.IsNullOrEmpty(item.Cells[Index_ParaCustomName].Value.ToString())
                            ?
                            item.Cells[Index_ParaCustomName].Value.ToString()
                            :
                            item.Cells[Index_Para].Value.ToString();
                        // A custom name overrides the default parameter name, both for the stored
                        // type and for this input.
                        vt.PramName.Add(paraName);
                        VGSingGaugeInfo vgInf = new VGSingGaugeInfo(gf.MeterInfo,
                            paraName,
                            vgInfo,
                            VirtualGauge.GetVGTypeByStr(item.Cells[Index_DataType].Value.ToString()),
                            c1,
                            c2);
                        vgInfoList.Add(vgInf);
                    }
                }

                // Persists the parameter names joined by ":" together with the result name under
                // the type's ID. This happens even when no row qualified.
                VirtualGaugeTypes.Instance.UpdateByID(vt.VirtualGaugeTypeID, ListToStr(vt.PramName), txtParaName.Text);

                // VG is built only when at least one input exists, but the dialog still closes
                // with OK either way.
                if (vgInfoList != null && vgInfoList.Count > 0)
                {
                    VG = new VirtualGauge(vt, vgInfoList, vgInfo, txtboxVGName.Text, txtParaName.Text);
                }
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show("Error!");
            }
        }


        /// <summary>
        /// Returns each enum value's name in declaration order; callers use these names as
        /// LangService keys.
        /// </summary>
        private List<string> GetListByEnmu(Array arr)
        {
            List<string> list = new List<string>();
            foreach (var item in arr)
            {
                list.Add(item.ToString());
            }
            return list;
        }

        private void dgvGaugeInfo_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            try
            {
                // Reacts only to clicks in the check-box column. With FullRowSelect the clicked
                // row is SelectedRows[0]; any exception is logged and ignored.
                if (dgvGaugeInfo.CurrentCell.ColumnIndex == Index_LoadGaugeInfo)
                {
                    // Ticking the box makes that row's gauge the source of txtSN and of
                    // PressureGaugeShow.
                    if (dgvGaugeInfo.SelectedRows[0].Cells[Index_LoadGaugeInfo].EditedFormattedValue.Equals(true))
                    {
                        BrareLia.Module.SingleUcMeterBase gf = CurrentGiInfo.FirstOrDefault(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")" == (dgvGaugeInfo.SelectedRows[0].Cells[Index_Gauge] as DataGridViewComboBoxCell).Value.ToString());
                        if (gf != null)
                        {
                            LoadGaugeInfo(gf.MeterInfo);
                            PressureGaugeShow = gf.MeterInfo;
                        }
                    }
                    // Every other row is unticked, so at most one row stays checked.
                    foreach (var item in dgvGaugeInfo.Rows)
                    {
                        if (item != dgvGaugeInfo.SelectedRows[0]) (item as DataGridViewRow).Cells[Index_LoadGaugeInfo].Value = false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Joins with ":" and drops the trailing separator: ["A","B"] builds "A:B:" and returns
        /// "A:B"; an empty list returns "".
        /// </summary>
        private string ListToStr(List<string> list)
        {
            string sRetValue = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                sRetValue += list[i] + ":";
            }
            if (sRetValue.EndsWith(":"))
            {
                sRetValue = sRetValue.Substring(0, sRetValue.Length - 1);
            }
            return sRetValue;
        }

        /// <summary>
        /// Owner-drawn combo items (DrawMode is OwnerDrawFixed), drawn left-aligned and centred
        /// vertically.
        /// </summary>
        private void cboVirtualType_DrawItem(object sender, DrawItemEventArgs e)
        {

            ComboBox cb = sender as ComboBox;
            SolidBrush brush = new SolidBrush(cb.ForeColor);
            Font font =cb.Font;
            string s = cb.GetItemText(cb.Items[e.Index]);
            SizeF size = e.Graphics.MeasureString(s, cb.Font);
            float left = 0;
            if (left < 0)
                left = 0;
            // Vertical offset that centres the text. Example: 20-pixel bounds and 14-pixel text
            // give top 3; text taller than the bounds is clamped to 0.
            float top = (e.Bounds.Height - size.Height) / 2;
            if (top <= 0)
                top = 0;
            e.DrawBackground();
            e.Graphics.DrawString(s, font, brush, new RectangleF(e.Bounds.X + left, e.Bounds.Y + top, e.Bounds.Width, e.Bounds.Height), StringFormat.GenericDefault);
            e.DrawFocusRectangle();
        }


        /// <summary>
        /// Only the SN is taken from the gauge; no other field is shown.
        /// </summary>
        public void LoadGaugeInfo(BrareLia.Model.Gauge gf)
        {
            txtSN.Text = gf.SN;
        }

        /// <summary>
        /// Reading control.Handle creates the native window if it does not exist yet, so this can
        /// run before the form is shown.
        /// </summary>
        public static void SetHintText(Control control, string text)
        {
            SendMessage(control.Handle, 0x1501, 5, text);
        }


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

 

        private void dgvGaugeInfo_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Replaces CurrentGiInfo with the gauges MF reports online, reloads txtSN, and rebuilds
        /// the grid for the selected type. Unlike the selection handler, it keeps txtParaName and
        /// btnAddRow as they are and does not remove Temperature from the data-type list.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            List<SingleUcMeterBase> _CurrentGiInfo_old = MF.GetAllGauge211273Online();
            PressureGaugeShow = new Model.Gauge();
            CurrentGiInfo = _CurrentGiInfo_old;
            if (CurrentGiInfo != null && CurrentGiInfo.Count > 0)
            {
                LoadGaugeInfo(CurrentGiInfo[0].MeterInfo);
            }
            dgvGaugeInfo.Rows.Clear();
            VirtualGaugeType vt = VgtList.FirstOrDefault(t => t.ShowNameInCombox == cboVirtualType.SelectedItem.ToString());
            if (vt != null)
            {
                for (int i = 0; i < vt.PramName.Count; i++)
                {
                    // The same gauge assignment as the selection handler: gauge i while it exists,
                    // otherwise gauge 0; with no gauges no rows are added.
                    if (CurrentGiInfo != null && !(CurrentGiInfo.Count < (i + 1)))
                    {
                        dgvGaugeInfo.Rows.Add(i + 1,
                                           vt.PramName.Count >= (i + 1) ? vt.PramName[i] : string.Empty,
                                           vt.PramTempName.Count < (i + 1) ? "" : ((vt.PramName[i].Equals(vt.PramTempName[i])) ? "" : vt.PramTempName[i]),
                                            CurrentGiInfo[i].getMeterName() + "(" + CurrentGiInfo[i].MeterInfo.SN + ")",
                                           GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList()[0]
                                           );
                        (dgvGaugeInfo.Rows[i].Cells[Index_Gauge] as DataGridViewComboBoxCell).DataSource =
                                                CurrentGiInfo.Select(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")").ToList();
                        (dgvGaugeInfo.Rows[i].Cells[Index_DataType] as DataGridViewComboBoxCell).DataSource =
                                               GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList();
                    }
                    else if (CurrentGiInfo != null && CurrentGiInfo.Count > 0)
                    {
                        dgvGaugeInfo.Rows.Add(i + 1,
                                           vt.PramName.Count >= (i + 1) ? vt.PramName[i] : string.Empty,
                                           vt.PramTempName.Count < (i + 1) ? "" : ((vt.PramName[i].Equals(vt.PramTempName[i])) ? "" : vt.PramTempName[i]),
                                           CurrentGiInfo[0].getMeterName() + "(" + CurrentGiInfo[0].MeterInfo.SN + ")",
                                           GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList()[0]
                                           );
                        (dgvGaugeInfo.Rows[i].Cells[Index_Gauge] as DataGridViewComboBoxCell).DataSource =
                                                CurrentGiInfo.Select(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")").ToList();
                        (dgvGaugeInfo.Rows[i].Cells[Index_DataType] as DataGridViewComboBoxCell).DataSource =
                                               GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList();
                    }
                }
            }
        }

        private void VirtualGEditor_Load(object sender, EventArgs e)
        {

        }

        private void panelBottom_Paint(object sender, PaintEventArgs e)
        {

        }


        /// <summary>
        /// Appends one row to the selected type. The type is resolved before the gauge check, and
        /// the row defaults to the first gauge and the first data type.
        /// </summary>
        private void btnAddRow_Click(object sender, EventArgs e)
        {
            //增加行
            VirtualGaugeType vt = VgtList.FirstOrDefault(t => t.ShowNameInCombox == cboVirtualType.SelectedItem.ToString());
            if (CurrentGiInfo == null || CurrentGiInfo.Count < 1)
                return;
            // Row number and name come from the current row count. Example: PramName[0] "P" and 2
            // existing rows give row 3 named "P3", with PramTempName[2] as custom name if it
            // exists and differs from "P3".
            dgvGaugeInfo.Rows.Add(dgvGaugeInfo.Rows.Count + 1,
                                               vt.PramName[0] + (dgvGaugeInfo.Rows.Count + 1).ToString(),
                                               vt.PramTempName.Count < (dgvGaugeInfo.Rows.Count + 1) ? "" : (((vt.PramName[0] + (dgvGaugeInfo.Rows.Count + 1).ToString()).Equals(vt.PramTempName[dgvGaugeInfo.Rows.Count]))
                                                  ?
                                                      "" : vt.PramTempName[dgvGaugeInfo.Rows.Count])
                                               ,
                                                CurrentGiInfo[0].getMeterName() + "(" + CurrentGiInfo[0].MeterInfo.SN + ")",
                                               GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList()[0]
                                               );
            (dgvGaugeInfo.Rows[dgvGaugeInfo.Rows.Count - 1].Cells[Index_Gauge] as DataGridViewComboBoxCell).DataSource =
                                    CurrentGiInfo.Select(t => t.getMeterName() + "(" + t.MeterInfo.SN + ")").ToList();
            (dgvGaugeInfo.Rows[dgvGaugeInfo.Rows.Count - 1].Cells[Index_DataType] as DataGridViewComboBoxCell).DataSource =
                                   GetListByEnmu(Enum.GetValues(typeof(VGDataType))).Select(t => LangService.Resources[t]).ToList();
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// An attached DataError handler stops the grid from showing its default error dialog, for
        /// example when a combo cell holds a value that is not in its DataSource.
        /// </summary>
        private void dgvGaugeInfo_DataError_1(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Wired to btnCancle; closes with DialogResult Cancel and leaves VG untouched.
        /// </summary>
        private void btnCancle_Click_1(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }
    }

 
}
