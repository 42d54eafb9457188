namespace BrareLia.Forms
{
	using BrareLia.Properties;
	using System.Runtime.CompilerServices;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.Drawing;
	using Microsoft.Research.DynamicDataDisplay;

    public class VGfrmData : System.Windows.Forms.Form
    {
#region 窗体设计器生成的代码
	#region 属性
	/// <summary>
	/// Gets or sets the VG.
	/// </summary>
	/// <value>The VG.</value>
	public VirtualGauge VG
	{
		get;
		set;
	}
	#endregion


        public int MyProperty { get; set; }

        public System.Windows.Forms.Integration.ElementHost eleHostPressure { get; set; }
        public System.Windows.Forms.Integration.ElementHost eleHostTemperature { get; set; }
        public bool IsChoosePDFExport { get; set; }

        private string _ExportFile = "";
        /// <summary>
        /// 导出路径
        /// </summary>
        public string ExportFile
        {
            get { return _ExportFile; }
        }
      


        private string temperatureUnit = string.Empty;
        
        private string RecordID = string.Empty;

        private string _RecordNumber = string.Empty;
        /// <summary>
        /// 记录编号
        /// </summary>
        /// <value>The record number.</value>
        public string RecordNumber
        {
            get { return _RecordNumber; }
            set { _RecordNumber = value; }
        }


        private string _RecordName = string.Empty;
        /// <summary>
        /// 记录名称
        /// </summary>
        /// <value>The name of the record.</value>
        public string RecordName
        {
            get { return _RecordName; }
            set { _RecordName = value; }
        }
        /// <summary>
        /// 传感器信号
        /// </summary>
        /// <value>The SN.</value>
        public string SN
        {
            get;
            set;
        }
        /// <summary>
        /// 准备导出的内容
        /// </summary>
        /// <value>The this data source.</value>
        public System.Data.DataTable ThisDataSource
        {
            get;
            set;
        }

        private List<string> ViewColumns
        {
            get;
            set;

        }
        private List<Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>> sourcePressureList = null;
        private List<Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>> sourceTemperatureList = null;
        private List<System.Windows.Forms.Integration.ElementHost> AllChart = new List<System.Windows.Forms.Integration.ElementHost>();

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 初始化VG结果数据
        /// </summary>
        /// <param name="TemperatureUnit">Temperature unit.</param>
        /// <param name="RecordID">Record ID.</param>
        /// <param name="model">Model.</param>
        public VGfrmData(string TemperatureUnit, string RecordID, string model)
        {
            ViewColumns = new List<string>();
            this.temperatureUnit = TemperatureUnit;
            this.RecordID = RecordID;
            InitializeComponent();
            eleHostPressure = new System.Windows.Forms.Integration.ElementHost();
            eleHostTemperature = new System.Windows.Forms.Integration.ElementHost();
            eleHostPressure.Child = new ChartView(false);
            eleHostTemperature.Child = new ChartView(false);
            double maxP = double.NaN;
            double minP = double.NaN;
            double maxT = double.NaN;
            double minT = double.NaN;

            sourcePressureList = new List<Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>>();
            sourceTemperatureList = new List<Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>>();
            VirtualGaugeType type = new VirtualGaugeType();//数学类型
            List<VGSingGaugeInfo> vGSingGaugeInfoList = new List<VGSingGaugeInfo>();//初始化压力传感器集合
            BrareLia.DataAccess.VG.VGDataSet.VGSingleGaugeInfosDataTable vgGaugeInfoList = BrareLia.DataAccess.VG.VGSingleGaugeInfo.Instance.GetDataByRecordID(RecordID);
            foreach (BrareLia.DataAccess.VG.VGDataSet.VGSingleGaugeInfosRow t in vgGaugeInfoList)
            {
                VGSingGaugeInfo ss = new VGSingGaugeInfo();//把这个放到foreach里面，不然每次更新的都是同一个对象，造成集合内的数据都一样的情况
                ss.GuidStr = t.VGSingGaugeInfoID;
                ss.CalcuName = t.CalcuName;
                ss.PressureGaugeInfo = new BrareLia.Model.Gauge();
                ss.PressureGaugeInfo.SN = t.SN;
                ss.PressureGaugeInfo.RangeHigh = (float)t.RangeUp;
                ss.PressureGaugeInfo.RangeLow = (float)t.RangeDown;
                ss.PressureGaugeInfo.RangeUnit = t.RangeUnit;
                ss.PressureColor = System.Drawing.ColorTranslator.FromHtml(t.PressureColor);
                ss.TemperatureColor = System.Drawing.ColorTranslator.FromHtml(t.TemperatureColor);
                ss.DataType = (VGDataType)t.DataType;
                vGSingGaugeInfoList.Add(ss);
            }
            BrareLia.Model.Gauge temperatureGauge = new BrareLia.Model.Gauge();//构造温度传感器
            //生成虚拟气压计
            VG = new VirtualGauge(type, vGSingGaugeInfoList, temperatureGauge, "", model);
            
            BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable dtSets = null;
            dtSets = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(RecordID);
            TurnData(this.temperatureUnit, ref dtSets);

            Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourcePressure = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
            Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourceTemperature = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
            ColumnsToPointsList(dtSets, ref sourcePressure, ref sourceTemperature, ref maxP,ref minP,ref maxT,ref minT);

            Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourcePressure6 = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
            Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourceTemperature6 = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
            sourcePressure6.AppendMany(sourcePressure.Collection);
            sourceTemperature6.AppendMany(sourceTemperature.Collection);
            sourcePressureList.AddMany(sourcePressure6);
            sourceTemperatureList.AddMany(sourceTemperature6);

            System.Drawing.Color drawingColor = System.Drawing.Color.Red;
            //获取颜色
            BrareLia.DataAccess.BrareLiaDataSet.LogIIRecordDataTable dss = BrareLia.DataAccess.LogIIRecord.Instance.GetLogIIRecords(RecordID);
            if (!string.IsNullOrEmpty(dss[0].PressureColor))
            {
                drawingColor = System.Drawing.ColorTranslator.FromHtml(dss[0].PressureColor);
            }
            (eleHostPressure.Child as ChartView).AddLineGraph(sourcePressure6, System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B), 2, VG.ResultName);


            for (int i = 0; i < this.VG.OriGauges.Count; i++)
            {
                BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable tempdt = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(VG.OriGauges[i].GuidStr);
                TurnData(this.temperatureUnit, ref tempdt);
                System.Data.DataTable dtt = tempdt.DefaultView.ToTable(false, new string[] { "MeasureID", "Pressure", "Temperature", "Unit" });
                if (VG.OriGauges[i].DataType == VGDataType.Pressure)
                {
                    System.Data.DataColumn temCol = dtt.Columns["Temperature"];
                    dtt.Columns.Remove(temCol);
                    dtt.Columns["Pressure"].ColumnName = VG.OriGauges[i].CalcuName + "(" + tempdt.Rows[0]["Unit"]?.ToString() + ")";
                }
                else
                {
                    System.Data.DataColumn prsCol = dtt.Columns["Pressure"];
                    dtt.Columns.Remove(prsCol);
                    dtt.Columns["Temperature"].ColumnName = VG.OriGauges[i].CalcuName + "(" + this.temperatureUnit + ")";
                }
                dtt.Columns["Unit"].ColumnName = VG.OriGauges[i].CalcuName + ".Unit";
                dtSets.PrimaryKey = new System.Data.DataColumn[] { dtSets.Columns["MeasureID"] };
                try
                {
                    dtSets.Merge(dtt, false
                        , System.Data.MissingSchemaAction.AddWithKey);
                }
                catch (Exception ee)
                {
                    LogWrapper.Exception(ee);
                }
                Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourcePressurei = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
                Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> sourceTemperaturei = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();

                ColumnsToPointsList(tempdt, ref sourcePressurei, ref sourceTemperaturei, ref maxP, ref minP, ref maxT, ref minT);

                Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> source7 = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
                Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> source8 = new Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>();
                source7.AppendMany(sourcePressurei.Collection);
                source8.AppendMany(sourceTemperaturei.Collection);

                sourcePressureList.AddMany(source7);
                sourceTemperatureList.AddMany(source8);
                if (VG.OriGauges[i].DataType == VGDataType.Pressure)
                {
                    System.Windows.Forms.Integration.ElementHost ele = BulidPaintExp();
                    (ele.Child as ChartView).HeaderText = VG.OriGauges[i].CalcuName + " Chart";
                    (ele.Child as ChartView).LeftTitleText = tempdt.Rows[0]["Unit"].ToString();//单位
                    (ele.Child as ChartView).AddLineGraph(source7, System.Windows.Media.Color.FromArgb(VG.OriGauges[i].PressureColor.A,
                                                                                                       VG.OriGauges[i].PressureColor.R,
                                                                                                       VG.OriGauges[i].PressureColor.G,
                                                                                                       VG.OriGauges[i].PressureColor.B), 2, VG.OriGauges[i].CalcuName);
                    (ele.Child as ChartView).FitToView();
                    AllChart.Add(ele);
                }
                if (VG.OriGauges[i].DataType == VGDataType.Temperature)
                {
                    System.Windows.Forms.Integration.ElementHost ele = BulidPaintExp();
                    (ele.Child as ChartView).HeaderText = VG.OriGauges[i].CalcuName + " Chart";
                    (ele.Child as ChartView).LeftTitleText = temperatureUnit;//单位
                    (ele.Child as ChartView).AddLineGraph(source8, System.Windows.Media.Color.FromArgb(VG.OriGauges[i].TemperatureColor.A,
                                                                                                       VG.OriGauges[i].TemperatureColor.R,
                                                                                                       VG.OriGauges[i].TemperatureColor.G,
                                                                                                       VG.OriGauges[i].TemperatureColor.B), 2, VG.OriGauges[i].CalcuName);
                    (ele.Child as ChartView).FitToView();
                    AllChart.Add(ele);
                }
            }
            dtSets.Columns["MeasureID"].SetOrdinal(0);
            dtSets.Columns["CollectTime"].SetOrdinal(1);
            dtSets.Columns["Pressure"].SetOrdinal(2);
            string tempp = string.Empty;
            if (string.IsNullOrEmpty(dtSets.Rows[0]["Unit"].ToString()))
            {
                tempp = VG.ResultName;
            }
            else
            {
                tempp = VG.ResultName + "(" + dtSets.Rows[0]["Unit"]?.ToString() + ")";
            }
            dtSets.Columns["Pressure"].ColumnName = tempp;
            int n = 2;
            for (int i = 0; i < VG.OriGauges.Count; i++)
            {
                try
                {
                    dtSets.Columns[VG.OriGauges[i].CalcuName + "(" + dtSets.Rows[0][VG.OriGauges[i].CalcuName + ".Unit"]?.ToString() + ")"].SetOrdinal(n = n + 1);
                }
                catch
                {
                    n--;
                }
                try
                {
                    dtSets.Columns[VG.OriGauges[i].CalcuName + "(" + this.temperatureUnit + ")"].SetOrdinal(n = n + 1);

                }
                catch
                {
                    n--;
                }
            }

            this.dgvMeasureData.DataSource = dtSets;
            for (int i = n + 1; i < dtSets.Columns.Count; i++)
            {
                this.dgvMeasureData.Columns[i].Visible = false;
            }
            this.dgvMeasureData.Columns["CollectTime"].DefaultCellStyle.Format = "yyyy/M/d HH:mm:ss";
            dgvMeasureData.Columns["MeasureID"].HeaderText =LangService.Resources.GetResourcesString("ID");
            dgvMeasureData.Columns["ID"].Visible = false;
            dgvMeasureData.Columns["RecordID"].Visible = false;
            dgvMeasureData.Columns["CollectTime"].HeaderText = LangService.Resources.GetResourcesString("CollectTime");
            if (dgvMeasureData.Columns.Contains("Unit"))
                dgvMeasureData.Columns["Unit"].HeaderText = LangService.Resources.GetResourcesString("Unit");
            for (int i = 0; i < dgvMeasureData.Columns.Count; i++)
            {
                if (this.dgvMeasureData.Columns[i].Visible)
                {
                    ViewColumns.Add(dgvMeasureData.Columns[i].HeaderText);
                }
            }
            this.ThisDataSource = dtSets;
            eleHostPressure.Height = 400;
            eleHostTemperature.Height = 400;
            eleHostPressure.Dock = System.Windows.Forms.DockStyle.Top;
            eleHostTemperature.Dock = System.Windows.Forms.DockStyle.Top;
            (eleHostPressure.Child as ChartView).HeaderText = VG.ResultName + " Chart";
            (eleHostPressure.Child as ChartView).LeftTitleText = tempp;
            (eleHostTemperature.Child as ChartView).HeaderText = "Tempterature Chart";

            AllChart.Insert(0, eleHostPressure);
            List<System.Windows.Media.Imaging.BitmapSource> allChartSelect = AllChart.Select(t => (t.Child as ChartView).plotter.CreateScreenshot()).ToList();
            for (int i = AllChart.Count - 1; i > -1; i--)
            {
                System.Windows.Forms.Splitter split = new Splitter();
                split.Dock = DockStyle.Bottom;
                this.panel2.Controls.Add(AllChart[i]);
                panel2.Controls.Add(split);
            }
            
        }


        public System.Windows.Forms.Integration.ElementHost BulidPaintExp()
        {
            System.Windows.Forms.Integration.ElementHost ele = new System.Windows.Forms.Integration.ElementHost();
            ele.Child = new ChartView(false);
            ele.Dock = DockStyle.Top;
            ele.Size = new Size(400, 400);
            return ele;
        }

        /// <summary>测试数据列表转为图形的点列表
        /// Columnses to points list.
        /// </summary>
        /// <returns>The to points list.</returns>
        /// <param name="pDataTable">P data table.</param>
        /// <param name="pList">P list.</param>
        /// <param name="tList">T list.</param>
        /// <param name="maxP">Max p.</param>
        /// <param name="minP">Minis p.</param>
        /// <param name="maxT">Max t.</param>
        /// <param name="minT">Minis t.</param>
        public void ColumnsToPointsList(BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable pDataTable,
                                        ref Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> pList,
                                        ref Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint> tList,
                                        ref double maxP, ref double minP, ref double maxT, ref double minT)
        {
            Microsoft.Research.DynamicDataDisplay.Charts.HorizontalAxis horSis = new Microsoft.Research.DynamicDataDisplay.Charts.HorizontalAxis();
            for (int i = 0; i < pDataTable.Count; i++)
            {
                try
                {
                    Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint p = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                    p.TimeAt = pDataTable[i].CollectTime;
                    p.TimeLong = (pDataTable[i].CollectTime - pDataTable[0].CollectTime);
                    p.YValue = double.Parse(pDataTable[i].Pressure);
                    pList.Collection.Add(p);

                    Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint t = new Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint();
                    t.TimeAt = pDataTable[i].CollectTime;
                    t.TimeLong = pDataTable[i].CollectTime - pDataTable[0].CollectTime;
                    if (pDataTable[i].Temperature != "------")//打包数据中会出现“------”，跳过过滤一下
                    {
                        t.YValue = double.Parse(pDataTable[i].Temperature);
                    }
                    tList.Collection.Add(t);
                    if (double.IsNaN(maxP) || maxP < p.YValue)
                    {
                        maxP = p.YValue;
                    }
                    if (double.IsNaN(minP) || minP > p.YValue)
                    {
                        minP = p.YValue;
                    }
                    if (double.IsNaN(maxT) || maxT < t.YValue)
                    {
                        maxT = t.YValue;
                    }
                    if (double.IsNaN(minT) || minT > t.YValue)
                    {
                        minT = t.YValue;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// 将数据中的温度值单位转换为设定的温度单位并将数据中的measureid重排为1.
        /// </summary>
        /// <param name="temperatureUnit"></param>
        /// <param name="dt"></param>
        public static void TurnData(string temperatureUnit, ref BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0 && (!dt[0].IsMeasureIDNull()) && 1 != dt[0].MeasureID)
            {
                for (int i = 0; i < dt.Count; i++)
                {
                    dt[i].MeasureID = i + 1;
                }
            }

            double tempTemperature = 0.0d;
            for (int i = 0; i < dt.Count; i++)
            {
                if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(dt[i].Temperature.Replace("°C", "").Trim(), out tempTemperature))
                {
                    switch (temperatureUnit)
                    {
                        case "℃":
                            break;
                        case "℉":
                            dt[i].Temperature = (tempTemperature * 9.0d / 5.0d + 32.0d).ToString("F1");
                            break;
                        case "K":
                            dt[i].Temperature = (tempTemperature + 273.15d).ToString("F1");
                            break;
                    }
                }
            }
        }

        private void VGfrmData_Load(object sender, EventArgs e)
        {
        }

        private void tbCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void tbExport_Click(object sender, EventArgs e)
        {
            Export();
        }
        public void Export() {
            try
            {
                IsChoosePDFExport = BrareLia.frmDataManager.IsChoosePDF;
                if (IsChoosePDFExport == true && (BrareLia.BizLogic.ExportHelper.IsReadyToTurnPDF() == false)) return;

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                string installPath = BrareLia.DataAccess.SystemSet.Instance["DefaultDirectory"];//获取默认安装路径
                if (string.IsNullOrEmpty(installPath))
                {
                    installPath = BrareLia.Base.GlobalParameters.SoftwareMyDocumentsDirectoryPath;
                }
                saveFileDialog.InitialDirectory = installPath;
                string Filter = string.Empty;
                string Excel = "Excel Files(*.xls)|*.xls";
                string PDF = "PDF File(*.PDF)|*.PDF";
                if (!IsChoosePDFExport)
                {
                    Filter = Excel + "|" + PDF;
                }                
                else
                {
                    Filter = PDF + "|" + Excel;
                }
                saveFileDialog.Filter = Filter;
                saveFileDialog.Title = LangService.Resources["DataManager_ExportFile"];
                saveFileDialog.FileName = RecordName;
                if (string.IsNullOrEmpty(RecordName))
                {
                    saveFileDialog.FileName = SN;
                }
                else
                {
                    saveFileDialog.FileName = SN + "_" + RecordName;
                }

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (string.IsNullOrEmpty(RecordNumber))//没有编号则执行有效导出
                    {
                        BrareLia.Base.CertificateNumber cn = new BrareLia.Base.CertificateNumber();
                        cn.LoadSetting();
                        this.RecordNumber = cn.ToString();
                        bool success = BrareLia.DataAccess.LogIIRecord.Instance.UpdateReocrdNumberByRecordID(RecordID, this.RecordNumber);
                        if (success == true)
                        {
                            cn.CertNumber = cn.CertNumber + 1;
                            cn.Save();
                        }
                    }
                    try
                    {
                        if (System.IO.Path.GetExtension(saveFileDialog.FileName).Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                        {
                            IsChoosePDFExport = true;
                            saveFileDialog.FileName = System.IO.Path.ChangeExtension(saveFileDialog.FileName, ".xls");
                        }
                        else
                        {
                            IsChoosePDFExport = false;
                        }
                    }
                    catch { }

                    _ExportFile = saveFileDialog.FileName;
                }
                else 
                    return;

                System.Data.DataTable tb = null;
                if (this.Tag != null)
                    tb = ((System.Data.DataTable)this.Tag);

                if (tb.Rows[12][1].ToString() != this.RecordNumber)
                {
                    tb.Rows[12][1] = this.RecordNumber;
                }
                
                string templatePath = SetVGTemplatePath();
                try
                {
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    string fileName = IsChoosePDFExport ? BrareLia.BizLogic.ExportHelper.TempWorkbookPath(".xls") : this.ExportFile;
                    System.IO.File.Copy(templatePath, (fileName), true);
                    BrareLia.Base.Utilities.RemoveFileReadOnly(fileName);
                    int result = 0;
                    BrareLia.BizLogic.ExportHelper.DataTableVirtualExcelbookNPOI(ThisDataSource, tb, ViewColumns.ToArray(), fileName, "ADT681,ADT672",true, ref result);
                    List<System.Windows.Media.Imaging.BitmapSource> eles = GetChartSnapshot();
                    BrareLia.BizLogic.ExportHelper.ExportExcel(fileName, "Report", eles);
                    string toOpenFileName = fileName;
                    if (IsChoosePDFExport == true)
                    {
                        string pdfaddress = saveFileDialog.FileName;
                        toOpenFileName = pdfaddress.Replace(".xls", ".PDF");
                        if (BrareLia.BizLogic.ExportHelper.XLSConvertToPDF(fileName, toOpenFileName) == true)
                        {
                            if (System.IO.File.Exists(fileName))
                            {
                                try { System.IO.File.Delete(fileName); }
                                catch { }
                            }
                        }
                        else
                        {
                            MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            LogWrapper.Info("XLSConvertToPDF false");
                            return;
                        }

                    }
                    if (MessageBox.Show(LangService.Resources["DataManager_ExportSuccessAndOpen"], LangService.Resources["Info"],
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start(toOpenFileName);
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                    MessageBox.Show(LangService.Resources["DataManager_ExportFail"], "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                finally
                {
                    this.Cursor = System.Windows.Forms.Cursors.Arrow;
                }
            }
            catch (Exception ee)
            {
                LogWrapper.Exception(ee);
                System.Windows.Forms.MessageBox.Show(ee.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
        /// <summary>
        /// 获取当前图像快照列表
        /// </summary>
        /// <returns></returns>
        public List<System.Windows.Media.Imaging.BitmapSource> GetChartSnapshot()
        {
            List<System.Windows.Media.Imaging.BitmapSource> eles = new List<System.Windows.Media.Imaging.BitmapSource>();
            foreach (var item in this.panel2.Controls)
            {
                if (item is System.Windows.Forms.Integration.ElementHost)
                {
                    System.Windows.Forms.Integration.ElementHost chart = item as System.Windows.Forms.Integration.ElementHost;
                    System.Windows.Media.Imaging.BitmapSource bs = (chart.Child as ChartView).plotter.CreateScreenshot();
                    eles.Add(bs);
                }
            }
            eles.Reverse();
            return eles;
        }

        /// <summary>
        /// 根据PDF导出选项更改模板
        /// </summary>
        /// <param name="isShowT"></param>
        /// <returns></returns>
        private string SetTemplatePath(bool isShowT)
        {
            if (isShowT)
            {
                string filePath = string.Empty;
                filePath = System.Windows.Forms.Application.StartupPath + @"\Templates\Template_en-US.xls";
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    filePath = System.Windows.Forms.Application.StartupPath + string.Format(@"\Templates\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }
                if (BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    filePath = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format(@"\Template_{0}.xls",LanguageSelect.SoftwareLangService.CurrentLanguageName);
                    if (!System.IO.File.Exists(filePath))
                    {
                        System.IO.File.Copy(System.Windows.Forms.Application.StartupPath + string.Format(@"\Templates\Template_{0}.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), filePath);
                    }
                }
                return filePath;
            }
            else
            {
                string filePath = string.Empty;
                filePath = System.Windows.Forms.Application.StartupPath + @"\Templates\Template_en-US_WithoutT.xls";
                if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
                {
                    filePath = System.Windows.Forms.Application.StartupPath + string.Format(@"\Templates\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                }
                if (BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
                {
                    filePath = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format(@"\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                    if (!System.IO.File.Exists(filePath))
                    {
                        System.IO.File.Copy(System.Windows.Forms.Application.StartupPath + string.Format(@"\Templates\Template_{0}_WithoutT.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), filePath);
                    }
                }
                return filePath;
            }
        }

        private string SetVGTemplatePath()
        {
            string filePath = string.Empty;
            filePath = System.Windows.Forms.Application.StartupPath + @"\Templates\Template_en-US_VG.xls";
            if (!LanguageSelect.SoftwareLangService.CurrentLanguageName.Equals("en-US"))
            {
                filePath = System.Windows.Forms.Application.StartupPath + string.Format(@"\Templates\Template_{0}_VG.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
            }
            if (BrareLia.Base.Utilities.ReadINIValue(BrareLia.Base.GlobalParameters.ProfileFilePath, "TemplateStyle", "TemplateStyle") == "Custom")
            {
                filePath = BrareLia.Base.GlobalParameters.CustomCertificateTemplateDirectoryPath + string.Format(@"\Template_{0}_VG.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName);
                if (!System.IO.File.Exists(filePath))
                {
                    System.IO.File.Copy(System.Windows.Forms.Application.StartupPath + string.Format(@"\Templates\Template_{0}_VG.xls", LanguageSelect.SoftwareLangService.CurrentLanguageName), filePath);
                }
            }
            return filePath;
        }

    
        public System.Windows.Media.Imaging.BitmapSource GetChartSnapshot(bool isPressure)
        {
          System.Windows.Media.Imaging.BitmapSource bs=  isPressure? (eleHostPressure.Child as ChartView).plotter.CreateScreenshot(): (eleHostTemperature.Child as ChartView).plotter.CreateScreenshot();
            return bs;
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VGfrmData));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslTotalRecord = new System.Windows.Forms.ToolStripStatusLabel();
            this.dgvMeasureData = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tbExport = new System.Windows.Forms.ToolStripButton();
            this.tbCancel = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasureData)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslTotalRecord});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tsslTotalRecord
            // 
            this.tsslTotalRecord.Name = "tsslTotalRecord";
            resources.ApplyResources(this.tsslTotalRecord, "tsslTotalRecord");
            // 
            // dgvMeasureData
            // 
            this.dgvMeasureData.AllowUserToAddRows = false;
            this.dgvMeasureData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle1.Font = new Font("Calibri", 9, new FontStyle(), GraphicsUnit.Point, 0);
            this.dgvMeasureData.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvMeasureData.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMeasureData.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new Font("Calibri", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMeasureData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvMeasureData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new Font("Calibri", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvMeasureData.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dgvMeasureData, "dgvMeasureData");
            this.dgvMeasureData.Name = "dgvMeasureData";
            this.dgvMeasureData.RowTemplate.Height = 23;
            this.dgvMeasureData.RowTemplate.ReadOnly = true;
            this.dgvMeasureData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(218)))), ((int)(((byte)(241)))));
            this.toolStrip1.BackgroundImage = global::BrareLia.Properties.Resources.bgBule;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbExport,
            this.tbCancel});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tbExport
            // 
            this.tbExport.Image = global::BrareLia.Properties.Resources.export32;
            resources.ApplyResources(this.tbExport, "tbExport");
            this.tbExport.Name = "tbExport";
            this.tbExport.Click += new System.EventHandler(this.tbExport_Click);
            // 
            // tbCancel
            // 
            this.tbCancel.Image = global::BrareLia.Properties.Resources.cancel;
            resources.ApplyResources(this.tbCancel, "tbCancel");
            this.tbCancel.Name = "tbCancel";
            this.tbCancel.Click += new System.EventHandler(this.tbCancel_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.dgvMeasureData);

            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // VGfrmData
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "VGfrmData";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.VGfrmData_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMeasureData)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsslTotalRecord;
        private DataGridView dgvMeasureData;
        private ToolStrip toolStrip1;
        private ToolStripButton tbExport;
        private Panel panel1;
        private ToolStripButton tbCancel;
        private Panel panel2;
        private Splitter splitter1;

#endregion

    
    }
}
