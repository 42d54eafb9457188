/*
 * Fills spreadsheet templates that already sit at the export path with record header values,
 * channel settings, statistics, data rows and chart snapshots, and writes CSV and Excel XML files
 * straight from DataTables. Most workbook exports open the template, find label text in column 0
 * of the info sheet with GetCellByValue, write the value one cell to the right through
 * GetCellByCellAndXY, and append data rows in blocks of MAX_EXPORTROWS to numbered data sheets.
 * They then save the file, reopen it and hide the numbered sheets that stayed unused. Picture
 * exports are a second pass over a file that must already exist: WPF BitmapSource snapshots become
 * GDI bitmaps and are placed at marker comments, or at fixed anchors for templates without
 * markers. Many methods log exceptions instead of throwing, so callers see failure only through a
 * bool result, a missing value or an unchanged sheetCount. A block of registry helpers reads the
 * installed Excel version from its ProgID keys.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Diagnostics;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using NPOI.Util;
using System.Linq;
using System.Windows.Forms;
using Selbera.NPOI.Excel;
using Selbera.DynamicDataDisplay.NPOI.Excel;
using Aspose.Cells;
using BrareLia.BizLogic.DataloggerRecord.Excel;
using Selbera.Domain.DataProcessing;
using BrareLia.Base;
using NPOI.XSSF.Streaming;
using System.Globalization;
using Selbera.NPOI;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using static BrareLia.DataAccess.BrareLiaDataSet;
using BrareLia.Controls;
using Selbera.Comm;
using BrareLia.BizLogic;
using BrareLia.BizLogic.Structs;
using BrareLia.BizLogic.Excel;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// Singleton export helper: it fills workbook templates with record data, statistics and chart
    /// images, and writes CSV, Excel XML, XLS/XLSX and PDF. Nearly all members are static and share
    /// no state apart from exportFileName.
    /// </summary>
    public class ExportHelper
    {
        private static string SheetDataNameEnd = "Data";
        private static string SheetReportNameEnd = "Report";
        /// <summary>
        /// Derived on every read from FilePath, so it changes whenever FilePath does; nothing is
        /// cached.
        /// </summary>
        public string SheetDataNameBase
        {
            // SheetNameBase keeps the extension, so a FilePath ending in "Log1.xls" gives the data
            // sheet name "Log1.xlsData".
            get { return SheetNameBase + SheetDataNameEnd; }
        }
        public string SheetReportName
        {
            // Same rule as the data name: "Log1.xls" gives "Log1.xlsReport", and an invalid
            // FilePath reduces it to "Report".
            get { return SheetNameBase + SheetReportNameEnd; }
        }
        /// <summary>
        /// Factor by which the multi-image exports multiply the height of each row that holds a
        /// chart marker comment, when the profile setting IsTemplateFixPicSize is empty.
        /// </summary>
        public static int RaiseTimesForMulti { get; } = 25;
        /// <summary>
        /// Exact comment text that CheckIsTheTemplateVersion and the chart exports look for on the
        /// Report sheet to place the pressure chart.
        /// </summary>
        public static string PressureChartComment { get; } = "PressureChart";
        /// <summary>
        /// Marker comment text for the temperature chart on the Report sheet. It is used the same
        /// way as the pressure marker.
        /// </summary>
        public static string TemperatureChartComment { get; } = "TemperatureChart";
        public static string MergeExportFNStart { get; } = "MergeDataLog";
        public string FilePath { get; set; }
        public int DataSheetNum { get; set; }
        private string _sheetNameBase;
        /// <summary>
        /// 获取文件名-(之前曾经用于导出的文件名，其实意思仅代表导出文件名)
        /// </summary>
        public string SheetNameBase
        {
            // Takes the file name, with its extension, from FilePath. The value given to the
            // setter is stored but never read here, so setting this property does not change what
            // the getter returns.
            get
            {
                // FileInfo only parses the path here, so the file need not exist and Name is still
                // returned. Only a null or malformed path reaches the catch.
                try
                {
                    System.IO.FileInfo excelFileInfo = new System.IO.FileInfo(FilePath);
                    return excelFileInfo.Name;
                }
                catch (Exception e)
                {
                    LogWrapper.Exception(e);
                    // An invalid or null FilePath is logged and produces an empty name, so the
                    // Data and Report sheet names then reduce to "Data" and "Report".
                    return "";
                }
            }
            set
            {
                _sheetNameBase = value;
            }
        }

        /// <summary>
        /// Name of the template sheet that receives chart pictures in the comment-based exports.
        /// </summary>
        public static string TempletSheetReportName { get; } = "Report";
        /// <summary>
        /// Prefix for the numbered template sheets: "Sheet" + "0" is the info sheet and "Sheet1" to
        /// "Sheet10" are the data sheets that the NPOI exports fill and hide.
        /// </summary>
        public static string TempletSheetDataName { get; } = "Sheet";

        /// <summary>
        /// Row limit for each data sheet or CSV part. It stays below the 65,536-row limit of the
        /// XLS format.
        /// </summary>
        public const int MAX_EXPORTROWS = 65000;
        /// <summary>
        /// Write buffer for the CSV StreamWriter. 524,288 bytes is 512 KB, so flushes happen only
        /// every 100 rows or at the end.
        /// </summary>
        public const int EXPORT_BUFFER = 524288;//导出CSV时的StreamWrite的缓存大小，512KB

        /// <summary>
        /// Base name for the CSV part files. The public DataTableToCSV overload sets it before the
        /// recursive overload uses it, and because it is static, two exports running at once would
        /// share it.
        /// </summary>
        private static string exportFileName = string.Empty;
        /// <summary>
        /// CSV fields are separated with the current culture's list separator rather than a fixed
        /// comma, so a semicolon locale produces semicolon-separated files.
        /// </summary>
        private static string currentInfoListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        public static List<string> NameList211Or273 { get; } = new List<string> { "211", "273", "672","681","680","218"};
        /// <summary>
        /// Comment markers in the template, in the order chart images are placed. Index i of a
        /// snapshot list maps to entry i, so a list may hold at most nine images.
        /// </summary>
        public static List<string> ListCommentContentForMulti { get; } = new List<string> { "Chart1", "Chart2", "Chart3", "Chart4", "Chart5", "Chart6", "Chart7", "Chart8","Chart9"};
        /// <summary>
        /// UTC variant: it allows at most seven images.
        /// </summary>
        public static List<string> ListCommentContentForMultiUTC { get; } = new List<string> { "Chart1", "Chart2", "Chart3", "Chart4", "Chart5", "Chart6", "Chart7"};
        /// <summary>
        /// Template data sheet names. The hide loops further down expect sheets numbered up to 10.
        /// </summary>
        public static List<string> ListTempletSheetName { get; } = new List<string> { "Sheet0", "Sheet2", "Sheet3", "Sheet4", "Sheet5", "Sheet6", "Sheet7", "Sheet8", "Sheet9", "Sheet10" };
        /// <summary>
        /// Set once by Instance, under locker, and never cleared.
        /// </summary>
        private static ExportHelper _Instance;
        /// <summary>
        /// Public, so code outside this class can also lock on it.
        /// </summary>
        public static readonly object locker = new object();
        /// <summary>
        /// Only the first creation is guarded by the lock. Every caller gets back the same
        /// instance.
        /// </summary>
        public static ExportHelper Instance
        {
            get
            {
                lock (locker)
                {
                    if (_Instance == null)
                    { _Instance = new ExportHelper(); }
                }
                // Read after the lock is released. By then this call or an earlier one has set
                // _Instance.
                return _Instance;
            }
        }

        /// <summary>
        /// The constructor is public, so a caller may still create its own object with its own
        /// FilePath and DataSheetNum next to Instance. Static members are shared either way.
        /// </summary>
        public ExportHelper()
        {
        }

        #region aspose
        /// <summary>
        /// A new file name in the temp folder for the workbook that a PDF export writes before converting it, so no file
        /// under the chosen name is overwritten.
        /// </summary>
        public static string TempWorkbookPath(string extension)
        {
            // The "N" format gives 32 hex digits with no hyphens, so ".xls" yields a 36-character
            // name in the user's temp folder. Only the path is built; no file is created.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// Converts an existing workbook file to the format implied by targetPath through Aspose.
        /// It returns false and logs the error instead of throwing.
        /// </summary>
        public static bool XLSConvertToPDF(string sourcePath, string targetPath)
        {
            try
            {
                // AsposeHelper loads the source workbook from disk, so sourcePath must point to a
                // file that has already been written.
                AsposeHelper helper = new AsposeHelper(sourcePath);
                helper.WriteToFile(targetPath);
                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// 判断office是否支持把excel转为pdf
        /// </summary>
        /// <returns></returns>
        public static bool IsReadyToTurnPDF()
        {
            // Returns true unconditionally. The Office version checks in this class are not
            // consulted here.
            return true;
        }

        /// <summary>
        /// 检查模板为什么类型
        /// </summary>
        /// <param name="templatePath"></param>
        /// <returns></returns>
        public static TemplateVersion CheckIsTheTemplateVersion(string templatePath)
        {
            // Opens the template and collects the locations of three marker comments on the Report
            // sheet. Any hit means the comment-based picture placement applies.
            NPOIExcelApplication tempHelper = new NPOIExcelApplication(templatePath);
            // Chart1 is the only numbered marker checked. A template whose markers start at Chart2
            // counts as PcitureMapping unless it also has a pressure or temperature marker.
            List<PictureFunctionInfo> tempLocationList = tempHelper.GetPictureCellCommentLocation("Report", "Chart1");
            tempLocationList.AddRange(tempHelper.GetPictureCellCommentLocation("Report", PressureChartComment));
            tempLocationList.AddRange(tempHelper.GetPictureCellCommentLocation("Report", TemperatureChartComment));
            //如果存在Comment就返回WithComment
            if (tempLocationList.Count > 0)
            {
                return TemplateVersion.WithComment;
            }
            else
            {
                // PcitureMapping makes ExportUTCExcel use fixed anchors instead of looking for
                // comments.
                return TemplateVersion.PcitureMapping;
            }
        }


        #region R11 Mod
        /// <summary>
        /// 导出带有单个图表的数据
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="records"></param>
        /// <param name="snapShots"></param>
        /// <returns></returns>
        public static bool ExportSingleData(string fileName, LogIIRecordDataTable records, List<BitmapSource> snapShots)
        {
            try
            {
                // FirstOrDefault gives null for an empty table, so reading RecordID throws. The
                // catch then logs it and the method returns false.
                LogIIPressureDataTable logIIPressureDataTable = BrareLia.DataAccess.LogIIPressure.Instance.GetDataByRecordID(records.FirstOrDefault().RecordID);
                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Fills the BaseInfo sheet (row 1 header fields, row 3 channel info) and the Certificate
        /// sheet (charts, statistics in rows 19-25, data from row 28), then writes XLS or PDF.
        /// </summary>
        public static bool ExportMultiData(string fileName, LogIIRecordDataTable records, List<BitmapSource> snapShots)
        {
            try
            {
                // Only the first record row is exported. An empty table makes the RecordID access
                // throw, which the outer catch turns into false.
                LogIIRecordRow LogII760Row = records.FirstOrDefault();
                // The channel rows of this record decide how many channel columns, statistic
                // columns and data columns follow.
                ADT760ChannelInfoDataTable channelInfoTable = DataAccess.ADT760ChannelInfo.Instance.GetDataByRecordID(LogII760Row.RecordID);
                // Column offset for row 1 of BaseInfo. The header fields fill columns 1 to 24 in a
                // fixed order, so the template's labels must follow the same order.
                int currColumeIndex = 1;
                List<NPOIValue> listNPOIValue = new List<NPOIValue>();
                //导出基本信息
                NPOIExcelApplication excelApplication = new NPOIExcelApplication(fileName);
                // The values are only queued here. The template opened from fileName gives the
                // layout, and one SetDataByLocation call writes the whole list to BaseInfo.
                listNPOIValue.Add(new NPOIValue(currColumeIndex, 1, LogII760Row.ID));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 1, 1, LogII760Row.RecordID));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 2, 1, LogII760Row.StartDateTime.ToString()));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 3, 1, LogII760Row.EndDateTime.ToString()));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 4, 1, LogII760Row.Model));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 5, 1, LogII760Row.SerialNumber));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 6, 1, LogII760Row.RangeDown));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 7, 1, LogII760Row.RangeUp));
                // When both range limits are zero the range unit is shown as "---" instead of the
                // stored unit.
                if (LogII760Row.RangeDown == 0 && LogII760Row.RangeUp == 0)
                {
                    // A range of 0 to 0 means no range is set, so the unit cell shows "---"
                    // instead of the stored RangeUnit.
                    listNPOIValue.Add(new NPOIValue(currColumeIndex + 8, 1, "---"));
                }
                else

                {
                    listNPOIValue.Add(new NPOIValue(currColumeIndex + 8, 1, LogII760Row.RangeUnit));
                }
                // The collect interval is written as text with an "s" suffix, so 5 becomes "5s".
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 9, 1, LogII760Row.CollectInterval + "s"));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 10, 1, LogII760Row.Counts));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 11, 1, LogII760Row.MaxValue));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 12, 1, LogII760Row.MinValue));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 13, 1, LogII760Row.AvgValue));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 14, 1, LogII760Row.RealUnit));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 15, 1, LogII760Row.SID));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 16, 1, LogII760Row.Range));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 17, 1, LogII760Row.RecordName));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 18, 1, LogII760Row.RecordNumber));
                // Any IsUpload text that contains the character 1 shows the localized Yes. All
                // other text shows No.
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 19, 1, LogII760Row.IsUpload.Contains("1") ? LangService.Resources["Yes"] : LangService.Resources["No"]));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 20, 1, LogII760Row.VirtualGaugeTypeID));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 21, 1, LogII760Row.PressureColor));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 22, 1, LogII760Row.TemperatureColor));
                listNPOIValue.Add(new NPOIValue(currColumeIndex + 23, 1, LogII760Row.ResultName));
                //导出多通道信息
                for (int i = 0; i < channelInfoTable.Count; i++)
                {
                    // Each channel takes a block of four columns in row 3: name, range and unit,
                    // with the fourth column left empty. Channel 0 uses columns 1 to 3 and channel
                    // 1 uses columns 5 to 7.
                    listNPOIValue.Add(new NPOIValue(currColumeIndex + i * 4, 3, channelInfoTable[i].ChannelName));
                    // The range joins Down and Up with a tilde, so 0 and 10 give "0~10".
                    listNPOIValue.Add(new NPOIValue(currColumeIndex + i * 4 + 1, 3, channelInfoTable[i].Down + "~" + channelInfoTable[i].Up));
                    listNPOIValue.Add(new NPOIValue(currColumeIndex + i * 4 + 2, 3, channelInfoTable[i].Unit));
                }
                // Writes the BaseInfo list. The later data list names its target sheet in every
                // value, so that call needs no sheet argument.
                excelApplication.SetDataByLocation(listNPOIValue, "BaseInfo");
                //导出图片
                int currRowIndex = 8;
                // Snapshot i goes to the Chart{i+1} comment, so the template must have a comment
                // for every snapshot.
                for (int i = 0; i < snapShots.Count; i++)
                {
                    // Each WPF snapshot is copied into a GDI bitmap. The Tag repeats the marker
                    // name next to the image.
                    Bitmap image = GetBitmapFromBitmapSource(snapShots[i]);
                    image.Tag = $"Chart{i + 1}";
                    excelApplication.InsertCommentPicture("Certificate", $"Chart{i + 1}", image);
                }
                // Rows 8 up to 8 + count - 1 are passed to SetShowOrHide with true, one row for
                // each chart inserted.
                excelApplication.SetShowOrHide("Certificate", currRowIndex, currRowIndex + snapShots.Count - 1, true);
                //导出数据
                int currChannelDataColumeIndex = 0;
                // Data rows start at row 28 of every Certificate sheet, below the statistics block
                // in rows 19 to 25.
                int currChannelDataRowIndex = 28;
                // Rows per Certificate sheet before the data moves to the next copy.
                int everySheetLineNum = MAX_EXPORTROWS;
                string exportSheetName = "Certificate";
                // Index of the Certificate sheet being filled: 0 is "Certificate", 1 is
                // "Certificate2", and so on. It is reset for each channel so that every channel
                // walks the same sheets.
                int currRowIndexSheet = 0;
                // Holds the statistics and data of every channel on every sheet. It is written in
                // one call after all channels, so memory grows with channels × rows.
                List<NPOIValue> channelDatas = new List<NPOIValue>();
                for (int i = 0; i < channelInfoTable.Count; i++)
                {
                    // Rows are fetched per channel through the channel info ID. Their stored order
                    // is not relied on.
                    ADT760ChannelDataDataTable dataTable = DataAccess.ADT760ChannelData.Instance.GetDataByChannelInfoID(channelInfoTable[i].ID);
                    // Rows are sorted by CollectTime before the statistics are computed and before
                    // values are written.
                    List<ADT760ChannelDataRow> orderedDataTable = dataTable.OrderBy(t => t.CollectTime).ToList();
                    // The seven statistics are computed from the sorted list and passed to
                    // AddStatistic in the order of rows 19 to 25.
                    double maxValue = StatisticsHelper.GetMaxValue(orderedDataTable);
                    string maxValueTime = StatisticsHelper.GetMaxValueTime(orderedDataTable);
                    double minValue = StatisticsHelper.GetMinValue(orderedDataTable);
                    string minValueTime = StatisticsHelper.GetMinValueTime(orderedDataTable);
                    double avg = StatisticsHelper.GetAvg(orderedDataTable);
                    double ptp = StatisticsHelper.GetPTP(orderedDataTable);
                    double calculateStandardDeviation = StatisticsHelper.GetCalculateStandardDeviation(orderedDataTable);
                    // Queues this channel's statistics for the first Certificate sheet. The loop
                    // below repeats them on every copy.
                    AddStatistic(exportSheetName, channelDatas, i, maxValue, maxValueTime, minValue, minValueTime, avg, ptp, calculateStandardDeviation);
                    // Reset so that this channel's data loop starts again on the first sheet.
                    currRowIndexSheet = 0;
                    // Errors while copying sheets or queuing statistics are ignored, and the
                    // export carries on with the data rows.
                    try
                    {
                        // Number of extra sheets beyond the first. For example, 65,000 rows gives
                        // 1 extra sheet and 64,999 rows gives 0. Only channel 0 copies the sheets;
                        // later channels just add their statistics to the copies that already
                        // exist.
                        int sheetCount = (dataTable.Count / everySheetLineNum);
                        for (int sheetNumber = 1; sheetNumber <= sheetCount; sheetNumber++)
                        {
                            // sheetNumber 1 gives "Certificate2", so the copies are numbered from
                            // 2 up, which matches the names the data loop builds.
                            String newSheetName = exportSheetName + (sheetNumber + 1).ToString();
                            if (i == 0)
                            {
                                // Only channel 0 creates the copies, so each copy exists once,
                                // before any queued value is written.
                                excelApplication.CopySheet(exportSheetName, newSheetName);
                            }
                            AddStatistic(newSheetName, channelDatas, i, maxValue, maxValueTime, minValue, minValueTime, avg, ptp, calculateStandardDeviation);
                        }
                    }
                    catch
                    {
                    }
                    // Each channel starts again at row 28. Its values go into column 2 + channel
                    // index, so all channels share the same rows.
                    currRowIndex = currChannelDataRowIndex;
                    // j runs over this channel's sorted rows. The sheet index and the row index
                    // both come from j.
                    for (int j = 0; j < orderedDataTable.Count; j++)
                    {
                        // Moves to the next sheet every 65,000 rows. For example, row j = 65,000
                        // goes to "Certificate2" at row 28.
                        if (j / everySheetLineNum > currRowIndexSheet)
                        {
                            currRowIndexSheet++;
                            currRowIndex = currChannelDataRowIndex;
                        }


                        // Sheet 0 keeps the bare name and later sheets add index + 1, matching the
                        // names given to the copies above.
                        string sheetName = (currRowIndexSheet == 0) ? exportSheetName : exportSheetName + (currRowIndexSheet + 1).ToString();

                        try
                        {
                            // Index and time columns are written only once, by the first channel.
                            // The time is taken from the sorted list at the same position.
                            if (i == 0)
                            {
                                // The sequence number carries on across sheets: j = 65,000 is
                                // written to Certificate2 at row 28 as 65,001.
                                channelDatas.Add(new NPOIValue(sheetName, currRowIndex, currChannelDataColumeIndex, (j + 1)));
                                channelDatas.Add(new NPOIValue(sheetName, currRowIndex, currChannelDataColumeIndex + 1, orderedDataTable[j].CollectTime.ToString()));
                            }
                            // Channel i's value goes to column 2 + i, the same column AddStatistic
                            // uses, so each channel's statistics sit above its data.
                            channelDatas.Add(new NPOIValue(sheetName, currRowIndex, currChannelDataColumeIndex + 2 + i, orderedDataTable[j].ChannelValue.ToString()));
                        }
                        catch (Exception)
                        {
                            // A value that cannot be read is written as "---" so the export
                            // carries on.
                            channelDatas.Add(new NPOIValue(sheetName, currRowIndex, currChannelDataColumeIndex + 2 + i, "---"));
                        }
                        // One row down for each source row. The sheet change above resets this to
                        // row 28.
                        currRowIndex++;
                    }
                }
                // Writes every queued value, on every Certificate sheet, in one call.
                excelApplication.SetDataByLocation(channelDatas);

                //保存整个文档
                if (Path.GetExtension(fileName).Equals(".pdf"))
                {
                    // For a PDF target the workbook is first written as an .xls with the same name
                    // beside it and then converted. The extension test is case-sensitive, so a
                    // ".PDF" target is written as a workbook straight to that path.
                    string xlsName = Path.ChangeExtension(fileName, "xls");
                    excelApplication.WriteToFile(xlsName);
                    // If the conversion fails, the method returns false and the intermediate .xls
                    // stays on disk.
                    if (!XLSConvertToPDF(xlsName, fileName))
                    {
                        return false;
                    }
                    Thread.Sleep(100);
                    // Removes the intermediate .xls once the PDF has been written.
                    File.Delete(xlsName);
                }
                else
                {
                    // Non-PDF targets are written straight over the template at fileName.
                    excelApplication.WriteToFile(fileName);
                }
                return true;
            }
            catch (Exception e)
            {
                LogWrapper.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Writes the seven statistics of one channel into rows 19-25 of column 2 + index on the
        /// named sheet.
        /// </summary>
        private static void AddStatistic(string sheetName, List<NPOIValue> channelDatas, int index, double maxValue, string maxValueTime, double minValue, string minValueTime, double avg, double ptp, double calculateStandardDeviation)
        {
            // The values are queued, not written. Numbers stay numeric and the two time fields
            // stay text.
            channelDatas.Add(new NPOIValue(sheetName, 19, 2 + index, maxValue));
            channelDatas.Add(new NPOIValue(sheetName, 20, 2 + index, maxValueTime));
            channelDatas.Add(new NPOIValue(sheetName, 21, 2 + index, minValue));
            channelDatas.Add(new NPOIValue(sheetName, 22, 2 + index, minValueTime));
            channelDatas.Add(new NPOIValue(sheetName, 23, 2 + index, avg));
            channelDatas.Add(new NPOIValue(sheetName, 24, 2 + index, ptp));
            channelDatas.Add(new NPOIValue(sheetName, 25, 2 + index, calculateStandardDeviation));
        }
        #endregion
        /// <summary>
        /// 将DataTable输出到Csv文件中，仅UTF-8编码
        /// </summary>
        /// <param name="dt">要导出的DataTable</param>
        /// <param name="unregularData">不规则行数据（头尾等非DataTable格式数据）</param>
        /// <param name="exportColumns">要导出的列的列表集合，该集合顺序被作为输出顺序，可为null，为null时输出Datatable内所有行数据</param>
        /// <param name="exportPath">导出文件的路径</param>
        /// <returns>成功标识</returns>
        public static bool DataTableToCSV(DataTable dt, DataTable unregularData, string[] exportColumns, string exportPath)
        {
            // An empty table is rejected here, before the output file is created.
            if (dt == null || dt.Rows.Count == 0) { throw new Exception("No found any export data!"); }
            // Saves the base name that the recursive overload uses to name the ".part.N.csv" files
            // that follow.
            exportFileName = Path.GetFileNameWithoutExtension(exportPath);
            // Starts at row 0. The first part is written to exportPath itself, and later parts are
            // written beside it.
            return DataTableToCSV(dt, unregularData, exportColumns, exportPath, 0);
        }

        /// <summary>
        /// 将DataTable输出到ExcelXML文件中
        /// </summary>
        /// <param name="dt">要导出的DataTable</param>
        /// <param name="exportPath">导出文件的路径</param>
        /// <returns>成功标识</returns>
        public static bool DataTableToExcelXml(DataTable dt, string exportPath)
        {
            // Passes null columns, so every column of dt is exported in table order.
            return DataTableToExcelXml(dt, null, exportPath);
        }
        /// <summary>
        /// 将DataTable输出到ExcelXML文件中
        /// </summary>
        /// <param name="dt">要导出的DataTable</param>
        /// <param name="exportColumns">要导出的列的列表集合，该集合顺序被作为输出顺序，可为null，为null时输出Datatable内所有行数据</param>
        /// <param name="exportPath">导出文件的路径</param>
        /// <returns>成功标识</returns>
        public static bool DataTableToExcelXml(DataTable dt, string[] exportColumns, string exportPath)
        {
            // An empty table or a non-.xml path throws before the template is opened. The
            // extension check ignores case, so ".XML" is accepted too.
            if (dt == null || dt.Rows.Count == 0) { throw new Exception("No found any export data!"); }
            if (!Path.GetExtension(exportPath).ToUpper().Equals(".XML")) { throw new Exception("The file's extension must be xml!"); }

            // A null or empty array means every DataTable column, in column order.
            if (exportColumns == null || exportColumns.Length == 0)
            {
                List<string> ecs = new List<string>();
                foreach (DataColumn dc in dt.Columns)
                {
                    ecs.Add(dc.ColumnName);
                }
                exportColumns = ecs.ToArray();
            }

            XmlDocument xd = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while the template
            // loads.
            xd.XmlResolver = null;
            // The template is read from exportPath and the result is saved back over it, so that
            // file must already hold an Excel XML spreadsheet template.
            xd.Load(exportPath);
            #region 寻址
            //地址：Workbook->DocumentProperties->LastSaved->#text->2008-07-04T02:30:56Z
            //地址：Workbook->Worksheet(Name=Sheet1)->Table->RowTemplates->Row->Data(#EXCELPARAM#MaterialCode#EXCELPARAM#)->#text
            XmlNode xmlWorkbook = CheckTemplates(GetXmlNode(xd, "Workbook"));
            XmlNode xmlDocumentProperties = CheckTemplates(GetXmlNode(xmlWorkbook, "DocumentProperties"));
            // LastSaved is optional. When present, it gets the current local time followed by a
            // literal Z.
            XmlNode xmlLastSaved = GetXmlNode(xmlDocumentProperties, "LastSaved");
            if (xmlLastSaved != null)
            {
                xmlLastSaved.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ssZ");
            }
            // Only the first Worksheet is used as the model. Any other worksheets in the template
            // stay as they are.
            XmlNode xmlWorksheet = CheckTemplates(GetXmlNode(xmlWorkbook, "Worksheet"));
            XmlNode xmlTable = CheckTemplates(GetXmlNode(xmlWorksheet, "Table"));
            XmlNode xmlRowTemplates = CheckTemplates(GetXmlNode(xmlTable, "RowTemplates"));
            // The first Row under RowTemplates is the model row. Its Data cells hold the
            // placeholders that SetDataColumnValue replaces.
            XmlNode xmlRow = CheckTemplates(GetXmlNode(xmlRowTemplates, "Row"));
            #endregion
            // The template row under RowTemplates is cloned once for each data row. The
            // RowTemplates element is then removed so it does not appear in the output.
            XmlNode _dataModelRow = xmlRow.Clone();
            xmlTable.RemoveChild(xmlRowTemplates);
            //多Sheet导，复制一个空Sheet，以便后面循环新增
            XmlNode worksheetTemplete = xmlWorksheet.Clone();
            // Starts at 1 for the header row and adds 1 for each appended row, so 3 data rows give
            // ExpandedRowCount 4. The worksheet copy made above holds only header rows, so each
            // new sheet starts from them.
            int expandedCount = 1;//记录行数
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //导出数据
                XmlNode _tempRow = _dataModelRow.Clone();
                for (int j = 0; j < exportColumns.Length; j++)
                {
                    // The DataColumnCollection indexer ignores case and returns null for an
                    // unknown name, so ColumnName then throws. Each export column must exist in
                    // dt.
                    SetDataColumnValue(_tempRow, dt.Rows[i], dt.Columns[exportColumns[j]].ColumnName);
                }
                // Rows are appended after the header rows the template already has.
                xmlTable.AppendChild(_tempRow);
                // ss:ExpandedRowCount must be at least the number of rows in the table, or Excel
                // refuses the file. It is raised as each row is appended.
                xmlTable.Attributes["ss:ExpandedRowCount"].Value = Convert.ToString(expandedCount = expandedCount + 1);//每循环一行计数器+1
                //每导出65,000行，后导新的Sheet
                if (i % MAX_EXPORTROWS == 0 && i != 0 && i + 1 != dt.Rows.Count)//因为i最大值是dt.Rows.Count - 1
                {
                    // The split comes after row i = 65,000 has been appended, so the first sheet
                    // holds 65,001 rows. sheetCount is then 2, and the new sheet is named Sheet2.
                    int sheetCount = i / MAX_EXPORTROWS + 1;
                    XmlNode newSheet = worksheetTemplete.Clone();
                    // The template Worksheet must carry an ss:Name attribute, or this line throws.
                    newSheet.Attributes["ss:Name"].Value = "Sheet" + sheetCount.ToString();//设置Sheet名称
                    xmlWorkbook.AppendChild(newSheet);
                    // Later rows go into the new sheet's table, which holds only the template
                    // header.
                    xmlTable = CheckTemplates(GetXmlNode(newSheet, "Table"));
                    expandedCount = 1;//计数器重置，不包括表头
                }
            }

            // Replaces the template file with the finished workbook.
            xd.Save(exportPath);

            return true;
        }

        /// <summary>
        /// 将DataTable输出到ExcelXML文件中
        /// </summary>
        /// <param name="regularData">要导出的DataTable（常规数据）</param>
        /// <param name="unregularData">要导出的DataTable（非常规数据）</param>
        /// <param name="exportColumns">要导出的列的列表集合，该集合顺序被作为输出顺序，可为null，为null时输出Datatable内所有行数据</param>
        /// <param name="exportPath">导出文件的路径</param>
        /// <returns>成功标识</returns>
        public static bool DataTableToExcelXml(DataTable regularData, DataTable unregularData, string[] exportColumns, string exportPath)
        {
            // Unlike the other inputs, unregularData is read without a null test, so it must be a
            // table with at least two columns.
            if (regularData == null || regularData.Rows.Count == 0) { throw new Exception("No found any export data!"); }
            if (!Path.GetExtension(exportPath).ToUpper().Equals(".XML")) { throw new Exception("The file's extension must be xml!"); }

            if (exportColumns == null || exportColumns.Length == 0)
            {
                List<string> ecs = new List<string>();
                foreach (DataColumn dc in regularData.Columns)
                {
                    ecs.Add(dc.ColumnName);
                }
                exportColumns = ecs.ToArray();
            }

            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            // As in the other overload, the template at exportPath is loaded without a resolver
            // and later overwritten.
            xd.Load(exportPath);
            #region 寻址
            //地址：Workbook->DocumentProperties->LastSaved->#text->2008-07-04T02:30:56Z
            //地址：Workbook->Worksheet(Name=Sheet1)->Table->RowTemplates->Row->Data(#EXCELPARAM#MaterialCode#EXCELPARAM#)->#text
            XmlNode xmlWorkbook = CheckTemplates(GetXmlNode(xd, "Workbook"));
            XmlNode xmlDocumentProperties = CheckTemplates(GetXmlNode(xmlWorkbook, "DocumentProperties"));
            XmlNode xmlLastSaved = GetXmlNode(xmlDocumentProperties, "LastSaved");
            if (xmlLastSaved != null)
            {
                xmlLastSaved.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ssZ");
            }
            XmlNode xmlWorksheet = CheckTemplates(GetXmlNode(xmlWorkbook, "Worksheet"));
            XmlNode xmlTable = CheckTemplates(GetXmlNode(xmlWorksheet, "Table"));
            XmlNode xmlRowTemplates = CheckTemplates(GetXmlNode(xmlTable, "RowTemplates"));
            XmlNode xmlRow = CheckTemplates(GetXmlNode(xmlRowTemplates, "Row"));
            #endregion
            XmlNode _dataModelRow = xmlRow.Clone();
            // RowTemplates is removed before the header rows are counted, so the model row is not
            // counted.
            xmlTable.RemoveChild(xmlRowTemplates);
            //计算Excel目前的行数
            int index = 0;
            // Counts the fixed header rows the template already has, so that ExpandedRowCount
            // still covers them after data rows are appended.
            foreach (XmlNode node in xmlTable.ChildNodes)
            {
                // Counts element children named row, ignoring case. A template with two header
                // rows gives index 2.
                if (node.Name.ToLower().Equals("row"))
                {
                    // index becomes the header row count. It is the starting value of
                    // ExpandedRowCount for this sheet and for every later sheet.
                    index++;
                }
            }

            //替换头文件信息
            for (int i = 0; i < unregularData.Rows.Count; i++)
            {
                // Column 0 is the text to find and column 1 the replacement. This is a plain
                // string replace over the whole Table XML, so keys must not occur elsewhere in it.
                xmlTable.InnerXml = xmlTable.InnerXml.Replace(unregularData.Rows[i][0].ToString(), System.Security.SecurityElement.Escape(unregularData.Rows[i][1].ToString()));
            }

            //多Sheet导，复制一个空Sheet，以便后面循环新增
            XmlNode worksheetTemplete = xmlWorksheet.Clone();
            // Counting starts from the header rows, so 2 header rows and 3 data rows give 5. The
            // worksheet copy was taken after the header text was replaced, so new sheets carry the
            // replaced header.
            int expandedCount = index;//记录行数
            //替换完头文件文字；接下来进行PGC的参数写入。
            for (int i = 0; i < regularData.Rows.Count; i++)
            {
                //导出数据
                XmlNode _tempRow = _dataModelRow.Clone();
                for (int j = 0; j < exportColumns.Length; j++)
                {
                    // Export columns are looked up in regularData. A name that is not in the table
                    // throws.
                    SetDataColumnValue(_tempRow, regularData.Rows[i], regularData.Columns[exportColumns[j]].ColumnName);
                }
                xmlTable.AppendChild(_tempRow);
                // Raised after every appended row, so the sheet is valid however many rows it ends
                // with.
                xmlTable.Attributes["ss:ExpandedRowCount"].Value = Convert.ToString(expandedCount = expandedCount + 1);//每循环一行计数器+1
                //每导出65,000行，后导新的Sheet
                if (i % MAX_EXPORTROWS == 0 && i != 0 && i + 1 != regularData.Rows.Count)//因为i最大值是dt.Rows.Count - 1
                {
                    // The same split rule as the other overload: the row at i = 65,000 closes the
                    // first sheet, and the next sheet is named Sheet2.
                    int sheetCount = i / MAX_EXPORTROWS + 1;
                    XmlNode newSheet = worksheetTemplete.Clone();
                    newSheet.Attributes["ss:Name"].Value = "Sheet" + sheetCount.ToString();//设置Sheet名称
                    xmlWorkbook.AppendChild(newSheet);
                    xmlTable = CheckTemplates(GetXmlNode(newSheet, "Table"));
                    // Each new sheet is a copy with the same header rows, so counting restarts at
                    // the header count.
                    expandedCount = index;//计数器重置，不包括表头
                }
            }

            // Saves over the template path.
            xd.Save(exportPath);

            return true;
        }


        /// <summary>
        /// 导出为Excel ，采用openlogii 导出数据格式
        /// </summary>
        /// <param name="Table760ChannelInfo"></param>
        /// <param name="regulardatatable"></param>
        /// <param name="Table760Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        /// <param name="sheetCount"></param>
        /// <returns></returns>
        public static void DataTableToExcelbook(DataTable Table760ChannelInfo, DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            // Works only when there are rows and the template file exists. Otherwise it returns
            // without touching the file, and sheetCount keeps the caller's value.
            if (regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName))
            {
                // HDR=NO makes Jet name the columns F1, F2, and so on. The updates below match the
                // key in F1 and set the value in F2 of Sheet0.
                string strCon = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties='Excel 8.0;HDR=NO;'", fileName);
                // Jet 4.0 with Excel 8.0 reads and writes only .xls files and runs only in a
                // 32-bit process. Sheets are addressed as [Name$].
                OleDbConnection myConn = new OleDbConnection(strCon);
                try
                {
                    int totalLength = regulardatatable.Rows.Count;

                    // Only null triggers the default. An empty array is kept, and GetInsertSQL
                    // then fills every value of a row from the sheet's own column types.
                    if (exportColumns == null)
                    {
                        List<string> ecs = new List<string>();
                        foreach (DataColumn dc in regulardatatable.Columns)
                        {
                            ecs.Add(dc.ColumnName);
                        }
                        exportColumns = ecs.ToArray();
                    }

                    // The connection stays open for all sheets and is closed only in finally.
                    myConn.Open();
                    OleDbCommand myCmd = new OleDbCommand();
                    myCmd.Connection = myConn;
                    // Rows per data sheet, matching the XLS-based exports.
                    int subSize = MAX_EXPORTROWS;
                    // Rounds up to whole sheets. For example, 65,000 rows gives 1 sheet and 65,001
                    // rows gives 2.
                    sheetCount = (totalLength - 1) / subSize + 1;
                    // Index of the next source row. It runs across all sheets.
                    int currLineIndex = 0;

                    for (int s = 0; s < sheetCount; s++)//读取sheet
                    {
                        // Data sheets are Sheet1$, Sheet2$, and so on. Sheet0$ holds the header
                        // labels that the updates below target.
                        string sheetName = string.Format("Sheet{0}$", s + 1);
                        // Each data sheet is read first so GetInsertSQL learns its column count
                        // and the column types Jet detected.
                        myCmd.CommandText = string.Format("Select * from [{0}]", sheetName);//获取数据
                        OleDbDataAdapter da = new OleDbDataAdapter(myCmd);
                        DataTable sheetTable = new DataTable();
                        // A sheet that reads as empty is skipped without using up any source rows,
                        // so its rows go to the next sheet.
                        int readCount = da.Fill(sheetTable);
                        // A data sheet that Jet reads as empty is skipped.
                        if (readCount == 0) continue;

                        // The channel and info updates are inside the sheet loop, so they run once
                        // per data sheet with the same values.
                        if (Table760ChannelInfo != null && Table760ChannelInfo.Rows.Count > 0)
                        {
                            // Channel info must have exactly 7 columns. Otherwise the method
                            // returns without inserting data.
                            if (Table760ChannelInfo.Columns.Count != 7)
                            {
                                // finally still closes the connection. The hide step is skipped,
                                // so Sheet1 to Sheet10 all stay visible.
                                return;
                            }
                            for (int i = 0; i < Table760ChannelInfo.Rows.Count; i++)
                            {
                                string range = "";
                                // Columns used: 2 = min, 3 = max, 4 = unit, 5 = name. Single
                                // quotes are stripped so the values fit inside the quoted SQL
                                // literals.
                                string tXtMin = TurnStringWithoutSingle((Table760ChannelInfo.Rows[i][2].ToString()));
                                string tXtMax = TurnStringWithoutSingle((Table760ChannelInfo.Rows[i][3].ToString()));
                                // The range is written only when both limits are non-empty, so 0
                                // and 100 give "0-100". Otherwise an empty string is written to
                                // F2.
                                if (!string.IsNullOrEmpty(tXtMin) && !string.IsNullOrEmpty(tXtMax))
                                {
                                    range = tXtMin + "-" + tXtMax;
                                }

                                string fun = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][5].ToString());
                                string unit = TurnStringWithoutSingle((Table760ChannelInfo.Rows[i][4].ToString()));
                                // Three updates per channel target the labels Channel{n}Range,
                                // Channel{n}Name and Channel{n}Unit, with n counted from 1. A
                                // label missing from Sheet0 updates no row.
                                string strCmdRange = string.Format("update  [Sheet0$] set F2='{0}' where F1='{1}'", range, "Channel" + (i + 1).ToString() + "Range");
                                string strCmdFun = string.Format("update  [Sheet0$] set F2='{0}' where F1='{1}'", fun, "Channel" + (i + 1).ToString() + "Name");
                                string strCmdUnit = string.Format("update  [Sheet0$] set F2='{0}' where F1='{1}'", unit, "Channel" + (i + 1).ToString() + "Unit");
                                myCmd.CommandText = strCmdRange;
                                myCmd.ExecuteNonQuery();
                                myCmd.CommandText = strCmdFun;
                                myCmd.ExecuteNonQuery();
                                myCmd.CommandText = strCmdUnit;
                                myCmd.ExecuteNonQuery();
                            }
                        }

                        if (Table760Info != null && Table760Info.Rows.Count > 0)
                        {
                            for (int i = 0; i < Table760Info.Rows.Count; i++)
                            {
                                // Info rows are pairs: column 0 is the F1 label and column 1 the
                                // value. Quotes are removed from the value but doubled in the
                                // label, so both stay valid SQL string literals.
                                string txt = Table760Info.Rows[i][1].ToString();
                                string temp = txt.Replace("'", "");
                                string strInfo = string.Format("update  [Sheet0$] set F2='{0}' where F1='{1}'", temp, Table760Info.Rows[i][0].ToString().Replace("'", "''"));
                                myCmd.CommandText = strInfo;
                                // The affected row count is not checked, so a label missing from
                                // Sheet0 is skipped silently.
                                int info = myCmd.ExecuteNonQuery();
                            }
                        }

                        // Appends up to 65,000 rows to this sheet. currLineIndex carries on across
                        // sheets, so each row is written once.
                        for (int i = 0; i < subSize; i++)
                        {
                            // Reaching the total ends this sheet early. Later sheets then insert
                            // nothing.
                            if (currLineIndex >= totalLength) { break; }
                            // Builds one INSERT for this row, padded to the width Jet read for the
                            // sheet.
                            string strInsert = GetInsertSQL(regulardatatable, currLineIndex, sheetName, exportColumns, sheetTable);
                            currLineIndex++;
                            myCmd.CommandText = strInsert;
                            myCmd.ExecuteNonQuery();
                        }
                    }

                    // The hide pass reads the file through NPOI after the inserts.
                    int subLineNumber = MAX_EXPORTROWS;
                    // Same rounding as sheetCount: 1 to 65,000 rows give 1 sheet, so Sheet2 to
                    // Sheet10 are hidden.
                    var subSheetCount = (totalLength - 1) / subLineNumber + 1;
                    HSSFWorkbook wb2 = null;
                    using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                    {
                        wb2 = new HSSFWorkbook(fl as Stream);
                        // Hides Sheet(n+1) through Sheet10. The template must contain every sheet
                        // up to Sheet10.
                        for (int i = subSheetCount + 1; i <= 10; i++)
                        {
                            var newSheet = wb2.GetSheet("Sheet" + i.ToString());
                            int sheetIndex = wb2.GetSheetIndex(newSheet);
                            wb2.SetSheetHidden(sheetIndex, true);
                        }
                    }
                    // FileMode.Create truncates the file, and the workbook is written back from
                    // memory with the hidden flags set.
                    FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                    wb2.Write(fil);
                    fil.Close();
                }
                catch (Exception ex)
                {
                    // Failures are only logged. The caller sees no error, and sheetCount may
                    // already hold the new value.
                    LogWrapper.Exception(ex);
                }
                finally
                {
                    myConn.Close();
                    myConn.Dispose();
                }
            }
        }

        /// <summary>
        /// 导出LeakModel发现通道的模式值和保存值至excel第一行
        /// </summary>
        /// <param name="leakModel"></param>
        /// <param name="fileName"></param>
        /// <param name="isSecond"></param>
        public static void DataTableLeakExcelbookNPOI(BrareLia.Leak.LeakModel leakModel, string fileName, bool isSecond)
        {
            try
            {
                // Nothing is written unless both progress and result data exist.
                if (leakModel?.ProgressData == null || leakModel?.ResultData == null)
                {
                    return;
                }


                // Kept outside the using block so that the loaded workbook outlives the read
                // stream.
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    // The whole workbook is read into memory, and the stream is closed before the
                    // file is recreated below.
                    wb2 = new HSSFWorkbook(fl as Stream);
                    // Sheet0 holds the column 0 labels that WriteLeakResult looks up.
                    ISheet sheetdata = wb2.GetSheet("Sheet0");

                    // Starts empty, so a repeat run with no stored RepeatValue writes nothing at
                    // all.
                    var repeaterItems = new List<LeakRepeatData>();
                    // IsRepeat chooses between one write from ProgressData and one write per
                    // repeat item. Both write into column 1.
                    if(leakModel.ProgressData.IsRepeat)
                    {
                        if(!string.IsNullOrEmpty(leakModel.ProgressData.RepeatValue))
                        {
                            // Repeat results are stored as a Base64 binary-serialized
                            // List<LeakRepeatData>.
                            byte[] bytes = Convert.FromBase64String(leakModel.ProgressData.RepeatValue);
                            MemoryStream ms = new MemoryStream(bytes);
                            // The as cast gives null if the payload holds another type. The
                            // ForEach call then throws, and the outer catch logs it.
                            repeaterItems = SerializerFactory.BinaryDeserialize(new List<LeakRepeatData>().GetType(), ms) as List<LeakRepeatData>;
                        }

                        int index = 0;
                        // index is never incremented, so every repeat item targets the same column
                        // 1. Cells that accumulate values get them appended with commas by
                        // HandleExistValue.
                        repeaterItems.ForEach(t =>WriteLeakResult(leakModel, sheetdata, 1 + index, isSecond, leakModel.ProgressData.IsRepeat, t));
                    }
                    else
                        WriteLeakResult(leakModel, sheetdata, 1, isSecond);
                }
                // Forces formulas to recalculate when the file is opened, so template formulas
                // that use the cells written here show current values.
                for (var i = 0; i < wb2.NumberOfSheets; i++)
                {
                    // Every sheet is flagged, including the data sheets, so any template formula
                    // is evaluated when the file is opened.
                    wb2.GetSheetAt(i).ForceFormulaRecalculation = true;
                }

                // Written only after the read stream has closed, so FileMode.Create can truncate
                // the file.
                FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2.Write(fil);
                fil.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Looks up each label in column 0 of sheetdata and writes into the cell column positions
        /// to its right. A label missing from the template is skipped silently.
        /// </summary>
        private static void WriteLeakResult(BrareLia.Leak.LeakModel leakModel, ISheet sheetdata, int column, bool isSecond, bool isRepeat = false, LeakRepeatData repeatData = null)
        {
            //日志开始时间
            var cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "LogStartTime"), column, 0);
            // Each field follows the same steps: scan column 0 for the label, move column cells to
            // the right in the same row, and create the cell if it is absent. The scan covers the
            // whole sheet every time. Times are written as text in the current culture's format.
            cell?.SetCellValue(leakModel.ProgressData.LogStartTime.ToString());
            //日志结束时间
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "LogEndTime"), column, 0);
            // A null end time gives an empty string instead of a date.
            cell?.SetCellValue(leakModel.ProgressData.LogEndTime == null ? "" : leakModel.ProgressData.LogEndTime.Value.ToString());
            //泄漏开始时间
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "LeakStartTime"), column, 0);
            if (cell != null)
            {
                // repeatData is read only when isRepeat is true, and it is null in normal mode. A
                // null time writes the cell's current text back, so any template text stays.
                DateTime? leakStartTime = isRepeat ? repeatData.LeakStartTime : leakModel.ProgressData.LeakStartTime;
                // In repeat mode the existing text is kept and the new value is appended after a
                // comma, so several repeats build up a list in a single cell.
                cell.SetCellValue(leakStartTime != null ? HandleExistValue(cell, true) + leakStartTime.ToString() : HandleExistValue(cell, false) ?? "");
            }
            //泄漏结束时间
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "LeakEndTime"), column, 0);
            // Same steps as the start time, using the repeat item's or the progress data's end
            // time.
            if (cell != null)
            {
                DateTime? leakEndTime = isRepeat ? repeatData.LeakEndTime : leakModel.ProgressData.LeakEndTime;
                cell.SetCellValue(leakEndTime != null ? HandleExistValue(cell, true) + leakEndTime.ToString() : HandleExistValue(cell, false) ?? "");
            }
            //等待时间秒
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "WaitTimeS"), column, 0);
            // In repeat mode the wait time is cast to double? so both branches share one type. It
            // overwrites the cell instead of appending, so with several repeats only the last one
            // remains.
            cell?.SetCellValue((isRepeat ? (double?)repeatData.WaitTime : leakModel.ProgressData.WaitTimeS) == null ? "" : (isRepeat ? (double?)repeatData.WaitTime : leakModel.ProgressData.WaitTimeS).ToString());
            //开始值
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "StartValue"), column, 0);
            if (cell != null)
            {
                // StartValue text is appended as given. A null value keeps the existing text.
                string startValueText = isRepeat ? repeatData.StartValue : leakModel.ProgressData.StartValue;
                cell.SetCellValue(startValueText != null ? HandleExistValue(cell, true) + startValueText : HandleExistValue(cell, false) ?? "");
            }
            //结束值
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "EndValue"), column, 0);
            if (cell != null)
            {
                // EndValue uses the same append rule as StartValue.
                string endValueText = isRepeat ? repeatData.EndValue : leakModel.ProgressData.EndValue;
                cell.SetCellValue(endValueText != null ? HandleExistValue(cell, true) + endValueText : HandleExistValue(cell, false) ?? "");
            }
            //泄漏量
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Leakage"), column, 0);
            if (cell != null)
            {
                // The unit text follows the number with no space, so 1.2 and "kPa" give "1.2kPa".
                string unit = leakModel.UUTInfo.Unit == null ? "" : leakModel.UUTInfo.Unit.ToString();
                // Normal mode writes the stored ResultData.Leakage. Repeat mode ignores it and
                // computes leakage from each repeat's start and end values.
                string leakage = leakModel.ResultData.Leakage == null ? "" : leakModel.ResultData.Leakage.ToString();
                if (isRepeat)
                {
                    // Convert.ToDecimal of a float keeps at most 7 significant digits, so the
                    // subtraction is done on rounded values.
                    float startValue = 0f; float endValue = 0f;
                    // Commas are turned into dots before parsing, so values written with a decimal
                    // comma also parse. If either value fails to parse, the cell is left
                    // unchanged.
                    if (DataConverter.ICStringToFloat(repeatData.StartValue.Replace(",","."), out startValue) && DataConverter.ICStringToFloat(repeatData.EndValue.Replace(",", "."), out endValue))
                    {
                        // In repeat mode leakage is end minus start, computed in decimal. For
                        // example, 101.2 - 100.0 = 1.2.
                        leakage = (Convert.ToDecimal(endValue) - Convert.ToDecimal(startValue)).ToString();
                        // HandleExistValue adds a comma after earlier text, so a second repeat
                        // turns "0.8kPa" into "0.8kPa,1.2kPa".
                        cell.SetCellValue(HandleExistValue(cell, true) + leakage + unit);
                    }
                }
                else
                {
                    // Normal mode overwrites the cell with a single value.
                    cell.SetCellValue(leakage + unit);
                }
            }
            //泄漏率
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "LeakRate"), column, 0);
            if (cell != null)
            {
                // The rate unit is "/s" or "/min" after the base unit. If no unit is set, the
                // suffix is dropped as well.
                string unit2 = leakModel.UUTInfo.Unit == null ? "" : leakModel.UUTInfo.Unit.ToString() + (isSecond ? "/s" : "/min");
                // Normal mode writes the stored LeakRate as it is.
                string leakRate = leakModel.ResultData.LeakRate == null ? "" : leakModel.ResultData.LeakRate.ToString();
                if (isRepeat)
                {
                    float startValue = 0f; float endValue = 0f;
                    // Both values must parse before the rate is computed. Otherwise the cell keeps
                    // its current text.
                    if (DataConverter.ICStringToFloat(repeatData.StartValue.Replace(",", "."), out startValue) && DataConverter.ICStringToFloat(repeatData.EndValue.Replace(",", "."), out endValue))
                    {
                        // The rate uses the repeat's own leak time span. For example, a rise of
                        // 1.2 over 60 s gives 0.02 per second, or 1.2 per minute when isSecond is
                        // false. The result is rounded to 4 places.
                        double span = (repeatData.LeakEndTime - repeatData.LeakStartTime).TotalSeconds;
                        leakRate = Math.Round((endValue - startValue) / span * (isSecond ? 1 : 60), 4).ToString();
                        // Each repeat appends its rate with unit2, so two repeats give text such
                        // as "0.02kPa/s,0.03kPa/s".
                        cell.SetCellValue(HandleExistValue(cell, true) + leakRate + unit2);
                    }
                }
                else
                {
                    // The unit suffix was already chosen from isSecond.
                    cell.SetCellValue(leakRate + unit2);
                }
            }
            //公共参数   
            //测试项名称
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "TestName"), column, 0);
            // The common settings overwrite the cell on every call, so in repeat mode each repeat
            // writes the same value again.
            cell?.SetCellValue(leakModel.Setting.TestName == null ? "" : leakModel.Setting.TestName.ToString());

            //泄露设点P1
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "SetPoint"), column, 0);
            cell?.SetCellValue(leakModel.Setting.SetPoint == null ? "" : leakModel.Setting.SetPoint.ToString());

            //单位
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Unit"), column, 0);
            // Same unit source as the leakage and leak rate cells, written without a rate suffix.
            cell?.SetCellValue(leakModel.UUTInfo.Unit == null ? "" : leakModel.UUTInfo.Unit.ToString());

            //泄漏时间
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "DurationTimeS"), column, 0);
            cell?.SetCellValue(leakModel.Setting.DurationTimeS == null ? "" : leakModel.Setting.DurationTimeS.ToString());

            //备注
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Note"), column, 0);
            cell?.SetCellValue(leakModel.Setting.Note == null ? "" : leakModel.Setting.Note.ToString());
            //允许误差率
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "AllowedErrorPercent"), column, 0);
            cell?.SetCellValue(leakModel.Setting.AllowedErrorPercent == null ? "" : leakModel.Setting.AllowedErrorPercent.ToString());

            //开始温度（采点前温度）
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "StartTemperature"), column, 0);
            if (cell != null)
            {
                // The regex keeps only digits, commas and dots, which removes a unit suffix such
                // as a degree sign.
                string str = isRepeat ? repeatData.StartTemperature : System.Text.RegularExpressions.Regex.Replace(leakModel.ProgressData.StartTemperature, "[^\\d,.\\d]", "");
                // Repeat temperatures are used as stored. Only the normal path removes other
                // characters, so "23.5°C" becomes "23.5".
                cell.SetCellValue(str != null ? HandleExistValue(cell, true) + str : HandleExistValue(cell, false) ?? "");
            }

            //结束温度（采点后温度）
            cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "EndTemperature"), column, 0);
            if (cell != null)
            {
                // Regex.Replace throws on null input, so a null EndTemperature in normal mode ends
                // the export through the caller's catch.
                string str = isRepeat ? repeatData.EndTemperature : System.Text.RegularExpressions.Regex.Replace(leakModel.ProgressData.EndTemperature, "[^\\d,.\\d]", "");
                cell.SetCellValue(str != null ? HandleExistValue(cell, true) + str : HandleExistValue(cell, false) ?? "");
            }
        }

        /// <summary>
        /// 获取单元格已有的值，需要追加时在末尾加上逗号
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="isAddSymbol"></param>
        /// <returns></returns>
        private static string HandleExistValue(ICell cell, bool isAddSymbol)
        {
            // NPOI throws when StringCellValue is read from a numeric cell, so the target cells
            // must be blank or text. A blank cell gives an empty string.
            string existValue = cell.StringCellValue;
            // A single space counts as empty, so it gets no comma. With isAddSymbol true, "a"
            // becomes "a,". With false, the text is returned unchanged.
            if (!string.IsNullOrEmpty(existValue) && !existValue.Equals(" ") && isAddSymbol)
            {
                existValue += ",";
            }
            return existValue;
        }

        /// <summary>
        /// 导出为Excel Noip导出数据格式
        /// </summary>
        /// <param name="regulardatatable"></param>
        /// <param name="Table760Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        /// <param name="witchOne"></param>
        /// <param name="sheetCount"></param>
        public static void DataTableVirtualExcelbookNPOI(DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne,bool isShowTemprature, ref int sheetCount)
        {
            try
            {
                // This runs before the null default below, so a null exportColumns with
                // isShowTemprature false throws here and is logged.
                if(!isShowTemprature)
                {
                    // Without temperature, only the first four export columns are kept, so callers
                    // must pass at least four.
                    exportColumns = new string[] { exportColumns[0], exportColumns[1], exportColumns[2], exportColumns[3] };
                }

                // With no rows or no template file, the method returns silently and sheetCount
                // keeps the caller's value.
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }
                try
                {
                    // The first two export columns are forced to the MeasureID and CollectTime
                    // data columns. A column given by its localized "Unit" caption is mapped back
                    // to the "Unit" column name.
                    exportColumns[0] = "MeasureID";
                    // When isShowTemprature is true, exportColumns is still the caller's array, so
                    // these assignments also change it for the caller.
                    exportColumns[1] = "CollectTime";
                    // The match is exact and case-sensitive against the caption in the current
                    // language.
                    int unitIndex = exportColumns.ToList().IndexOf(LangService.Resources["Unit"]);
                    if (unitIndex != -1)
                    {
                        exportColumns[unitIndex] = "Unit";
                    }
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }

                int subLineNumber = MAX_EXPORTROWS;
                // Rounds up to whole sheets, so 70,000 rows give 2 sheets.
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    // Sheet0 holds the header labels in column 0.
                    ISheet sheetdata = wb2.GetSheet("Sheet0");
                    //寻址写入固定信息
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string txt = Table760Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            // The value goes one column to the right of the label (x = 1, y = 0).
                            // A label that is not found returns null and is skipped.
                            ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (tempCell != null)
                            {
                                tempCell.SetCellValue(temp);
                            }
                        }
                    }
                    //开始插入数据
                    int currLineIndex = 0;
                    // Data sheets Sheet1 to SheetN each take up to 65,000 rows, and currLineIndex
                    // carries on across them.
                    for (int s = 0; s < sheetCount; s++)//读取sheet
                    {
                        string sheetName = string.Format("Sheet{0}", s + 1);
                        // A template without SheetN makes GetSheet return null, and the LastRowNum
                        // read below throws into the outer catch.
                        ISheet sheet = wb2.GetSheet(sheetName);
                        int exportColumnsNum = exportColumns.Length;
                        // A data sheet with no header row below row 0 ends the whole export here,
                        // before any file is written.
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }
                        // The last existing row of the template sheet is used as the header row
                        // and is overwritten with localized captions.
                        int LastRowNumTemp = sheet.LastRowNum;

                        // The header row gets localized captions for as many columns as are
                        // exported.
                        IRow dataRow = sheet.GetRow(LastRowNumTemp);

                        for (int columnsIndex = 0; columnsIndex < exportColumnsNum; columnsIndex++)
                        {
                            if (dataRow.GetCell(columnsIndex) == null)
                            {
                                // A header cell missing from the template is created, and its
                                // column gets the width of column 0.
                                dataRow.CreateCell(columnsIndex);
                                int tempColumnWidth = (int)sheet.GetColumnWidth(0);
                                sheet.SetColumnWidth(columnsIndex, tempColumnWidth);
                            }
                            // Formulas in header cells are cleared before the text is set, so the
                            // text is not replaced by a formula result.
                            if (dataRow.GetCell(columnsIndex).CellType == CellType.Formula)
                            {
                                if (!string.IsNullOrEmpty(dataRow.GetCell(columnsIndex).CellFormula))
                                {
                                    dataRow.GetCell(columnsIndex).CellFormula = string.Empty;
                                }
                            }
                            switch (columnsIndex)
                            {
                                case 0:
                                    // Columns 0 and 1 get fixed localized captions. The other
                                    // columns show the DataTable column name, except Unit, which
                                    // is localized.
                                    dataRow.GetCell(columnsIndex).SetCellValue(LangService.Resources["ID"]);
                                    break;
                                case 1:
                                    dataRow.GetCell(columnsIndex).SetCellValue(LangService.Resources["CollectTime"]);
                                    break;
                                default:
                                    // A name that is not in the table gives a null column, so
                                    // ColumnName throws.
                                    string cellName = regulardatatable.Columns[exportColumns[columnsIndex]].ColumnName;
                                    if (cellName == "Unit")
                                        cellName = LangService.Resources["Unit"];
                                    dataRow.GetCell(columnsIndex).SetCellValue(cellName);
                                    break;
                            }
                        }

                        for (int i = 0; i < subLineNumber; i++)
                        {
                            if (currLineIndex >= totalLength) { break; }
                            // LastRowNum is read again for every row, so each row goes directly
                            // below the previous one. The first data row lands just under the
                            // header row.
                            LastRowNumTemp = sheet.LastRowNum;
                            // Each data row is appended below the current last row, so header rows
                            // in the template are never overwritten.
                            IRow dataRowTemp = sheet.CreateRow(LastRowNumTemp + 1);
                            // One cell per export column, in the order of exportColumns.
                            for (int columnsIndex = 0; columnsIndex < exportColumnsNum; columnsIndex++)
                            {
                                // All values are written as text cells, whatever their type in the
                                // source.
                                dataRowTemp.CreateCell(columnsIndex, CellType.String).SetCellValue(regulardatatable.Rows[currLineIndex][exportColumns[columnsIndex]].ToString());
                            }
                            currLineIndex++;
                        }
                    }
                }
                // Every sheet is flagged to recalculate when the file is opened.
                for (var i = 0; i < wb2.NumberOfSheets; i++)
                {
                    wb2.GetSheetAt(i).ForceFormulaRecalculation = true;
                }
                // FileMode.Create truncates the template, and the workbook in memory holds
                // everything read earlier.
                FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2.Write(fil);
                fil.Close();

                // The file is written and reopened before sheets are hidden, so hiding works on
                // the saved workbook.
                int subLineNumberSheet = MAX_EXPORTROWS;
                // Same count as sheetCount, so 70,000 rows leave Sheet1 and Sheet2 visible and
                // hide Sheet3 to Sheet10.
                var subSheetCount = (totalLength - 1) / subLineNumberSheet + 1;
                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    // Reads the file just written, so the hidden flags are applied to the saved
                    // workbook.
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = subSheetCount + 1; i <= 10; i++)
                    {
                        var newSheet = wb2Temp.GetSheet("Sheet" + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                // Writes the workbook again with the hidden flags set.
                FileStream filTemp = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2Temp.Write(filTemp);
                filTemp.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出为Excel Noip导出数据格式
        /// </summary>
        /// <param name="TablePGC2hannelInfo"></param>
        /// <param name="regulardatatable"></param>
        /// <param name="TablePGC2Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        /// <param name="witchOne"></param>
        /// <param name="sheetCount"></param>
        public static void DataTableMultiExcelbookNPOI(DataTable TablePGC2hannelInfo, DataTable regulardatatable, DataTable TablePGC2Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                // Same entry conditions as the other NPOI exports. A silent return leaves
                // sheetCount unchanged.
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }

                int subLineNumber = MAX_EXPORTROWS;
                // Rounds up to whole sheets of 65,000 rows.
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    ISheet sheetdata = wb2.GetSheet("Sheet0");
                    //寻址写入固定信息
                    //1. 通道3
                    if (TablePGC2hannelInfo != null && TablePGC2hannelInfo.Rows.Count > 0)
                    {
                        // A channel table without exactly 7 columns returns before anything is
                        // written, so the template stays untouched.
                        if (TablePGC2hannelInfo.Columns.Count != 7)
                        {
                            return;
                        }
                        for (int i = 0; i < TablePGC2hannelInfo.Rows.Count; i++)
                        {
                            string range = "";
                            // Columns 2 and 3 give the minimum and maximum. Their single quotes
                            // are removed before the values are joined with "-".
                            string tXtMin = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][2].ToString()));
                            string tXtMax = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][3].ToString()));
                            if (!string.IsNullOrEmpty(tXtMin) && !string.IsNullOrEmpty(tXtMax))
                            {
                                range = tXtMin + "-" + tXtMax;
                            }
                            string fun = TurnStringWithoutSingle(TablePGC2hannelInfo.Rows[i][5].ToString());
                            string unit = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][4].ToString()));
                            // The channel labels are numbered from 1: the first channel row fills
                            // Channel1Range, Channel1Name and Channel1Unit.
                            ICell cellRange = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cellRange != null)
                            {
                                cellRange.SetCellValue(range);
                            }
                            ICell cellfun = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cellfun != null)
                            {
                                // For names such as "X_Y", only the part after the first
                                // underscore is used as the resource key.
                                if (fun.Contains("_"))
                                {
                                    // Only the second segment is used as the resource key, so
                                    // "A_B_C" looks up "B".
                                    string txt = LangService.Resources[fun.Split('_')[1]];
                                    cellfun.SetCellValue(txt);
                                }
                                else
                                {
                                    // A name without an underscore is itself the resource key.
                                    string txt = LangService.Resources[fun];
                                    cellfun.SetCellValue(txt);
                                }
                            }
                            ICell cellunit = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cellunit != null)
                            {
                                cellunit.SetCellValue(unit);
                            }
                        }
                    }
                    //2. // 寻址P1、T1、F1、T1Unit、PressureMedium、F1
                    if (TablePGC2Info != null && TablePGC2Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < TablePGC2Info.Rows.Count; i++)
                        {
                            string txt = TablePGC2Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            // The info pairs use the label in column 0 and the value in column 1,
                            // as in the other NPOI exports.
                            ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, TablePGC2Info.Rows[i][0].ToString()), 1, 0);
                            if (tempCell != null)
                            {
                                tempCell.SetCellValue(temp);
                            }
                        }
                    }

                    //开始插入数据
                    for (int s = 0; s < sheetCount; s++)//读取sheet
                    {
                        // Data sheets are Sheet1 to SheetN.
                        string sheetName = string.Format("Sheet{0}", s + 1);
                        ISheet sheet = wb2.GetSheet(sheetName);
                        int exportColumnsNum = exportColumns.Length;
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }
                        // Each sheet starts reading at s × 65,000, so sheet 2 begins at source row
                        // 65,000.
                        int currIndex = s * subLineNumber;
                        // currIndex starts at s × 65,000, so each sheet reads its own range even
                        // if an earlier sheet was cut short.
                        for (int i = 0; i < subLineNumber; i++)
                        {
                            if (currIndex >= totalLength) { break; }

                            // Rows are appended under the last row in use, so the template header
                            // stays above the data.
                            int LastRowNumTemp = sheet.LastRowNum;
                            IRow dataRow = sheet.CreateRow(LastRowNumTemp + 1);
                            for (int j = 0; j < exportColumnsNum; j++)
                            {
                                // Values are looked up by export column name and stored as text
                                // cells.
                                dataRow.CreateCell(j, CellType.String).SetCellValue(regulardatatable.Rows[currIndex][exportColumns[j]].ToString());
                            }
                            currIndex++;
                        }
                    }
                }
                // Saves before the hide pass reopens the same path.
                FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2.Write(fil);
                fil.Close();

                int subLineNumberSheet = MAX_EXPORTROWS;
                var subSheetCount = (totalLength - 1) / subLineNumberSheet + 1;
                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = subSheetCount + 1; i <= 10; i++)
                    {
                        var newSheet = wb2Temp.GetSheet("Sheet" + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                FileStream filTemp = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2Temp.Write(filTemp);
                filTemp.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出为Excel，写入基本信息、设备名称及数据
        /// </summary>
        public static void DataTable211ExcelbookNPOI(DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, bool isShowTemprature, ref int sheetCount, string sn = "")
        {
            try
            {
                // As in the other variants, the array is cut to four columns before the null
                // check, so a null array throws here.
                if (!isShowTemprature)
                {
                    exportColumns = new string[] { exportColumns[0], exportColumns[1], exportColumns[2], exportColumns[3] };
                }
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }

                int subLineNumber = MAX_EXPORTROWS;
                // Rounds up to whole sheets. This value also sets which sheets the hide pass below
                // hides.
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    ISheet sheetdata = wb2.GetSheet("Sheet0");
                    //寻址写入固定信息
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string txt = Table760Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (tempCell != null)
                            {
                                tempCell.SetCellValue(temp);
                            }
                        }
                    }
                    //写入EUTName
                    string eutName = BrareLia.Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn);
                    // The name comes from the profile INI under GaugeName, keyed by sn, and is
                    // written beside the CustomeName label. A missing label skips the write.
                    ICell nameCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "CustomeName"), 1, 0);
                    if (nameCell != null)
                    {
                        nameCell.SetCellValue(eutName);
                    }
                    //开始插入数据
                    int currLineIndex = 0;
                    // currLineIndex carries on across sheets, so every source row is written
                    // exactly once.
                    for (int s = 0; s < sheetCount; s++)//读取sheet
                    {
                        string sheetName = string.Format("Sheet{0}", s + 1);
                        ISheet sheet = wb2.GetSheet(sheetName);
                        int exportColumnsNum = exportColumns.Length;
                        // A data sheet with at most one row stops the export before anything is
                        // saved.
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }
                        for (int i = 0; i < subLineNumber; i++)
                        {
                            if (currLineIndex >= totalLength) { break; }
                            int LastRowNumTemp = sheet.LastRowNum;
                            IRow dataRowTemp = sheet.CreateRow(LastRowNumTemp + 1);
                            for (int columnsIndex = 0; columnsIndex < exportColumnsNum; columnsIndex++)
                            {
                                // Values are looked up by export column name and written as text
                                // cells.
                                dataRowTemp.CreateCell(columnsIndex, CellType.String).SetCellValue(regulardatatable.Rows[currLineIndex][exportColumns[columnsIndex]].ToString());
                            }
                            currLineIndex++;
                        }
                    }
                }
                for (var i = 0; i < wb2.NumberOfSheets; i++)
                {
                    wb2.GetSheetAt(i).ForceFormulaRecalculation = true;
                }
                // The using block closes the stream, so the file can be reopened directly
                // afterwards.
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2.Write(fil);
                }

                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    // Reopens the saved file to hide Sheet(sheetCount + 1) through Sheet10.
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = sheetCount + 1; i <= 10; i++)
                    {
                        var newSheet = wb2Temp.GetSheet("Sheet" + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                // Writes the workbook a second time, now with the hidden flags set.
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2Temp.Write(fil);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出为Excel，数据源为压力记录行
        /// </summary>
        public static void DataTableDPSExcelbookNPOI(List<LogIIPressureRow> regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, bool isShowTemprature, ref int sheetCount, string sn = "")
        {
            try
            {
                // The source is a list of typed pressure rows instead of a DataTable. There is no
                // default for a null exportColumns here, so callers must pass the column names.
                if (!isShowTemprature)
                {
                    exportColumns = new string[] { exportColumns[0], exportColumns[1], exportColumns[2], exportColumns[3] };
                }
                if (!(regulardatatable != null && regulardatatable.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Count;
                int subLineNumber = MAX_EXPORTROWS;
                // Rounds up to whole sheets of 65,000 rows.
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    ISheet sheetdata = wb2.GetSheet("Sheet0");
                    //寻址写入固定信息
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string txt = Table760Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (tempCell != null)
                            {
                                tempCell.SetCellValue(temp);
                            }
                        }
                    }
                    //写入EUTName
                    string eutName = BrareLia.Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn);
                    ICell nameCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "CustomeName"), 1, 0);
                    if (nameCell != null)
                    {
                        nameCell.SetCellValue(eutName);
                    }
                    //开始插入数据
                    int currLineIndex = 0;
                    for (int s = 0; s < sheetCount; s++)//读取sheet
                    {
                        string sheetName = string.Format("Sheet{0}", s + 1);
                        ISheet sheet = wb2.GetSheet(sheetName);
                        // A null exportColumns throws here and is logged by the outer catch.
                        int exportColumnsNum = exportColumns.Length;
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }
                        for (int i = 0; i < subLineNumber; i++)
                        {
                            if (currLineIndex >= totalLength) { break; }
                            int LastRowNumTemp = sheet.LastRowNum;
                            IRow dataRowTemp = sheet.CreateRow(LastRowNumTemp + 1);
                            for (int columnsIndex = 0; columnsIndex < exportColumnsNum; columnsIndex++)
                            {
                                // The typed row's string indexer reads columns by name, so each
                                // export column must be a column of the pressure table.
                                dataRowTemp.CreateCell(columnsIndex, CellType.String).SetCellValue(regulardatatable[currLineIndex][exportColumns[columnsIndex]].ToString());
                            }
                            currLineIndex++;
                        }
                    }
                }
                for (var i = 0; i < wb2.NumberOfSheets; i++)
                {
                    wb2.GetSheetAt(i).ForceFormulaRecalculation = true;
                }
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2.Write(fil);
                }

                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = sheetCount + 1; i <= 10; i++)
                    {
                        var newSheet = wb2Temp.GetSheet("Sheet" + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2Temp.Write(fil);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出为xlsx，写入基本信息、压力图片及数据
        /// </summary>
        public static void PushDataDPSEXExcelbookNPOI(List<LogIIPressure> regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, bool isShowTemprature, ref int sheetCount, BitmapSource snapShotPressure, string sn = "")
        {
            // Unlike the other exports, this method has no try/catch, so errors reach the caller.
            if (!isShowTemprature)
            {
                exportColumns = new string[] { exportColumns[0], exportColumns[1], exportColumns[2], exportColumns[3] };
            }
            if (!(regulardatatable != null && regulardatatable.Count > 0 && File.Exists(fileName)))
            {
                return;
            }
            int totalLength = regulardatatable.Count;
            // One million rows per sheet, which is below the XLSX limit of 1,048,576 rows. Normal
            // record sizes therefore use a single sheet.
            int subLineNumber = 1000000;
            // With 1,000,000 rows per sheet, anything from 1 to 1,000,000 rows gives one sheet.
            sheetCount = (totalLength - 1) / subLineNumber + 1;
            SXSSFWorkbook workbook;
            // The template is fully loaded into an XSSFWorkbook before the read stream closes.
            using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
            {
                // SXSSF wraps the loaded template. Rows created through it are streamed, while the
                // template sheets are still reached through XssfWorkbook.
                workbook = new SXSSFWorkbook(new XSSFWorkbook(fl as Stream));
            }
            // Recalculation is flagged on every sheet before any cell is edited.
            for (var i = 0; i < workbook.NumberOfSheets; i++)
            {
                workbook.GetSheetAt(i).ForceFormulaRecalculation = true;
            }
            //把空余的sheet隐藏
            for (int i = sheetCount + 1; i < 6; i++)
            {
                // Here only Sheet2 to Sheet5 can be hidden. They are set VeryHidden, which Excel's
                // Unhide dialog does not list.
                ISheet unusedSheet = workbook.GetSheet("Sheet" + i.ToString());
                int sheetIndex = workbook.GetSheetIndex(unusedSheet);
                workbook.SetSheetHidden(sheetIndex, SheetState.VeryHidden);
            }
            ISheet sheetdata = workbook.XssfWorkbook.GetSheet("Sheet0");
            ISheet reportSheet = workbook.XssfWorkbook.GetSheet("Report");
            // The drawing patriarch of the Report sheet. It receives the pressure chart picture.
            IDrawing drawing = reportSheet.CreateDrawingPatriarch();
            //寻址写入固定信息
            if (Table760Info != null && Table760Info.Rows.Count > 0)
            {
                for (int i = 0; i < Table760Info.Rows.Count; i++)
                {
                    string txt = Table760Info.Rows[i][1].ToString();
                    string temp = txt.Replace("'", "");
                    // The header pairs are written to the template sheet directly, one column to
                    // the right of each label.
                    ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                    if (tempCell != null)
                    {
                        tempCell.SetCellValue(temp);
                    }
                }
            }
            //写入EUTName
            string eutName = BrareLia.Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn);
            // The gauge name from the INI profile, written beside the CustomeName label.
            ICell nameCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "CustomeName"), 1, 0);
            if (nameCell != null)
            {
                nameCell.SetCellValue(eutName);
            }
            //按批注位置插入压力图片
            for (int rowIndex = 0; rowIndex < reportSheet.LastRowNum; rowIndex++)
            {
                // Only the first 10 columns of each row are searched for the marker comment. The
                // row loop stops before LastRowNum.
                for (int columnIndex = 0; columnIndex < 10; columnIndex++)
                {
                    IRow row = reportSheet.GetRow(rowIndex);
                    ICell commentCell = row.GetCell(columnIndex);
                    // String.String is the plain comment text. The marker must be exactly
                    // "#PressureChart#", hash signs included, and every cell that carries it gets
                    // its own picture.
                    if (commentCell?.CellComment != null && commentCell.CellComment.String.String.Equals("#PressureChart#"))
                    {
                        float height = 0f;
                        float width = 0f;
                        // Searches all merged regions for the one whose top-left corner is the
                        // marker cell.
                        for (int regionIndex = 0; regionIndex < reportSheet.NumMergedRegions; regionIndex++)
                        {
                            CellRangeAddress region = reportSheet.GetMergedRegion(regionIndex);
                            // The picture size comes from the merged region that starts at the
                            // marker cell. Row heights are converted from points to pixels with
                            // the screen DPI, so 15 pt at 96 DPI is 20 px.
                            if (region.FirstRow == rowIndex && region.FirstColumn == columnIndex)
                            {
                                int lastRow = region.LastRow;
                                int lastColumn = region.LastColumn;
                                // Walks from the region's last row back to the marker row and adds
                                // up row heights, so three 15 pt rows at 96 DPI give 60 px.
                                while (lastRow >= rowIndex)
                                {
                                    height += reportSheet.GetRow(lastRow).HeightInPoints / 72f * System.Drawing.Graphics.FromHwnd(IntPtr.Zero).DpiY;
                                    lastRow--;
                                }
                                // Column widths are added up in pixels the same way, from the last
                                // column back to the marker column.
                                while (lastColumn >= columnIndex)
                                {
                                    width += (float)reportSheet.GetColumnWidthInPixels(lastColumn);
                                    lastColumn--;
                                }
                            }
                        }
                        // Converts the WPF snapshot into a GDI bitmap at its own pixel size.
                        Bitmap sourceBitmap = GetBitmapFromBitmapSource(snapShotPressure);
                        // The chart is scaled into a bitmap with exactly the region's pixel size.
                        // If no merged region starts at the cell, the width and height stay 0.
                        Bitmap finalBitmap = new Bitmap(Convert.ToInt32(width), Convert.ToInt32(height));
                        // DrawImage into the full rectangle stretches the chart to the region size
                        // without keeping its aspect ratio.
                        System.Drawing.Graphics graph = System.Drawing.Graphics.FromImage(finalBitmap);
                        System.Drawing.Rectangle rec = new System.Drawing.Rectangle(0, 0, Convert.ToInt32(width), Convert.ToInt32(height));
                        graph.DrawImage(sourceBitmap, rec);
                        graph.Dispose();
                        sourceBitmap.Dispose();
                        // The scaled bitmap is encoded to bytes by GetByteFromBitmap.
                        byte[] bytes = GetByteFromBitmap(finalBitmap);
                        // The anchor starts at the marker cell and spans two columns and two rows.
                        // Resize below then changes that extent.
                        XSSFClientAnchor anchor = new XSSFClientAnchor(0, 0, 0, 0, columnIndex, rowIndex, columnIndex + 2, rowIndex + 2);
                        anchor.AnchorType = 0;
                        int pictureIdx = workbook.AddPicture(bytes, NPOI.SS.UserModel.PictureType.JPEG);
                        XSSFPicture pict = drawing.CreatePicture(anchor, pictureIdx) as XSSFPicture;
                        // Resize sets the picture to its native size, which is the size of the
                        // region computed above.
                        pict.Resize();
                    }
                }
            }
            //开始插入数据
            int currIndex = 0;
            // Data sheets are Sheet1 and up, filled through the streaming workbook.
            for (int s = 0; s < sheetCount; s++)
            {
                string sheetName = string.Format("Sheet{0}", s + 1);
                // GetSheet on the SXSSF workbook returns a streaming sheet, so new rows go through
                // SXSSF.
                ISheet sheet = workbook.GetSheet(sheetName);
                int exportColumnsNum = exportColumns.Length;
                for (int i = 0; i < subLineNumber; i++)
                {
                    if (currIndex >= totalLength) { break; }
                    // Data rows are created at fixed index i + 17, so the template's header
                    // occupies rows 0-16.
                    IRow dataRow = sheet.CreateRow(i + 17);
                    for (int j = 0; j < exportColumnsNum; j++)
                    {
                        // Values are read by reflection, using the property named in the export
                        // column, so export column names must match LogIIPressure property names.
                        string cellValue = regulardatatable[currIndex].GetType().GetProperty(exportColumns[j]).GetValue(regulardatatable[currIndex], null).ToString();
                        // CollectTime is reformatted with a fixed pattern. s × subLineNumber + i
                        // equals currIndex here, and "/" in a custom format becomes the culture's
                        // date separator.
                        if (exportColumns[j] == "CollectTime")
                            cellValue = regulardatatable[s * subLineNumber + i].CollectTime.ToString("yyyy/M/d HH:mm:ss.fff");
                        // double.Parse uses the current culture, so the pressure text must be a
                        // number in that culture's format.
                        if (exportColumns[j] == "Pressure")
                        {
                            // Pressure is stored as a number so charts and formulas in Excel can
                            // use it. The other columns stay text.
                            dataRow.CreateCell(j, CellType.Numeric).SetCellValue(double.Parse(cellValue));
                        }
                        else
                        {
                            dataRow.CreateCell(j, CellType.String).SetCellValue(cellValue);
                        }
                        ICell dataCell = dataRow.GetCell(j);
                        dataCell.CellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                    }
                    currIndex++;
                }
            }
            // Writing the SXSSF workbook merges the streamed rows into the template package at the
            // same path.
            using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fil);
            }
        }

        /// <summary>
        /// 导出为Excel，多通道数据
        /// </summary>
        public static void DataTable760ExcelbookNPOI(DataTable Table760ChannelInfo, DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                // Same entry conditions as the other NPOI exports.
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }

                int subLineNumber = MAX_EXPORTROWS;
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    // The info sheet name is built from the prefix: "Sheet" + "0".
                    ISheet sheetdata = wb2.GetSheet(TempletSheetDataName + "0");
                    //寻址写入通道信息
                    if (Table760ChannelInfo != null && Table760ChannelInfo.Rows.Count > 0)
                    {
                        if (Table760ChannelInfo.Columns.Count != 7)
                        {
                            // A channel table without exactly 7 columns returns before any write,
                            // so the template stays untouched.
                            return;
                        }
                        for (int i = 0; i < Table760ChannelInfo.Rows.Count; i++)
                        {
                            string range = "";
                            string tXtMin = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][2].ToString());
                            string tXtMax = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][3].ToString());
                            if (!string.IsNullOrEmpty(tXtMin) && !string.IsNullOrEmpty(tXtMax))
                            {
                                range = tXtMin + "-" + tXtMax;
                            }
                            string fun = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][5].ToString());
                            string unit = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][4].ToString());
                            ICell cellRange = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cellRange != null)
                            {
                                cellRange.SetCellValue(range);
                            }
                            ICell cellfun = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cellfun != null)
                            {
                                // Here the channel name is written as stored, without a localized
                                // caption.
                                cellfun.SetCellValue(fun);
                            }
                            ICell cellunit = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cellunit != null)
                            {
                                cellunit.SetCellValue(unit);
                            }
                        }
                    }
                    //寻址写入固定信息，第8~10行为按通道以逗号分隔的统计值
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        // The info row index matters here: rows 8 to 10 are handled differently
                        // from the rest.
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string txt = Table760Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            // For info rows 8, 9 and 10, the value "a,b,c" is spread over columns
                            // 1, 2 and 3 next to the label. The value "---" leaves those cells
                            // untouched.
                            if (i == 8 || i == 9 || i == 10)
                            {
                                // The value is split on commas with no trimming, so "1.2, 3.4"
                                // puts " 3.4" in the second cell.
                                if (temp != "---")
                                {
                                    string[] values = temp.Split(',');
                                    for (int k = 0; k < values.Length; k++)
                                    {
                                        // The label is looked up again for every value, and k + 1
                                        // moves one more column to the right each time.
                                        ICell valueCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, Table760Info.Rows[i][0].ToString()), k + 1, 0);
                                        if (valueCell != null)
                                        {
                                            valueCell.SetCellValue(values[k]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // All other info rows write a single value beside their label.
                                ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                                if (tempCell != null)
                                {
                                    tempCell.SetCellValue(temp);
                                }
                            }
                        }
                    }
                    //开始插入数据
                    for (int s = 0; s < sheetCount; s++)
                    {
                        // Data sheets are named from the same prefix: Sheet1, Sheet2, and so on.
                        string sheetName = string.Format("{0}{1}", TempletSheetDataName, s + 1);
                        ISheet sheet = wb2.GetSheet(sheetName);
                        int exportColumnsNum = exportColumns.Length;
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }
                        // Each data sheet begins at source row s × 65,000.
                        int currIndex = s * MAX_EXPORTROWS;
                        for (int i = 0; i < subLineNumber; i++)
                        {
                            if (currIndex >= totalLength) { break; }
                            int LastRowNumTemp = sheet.LastRowNum;
                            IRow dataRow = sheet.CreateRow(LastRowNumTemp + 1);
                            for (int j = 0; j < exportColumnsNum; j++)
                            {
                                dataRow.CreateCell(j, CellType.String).SetCellValue(regulardatatable.Rows[currIndex][exportColumns[j]].ToString());
                            }
                            currIndex++;
                        }
                    }
                }
                // Saved before the hide pass reopens the same path.
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2.Write(fil);
                }

                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = sheetCount + 1; i <= 10; i++)
                    {
                        // Hidden sheets use the same prefix, from Sheet(sheetCount + 1) to
                        // Sheet10.
                        var newSheet = wb2Temp.GetSheet(TempletSheetDataName + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2Temp.Write(fil);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出为Excel，通道信息按倒序写入
        /// </summary>
        public static void DataTable660ExcelbookNPOI(DataTable Table760ChannelInfo, DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                // Same entry conditions as the other NPOI exports.
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }
                // The channel table is enumerated before its null check further down, so a null
                // channel table throws here and is logged.
                List<DataRow> channelRows = new List<DataRow>();
                foreach (DataRow channelRow in Table760ChannelInfo.Rows)
                {
                    channelRows.Add(channelRow);
                }
                // Reversed, so the last channel row fills Channel1. Rows A, B, C put C in Channel1
                // and A in Channel3.
                channelRows.Reverse();

                int subLineNumber = MAX_EXPORTROWS;
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    ISheet sheetdata = wb2.GetSheet("Sheet0");
                    //寻址写入通道信息
                    if (Table760ChannelInfo != null && channelRows.Count > 0)
                    {
                        // The column count check applies to the original table. Reversing the rows
                        // does not change it.
                        if (Table760ChannelInfo.Columns.Count != 7)
                        {
                            return;
                        }
                        for (int i = 0; i < channelRows.Count; i++)
                        {
                            string range = "";
                            string tXtMin = TurnStringWithoutSingle(channelRows[i][2].ToString());
                            string tXtMax = TurnStringWithoutSingle(channelRows[i][3].ToString());
                            if (!string.IsNullOrEmpty(tXtMin) && !string.IsNullOrEmpty(tXtMax))
                            {
                                range = tXtMin + "-" + tXtMax;
                            }
                            string fun = TurnStringWithoutSingle(channelRows[i][5].ToString());
                            string unit = TurnStringWithoutSingle(channelRows[i][4].ToString());
                            ICell cellRange = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cellRange != null)
                            {
                                cellRange.SetCellValue(range);
                            }
                            ICell cellfun = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cellfun != null)
                            {
                                // Names are written as stored, without a localized caption.
                                cellfun.SetCellValue(fun);
                            }
                            ICell cellunit = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cellunit != null)
                            {
                                cellunit.SetCellValue(unit);
                            }
                        }
                    }
                    //寻址写入固定信息
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string txt = Table760Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (tempCell != null)
                            {
                                tempCell.SetCellValue(temp);
                            }
                        }
                    }
                    //开始插入数据
                    for (int s = 0; s < sheetCount; s++)
                    {
                        string sheetName = string.Format("Sheet{0}", s + 1);
                        ISheet sheet = wb2.GetSheet(sheetName);
                        int exportColumnsNum = exportColumns.Length;
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }
                        // Each sheet reads its own 65,000-row range of the source.
                        int currIndex = s * subLineNumber;
                        for (int i = 0; i < subLineNumber; i++)
                        {
                            if (currIndex >= totalLength) { break; }
                            int LastRowNumTemp = sheet.LastRowNum;
                            IRow dataRow = sheet.CreateRow(LastRowNumTemp + 1);
                            for (int j = 0; j < exportColumnsNum; j++)
                            {
                                dataRow.CreateCell(j, CellType.String).SetCellValue(regulardatatable.Rows[currIndex][exportColumns[j]].ToString());
                            }
                            currIndex++;
                        }
                    }
                }
                // Saved before the hide pass reopens the same path.
                FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2.Write(fil);
                fil.Close();

                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = sheetCount + 1; i <= 10; i++)
                    {
                        var newSheet = wb2Temp.GetSheet("Sheet" + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                FileStream filTemp = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2Temp.Write(filTemp);
                filTemp.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 使用Aspose导出为Excel，数值按原有小数位格式化
        /// </summary>
        public static void DataTable685ExcelbookNPOI(DataTable Table760ChannelInfo, DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                // Same entry conditions as the NPOI exports, but this variant edits the workbook
                // through Aspose.Cells.
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }
                // Channel rows are kept in source order here, without reversing.
                List<DataRow> channelRows = new List<DataRow>();
                foreach (DataRow channelRow in Table760ChannelInfo.Rows)
                {
                    channelRows.Add(channelRow);
                }
                int subLineNumber = MAX_EXPORTROWS;
                sheetCount = (totalLength - 1) / subLineNumber + 1;

                // The license file is loaded from the application folder before the workbook is
                // opened.
                Aspose.Cells.License license = new Aspose.Cells.License();
                // The license file must sit in the application's startup folder.
                string licensePath = Path.Combine(System.Windows.Forms.Application.StartupPath, "Aspose.Total.lic");
                license.SetLicense(licensePath);
                // Aspose opens the template. Unlike the NPOI variants, the file is saved once at
                // the end, after sheets are hidden in memory.
                Workbook workbook = new Workbook(fileName);
                Worksheet infoSheet = workbook.Worksheets["Sheet0"];
                //寻址写入固定信息
                if (Table760Info != null && Table760Info.Rows.Count > 0)
                {
                    for (int i = 0; i < Table760Info.Rows.Count; i++)
                    {
                        string txt = Table760Info.Rows[i][1].ToString();
                        string temp = txt.Replace("'", "");
                        string key = Table760Info.Rows[i][0].ToString();
                        // MaxRow is the last row index in use, so the scan covers rows 0 to MaxRow
                        // inclusive.
                        int maxRow = infoSheet.Cells.MaxRow;
                        int targetRow = 0;
                        // Finds the row whose column 0 equals the key. If the key is not found,
                        // targetRow stays 0, so the value is written into row 0, column 1.
                        for (int rowIndex = 0; rowIndex < maxRow + 1; rowIndex++)
                        {
                            Cell keyCell = infoSheet.Cells[rowIndex, 0];
                            // The label match compares StringValue exactly and is case-sensitive.
                            if (keyCell.StringValue == key)
                            {
                                targetRow = keyCell.Row;
                                break;
                            }
                        }
                        Cell valueCell = infoSheet.Cells[targetRow, 1];
                        if (valueCell != null)
                        {
                            valueCell.PutValue(temp);
                        }
                    }
                }
                //开始插入数据
                for (int s = 0; s < sheetCount; s++)
                {
                    string sheetName = string.Format("Sheet{0}", s + 1);
                    Worksheet sheet = workbook.Worksheets[sheetName];
                    //写入通道信息
                    if (Table760ChannelInfo != null && channelRows.Count > 0)
                    {
                        // The channel block is written on every data sheet, in rows 10 to 12, with
                        // one column per channel starting at column 2.
                        for (int k = 0; k < channelRows.Count; k++)
                        {
                            // This method reads columns up to index 19 of the channel rows, so the
                            // channel table needs at least 20 columns.
                            string channelName = channelRows[k].ItemArray[4].ToString();
                            string function = "";
                            string range = "";
                            // Column 19 decides the source. When it is "true", function and range
                            // come from columns 11 and 12. Otherwise the function is decoded from
                            // the byte in column 6, and range is "automatic" when column 1 is "1"
                            // or column 9 otherwise.
                            if (channelRows[k].ItemArray[19].ToString().ToLower().Equals("true"))
                            {
                                // Columns 11 and 12 supply the function text and range as stored.
                                function = channelRows[k].ItemArray[11].ToString();
                                range = channelRows[k].ItemArray[12].ToString();
                            }
                            else
                            {
                                // byte.Parse throws on text that is not a number from 0 to 255.
                                // The outer catch then logs it, and nothing is saved.
                                byte functionType = byte.Parse(channelRows[k].ItemArray[6].ToString());
                                function = BrareLia.Controls.ChannelHorControlContainer.EnumToStringElectricalFunctionType(functionType);
                                range = "";
                                if (channelRows[k].ItemArray[1].ToString().Equals("1"))
                                {
                                    // A 1 in column 1 selects the localized automatic range
                                    // caption.
                                    range = LangService.Resources["Automatic_range"];
                                }
                                else
                                {
                                    range = channelRows[k].ItemArray[9].ToString();
                                }
                            }
                            // Aspose cell indices are zero-based, so [10, 2] is row 11, column C.
                            Cell channelCell = sheet.Cells[10, 2 + k];
                            channelCell.PutValue(channelName);
                            channelCell = sheet.Cells[11, 2 + k];
                            channelCell.PutValue(function);
                            channelCell = sheet.Cells[12, 2 + k];
                            channelCell.PutValue(range);
                        }
                    }
                    int exportColumnsNum = exportColumns.Length;
                    // A sheet whose last used row is 0 stops the method before workbook.Save, so
                    // nothing is written.
                    if (sheet.Cells.LastCell.Row < 1)
                    {
                        return;
                    }
                    // Each data sheet begins at source row s × 65,000.
                    int currIndex = s * subLineNumber;
                    for (int i = 0; i < subLineNumber; i++)
                    {
                        if (currIndex >= totalLength) { break; }
                        // Each source row goes one row below the sheet's current last used row.
                        int maxRow = sheet.Cells.MaxRow;
                        for (int j = 0; j < exportColumnsNum; j++)
                        {
                            try
                            {
                                // maxRow is read once per source row, so all of its columns go
                                // into the same new row below the last used one.
                                Cell dataCell = sheet.Cells[maxRow + 1, j];
                                string cellText = regulardatatable.Rows[currIndex][exportColumns[j]].ToString();
                                double number;
                                // double.TryParse uses the current culture. Text that parses is
                                // stored as a number, and anything else as text.
                                if (double.TryParse(cellText, out number))
                                {
                                    // Builds a display format with as many decimal places as the
                                    // parsed number shows. For example, 3.25 gives "#,##0.00".
                                    // Whole numbers keep the default format.
                                    if (number.ToString().Contains("."))
                                    {
                                        // The dot test uses number.ToString() in the current
                                        // culture. A comma-decimal culture produces no dot, so no
                                        // format is built.
                                        string format = "#,##0";
                                        // Counts the characters after the dot, so 12.5 gives 1
                                        // place and the format "#,##0.0".
                                        int decimalPlaces = number.ToString().Length - number.ToString().IndexOf(".") - 1;
                                        format += ".";
                                        while (decimalPlaces-- > 0)
                                        {
                                            format += "0";
                                        }
                                        dataCell.PutValue(number);
                                        Aspose.Cells.Style style = dataCell.GetStyle();
                                        style.Custom = format;
                                        dataCell.SetStyle(style);
                                    }
                                    else
                                    {
                                        dataCell.PutValue(number);
                                    }
                                }
                                else
                                {
                                    // Text that does not parse as a number is stored unchanged as
                                    // a string.
                                    dataCell.PutValue(cellText);
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Moves to the next source row even if a cell in this row failed.
                        currIndex++;
                    }
                }
                //把空余的sheet隐藏
                for (int i = sheetCount + 1; i <= 10; i++)
                {
                    // Unused sheets are hidden through IsVisible rather than deleted.
                    Worksheet unusedSheet = workbook.Worksheets["Sheet" + i.ToString()];
                    unusedSheet.IsVisible = false;
                }
                // Aspose chooses the save format from the file name's extension.
                workbook.Save(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出为Excel，写入各通道最大、最小、平均值
        /// </summary>
        public static void DataTableMPC2ExcelbookNPOI(DataTable tableMPC2ChannelInfo, DataTable regulardatatable, DataTable tableMPC2Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }

                int subLineNumber = MAX_EXPORTROWS;
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                // The channel count comes from the info table's rows.
                // CalculateMPC2ChannelStatistics limits it to the data columns that exist.
                int channelCount = tableMPC2ChannelInfo == null ? 0 : tableMPC2ChannelInfo.Rows.Count;
                // Statistics are computed over all rows before the workbook is opened.
                string[][] statistics = CalculateMPC2ChannelStatistics(regulardatatable, channelCount);
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    ISheet sheetdata = wb2.GetSheet(TempletSheetDataName + "0");
                    //寻址写入通道信息
                    if (tableMPC2ChannelInfo != null && tableMPC2ChannelInfo.Rows.Count > 0)
                    {
                        // A channel table without exactly 7 columns returns before any write.
                        if (tableMPC2ChannelInfo.Columns.Count != 7)
                        {
                            return;
                        }
                        for (int i = 0; i < tableMPC2ChannelInfo.Rows.Count; i++)
                        {
                            string range = "";
                            string tXtMin = TurnStringWithoutSingle(tableMPC2ChannelInfo.Rows[i][2].ToString());
                            string tXtMax = TurnStringWithoutSingle(tableMPC2ChannelInfo.Rows[i][3].ToString());
                            if (!string.IsNullOrEmpty(tXtMin) && !string.IsNullOrEmpty(tXtMax))
                            {
                                range = tXtMin + "-" + tXtMax;
                            }
                            string fun = TurnStringWithoutSingle(tableMPC2ChannelInfo.Rows[i][5].ToString());
                            string unit = TurnStringWithoutSingle(tableMPC2ChannelInfo.Rows[i][4].ToString());
                            ICell cellRange = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cellRange != null)
                            {
                                cellRange.SetCellValue(range);
                            }
                            ICell cellfun = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cellfun != null)
                            {
                                string txt = fun;
                                // Two known channel names are swapped for localized captions.
                                // Other names are written unchanged.
                                if (fun == "Inner_Pressure")
                                {
                                    // The localized caption replaces the stored name only for this
                                    // exact name.
                                    txt = LangService.Resources["Inner_Pressure"];
                                }
                                else if (fun == "ExternalA")
                                {
                                    txt = LangService.Resources["External_Pressure"];
                                }
                                cellfun.SetCellValue(txt);
                            }
                            ICell cellunit = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cellunit != null)
                            {
                                cellunit.SetCellValue(unit);
                            }
                        }
                    }
                    //寻址写入固定信息，第8~10行为各通道统计值
                    if (tableMPC2Info != null && tableMPC2Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < tableMPC2Info.Rows.Count; i++)
                        {
                            string txt = tableMPC2Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            // Info rows 8, 9 and 10 ignore their own value text and take the
                            // computed statistics instead.
                            if (i == 8 || i == 9 || i == 10)
                            {
                                // Info rows 8, 9 and 10 take statistics[0], [1] and [2], which are
                                // the maximum, minimum and average. One column is used per
                                // channel.
                                string[] values = statistics[i - 8];
                                // values has one entry per channel, "---" for a channel without
                                // data, so every channel column gets a cell.
                                for (int k = 0; k < values.Length; k++)
                                {
                                    ICell valueCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, tableMPC2Info.Rows[i][0].ToString()), k + 1, 0);
                                    if (valueCell != null)
                                    {
                                        valueCell.SetCellValue(values[k]);
                                    }
                                }
                            }
                            else
                            {
                                // The other info rows write their value beside the label.
                                ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, tableMPC2Info.Rows[i][0].ToString()), 1, 0);
                                if (tempCell != null)
                                {
                                    tempCell.SetCellValue(temp);
                                }
                            }
                        }
                    }
                    //开始插入数据
                    for (int s = 0; s < sheetCount; s++)
                    {
                        string sheetName = string.Format("{0}{1}", TempletSheetDataName, s + 1);
                        ISheet sheet = wb2.GetSheet(sheetName);
                        int exportColumnsNum = exportColumns.Length;
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }
                        // Each data sheet begins at source row s × 65,000.
                        int currIndex = s * MAX_EXPORTROWS;
                        for (int i = 0; i < subLineNumber; i++)
                        {
                            if (currIndex >= totalLength) { break; }
                            int LastRowNumTemp = sheet.LastRowNum;
                            IRow dataRow = sheet.CreateRow(LastRowNumTemp + 1);
                            for (int j = 0; j < exportColumnsNum; j++)
                            {
                                dataRow.CreateCell(j, CellType.String).SetCellValue(regulardatatable.Rows[currIndex][exportColumns[j]].ToString());
                            }
                            currIndex++;
                        }
                    }
                }
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2.Write(fil);
                }

                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = sheetCount + 1; i <= 10; i++)
                    {
                        var newSheet = wb2Temp.GetSheet(TempletSheetDataName + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                using (FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    wb2Temp.Write(fil);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Returns [max, min, avg][channel] as text. Channels with no numeric values, and channels
        /// that fail, keep "---".
        /// </summary>
        private static string[][] CalculateMPC2ChannelStatistics(DataTable data, int channelCount)
        {
            // Filled with "---" first, so any channel skipped below still has a placeholder. A
            // channelCount of 0 gives three empty arrays.
            var statistics = new string[3][];
            statistics[0] = Enumerable.Repeat("---", channelCount).ToArray();
            statistics[1] = Enumerable.Repeat("---", channelCount).ToArray();
            statistics[2] = Enumerable.Repeat("---", channelCount).ToArray();

            // Returns the placeholders when there is nothing to compute.
            if (data == null || data.Rows.Count == 0 || channelCount == 0)
                return statistics;

            // Channel values start at data column 2. With 5 columns and 4 channels, only 3
            // channels can be computed.
            int availableChannels = Math.Min(channelCount, Math.Max(0, data.Columns.Count - 2));
            for (int channelIndex = 0; channelIndex < availableChannels; channelIndex++)
            {
                try
                {
                    // Start from the opposite extremes, so the first valid number replaces both.
                    decimal maxValue = decimal.MinValue;
                    decimal minValue = decimal.MaxValue;
                    decimal sum = 0;
                    int validCount = 0;
                    int decimalPlaces = 0;

                    foreach (DataRow row in data.Rows)
                    {
                        // Channel index maps to data column index + 2, skipping columns 0 and 1.
                        object cell = row[channelIndex + 2];
                        // Null, DBNull and non-numeric cells are left out of the maximum, minimum,
                        // sum and count.
                        if (!TryGetMPC2Decimal(cell, out decimal number, out int valueDecimalPlaces))
                            continue;

                        maxValue = Math.Max(maxValue, number);
                        minValue = Math.Min(minValue, number);
                        sum += number;
                        validCount++;
                        // The statistics use the largest number of decimals seen in any value. For
                        // example, values 1.2 and 1.250 give 3 places.
                        decimalPlaces = Math.Max(decimalPlaces, valueDecimalPlaces);
                    }

                    // A channel with no valid number keeps "---".
                    if (validCount == 0) continue;

                    string maxText = FormatMPC2Statistic(maxValue, decimalPlaces);
                    string minText = FormatMPC2Statistic(minValue, decimalPlaces);
                    // The average is sum / count in decimal. Values 1.0, 1.5 and 2.25 give 2
                    // places and 4.75 / 3, shown as "1.58".
                    string averageText = FormatMPC2Statistic(sum / validCount, decimalPlaces);

                    statistics[0][channelIndex] = maxText;
                    statistics[1][channelIndex] = minText;
                    statistics[2][channelIndex] = averageText;
                }
                catch (Exception ex)
                {
                    LogWrapper.Exception(ex);
                }
            }

            // Rows are [maximum, minimum, average] and columns are channels.
            return statistics;
        }

        /// <summary>
        /// Parses using the current culture, so thousand separators are allowed. DBNull and null
        /// count as missing, not as zero.
        /// </summary>
        private static bool TryGetMPC2Decimal(object value, out decimal number, out int decimalPlaces)
        {
            number = 0;
            decimalPlaces = 0;
            if (value == null || value == DBNull.Value)
                return false;

            // NumberStyles.Float allows a sign, a decimal point and an exponent. With
            // AllowThousands, "1,250.5" parses in an English culture.
            if (!decimal.TryParse(
                    value.ToString(),
                    NumberStyles.Float | NumberStyles.AllowThousands,
                    CultureInfo.CurrentCulture,
                    out number))
            {
                return false;
            }

            // Bits 16-23 of the fourth decimal element hold the scale. "1.250" parses with scale
            // 3, so trailing zeros count.
            decimalPlaces = (decimal.GetBits(number)[3] >> 16) & 0x7F;
            return true;
        }

        /// <summary>
        /// Math.Round on decimal rounds a midpoint to the even digit, so 1.225 to 2 places gives
        /// "1.22".
        /// </summary>
        private static string FormatMPC2Statistic(decimal value, int decimalPlaces)
        {
            // Rounds first, then formats to the fixed number of places. For example, 2.34567 with
            // 3 places gives "2.346".
            return Math.Round(value, decimalPlaces).ToString($"F{decimalPlaces}", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// 导出为Excel Noip导出数据格式
        /// </summary>
        /// <param name="TablePGC2hannelInfo"></param>
        /// <param name="regulardatatable"></param>
        /// <param name="TablePGC2Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        /// <param name="snapShots"></param>
        public static void DataTableDPG2ExcelbookNPOI(DataTable TablePGC2hannelInfo, DataTable regulardatatable, DataTable TablePGC2Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount, List<Image> snapShots, string sn = "")
        {
            try
            {
                // Same entry conditions as the other exports. A silent return leaves sheetCount
                // unchanged.
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }
                // AsposeHelper opens the template. The values are queued in CellValue lists,
                // written per sheet and saved once at the end.
                AsposeHelper excelHelper = new AsposeHelper(fileName);
                List<DataloggerRecord.Excel.CellValue> cellValues = new List<DataloggerRecord.Excel.CellValue>();
                
                // One million rows per block, so SplitArray normally returns a single block and
                // only Sheet1 is filled.
                var subLineNumber = 1000000;
                sheetCount = ((totalLength - 1) / subLineNumber) + 1;
                var Datas = SplitArray(regulardatatable.Rows, subLineNumber);
                //下面为导出图片
                //获取comments
                snapShots.Reverse();
                // The caller's list has just been reversed in place. SetPicturesByComment then
                // places the pictures on the Report sheet.
                excelHelper.SetPicturesByComment("Report", snapShots);

                //寻址写入固定信息
                //1. 通道3
                if (TablePGC2hannelInfo != null && TablePGC2hannelInfo.Rows.Count > 0)
                {
                    if (TablePGC2hannelInfo.Columns.Count != 7)
                    {
                        // Returning here skips WriteToFile, so the pictures placed in memory are
                        // not saved.
                        return;
                    }
                    for (int i = 0; i < TablePGC2hannelInfo.Rows.Count; i++)
                    {
                        string range = "";
                        string tXtMin = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][2].ToString()));
                        string tXtMax = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][3].ToString()));
                        if (!string.IsNullOrEmpty(tXtMin) && !string.IsNullOrEmpty(tXtMax))
                        {
                            range = tXtMin + "-" + tXtMax;
                        }
                        // The stored name is also the key the export columns are checked against
                        // below.
                        string ChannelName = TurnStringWithoutSingle(TablePGC2hannelInfo.Rows[i][5].ToString());
                        string fun = string.Empty;
                        if (ChannelName.Contains("_"))
                            fun = LangService.Resources[ChannelName.Split('_')[1]];
                        else
                            fun = LangService.Resources[ChannelName];

                        // A channel that is not among the export columns gets no header cells.
                        if (!exportColumns.Any(t => t.Equals(ChannelName))) { continue; }

                        // Quotes are removed from the unit like the other channel fields.
                        string unit = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][4].ToString()));
                        // Each value is queued at the row of its label in column 0 of Sheet0, in
                        // column 1.
                        cellValues.Add(new DataloggerRecord.Excel.CellValue(excelHelper.GetCellByValue("Sheet0", 0, "Channel" + (i + 1).ToString() + "Range").Row, 1, range));
                        cellValues.Add(new DataloggerRecord.Excel.CellValue(excelHelper.GetCellByValue("Sheet0", 0, "Channel" + (i + 1).ToString() + "Name").Row, 1, fun));
                        cellValues.Add(new DataloggerRecord.Excel.CellValue(excelHelper.GetCellByValue("Sheet0", 0, "Channel" + (i + 1).ToString() + "Unit").Row, 1, unit));
                    }
                }
                //写入EUTName
                try
                {
                    // Any failure while reading the INI value or finding the CustomName label is
                    // ignored by the empty catch.
                    string eutName = BrareLia.Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn);
                    var cell = excelHelper.GetCellByValue("Sheet0", 0, "CustomName");
                    if (cell != null)
                    {
                        cellValues.Add(new DataloggerRecord.Excel.CellValue(cell.Row, 1, eutName));
                    }
                }
                catch { }
                //2. // 寻址P1、T1、F1、T1Unit、PressureMedium、F1
                if (TablePGC2Info != null && TablePGC2Info.Rows.Count > 0)
                {
                    for (int i = 0; i < TablePGC2Info.Rows.Count; i++)
                    {
                        string txt = TablePGC2Info.Rows[i][1].ToString();
                        string temp = txt.Replace("'", "");
                        // Each info key must exist in column 0 of Sheet0. A missing key throws,
                        // and the whole export is logged and abandoned.
                        cellValues.Add(new DataloggerRecord.Excel.CellValue(excelHelper.GetCellByValue("Sheet0", 0, TablePGC2Info.Rows[i][0].ToString()).Row, 1, temp));
                    }
                }
                // Writes all the queued header values to Sheet0 in one call.
                excelHelper.SetDataByLocation(cellValues, "Sheet0");

                //开始插入数据
                int currIndex = 0;
                // One iteration per block from SplitArray, so Datas.Count equals sheetCount.
                for (int s = 0; s < Datas.Count; s++)//读取sheet
                {
                    string sheetName = string.Format("Sheet{0}", s + 1);
                    // Extra data sheets are copies of Sheet1, so they carry its header.
                    if (s > 0) excelHelper.CopySheet("Sheet1", sheetName);//先拷贝表
                    List<DataloggerRecord.Excel.CellValue> tempValues = new List<DataloggerRecord.Excel.CellValue>();
                    int LastRowNumTemp = excelHelper.GetSheetLastRowNum(sheetName);
                    // Returning here skips WriteToFile, so nothing is saved.
                    if (LastRowNumTemp < 1) return;
                    // Data starts in the row after the last row in use.
                    int rowIndex = LastRowNumTemp + 1;
                    int exportColumnsNum = exportColumns.Length;
                    for (int i = 0; i < Datas[s].Count; i++)
                    {
                        for (int j = 0; j < exportColumnsNum; j++)
                        {
                            // Values are taken by position, so column j of the output is column j
                            // of the source row, not exportColumns[j].
                            tempValues.Add(new DataloggerRecord.Excel.CellValue(rowIndex + i, j, Datas[s][i].ItemArray[j].ToString()));
                        }
                        currIndex++;
                    }
                    // Writes this sheet's queued rows before the next sheet is copied.
                    excelHelper.SetDataByLocation(tempValues, sheetName);
                }
                // Saves over the template path.
                excelHelper.WriteToFile(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// 导出为Excel Noip导出数据格式
        /// </summary>
        /// <param name="TablePGC2hannelInfo"></param>
        /// <param name="regulardatatable"></param>
        /// <param name="TablePGC2Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        public static void DataTablePGC2ExcelbookNPOI(DataTable TablePGC2hannelInfo, DataTable regulardatatable, DataTable TablePGC2Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount, string sn = "")
        {
            try
            {
                if (!(regulardatatable != null && regulardatatable.Rows.Count > 0 && File.Exists(fileName)))
                {
                    return;
                }
                int totalLength = regulardatatable.Rows.Count;
                if (exportColumns == null)
                {
                    List<string> ecs = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        ecs.Add(dc.ColumnName);
                    }
                    exportColumns = ecs.ToArray();
                }

                // Rows per sheet, as in the other XLS exports.
                int subLineNumber = MAX_EXPORTROWS;
                sheetCount = (totalLength - 1) / subLineNumber + 1;
                // Datas splits the rows into 65,000-row blocks, one per sheet, so Datas.Count
                // equals sheetCount.
                var Datas = SplitArray(regulardatatable.Rows, subLineNumber);
                HSSFWorkbook wb2 = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2 = new HSSFWorkbook(fl as Stream);
                    ISheet sheetdata = wb2.GetSheet("Sheet0");
                    //寻址写入固定信息
                    //1. 通道3
                    if (TablePGC2hannelInfo != null && TablePGC2hannelInfo.Rows.Count > 0)
                    {
                        if (TablePGC2hannelInfo.Columns.Count != 7)
                        {
                            return;
                        }
                        for (int i = 0; i < TablePGC2hannelInfo.Rows.Count; i++)
                        {
                            string range = "";
                            string tXtMin = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][2].ToString()));
                            string tXtMax = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][3].ToString()));
                            if (!string.IsNullOrEmpty(tXtMin) && !string.IsNullOrEmpty(tXtMax))
                            {
                                range = tXtMin + "-" + tXtMax;
                            }
                            string fun = TurnStringWithoutSingle(TablePGC2hannelInfo.Rows[i][5].ToString());
                            string unit = TurnStringWithoutSingle((TablePGC2hannelInfo.Rows[i][4].ToString()));
                            ICell cellRange = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cellRange != null)
                            {
                                cellRange.SetCellValue(range);
                            }
                            ICell cellfun = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cellfun != null)
                            {

                                // Names with an underscore use only the part after the first
                                // underscore as the resource key.
                                if (fun.Contains("_"))
                                {
                                    string txt = LangService.Resources[fun.Split('_')[1]];
                                    cellfun.SetCellValue(txt);
                                }
                                else {
                                    string txt = LangService.Resources[fun];
                                    cellfun.SetCellValue(txt);
                                }
                            }
                            ICell cellunit = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cellunit != null)
                            {
                                cellunit.SetCellValue(unit);
                            }
                        }
                    }
                    //写入EUTName
                    try
                    {
                        // The name beside the CustomName label. Failures here are ignored by the
                        // empty catch.
                        string eutName = BrareLia.Base.Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "GaugeName", sn);
                        ICell cell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, "CustomName"), 1, 0);
                        if (cell != null)
                        {
                            cell.SetCellValue(eutName);
                        }
                    }
                    catch { }
                    //2. // 寻址P1、T1、F1、T1Unit、PressureMedium、F1
                    if (TablePGC2Info != null && TablePGC2Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < TablePGC2Info.Rows.Count; i++)
                        {
                            string txt = TablePGC2Info.Rows[i][1].ToString();
                            string temp = txt.Replace("'", "");
                            ICell tempCell = GetCellByCellAndXY(sheetdata, GetCellByValue(sheetdata, 0, TablePGC2Info.Rows[i][0].ToString()), 1, 0);
                            if (tempCell != null)
                            {
                                tempCell.SetCellValue(temp);
                            }
                        }
                    }
                    //开始插入数据
                    int currIndex = 0;
                    // Sheet s + 1 receives block s.
                    for (int s = 0; s < Datas.Count; s++)//读取sheet
                    {
                        string sheetName = string.Format("Sheet{0}", s + 1);
                        ISheet sheet = wb2.GetSheet(sheetName);
                        int exportColumnsNum = exportColumns.Length;
                        // This variant has no LastRowNum < 1 check, and rows are appended under
                        // whatever the sheet holds.
                        for (int i = 0; i < Datas[s].Count; i++)
                        {
                            int LastRowNumTemp = sheet.LastRowNum;
                            var dataRow = sheet.CreateRow(LastRowNumTemp + 1);
                            for (int j = 0; j < exportColumnsNum; j++)
                            {
                                // As in the Aspose variant, only the number of export columns
                                // matters. Each source row needs at least that many columns.
                                dataRow.CreateCell(j, CellType.String).SetCellValue(Datas[s][i].ItemArray[j].ToString());
                            }
                            currIndex++;
                        }
                    }
                }
                FileStream fil = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2.Write(fil);
                fil.Close();

                HSSFWorkbook wb2Temp = null;
                using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    wb2Temp = new HSSFWorkbook(fl as Stream);
                    //把空余的sheet隐藏
                    for (int i = sheetCount + 1; i <= 10; i++)
                    {
                        var newSheet = wb2Temp.GetSheet("Sheet" + i.ToString());
                        int sheetIndex = wb2Temp.GetSheetIndex(newSheet);
                        wb2Temp.SetSheetHidden(sheetIndex, true);
                    }
                }
                FileStream filTemp = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                wb2Temp.Write(filTemp);
                filTemp.Close();
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// 导单图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShotPressure"></param>
        public static void ExportExcel(string fileName, string sheetName, BitmapSource snapShotPressure, bool isOld = false)
        {
            try
            {
                // isOld selects fixed-anchor placement in an HSSF workbook instead of the
                // comment-based insertion.
                if (isOld)
                {
                    //创建workbook
                    HSSFWorkbook tempWorkbook = null; ;
                    // FileShare.Delete allows the file to be deleted while this stream is still
                    // open.
                    using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                    {
                        tempWorkbook = new HSSFWorkbook(fl as Stream);
                        // The workbook is fully read into memory before the file is deleted, and
                        // the same path is then rewritten.
                        File.Delete(fileName);
                    }
                    // sheetName must exist in the workbook.
                    var sheet = tempWorkbook.GetSheet(sheetName);
                    HSSFPatriarch patriarch = (HSSFPatriarch)sheet.CreateDrawingPatriarch();
                    // The snapshot is converted to a GDI bitmap and then to BMP bytes.
                    byte[] bytes1 = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure));

                    // Anchor from cell (0,0) to (9,33). Resize then sets the picture to its native
                    // size from the top-left corner.
                    HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 9, 33);
                    anchor.AnchorType = 0;
                    int pictureIdx = tempWorkbook.AddPicture(bytes1, NPOI.SS.UserModel.PictureType.JPEG);
                    HSSFPicture pict = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIdx);
                    pict.Resize();

                    // Recreates the file at the path deleted above.
                    FileStream fs = new FileStream(fileName, FileMode.Create);
                    tempWorkbook.Write(fs);
                    fs.Close();

                }
                else
                {
                    //采用新版本插入数据
                    NPOIExcelApplication excelHelper = new NPOIExcelApplication(fileName);
                    // The workbook is held in memory from here on, and WriteToFile below recreates
                    // the file at the same path.
                    File.Delete(fileName);
                    // The MemoryStream is not disposed, which Image.FromStream needs for as long
                    // as the image is used.
                    System.Drawing.Image snapShotPressureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure))));
                    // The Tag carries the channel name with the image into InsertCommentPicture.
                    snapShotPressureImage.Tag = LogIIChannelName.Pressure;
                    // The picture goes to the PressureChart marker on the Report sheet. sheetName
                    // is not used on this path.
                    excelHelper.InsertCommentPicture(TempletSheetReportName, PressureChartComment, snapShotPressureImage);
                    excelHelper.WriteToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShotPressure"></param>
        /// <param name="snapShotTemperature"></param>
        /// <param name="isOld"></param>
        public static void ExportExcel(string fileName, string sheetName, BitmapSource snapShotPressure, BitmapSource snapShotTemperature, bool isOld = false)
        {
            try
            {
                // The old path places both pictures with fixed anchors and then also runs the
                // comment-based insertion on its own output.
                if (isOld)
                {
                    //创建workbook
                    HSSFWorkbook tempWorkbook = null; ;
                    using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                    {
                        tempWorkbook = new HSSFWorkbook(fl as Stream);
                        File.Delete(fileName);
                    }
                    var sheet = tempWorkbook.GetSheet(sheetName);
                    HSSFPatriarch patriarch = (HSSFPatriarch)sheet.CreateDrawingPatriarch();
                    byte[] bytes1 = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure));

                    // Pressure fills rows 0-22 and temperature fills rows 22-33, both across
                    // columns 0-9.
                    HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 9, 22);
                    anchor.AnchorType = 0;
                    int pictureIdx = tempWorkbook.AddPicture(bytes1, NPOI.SS.UserModel.PictureType.JPEG);
                    HSSFPicture pict = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIdx);
                    pict.Resize();

                    // The temperature snapshot goes through the same conversion to BMP bytes.
                    byte[] bytes2 = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotTemperature));

                    HSSFClientAnchor anchor2 = new HSSFClientAnchor(0, 0, 0, 0, 0, 22, 9, 33);
                    anchor2.AnchorType = 0;
                    int pictureIdx2 = tempWorkbook.AddPicture(bytes2, NPOI.SS.UserModel.PictureType.JPEG);
                    HSSFPicture pict2 = (HSSFPicture)patriarch.CreatePicture(anchor2, pictureIdx2);
                    pict2.Resize();

                    FileStream fs = new FileStream(fileName, FileMode.Create);
                    tempWorkbook.Write(fs);
                    fs.Close();

                    //采用新版本插入数据
                    NPOIExcelApplication excelHelper = new NPOIExcelApplication(fileName);
                    // Reloads the file just written and deletes it again. The comment-based
                    // insertion below then writes it back.
                    File.Delete(fileName);
                    System.Drawing.Image snapShotPressureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure))));
                    System.Drawing.Image snapShotTemperatureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotTemperature))));
                    excelHelper.InsertCommentPicture(TempletSheetReportName, PressureChartComment, snapShotPressureImage);
                    excelHelper.InsertCommentPicture(TempletSheetReportName, TemperatureChartComment, snapShotTemperatureImage);
                    excelHelper.WriteToFile(fileName);
                }
                else
                {
                    //采用新版本插入数据
                    NPOIExcelApplication excelHelper = new NPOIExcelApplication(fileName);
                    File.Delete(fileName);
                    System.Drawing.Image snapShotPressureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure))));
                    // Both images are tagged with their channel names before insertion.
                    snapShotPressureImage.Tag = LogIIChannelName.Pressure;
                    System.Drawing.Image snapShotTemperatureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotTemperature))));
                    snapShotTemperatureImage.Tag = LogIIChannelName.Temperature;
                    // Pressure and temperature go to their separate marker comments on the Report
                    // sheet.
                    excelHelper.InsertCommentPicture(TempletSheetReportName, PressureChartComment, snapShotPressureImage);
                    excelHelper.InsertCommentPicture(TempletSheetReportName, TemperatureChartComment, snapShotTemperatureImage);
                    excelHelper.WriteToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Like the two-chart export, but both charts are also saved to the temp image folder.
        /// Their paths are returned so the caller can delete them later.
        /// </summary>
        public static void ExportExcel(string fileName, string sheetName, BitmapSource snapShotPressure, BitmapSource snapShotTemperature, ref List<string> imagePath, bool isOld = false)
        {
            try
            {
                //采用新版本插入数据
                NPOIExcelApplication excelHelper = new NPOIExcelApplication(fileName);
                // Only the file name part of fileName is used in the temp image names.
                string fileNameCopy = new FileInfo(fileName).Name;
                File.Delete(fileName);
                System.Drawing.Image snapShotPressureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure))));
                snapShotPressureImage.Tag = LogIIChannelName.Pressure;
                System.Drawing.Image snapShotTemperatureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotTemperature))));
                snapShotTemperatureImage.Tag = LogIIChannelName.Pressure;

                // The temp names are "image" + export file name + index, so exports with the same
                // file name overwrite each other's images.
                string imageFilePressure = Path.Combine(GlobalParameters.ExportImageTempFolderDir, "image" + fileNameCopy + (0).ToString());
                string imageFileTemperature = Path.Combine(GlobalParameters.ExportImageTempFolderDir, "image" + fileNameCopy + (1).ToString());

                // The temp folder is not created in this overload, so it must already exist or
                // Save throws and the export is logged.
                snapShotPressureImage.Save(imageFilePressure);
                snapShotTemperatureImage.Save(imageFileTemperature);

                // Paths are added only after both images have been saved.
                imagePath.Add(imageFilePressure);
                imagePath.Add(imageFileTemperature);

                excelHelper.InsertCommentPicture(TempletSheetReportName, PressureChartComment, snapShotPressureImage);
                excelHelper.InsertCommentPicture(TempletSheetReportName, TemperatureChartComment, snapShotTemperatureImage);
                // Recreates the deleted file from the workbook held in memory.
                excelHelper.WriteToFile(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Only the pressure image is saved, but both paths are returned. The second path may point
        /// to a file that does not exist.
        /// </summary>
        public static void ExportExcel(string fileName, string sheetName, BitmapSource snapShotPressure, ref List<string> imagePath, bool isOld = false)
        {
            try
            {
                //采用新版本插入数据
                NPOIExcelApplication excelHelper = new NPOIExcelApplication(fileName);
                string fileNameCopy = new FileInfo(fileName).Name;
                File.Delete(fileName);
                System.Drawing.Image snapShotPressureImage = System.Drawing.Image.FromStream(new MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure))));
                snapShotPressureImage.Tag = LogIIChannelName.Pressure;

                string imageFilePressure = GlobalParameters.ExportImageTempFolderDir + "\\image" + fileNameCopy + (0).ToString();
                string imageFileTemperature = GlobalParameters.ExportImageTempFolderDir + "\\image" + fileNameCopy + (1).ToString();

                // Only the pressure image is written to disk.
                snapShotPressureImage.Save(imageFilePressure);

                imagePath.Add(imageFilePressure);
                imagePath.Add(imageFileTemperature);

                excelHelper.InsertCommentPicture(TempletSheetReportName, PressureChartComment, snapShotPressureImage);
                excelHelper.WriteToFile(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// 导出单图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShots"></param>
        public static void ExportExcel(string fileName, string sheetName, List<BitmapSource> snapShots)
        {
            try
            {
                var excelHelper = new NPOIExcelApplication(fileName);
                // The workbook stays in memory, and WriteToFile recreates the file at the end.
                File.Delete(fileName);
                for (int i = 0; i < snapShots.Count; i++)
                {
                    Bitmap tempBitmapSource = GetBitmapFromBitmapSource(snapShots[i]);

                    byte[] bytes = GetByteFromBitmap(tempBitmapSource);
                    Image image = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                    // Tags run Pressure_0, Pressure_1, and so on, in snapshot order.
                    image.Tag = $"{LogIIChannelName.Pressure}_{i}";
                    // Snapshot i goes to marker Chart{i + 1}.
                    excelHelper.InsertCommentPicture(TempletSheetReportName, ListCommentContentForMulti[i], image);
                }
                excelHelper.WriteToFile(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出单图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShots"></param>
        public static void ExportExcel(string fileName, string sheetName, List<BitmapSource> snapShots, string templatePath)
        {
            try
            {
                List<PictureFunctionInfo> lLocationList = new List<PictureFunctionInfo>();
                List<System.Drawing.Image> modifiedPic = new List<System.Drawing.Image>();
                // Opens the existing file. Its markers decide whether anything is inserted.
                var excelHelper = new NPOIExcelApplication(fileName);
                string fileNameCopy = new FileInfo(fileName).Name;
                for (int i = 0; i < snapShots.Count; i++)
                {
                    // Collects the rows of the marker comments for the snapshots present. Markers
                    // beyond snapShots.Count are not looked up.
                    List<PictureFunctionInfo> tempLocation = excelHelper.GetPictureCellCommentLocation(TempletSheetReportName, ListCommentContentForMulti[i]);
                    lLocationList.AddRange(tempLocation);

                    Bitmap image = GetBitmapFromBitmapSource(snapShots[i]);

                    byte[] bytes = GetByteFromBitmap(image);
                    Image imageTemp = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                    // A freshly loaded image has a null Tag, so this assigns Pressure_i.
                    if (imageTemp.Tag == null)
                    {
                        imageTemp.Tag = $"{LogIIChannelName.Pressure}_{i}";
                    }
                    //保存至特定文件夹下然后最后导出后清空
                    if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                    {
                        Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                    }
                    string imageFile = GlobalParameters.ExportImageTempFolderDir + "\\image" + fileNameCopy + i.ToString();
                    // The image is saved to the temp folder as well as kept in modifiedPic for
                    // insertion.
                    imageTemp.Save(imageFile);
                    modifiedPic.Add(imageTemp);
                }
                // With no markers found, the method returns before the file is deleted, leaving
                // the saved temp images in place.
                if (lLocationList == null || lLocationList.Count == 0)
                {
                    return;
                }
                File.Delete(fileName);
                //修改图片原始间距
                if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                {
                    // Rows are enlarged only when the profile key IsTemplateFixPicSize under
                    // TemplateStyle is empty or missing. Any non-empty value keeps the template
                    // heights.
                    for (int i = 0; i < lLocationList.Count; i++)
                    {
                        try
                        {
                            NPOI.SS.UserModel.ISheet sheet = excelHelper.Workbook.GetSheet(TempletSheetReportName);
                            NPOI.SS.UserModel.IRow row = sheet.GetRow(lLocationList[i].RowIndex);
                            // Height is in twips (1/20 pt). A missing row throws, and the error is
                            // logged for that row alone.
                            short height = sheet.GetRow(lLocationList[i].RowIndex).Height;
                            // Multiplies by 25. A 15 pt row (300 twips) becomes 7,500 twips, which
                            // is 375 pt. The result must stay within the short range.
                            row.Height = (short)(height * RaiseTimesForMulti);
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }
                    }
                }
                // The heights are saved first, and a new NPOIExcelApplication then loads that file
                // for the picture pass.
                excelHelper.WriteToFile(fileName);
                excelHelper = new NPOIExcelApplication(fileName);
                File.Delete(fileName);
                for (int i = 0; i < modifiedPic.Count; i++)
                {
                    // Picture i goes to marker Chart{i + 1} in the workbook with the enlarged
                    // rows.
                    excelHelper.InsertCommentPicture(TempletSheetReportName, ListCommentContentForMulti[i], modifiedPic[i]);
                }
                excelHelper.WriteToFile(fileName);

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 编辑后 需要传回图片路径 用于导出后的删除
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShots"></param>
        public static void ExportExcel(string fileName, string sheetName, List<BitmapSource> snapShots, ref List<string> imagePathList)
        {
            try
            {
                List<PictureFunctionInfo> lLocationList = new List<PictureFunctionInfo>();
                List<System.Drawing.Image> modifiedPic = new List<System.Drawing.Image>();
                var excelHelper = new NPOIExcelApplication(fileName);
                string fileNameCopy = new FileInfo(fileName).Name;
                for (int i = 0; i < snapShots.Count; i++)
                {
                    List<PictureFunctionInfo> tempLocation = excelHelper.GetPictureCellCommentLocation(TempletSheetReportName, ListCommentContentForMulti[i]);
                    lLocationList.AddRange(tempLocation);

                    Bitmap image = GetBitmapFromBitmapSource(snapShots[i]);

                    byte[] bytes = GetByteFromBitmap(image);
                    Image imageTemp = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                    if (imageTemp.Tag == null)
                    {
                        imageTemp.Tag = $"{LogIIChannelName.Pressure}_{i}";
                    }
                    //保存至特定文件夹下然后最后导出后清空
                    if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                    {
                        Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                    }
                    string imageFile = GlobalParameters.ExportImageTempFolderDir + "\\image" + fileNameCopy + i.ToString();
                    imageTemp.Save(imageFile);
                    // Every temp path is added to the caller's list for later cleanup.
                    imagePathList.Add(imageFile);
                    modifiedPic.Add(imageTemp);
                }
                if (lLocationList == null || lLocationList.Count == 0)
                {
                    return;
                }
                // Deleted only after at least one marker is found. WriteToFile below recreates the
                // file.
                File.Delete(fileName);
                if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                {
                    for (int i = 0; i < lLocationList.Count; i++)
                    {
                        try
                        {
                            NPOI.SS.UserModel.ISheet sheet = excelHelper.Workbook.GetSheet(TempletSheetReportName);
                            NPOI.SS.UserModel.IRow row = sheet.GetRow(lLocationList[i].RowIndex);
                            short height = sheet.GetRow(lLocationList[i].RowIndex).Height;
                            row.Height = (short)(height * RaiseTimesForMulti);
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }
                    }
                }
                // Saves the enlarged rows before the file is reloaded for the picture pass.
                excelHelper.WriteToFile(fileName);
                excelHelper = new NPOIExcelApplication(fileName);
                File.Delete(fileName);
                // The loop length comes from imagePathList, which now includes this call's temp
                // paths.
                for (int i = 0; i < imagePathList.Count; i++)
                {
                    excelHelper.InsertCommentPicture(TempletSheetReportName, ListCommentContentForMulti[i], modifiedPic[i]);
                }
                excelHelper.WriteToFile(fileName);

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// Aspose version. Picture i goes on the sheet's i-th comment, with the row height taken
        /// from the image and the width from the merged range at that comment.
        /// </summary>
        public static void AsposeExportExcel(string fileName, string sheetName, List<BitmapSource> snapShots)
        {
            try
            {
                // Aspose loads the whole workbook, so the file can be deleted further down.
                Workbook workbook = new Workbook(fileName);
                Worksheet worksheet = workbook.Worksheets[TempletSheetReportName];
                List<PictureFunctionInfo> lLocationList = new List<PictureFunctionInfo>();
                List<System.Drawing.Image> modifiedPic = new List<System.Drawing.Image>();
                // The temp paths stay local to this method and are not returned, so the images
                // remain in the temp folder.
                List<string> imagePathList = new List<string>();
                string fileNameCopy = new FileInfo(fileName).Name;
                // The caller's list is reversed in place, so the last snapshot pairs with the
                // first comment.
                snapShots.Reverse();
                for (int i = 0; i < snapShots.Count; i++)
                {
                    Bitmap image = GetBitmapFromBitmapSource(snapShots[i]);

                    byte[] bytes = GetByteFromBitmap(image);
                    Image imageTemp = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                    if (imageTemp.Tag == null)
                    {
                        imageTemp.Tag = $"{LogIIChannelName.Pressure}_{i}";
                    }
                    //保存至特定文件夹下然后最后导出后清空
                    if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                    {
                        Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                    }
                    string imageFile = GlobalParameters.ExportImageTempFolderDir + "\\image" + fileNameCopy + i.ToString();
                    imageTemp.Save(imageFile);
                    imagePathList.Add(imageFile);
                    modifiedPic.Add(imageTemp);
                }
                // A Report sheet without comments gets no pictures. The method returns after
                // saving the temp images and before the file is touched.
                if (worksheet.Comments.Count == 0)
                {
                    return;
                }
                // The workbook is in memory, and Save below writes it back at the same path.
                File.Delete(fileName);
                //修改图片原始间距
                if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                {
                    for (int i = 0; i < imagePathList.Count; i++)
                    {
                        try
                        {
                            // Converts pixels to points at 96 DPI, plus 3 pt. For example, 480 px
                            // gives 480 × 72 / 96 + 3 = 363 pt.
                            double height = ((modifiedPic[i].Height * 72) / 96) + 3;
                            // Image i pairs with comment i in the order of the sheet's comments,
                            // and only that comment's row is resized.
                            worksheet.Cells.Rows[worksheet.Comments[i].Row].Height = height;
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }
                    }
                }
                for (int i = 0; i < imagePathList.Count; i++)
                {
                    // Comment i is the placement target for image i.
                    Comment comment = worksheet.Comments[i];
                    Cell cell = worksheet.Cells[comment.Row, comment.Column];
                    // The marker cell must be the top-left cell of a merged range whose column
                    // count sets the picture's width.
                    Aspose.Cells.Range range = cell.GetMergedRange();
                    // The picture spans from the comment cell across its merged width and down one
                    // row, filling the row enlarged above.
                    worksheet.Pictures.Add(comment.Row, comment.Column, comment.Row + 1, comment.Column + range.ColumnCount, imagePathList[i]);
                }
                // Comments are removed so the markers do not show in the saved report.
                worksheet.ClearComments();
                // Saves the workbook with its pictures and without comments at the same path.
                workbook.Save(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }



        /// <summary>
        /// 导出夹带UTC的图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShots"></param>
        public static void ExportUTCExcel(string fileName, string sheetName, List<BitmapSource> snapShots, string templatePath)
        {
            try
            {
                // The template path, not the output file, decides the layout: a template without
                // marker comments uses fixed anchors.
                var templateverFirst = CheckIsTheTemplateVersion(templatePath);
                if (templateverFirst == TemplateVersion.PcitureMapping)
                {
                    try
                    {
                        //创建workbook
                        HSSFWorkbook tempWorkbook = null;
                        using (FileStream fl = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                        {
                            tempWorkbook = new HSSFWorkbook(fl as Stream);
                            // Deleted after the workbook has been read completely.
                            // FileShare.Delete allows this while the stream is still open.
                            File.Delete(fileName);
                        }
                        var sheet = tempWorkbook.GetSheet(sheetName);
                        HSSFPatriarch patriarch = (HSSFPatriarch)sheet.CreateDrawingPatriarch();
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            // newI reverses the order, so the last snapshot takes the top block at
                            // row 0 and the first snapshot takes the bottom block.
                            int newI = snapShots.Count - 1 - i;
                            byte[] bytes1 = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));

                            // On sheetName, picture i takes rows 35×newI to 35×newI+34 across
                            // columns 0-9. With 3 pictures, the first one starts at row 70.
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 35 * (newI), 9, 35 * (newI + 1) - 1);
                            anchor.AnchorType = 0;
                            int pictureIdx = tempWorkbook.AddPicture(bytes1, NPOI.SS.UserModel.PictureType.JPEG);
                            HSSFPicture pict = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIdx);
                            // Resize sets each picture to its native size from the block's
                            // top-left corner.
                            pict.Resize();
                        }
                        // The same pictures are placed a second time on the Report sheet.
                        var sheet2 = tempWorkbook.GetSheet("Report");
                        HSSFPatriarch patriarch2 = (HSSFPatriarch)sheet2.CreateDrawingPatriarch();
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            int newI = snapShots.Count - 1 - i;
                            byte[] bytes1 = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));

                            // On Report the same blocks are moved down 14 rows and span columns
                            // 1-6.
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 1, 35 * (newI) + 14, 6, 35 * (newI + 1) - 1 + 14);
                            anchor.AnchorType = 0;
                            int pictureIdx = tempWorkbook.AddPicture(bytes1, NPOI.SS.UserModel.PictureType.JPEG);
                            // There is no Resize call here, so the Report pictures keep the anchor
                            // size of columns 1 to 6 and 35 rows.
                            HSSFPicture pict = (HSSFPicture)patriarch2.CreatePicture(anchor, pictureIdx);

                        }
                        // The row below the last picture block plus a margin. For 2 pictures this
                        // is 70 - 1 + 14 + 2 = 85.
                        int startPoint = 35 * snapShots.Count - 1 + 14 + 2;
                        //创建边界孔位
                        HSSFSheet sheet3 = (HSSFSheet)tempWorkbook.GetSheet("Report");
                        HSSFPatriarch patriarch3 = (HSSFPatriarch)sheet3.CreateDrawingPatriarch();
                        // Four line shapes draw a frame from column 0 to column 7 and from row 0
                        // to startPoint.
                        HSSFClientAnchor anchor_lt = new HSSFClientAnchor(0, 0, 0, 0, 7, 0, 7,startPoint);
                        // anchor_lb runs down column 0, anchor_rb along row startPoint, anchor_lf
                        // along row 0, and anchor_lt down column 7.
                        HSSFClientAnchor anchor_lb = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 0, startPoint);
                        HSSFClientAnchor anchor_rb = new HSSFClientAnchor(0, 0, 0, 0, 0, startPoint, 7, startPoint);
                        HSSFClientAnchor anchor_lf = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 7, 0);
                        HSSFSimpleShape shape_lt = patriarch3.CreateSimpleShape(anchor_lt);
                        HSSFSimpleShape shape_rb = patriarch3.CreateSimpleShape(anchor_rb);
                        HSSFSimpleShape shape_lb = patriarch3.CreateSimpleShape(anchor_lb);
                        HSSFSimpleShape shape_lf = patriarch3.CreateSimpleShape(anchor_lf);
                        shape_lf.ShapeType = HSSFSimpleShape.OBJECT_TYPE_LINE;
                        shape_lf.LineStyle = 0;
                        shape_lt.ShapeType = HSSFSimpleShape.OBJECT_TYPE_LINE;
                        shape_lt.LineStyle = 0;
                        shape_rb.ShapeType = HSSFSimpleShape.OBJECT_TYPE_LINE;
                        shape_rb.LineStyle = 0;
                        shape_lb.ShapeType = HSSFSimpleShape.OBJECT_TYPE_LINE;
                        shape_lb.LineStyle = 0;
                        // 6,350 EMU equals 0.5 pt, the width of each frame line.
                        shape_rb.LineWidth = 6350;
                        shape_lt.LineWidth = 6350;
                        shape_lb.LineWidth = 6350;
                        shape_lf.LineWidth = 6350;
                        // Writes the rebuilt workbook at the deleted path.
                        FileStream fs = new FileStream(fileName, FileMode.Create);
                        tempWorkbook.Write(fs);
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Exception(ex);
                    }
                }
                else
                {
                    List<PictureFunctionInfo> lLocationList = new List<PictureFunctionInfo>();
                    List<System.Drawing.Image> modifiedPic = new List<System.Drawing.Image>();
                    var excelHelper = new NPOIExcelApplication(fileName);
                    string fileNameCopy = new FileInfo(fileName).Name;
                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        // Markers come from the UTC list, which limits how many snapshots can be
                        // placed.
                        List<PictureFunctionInfo> tempLocation = excelHelper.GetPictureCellCommentLocation(TempletSheetReportName, ListCommentContentForMultiUTC[i]);
                        lLocationList.AddRange(tempLocation);
                        Bitmap image = GetBitmapFromBitmapSource(snapShots[i]);

                        byte[] bytes = GetByteFromBitmap(image);
                        Image imageTemp = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                        // The image tag is the snapshot index.
                        imageTemp.Tag = $"{i}";
                        //保存至特定文件夹下然后最后导出后清空
                        if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                        {
                            Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                        }
                        string imageFile = GlobalParameters.ExportImageTempFolderDir + "\\image" + fileNameCopy + i.ToString();
                        imageTemp.Save(imageFile);
                        modifiedPic.Add(imageTemp);
                    }
                    // No markers found means no pictures and no change to the file. Only the temp
                    // images are saved.
                    if (lLocationList == null || lLocationList.Count == 0)
                    {
                        return;
                    }
                    File.Delete(fileName);
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                    {
                        for (int i = 0; i < lLocationList.Count; i++)
                        {
                            try
                            {
                                NPOI.SS.UserModel.ISheet sheet = excelHelper.Workbook.GetSheet(TempletSheetReportName);
                                NPOI.SS.UserModel.IRow row = sheet.GetRow(lLocationList[i].RowIndex);
                                short height = sheet.GetRow(lLocationList[i].RowIndex).Height;
                                // The same row enlargement as in the multi-image exports, done for
                                // each marker row found.
                                row.Height = (short)(height * RaiseTimesForMulti);
                            }
                            catch
                            {

                            }
                        }
                    }
                    excelHelper.WriteToFile(fileName);
                    excelHelper = new NPOIExcelApplication(fileName);
                    File.Delete(fileName);
                    for (int i = 0; i < modifiedPic.Count; i++)
                    {
                        // Picture i goes to marker Chart{i + 1} in the UTC marker list.
                        excelHelper.InsertCommentPicture(TempletSheetReportName, ListCommentContentForMultiUTC[i], modifiedPic[i]);
                    }
                    excelHelper.WriteToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 导出夹带UTC的图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShots"></param>
        public static void ExportPGC2Excel(string fileName, string sheetName, List<Image> snapShots, string templatePath, bool isShowAtm = true)
        {
            try
            {
                // The snapshots are already GDI images, so no conversion takes place in this
                // overload.
                List<PictureFunctionInfo> lLocationList = new List<PictureFunctionInfo>();
                var excelHelper = new NPOIExcelApplication(fileName);
                string fileNameCopy = new FileInfo(fileName).Name;
                // Markers are looked up only to check that some exist and to find the rows to
                // enlarge. The images are not saved to disk in this overload.
                for (int i = 0; i < snapShots.Count; i++)
                {
                    List<PictureFunctionInfo> tempLocation = excelHelper.GetPictureCellCommentLocation(TempletSheetReportName, ListCommentContentForMulti[i]);
                    lLocationList.AddRange(tempLocation);
                }
                if (lLocationList == null || lLocationList.Count == 0)
                {
                    return;
                }
                // Deleted only after markers were found. WriteToFile recreates the file.
                File.Delete(fileName);
                if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                {
                    for (int i = 0; i < lLocationList.Count; i++)
                    {
                        try
                        {
                            NPOI.SS.UserModel.ISheet sheet = excelHelper.Workbook.GetSheet(TempletSheetReportName);
                            NPOI.SS.UserModel.IRow row = sheet.GetRow(lLocationList[i].RowIndex);
                            short height = sheet.GetRow(lLocationList[i].RowIndex).Height;
                            row.Height = (short)(height * RaiseTimesForMulti);
                        }
                        catch (Exception ex)
                        {
                            // Logged as debug text, unlike the other overloads, which log the
                            // exception.
                            LogWrapper.Debug(ex.ToString());
                        }
                    }
                }
                excelHelper.WriteToFile(fileName);
                excelHelper = new NPOIExcelApplication(fileName);
                File.Delete(fileName);
                for (int i = 0; i < snapShots.Count; i++)
                {
                    // Snapshot i goes to marker Chart{count - i}, so with 3 images the first lands
                    // on Chart3 and the last on Chart1.
                    excelHelper.InsertCommentPicture(TempletSheetReportName, ListCommentContentForMulti[snapShots.Count - 1 - i], snapShots[i]);
                }
                excelHelper.WriteToFile(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 编辑后 需要传回图片路径 用于导出后的删除(P13为内P源图)
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sheetName"></param>
        /// <param name="snapShots"></param>
        public static void ExportPGC2Excel(string fileName, string sheetName, List<Image> snapShots, ref List<string> imagePathList)
        {
            try
            {
                List<PictureFunctionInfo> lLocationList = new List<PictureFunctionInfo>();
                var excelHelper = new NPOIExcelApplication(fileName);
                string fileNameCopy = new FileInfo(fileName).Name;
                for (int i = 0; i < snapShots.Count; i++)
                {
                    List<PictureFunctionInfo> tempLocation = excelHelper.GetPictureCellCommentLocation(TempletSheetReportName, ListCommentContentForMulti[i]);
                    lLocationList.AddRange(tempLocation);
                    //保存至特定文件夹下然后最后导出后清空
                    if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                    {
                        Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                    }
                    string imageFile = GlobalParameters.ExportImageTempFolderDir + "\\image" + fileNameCopy + i.ToString();
                    // Images are saved as given, and the temp folder is created if it is missing.
                    snapShots[i].Save(imageFile);
                    imagePathList.Add(imageFile);
                }
                if (lLocationList == null || lLocationList.Count == 0)
                {
                    return;
                }
                File.Delete(fileName);
                if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                {
                    for (int i = 0; i < lLocationList.Count; i++)
                    {
                        try
                        {
                            NPOI.SS.UserModel.ISheet sheet = excelHelper.Workbook.GetSheet(TempletSheetReportName);
                            NPOI.SS.UserModel.IRow row = sheet.GetRow(lLocationList[i].RowIndex);
                            short height = sheet.GetRow(lLocationList[i].RowIndex).Height;
                            row.Height = (short)(height * RaiseTimesForMulti);
                        }
                        catch (Exception ex)
                        {
                            LogWrapper.Exception(ex);
                        }
                    }
                }
                excelHelper.WriteToFile(fileName);
                excelHelper = new NPOIExcelApplication(fileName);
                File.Delete(fileName);
                for (int i = 0; i < snapShots.Count; i++)
                {
                    // An image whose Tag contains "Inner_P" goes to Chart1, and every other image
                    // i goes to Chart{i + 2}. Tags X, Inner_P, Y fill Chart2, Chart1 and Chart4. A
                    // null Tag throws here.
                    if (snapShots[i].Tag.ToString().Contains("Inner_P"))
                    {
                        excelHelper.InsertCommentPicture(TempletSheetReportName, ListCommentContentForMulti[0], snapShots[i]);
                    }
                    else
                    {
                        excelHelper.InsertCommentPicture(TempletSheetReportName, ListCommentContentForMulti[i + 1], snapShots[i]);
                    }
                }
                excelHelper.WriteToFile(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 将DataTable输出到Csv文件中
        /// </summary>
        /// <param name="dt">要导出的DataTable</param>
        /// <param name="unregularData">不规则行数据（头尾等非DataTable格式数据）</param>
        /// <param name="exportColumns">要导出的列的列表集合，该集合顺序被作为输出顺序</param>
        /// <param name="exportPath">导出文件的路径</param>
        /// <param name="currRowIndex">目前写至第几行</param>
        /// <returns>成功标识</returns>
        private static bool DataTableToCSV(DataTable dt, DataTable unregularData, string[] exportColumns, string exportPath, int currRowIndex)
        {
            // Set when the row limit is reached with rows left, so the next part is written after
            // this file is closed.
            bool exportNewFile = false;

            // The extension check ignores case, so ".CSV" is accepted too. A part name always ends
            // in ".csv".
            if (!Path.GetExtension(exportPath).ToUpper().Equals(".CSV")) { throw new Exception("Export file's extension must be csv!"); }
            // More export columns than table columns is rejected before the file is created.
            if (exportColumns != null && exportColumns.Length > dt.Columns.Count) { throw new Exception("The export column array's length is more than datatable's length!"); }

            // Overwrites the file as UTF-8 with a BOM, which lets Excel detect the encoding.
            StreamWriter sw = new StreamWriter(exportPath, false, Encoding.UTF8, EXPORT_BUFFER);
            // AutoFlush is off, so the 512 KB buffer collects rows between the explicit flushes.
            sw.AutoFlush = false;

            // A null or empty array means every table column, in table order.
            if (exportColumns == null || exportColumns.Length == 0)
            {
                List<string> ecs = new List<string>();
                foreach (DataColumn dc in dt.Columns)
                {
                    ecs.Add(dc.ColumnName);
                }
                exportColumns = ecs.ToArray();
            }

            //写入不规则行数据
            if (unregularData != null)
            {
                // The header rows are written at the top of every part file, because each
                // recursive call writes them again.
                for (int i = 0; i < unregularData.Rows.Count; i++)
                {
                    for (int j = 0; j < unregularData.Columns.Count; j++)
                    {
                        // Every field is quoted. Quotes inside the data are not doubled.
                        sw.Write("\"" + unregularData.Rows[i][j]?.ToString() + "\"");
                        if (j < unregularData.Columns.Count - 1)
                        {
                            // The separator comes from the current culture, so a semicolon locale
                            // separates fields with ";".
                            sw.Write(currentInfoListSeparator);
                        }
                    }
                    // sw.NewLine defaults to Environment.NewLine, which is "\r\n" on Windows.
                    sw.Write(sw.NewLine);
                }
            }

            // Starts at currRowIndex, the first row not yet written by an earlier part.
            for (int i = currRowIndex; i < dt.Rows.Count; i++)
            {
                //导出数据
                for (int j = 0; j < exportColumns.Length; j++)
                {
                    // A DBNull field becomes an empty quoted field.
                    if (!Convert.IsDBNull(dt.Rows[i][exportColumns[j]]))
                    {
                        if (dt.Rows[i][exportColumns[j]] is DateTime)
                        {
                            DateTime dateTime = (DateTime)dt.Rows[i][exportColumns[j]];
                            // Dates use the application's display format, not the culture default.
                            sw.Write("\"" + dateTime.ToString(MainForm.DateTimeFormat) + "\"");  //write DateTime  datetime format, via access、Excel、etc
                        }
                        else
                        {
                            // Other values use ToString() in the current culture, and a decimal
                            // comma stays inside the quotes.
                            sw.Write("\"" + dt.Rows[i][exportColumns[j]].ToString() + "\"");  //write text format
                        }
                    }
                    else
                    {
                        sw.Write("\"\"");
                    }
                    // No separator after the last field of a row.
                    if (j < exportColumns.Length - 1)
                    {
                        sw.Write(currentInfoListSeparator);
                    }
                }
                sw.Write(sw.NewLine);

                // Flushes every 100 rows so the large buffer is written out regularly.
                if (i % 100 == 0) { sw.Flush(); }

                //每导出65,000行，后导新的CSV文件
                if (i % MAX_EXPORTROWS == 0 && i != 0 && i + 1 != dt.Rows.Count)//因为i最大值是dt.Rows.Count - 1
                {
                    // break skips the loop increment, so i is advanced past the row just written.
                    // With 200,000 rows the first file holds rows 0 to 65,000, and the next part
                    // resumes at 65,001.
                    i++;//防止生成两个CSV文件.因为前一个文档刚导出i + 1行
                    // The resume row is passed to the recursive call.
                    currRowIndex = i;
                    exportNewFile = true;
                    break;
                }
            }
            // Flushes the last rows before the file is closed.
            sw.Flush();
            sw.Close();

            if(exportNewFile)
            {
                // The part number comes from the resume row. For example, resuming at row 65,001
                // gives ".part.2.csv".
                int sheetCount = currRowIndex / MAX_EXPORTROWS + 1;
                // Parts go into the folder of exportPath and are named from the saved base name,
                // so "Log.csv" is followed by "Log.part.2.csv".
                string newExportFileName = Path.GetDirectoryName(exportPath) + "\\" + exportFileName + ".part." + sheetCount.ToString() + ".csv";
                // Each part adds one level of recursion and writes its own header rows. The final
                // result is the last part's result.
                return DataTableToCSV(dt, unregularData, exportColumns, newExportFileName, currRowIndex);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 为ExcelXML文件赋数据
        /// </summary>
        /// <param name="rowDataNode"></param>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        private static void SetDataColumnValue(System.Xml.XmlNode rowDataNode, DataRow dr, string columnName)
        {
            // Looks for the first cell whose Data text is the placeholder for this column and
            // fills it. A column without a placeholder in the model row leaves the row unchanged.
            foreach (XmlNode cellNode in rowDataNode.ChildNodes)
            {
                XmlNode dataNode = GetXmlNode(cellNode, "Data");
                // Column "Pressure" matches a Data element whose text is exactly
                // "#EXCELPARAM#Pressure#EXCELPARAM#".
                if (dataNode != null && dataNode.InnerText.Equals(NormalParam(columnName)))
                {
                    if (!Convert.IsDBNull(dr[columnName]))
                    {
                        if (dr[columnName] is DateTime)
                        {
                            DateTime dateTime = (DateTime)dr[columnName];
                            // Dates use the format set for XML sheets.
                            dataNode.InnerText = dateTime.ToString(MainForm.XmlSheetDateTimeFormat);  //write DateTime  datetime format, via access、Excel、etc
                        }
                        else
                        {
                            dataNode.InnerText = dr[columnName].ToString();  //write text format
                        }
                    }
                    else
                    {
                        // DBNull clears the placeholder, so the cell shows empty instead of the
                        // placeholder text.
                        dataNode.InnerText = string.Empty;
                    }
                    // Only one cell per column is filled. Later cells with the same placeholder
                    // keep their text.
                    return;
                }
            }
        }

        /// <summary>
        /// 规范化ExcelXML文件参数名
        /// </summary>
        /// <param name="paramName">列名</param>
        /// <returns>规范化参数名</returns>
        private static string NormalParam(string paramName)
        {
            // Wraps the column name in the marker used by the XML template, so "ID" becomes
            // "#EXCELPARAM#ID#EXCELPARAM#".
            return string.Format("#EXCELPARAM#{0}#EXCELPARAM#", paramName);
        }

        /// <summary>
        /// 检查ExcelXML文件模板
        /// </summary>
        /// <param name="node">核查node节点</param>
        /// <returns>核查节点</returns>
        private static XmlNode CheckTemplates(XmlNode node)
        {
            // A missing template element becomes one exception, so the XML exports fail before
            // saving anything.
            if (node == null)
            {
                throw new Exception("Xml Templates invalid!");
            }
            return node;
        }

        /// <summary>
        /// 获取XmlNode节点
        /// </summary>
        /// <param name="doc">Xml文档</param>
        /// <param name="nodeName">节点名称</param>
        /// <returns>XmlNode节点</returns>
        private static XmlNode GetXmlNode(XmlDocument doc, string nodeName)
        {
            // Only direct children are searched. On a document this passes over the declaration
            // and finds the root element by name.
            foreach (XmlNode node in doc.ChildNodes)
            {
                if (node.Name.Equals(nodeName))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取XmlNode节点
        /// </summary>
        /// <param name="node">Xml的父节点</param>
        /// <param name="nodeName">节点名称</param>
        /// <returns>XmlNode节点</returns>
        private static XmlNode GetXmlNode(XmlNode node, string nodeName)
        {
            // Searches only direct children by exact name, including any prefix.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                if (childNode.Name.Equals(nodeName))
                {
                    return childNode;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取循环插入数据SQL
        /// </summary>
        /// <param name="table"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private static string GetInsertSQL(DataTable table, int rowIndex, string sheetName, string[] exportColumns, DataTable sheetTable)
        {
            // A row past the end gives an empty string instead of SQL.
            if (rowIndex > table.Rows.Count - 1) { return string.Empty; }
            int columnCount = exportColumns.Length;
            // The width is the larger of the export columns and the sheet's columns, so 3 export
            // columns on a 5-column sheet get 2 filler values.
            if (sheetTable != null && columnCount < sheetTable.Columns.Count) { columnCount = sheetTable.Columns.Count; }

            string col = string.Empty;
            string[] columns = new string[columnCount];
            for (int i = 0; i < columnCount; i++)
            {
                // Single quotes are doubled so they stay inside the SQL string literals.
                if (i < exportColumns.Length) { columns[i] = string.Format("'{0}'", table.Rows[rowIndex][exportColumns[i]].ToString().Replace("'", "''")); }
                else
                {
                    if (sheetTable != null)
                    {
                        // Filler is '' for text columns and 0 for other types, using the types Jet
                        // detected for the sheet.
                        if (sheetTable.Columns[i].DataType.Equals(typeof(string))) { columns[i] = string.Format("'{0}'", ""); }
                        else { columns[i] = string.Format("{0}", 0); }
                    }
                    else { columns[i] = string.Format("'{0}'", ""); }
                }
            }

            // Produces statements such as insert into [Sheet1$] Values('1', '12.5', '').
            col = string.Join(", ", columns);
            col = string.Format("insert into [{0}] Values({1})", sheetName, col);

            return col;
        }

        /// <summary>
        /// excel支持文件导出为pdf
        /// </summary>
        /// <returns></returns>
        private static bool IsSupportExcelToPDF()
        {
            // Excel later than 2007 counts as supported. 2007 counts only with the PDF/XPS add-in
            // installed. An unknown version counts as unsupported.
            int officeVerson = (int)GetOfficeVerson(OfficeAppType.Excel);
            if (officeVerson > (int)OfficeVersion.Office2007)
            {
                return true;
            }
            else if (officeVerson == (int)OfficeVersion.Office2007 && IsInstallOffice2007PDFAndXPSComponent())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for Excel 2007 without the add-in. Unknown and every other version give false.
        /// </summary>
        private static bool IsOffice2007AndNoInstallPDFCompoents()
        {
            return GetOfficeVerson(OfficeAppType.Excel) == OfficeVersion.Office2007 && !IsInstallOffice2007PDFAndXPSComponent();
        }

        /// <summary>
        /// 启动对应Office程序或组件安装程序以能够支持pdf和xps格式
        /// </summary>
        private static void InstallOffice2007PDFAndXPSComponent()
        {
            // The installer path comes from GlobalParameters, and a missing file just returns.
            string path = GlobalParameters.PDFcomponentPath;
            if (!File.Exists(path)) { return; }

            // ProcessStartInfo with a path alone starts the file through the shell by default in
            // .NET Framework.
            Process ps = new Process();
            ps.StartInfo = new ProcessStartInfo(path);
            ps.Start();
            // Blocks until the installer process exits.
            ps.WaitForExit();
        }

        #region 检测Office信息

        /// <summary>
        /// 打开一个子键（只读方式）
        /// </summary>
        /// <param name="root">根键</param>
        /// <param name="path">路径</param>
        /// <returns></returns>
        private static RegistryKey OpenSubKey(RegistryKey root, string path)
        {
            // Read-only overload of the segment-by-segment opener.
            return OpenSubKey(root, path, false);
        }

        /// <summary>
        /// Opens the path one segment at a time and skips empty segments, so a leading or doubled
        /// backslash is ignored. A missing segment returns null.
        /// </summary>
        private static RegistryKey OpenSubKey(RegistryKey root, string path, bool writable)
        {
            // A null root or an empty path returns root itself instead of a subkey.
            if (root == null || string.IsNullOrEmpty(path))
                return root;
            RegistryKey lKey = root;
            string[] array = path.Split('\\');
            try
            {
                foreach (string key in array)
                {
                    if (string.IsNullOrEmpty(key))
                    {
                        continue;
                    }
                    // The writable flag applies to every level opened along the way.
                    lKey = lKey.OpenSubKey(key, writable);
                    if (lKey == null)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A registry access error is logged and counts as not found.
                LogWrapper.Exception(ex);
                lKey = null;
            }
            return lKey;
        }

        /// <summary>
        /// 获取指定Office程序的ProgID
        /// </summary>
        /// <param name="appType">office程序类型</param>
        /// <returns></returns>
        private static string GetProgID(OfficeAppType appType)
        {
            // App types without a case return an empty string, which GetOfficeVerson reports as
            // Unknown.
            string lProgID = string.Empty;
            switch (appType)
            {
                case OfficeAppType.Word:
                    lProgID = "Word.Application";
                    break;
                case OfficeAppType.Excel:
                    lProgID = "Excel.Application";
                    break;
                case OfficeAppType.Outlook:
                    lProgID = "Outlook.Application";
                    break;
                case OfficeAppType.Access:
                    lProgID = "Access.Application";
                    break;
                case OfficeAppType.PowerPoint:
                    lProgID = "Powerpoint.Application";
                    break;
                case OfficeAppType.FrontPage:
                    lProgID = "FrontPage.Application";
                    break;
            }
            return lProgID;
        }

        /// <summary>
        /// 将版本号字符串转换为Office版本
        /// </summary>
        /// <param name="strVersion">版本号字符串</param>
        /// <returns></returns>
        private static OfficeVersion StringToVerson(string strVersion)
        {
            // Maps the number after the last dot of the ProgID. There is no case for "13", so it
            // returns Unknown.
            OfficeVersion lVersion = OfficeVersion.Unknown;

            // Only the listed major versions map to a named version. Anything else stays Unknown.
            switch (strVersion)
            {
                case "7":
                    lVersion = OfficeVersion.Office95;
                    break;
                case "8":
                    lVersion = OfficeVersion.Office97;
                    break;
                case "9":
                    lVersion = OfficeVersion.Office2000;
                    break;
                case "10":
                    lVersion = OfficeVersion.OfficeXP;
                    break;
                case "11":
                    lVersion = OfficeVersion.Office2003;
                    break;
                case "12":
                    lVersion = OfficeVersion.Office2007;
                    break;
                case "14":
                    lVersion = OfficeVersion.Office2010;
                    break;
                case "15":
                    lVersion = OfficeVersion.Office2013;
                    break;
                case "16":
                    lVersion = OfficeVersion.Office2016;
                    break;
            }

            return lVersion;
        }

        /// <summary>
        /// 获取指定的Office程序版本
        /// </summary>
        /// <param name="appType">office程序类型</param>
        /// <returns></returns>
        private static OfficeVersion GetOfficeVerson(OfficeAppType appType)
        {
            // Unknown app types stop before any registry access.
            string lProgID = GetProgID(appType);
            if (string.IsNullOrEmpty(lProgID)) return OfficeVersion.Unknown;
            OfficeVersion lVersion = OfficeVersion.Unknown;
            try
            {
                // The default value of "<ProgID>\CurVer", such as "Excel.Application.16", gives
                // the major version after the last dot.
                RegistryKey key = OpenSubKey(Registry.ClassesRoot, lProgID + "\\" + @"CurVer");
                if (key == null) return OfficeVersion.Unknown;
                // GetValue(string.Empty) reads the key's default value.
                string lCurProgID = key.GetValue(string.Empty) as string;
                if (!string.IsNullOrEmpty(lCurProgID))
                {
                    lCurProgID = lCurProgID.Trim();
                    int index = lCurProgID.LastIndexOf('.');
                    // A trailing dot leaves an empty version string, which maps to Unknown.
                    if (index >= 0 && index < lCurProgID.Length)
                    {
                        string version = lCurProgID.Substring(index + 1);
                        lVersion = StringToVerson(version);
                    }
                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                lVersion = OfficeVersion.Unknown;
            }
            return lVersion;
        }

        /// <summary>
        /// 获取指定的Office程序版本及安装路径
        /// </summary>
        /// <param name="appType">office程序类型</param>
        /// <param name="appPath">当前安装的office客户端安装路径</param>
        /// <returns></returns>
        private static OfficeVersion GetOfficeVerson(OfficeAppType appType, out string appPath)
        {
            appPath = string.Empty;
            // Returns early with appPath empty when the version is not recognized.
            OfficeVersion lVersion = GetOfficeVerson(appType);
            if (lVersion == OfficeVersion.Unknown) return OfficeVersion.Unknown;

            // Resolves the ProgID to its CLSID, then reads LocalServer32 for the executable path.
            string lLocalServerPath = @"CLSID\{0}\LocalServer32";
            string lProgId = GetProgID(appType);
            try
            {
                // The default value of ProgID\CLSID is the class GUID in braces.
                RegistryKey key = OpenSubKey(Registry.ClassesRoot, lProgId + "\\" + @"CLSID");
                if (key == null) return OfficeVersion.Unknown;
                string lCurProgID = key.GetValue(string.Empty) as string;
                if (!string.IsNullOrEmpty(lCurProgID))
                {
                    lCurProgID = lCurProgID.Trim();
                    // Opens CLSID\{guid}\LocalServer32 under HKEY_CLASSES_ROOT for the executable
                    // path.
                    key = OpenSubKey(Registry.ClassesRoot, string.Format(lLocalServerPath, lCurProgID));
                    if (key != null)
                    {
                        string path = key.GetValue(string.Empty) as string;
                        if (!string.IsNullOrEmpty(path))
                        {
                            path = path.Trim();
                            // Text after the first "/" (command-line switches) is dropped, leaving
                            // the executable path.
                            string[] pathParts = path.Split('/');
                            // A path that FileInfo rejects throws. The catch logs it, and the
                            // version is reported as Unknown.
                            FileInfo fileInfo = new FileInfo(pathParts[0]);
                            if (fileInfo != null) appPath = fileInfo.FullName;
                            else appPath = pathParts[0];
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                lVersion = OfficeVersion.Unknown;
            }
            return lVersion;
        }

        /// <summary>
        /// 是否安装了Office2007 PDF插件或者XPS插件
        /// </summary>
        /// <returns></returns>
        private static bool IsInstallOffice2007PDFAndXPSComponent()
        {
            // Two installer product keys are checked. Either one counts as installed.
            RegistryKey lKey = OpenSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Products\00002109210000000000000000F01FEC");
            if (lKey == null)
            {
                lKey = OpenSubKey(Registry.LocalMachine, @"SOFTWARE\Classes\Installer\Products\000021092B0090400000000000F01FEC");
            }

            return lKey != null;
        }
        #endregion

        #region NPOI 插入图片
        /// <summary>
        /// 根据插入值获取cell
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="columnIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static ICell GetCellByValue(ISheet sheet, int columnIndex, string value)
        {
            try
            {
                // LastRowNum is the last row index, so the loop covers rows 0 to LastRowNum
                // inclusive.
                int rowsCount = sheet.LastRowNum;
                for (int rowIndex = 0; rowIndex < rowsCount + 1; rowIndex++)
                {
                    try
                    {
                        //可能会有空白行
                        IRow row = sheet.GetRow(rowIndex);
                        if (row == null) continue;
                        ICell cell = row.GetCell(columnIndex);
                        // A missing cell or a numeric cell throws inside the inner try and is
                        // logged at debug level, so only text cells can match. The comparison is
                        // exact and case-sensitive.
                        if (value == cell.StringCellValue)
                        {
                            // The first match from the top wins, so a label repeated lower down is
                            // never used.
                            return cell;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrapper.Debug(ex.ToString());
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
                return null;
            }
        }
        /// <summary>
        /// 自定义XY插入cell
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="cellInstance"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static ICell GetCellByCellAndXY(ISheet sheet, ICell cellInstance, int x, int y)
        {
            // A label that was not found gives null here, which lets callers skip the write with a
            // null check.
            if (cellInstance == null)
            {
                return null;
            }
            try
            {
                // x moves right and y moves down from the found cell. Callers use x = 1, y = 0 to
                // reach the value beside a label.
                IRow row = sheet.GetRow(cellInstance.RowIndex + y);
                // A missing row makes row null, and the resulting exception returns null. A
                // missing cell in an existing row is created.
                ICell cell = row.GetCell(cellInstance.ColumnIndex + x);
                if (cell == null)
                {
                    cell = row.CreateCell(cellInstance.ColumnIndex + x);
                }
                return cell;
            }
            catch (Exception ex)
            {
                LogWrapper.Debug(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Image转为BitMap
        /// </summary>
        /// <param name="bmpSource"></param>
        /// <returns></returns>
        public static Bitmap GetBitmapFromBitmapSource(BitmapSource bmpSource)
        {
            // CopyPixels copies bytes in the source's own format without conversion, so colours
            // come out right only for a 32-bit premultiplied BGRA source, such as a Pbgra32
            // RenderTargetBitmap.
            Bitmap bmp = new Bitmap(bmpSource.PixelWidth, bmpSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            System.Drawing.Imaging.BitmapData data = bmp.LockBits(
            new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size),
            System.Drawing.Imaging.ImageLockMode.WriteOnly,
            System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Int32Rect.Empty copies the whole image. The buffer size is height × stride of the
            // locked bitmap.
            bmpSource.CopyPixels(
            System.Windows.Int32Rect.Empty,
            data.Scan0,
            data.Height * data.Stride,
            data.Stride);
            // Returned unlocked, and ownership of the bitmap passes to the caller.
            bmp.UnlockBits(data);
            return bmp;
        }
        /// <summary>
        /// BitMap 转换为Byte[]
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static byte[] GetByteFromBitmap(Bitmap bmp)
        {
            // The stream is not disposed. ToArray copies its contents into a new array.
            MemoryStream stream = new MemoryStream();
            // Saved as BMP even though callers register the bytes as JPEG pictures.
            bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
            return stream.ToArray();
        }
        /// <summary>
        /// Image 转换为Byte[]
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        private static byte[] GetBytesFromBitmapSource(BitmapSource bmp)
        {
            int width = bmp.PixelWidth;
            int height = bmp.PixelHeight;
            // Rounds bits up to whole bytes. For 24 bpp and width 100 this gives 3 bytes and a
            // stride of 300, with no padding.
            int bytesPerPixel = (bmp.Format.BitsPerPixel + 7) / 8;
            // The stride is width × bytes per pixel with no row padding. WPF accepts any stride at
            // least this large.
            int stride = width * bytesPerPixel;
            byte[] pixels = new byte[height * stride];
            bmp.CopyPixels(pixels, stride, 0);
            return pixels;
        }

        #endregion
        #region 组合数据报表导出
        /// <summary>
        /// 处理单引号不规范问题
        /// </summary>
        /// <param name="oristring"></param>
        /// <returns></returns>
        private static string TurnStringWithoutSingle(string oristring)
        {
            // Removes all single quotes, for values that later go into quoted SQL or cells.
            string txt = oristring;
            // A null input throws. Every quote is removed rather than escaped, so "it's" becomes
            // "its".
            string temp = txt.Replace("'", "");
            return temp;
        }
        #endregion

        /// <summary>
        /// 分割源数组,将其均匀分入大小为 subSize 的子数组至 List
        /// </summary>
        /// <param name="ary"></param>
        /// <param name="subSize"></param>
        /// <returns></returns>
        private static List<List<DataRow>> SplitArray(DataRowCollection ary, int subSize)
        {
            // The rows are copied into a list first so that Skip and Take can slice it.
            List<DataRow> array = new List<DataRow>();
            for (int i = 0; i < ary.Count; i++)
            {
                array.Add(ary[i]);
            }
            // Rounds up to whole blocks. 2,500 rows with subSize 1,000 give blocks of 1,000, 1,000
            // and 500. An empty collection gives an empty list.
            int count = array.Count % subSize == 0 ? array.Count / subSize : array.Count / subSize + 1;

            List<List<DataRow>> aryList = new List<List<DataRow>>();

            for (int subIndex = 0; subIndex < count; subIndex++)
            {
                // Block subIndex starts at subIndex × subSize, so block 1 of size 1,000 starts at
                // row 1,000.
                int startIndex = subIndex * subSize;

                // Each block is a new list, but the DataRow objects in it are the same ones as in
                // the table.
                var list = array.Skip(startIndex).Take(subSize).ToList();
                aryList.Add(list);
            }

            return aryList;
        }
    }
}
