/*
 * Tests the export of stored pressure records to XLS workbooks, Excel XML, CSV and PDF by calling
 * the exporters and the steps the viewers and the data manager run, then reading the written files
 * back. AddRecord stores a record with two readings and builds the field table the exporters take.
 * ExportWorkbook fills a copy of a shipped template, and Text reads a cell back as it is
 * displayed. The static constructor calls Host.UseDatabase and selects en-US once, before any test
 * runs, so the English templates and strings apply. The forms' private methods and fields are
 * reached through Host.Invoke and Host.Field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrareLia;
using BrareLia.Base;
using BrareLia.BizLogic;
using LanguageSelect;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Selbera.NPOI.Excel;
using Xunit;
using Biz = BrareLia.BizLogic;
using Dao = BrareLia.DataAccess;

namespace Program.Tests
{
    /// <summary>
    /// Export of stored records through the exporters the viewers and the data manager call, on the shipped
    /// report templates (Templates\ beside the program).
    /// </summary>
    public partial class ExportTests
    {
        /// <summary>
        /// Resolved from the folder of the assembly holding ExportHelper, so the tests use the
        /// templates that sit beside the program's binary.
        /// </summary>
        static readonly string Templates = Path.Combine(Path.GetDirectoryName(typeof(ExportHelper).Assembly.Location), "Templates");
        /// <summary>
        /// Column order the tests rely on when they read cells: index 0 is MeasureID, 2 Pressure, 3
        /// Unit and 4 Temperature.
        /// </summary>
        static readonly string[] Columns = { "MeasureID", "CollectTime", "Pressure", "Unit", "Temperature" };

        /// <summary>
        /// Runs once, before the first test of the class.
        /// </summary>
        static ExportTests()
        {
            Host.UseDatabase();
            SoftwareLangService.SetLanguage("en-US");
        }

        /// <summary>A record with two readings, and its fields as the data manager passes them to the exporters.</summary>
        static DataTable AddRecord(string id, string sn)
        {
            // A fixed time, so the readings' timestamps are the same on every run; the second
            // reading is one second later.
            DateTime t0 = new DateTime(2024, 6, 1, 9, 0, 0);
            // Each insert is asserted so that a failed store stops the test here rather than
            // showing up later as an odd export.
            Assert.True(Dao.LogIIRecord.Instance.Add(new Biz.LogIIRecord { RecordID = id, SerialNumber = sn, Model = "DPG211", StartDateTime = t0, EndDateTime = t0 }));
            Assert.True(Dao.LogIIPressure.Instance.Add(id, 1, "1.5", "kPa", t0, "20.1"));
            Assert.True(Dao.LogIIPressure.Instance.Add(id, 2, "1.6", "kPa", t0.AddSeconds(1), "20.2"));
            // Column 0 holds a field's name, column 1 its value and column 2 an empty string; C4
            // and C5 are given no value and stay DBNull.
            DataTable info = new DataTable();
            foreach (string c in new[] { "C1", "C2", "C3", "C4", "C5" }) info.Columns.Add(c);
            foreach (string[] field in new[] { new[] { "Model", "DPG211" }, new[] { "SerialNumber", sn }, new[] { "Range", "(0-60)kPa" },
                new[] { "MaxValue", "1.6" }, new[] { "RecordName", "Run " + id }, new[] { "TemperatureUnit", "℃" } })
                info.Rows.Add(field[0], field[1], "");
            // The table has six rows; the viewer tests pad it to 13 with empty rows.
            return info;
        }

        /// <summary>What a viewer's export does before the charts: the template copied to the target and filled.</summary>
        static string ExportWorkbook(string id, DataTable info, string file)
        {
            // Overwrite is set, so a file left by an earlier run is replaced.
            File.Copy(Path.Combine(Templates, "Template_en-US.xls"), file, true);
            // Passed by ref to the exporter; the value it comes back with is not checked.
            int sheets = 0;
            // The readings are fetched by record ID from the database, so the export sees exactly
            // what AddRecord stored.
            ExportHelper.DataTable211ExcelbookNPOI(Dao.LogIIPressure.Instance.GetDataByRecordID(id), info, Columns, file, "ADT681,ADT672", true, ref sheets, "");
            return file;
        }

        static string Text(IWorkbook book, string sheet, int row, int column)
        {
            // FormatCellValue with a formula evaluator returns the text Excel would show, formula
            // results included; row and column are zero-based.
            return new NPOI.SS.UserModel.DataFormatter().FormatCellValue(book.GetSheet(sheet).GetRow(row).GetCell(column), book.GetCreationHelper().CreateFormulaEvaluator());
        }

        [Fact]
        public void OneRecord_ToWorkbook_TheReportShowsItsFieldsAndTheDataSheetItsReadings()
        {
            DataTable info = AddRecord("EXP-1", "SN-X1");
            string file = ExportWorkbook("EXP-1", info, Path.Combine(Host.Home, "one.xls"));

            HSSFWorkbook book = new HSSFWorkbook(File.OpenRead(file));
            // Zero-based, so row 3 column 1 is cell B4 and row 14 column 1 is cell B15.
            Assert.Equal("SN-X1", Text(book, "Report", 3, 1));
            Assert.Equal("Run EXP-1", Text(book, "Report", 14, 1));
            // Row index 3 holds the second reading: MeasureID 2, pressure 1.6, kPa and 20.2.
            Assert.Equal(new[] { "2", "1.6", "kPa", "20.2" }, new[] { Text(book, "Sheet1", 3, 0), Text(book, "Sheet1", 3, 2), Text(book, "Sheet1", 3, 3), Text(book, "Sheet1", 3, 4) });
            Assert.True(book.IsSheetHidden(book.GetSheetIndex("Sheet2")));
            // The filled copy must still be recognised as the template version with comments.
            Assert.Equal(TemplateVersion.WithComment, ExportHelper.CheckIsTheTemplateVersion(file));
        }

        [Fact]
        public void OneRecord_ToXmlAndCsv_CarriesItsFieldsAndReadings()
        {
            DataTable info = AddRecord("EXP-2", "SN-X2");
            DataTable readings;
            // The form is disposed as soon as the readings are taken; the export calls below do
            // not use it.
            using (var manager = new frmDataManager())
            {
                // The data manager's readings for XML and CSV, with °F chosen.
                Host.Field<RadioButton>(manager, "rbtF").Checked = true;
                // With °F selected, 20.2 °C becomes 20.2 × 9/5 + 32 = 68.36, which the checks
                // below expect as 68.4.
                readings = (DataTable)Host.Invoke(manager, "GetExportReadings", "EXP-2");
            }
            string xml = Path.Combine(Host.Home, "one.xml"), csv = Path.Combine(Host.Home, "one.csv");

            // As the data manager's XML export: the template copied, the field names marked for replacement.
            File.Copy(Path.Combine(Templates, "XMLTemplatesEN.xml"), xml, true);
            // A copy, so that info keeps plain field names for the CSV export while the XML export
            // gets the names wrapped in *_*.
            DataTable marked = info.Copy();
            foreach (DataRow row in marked.Rows) row[0] = "*_*" + row[0] + "*_*";
            Assert.True(ExportHelper.DataTableToExcelXml(readings, marked, Columns, xml));
            Assert.True(ExportHelper.DataTableToCSV(readings, info, Columns, csv));

            string text = File.ReadAllText(xml);
            // The angle brackets make sure the serial number appears as a cell's text and not
            // inside a longer string.
            Assert.Contains(">SN-X2<", text);
            Assert.Contains(">68.4<", text);
            // The template's placeholder must be gone, which shows the readings were written in
            // its place.
            Assert.DoesNotContain("#EXCELPARAM#", text);
            string[] lines = File.ReadAllLines(csv);
            // Either separator is accepted; the second line must start with the quoted field name.
            Assert.Equal("\"SerialNumber\"", lines[1].Split(new[] { ',', ';' })[0]);
            // The last line is the second reading: quoted MeasureID 2, pressure 1.6 and
            // temperature 68.4 in °F.
            Assert.StartsWith("\"2\"", lines[lines.Length - 1]);
            Assert.Contains("\"1.6\"", lines[lines.Length - 1]);
            Assert.Contains("\"68.4\"", lines[lines.Length - 1]);
        }

        [Fact]
        public void XmlExport_KeepsARecordFieldHoldingAnAmpersand_AndTheReadingAfterTheSheetSplit()
        {
            DataTable readings = new DataTable();
            foreach (string c in Columns) readings.Columns.Add(c);
            // Rows M1 to M65002, so M65001 is the last row before the split and M65002 the only
            // row after it.
            for (int i = 1; i <= 65002; i++) readings.Rows.Add("M" + i, "2024-06-01 09:00:00", "1.5", "kPa", "20.1");
            DataTable marked = new DataTable();
            marked.Columns.Add("C1");
            marked.Columns.Add("C2");
            // The value holds &, < and >, which must be escaped in XML.
            marked.Rows.Add("*_*SerialNumber*_*", "SN-L A&B <1>");

            // Without and with the record's fields, as the data manager exports: a field keeps & and <, and sheet 2 starts
            // after reading 65,001.
            string plain = Path.Combine(Host.Home, "long.xml"), withFields = Path.Combine(Host.Home, "longfields.xml");
            File.Copy(Path.Combine(Templates, "XMLTemplatesEN.xml"), plain, true);
            File.Copy(Path.Combine(Templates, "XMLTemplatesEN.xml"), withFields, true);
            // The overload without a field table.
            Assert.True(ExportHelper.DataTableToExcelXml(readings, Columns, plain));
            Assert.True(ExportHelper.DataTableToExcelXml(readings, marked, Columns, withFields));
            foreach (string xml in new[] { plain, withFields })
            {
                string text = File.ReadAllText(xml);
                Assert.Contains(">M65001<", text);
                Assert.Contains(">M65002<", text);
            }
            // The field's value is expected with each of the three characters escaped.
            Assert.Contains("SN-L A&amp;B &lt;1&gt;", File.ReadAllText(withFields));
        }

        [Fact]
        public void LeakAnd761AViewerExports_ToANameEndingInLowerCasePdf_WritePdfs()
        {
            // A stored leak test of two readings, as a DPG's leak log makes it.
            DateTime t0 = new DateTime(2024, 6, 1, 9, 0, 0);
            // The setting, UUT info, progress and result parts point back to the model through
            // LeakModel_ID.
            Assert.True(BrareLia.Leak.LeakDBHelper.CreateRecord(new BrareLia.Leak.LeakModel
            {
                ID = "EXP-LEAK",
                Setting = new BrareLia.Leak.LeakSetting { ID = "EXP-LEAK-S", LeakModel_ID = "EXP-LEAK", SetPoint = 100 },
                UUTInfo = new BrareLia.Leak.LeakUUTInfo { ID = "EXP-LEAK-U", LeakModel_ID = "EXP-LEAK", SN = "SN-LK", Unit = "kPa" },
                ProgressData = new BrareLia.Leak.LeakProgressData { ID = "EXP-LEAK-P", LeakModel_ID = "EXP-LEAK", LogStartTime = t0 },
                ResultData = new BrareLia.Leak.LeakResultData { ID = "EXP-LEAK-R", LeakModel_ID = "EXP-LEAK" },
            }));
            // Two readings, "101" and "102", one and two seconds after t0.
            foreach (int i in new[] { 1, 2 })
                Assert.True(BrareLia.Leak.LeakDBHelper.AddDataAndUpdateResult(new BrareLia.Leak.LeakData { ID = "EXP-LEAK-D" + i, LeakModel_ID = "EXP-LEAK", DateTime = t0.AddSeconds(i), Value = "10" + i, Temperature = "20.1" }));
            // A LogII record under the same ID gives the viewer the field table it reads from Tag.
            DataTable info = AddRecord("EXP-LEAK", "SN-LK");
            while (info.Rows.Count < 13) info.Rows.Add("", "", "");
            string dir = Path.Combine(Host.Home, "leakpdf");
            Directory.CreateDirectory(dir);
            // The data manager makes the chart images' folder before it has the viewers export.
            Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);

            // The export ends with the question whether to open the file; the user closes it.
            var timer = new Timer { Interval = 50 };
            // A Windows Forms timer ticks only while a message loop runs, such as that of the
            // modal question, which it finds by type name and closes.
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?.Close();
            timer.Start();
            using (var leak = new BrareLia.Forms.frmLeakData("EXP-LEAK", "℃", true, true) { RecordNumber = "N-1", Tag = info })
            {
                var images = new List<string>();
                leak.Export(Path.Combine(dir, "leak.pdf"), ref images);
            }
            timer.Stop();

            // Assert.Single requires exactly one file in the folder, and it must begin with the
            // PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText(Assert.Single(Directory.GetFiles(dir))));

            // The 761A viewer's export fills the workbook its caller placed under the name's .xls form.
            info = AddRecord("EXP-APC", "SN-AP");
            while (info.Rows.Count < 13) info.Rows.Add("", "", "");
            string apcDir = Path.Combine(Host.Home, "apcpdf");
            Directory.CreateDirectory(apcDir);
            // Placed under the .xls form of the target name, as the viewer's caller does.
            File.Copy(Path.Combine(Templates, "Template_en-US_761A.xls"), Path.Combine(apcDir, "apc.xls"));
            timer.Start();
            using (var apc = new BrareLia.Forms.frmDataAPC2("EXP-APC", "℃", true) { RecordNumber = "N-2", Tag = info })
            {
                var images = new List<string>();
                apc.Export(Path.Combine(apcDir, "apc.pdf"), ref images);
            }
            timer.Stop();

            // A single file that is a PDF means the workbook placed beforehand was not left next
            // to it.
            Assert.StartsWith("%PDF", File.ReadAllText(Assert.Single(Directory.GetFiles(apcDir))));
        }

        [Fact]
        public void Apc2ViewerExport_OfARecordWithTemperature_HasTheTemperatureChartAsItsSecondImage()
        {
            DataTable info = AddRecord("EXP-APCT", "SN-APT");
            while (info.Rows.Count < 13) info.Rows.Add("", "", "");
            string file = Path.Combine(Host.Home, "apct.xls");
            File.Copy(Path.Combine(Templates, "Template_en-US_761A.xls"), file, true);
            Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")?.Close();
            using (var apc = new BrareLia.Forms.frmDataAPC2("EXP-APCT", "℃", false) { RecordNumber = "N-3", Tag = info })
            {
                // The viewer's chart of the readings' temperatures (its WPF types are read by name).
                Func<object, string, object> get = (o, name) => o.GetType().GetProperty(name).GetValue(o);
                // The one chart host in panel2 that has a line whose Y values are the two stored
                // temperatures, 20.1 and 20.2.
                var temperature = Host.Field<Panel>(apc, "panel2").Controls.OfType<System.Windows.Forms.Integration.ElementHost>()
                    .Single(h => ((System.Collections.IEnumerable)get(get(h, "Child"), "Lines")).Cast<object>().Any(l =>
                        ((Microsoft.Research.DynamicDataDisplay.DataSources.ObservableDataSource<Selbera.DynamicDataDisplay.Controls.Points.TimeAxisLineChartPoint>)get(l, "DataSource"))
                            .Collection.Select(p => p.YValue).SequenceEqual(new[] { 20.1, 20.2 })));
                var images = new List<string>();
                timer.Start();
                // The images list receives the paths of the chart images the export saves; index 1
                // is the second of them.
                apc.Export(file, ref images);
                timer.Stop();
                // The saved image must have the chart control's client size.
                using (var image = System.Drawing.Image.FromFile(images[1]))
                    Assert.Equal(temperature.ClientSize, image.Size);
            }
        }

        [Fact]
        public void MergedExport_OfTwoRecords_HasAReportWithItsChartsAndADataSheetForEach()
        {
            AddRecord("EXP-SNA", "SNA");
            AddRecord("EXP-SNB", "SNB");
            // The dialog is never shown; only its FileName is used as the merged workbook's
            // target.
            SaveFileDialog target = new SaveFileDialog { FileName = Path.Combine(Host.Home, "merged.xls") };
            using (frmDataManager manager = DataManagerTests.ShowWithSelected("EXP-SNA", "EXP-SNB"))
            {
                // The steps of the data manager's merged export after its save dialog.
                object[] check = { TempletStyleType.Unkbown, false };
                Assert.True((bool)Host.Invoke(manager, "IsMeetMergeExport", check));
                Host.Invoke(manager, "DeleteCacheAndCreateFolder");
                var files = new List<string>();
                var images = new Dictionary<string, List<string>>();
                var parts = new List<ExportHelper>();
                // Fills files, images and parts, which the two steps below consume in this order.
                Host.Invoke(manager, "CovertDataToExcel", check[0], files, images, parts);
                Host.Invoke(manager, "SummaryExcel", check[0], target, files, parts, false);
                Host.Invoke(manager, "AddReportToExcel", check[0], target, images);
            }

            HSSFWorkbook book = new HSSFWorkbook(File.OpenRead(target.FileName));
            // Sheets are named after each record's serial number, such as SNAReport and SNBData1.
            Assert.Equal("SNA", Text(book, "SNAReport", 3, 1));
            Assert.Equal("1.6", Text(book, "SNBData1", 3, 2));
            // The template's own Report sheet stays in the workbook but is hidden.
            Assert.True(book.IsSheetHidden(book.GetSheetIndex("Report")));
            foreach (string report in new[] { "SNAReport", "SNBReport" })
                Assert.Equal(2, ((HSSFPatriarch)book.GetSheet(report).DrawingPatriarch).Children.Count(shape => shape is HSSFPicture));
        }

        [Fact]
        public void MergedExport_WhoseWorkbookCannotBeWritten_FailsInsteadOfGoingOnToTheSuccessPrompt()
        {
            AddRecord("EXP-SNC", "SNC");
            // The folder chosen in the save dialog is gone by the time the merged workbook is written.
            SaveFileDialog target = new SaveFileDialog { FileName = Path.Combine(Host.Home, "gone", "merged.xls") };
            using (frmDataManager manager = DataManagerTests.ShowWithSelected("EXP-SNC"))
            {
                object[] check = { TempletStyleType.Unkbown, false };
                Assert.True((bool)Host.Invoke(manager, "IsMeetMergeExport", check));
                Host.Invoke(manager, "DeleteCacheAndCreateFolder");
                var files = new List<string>();
                var parts = new List<ExportHelper>();
                // The image dictionary stays empty because the test stops before the reports are
                // added.
                Host.Invoke(manager, "CovertDataToExcel", check[0], files, new Dictionary<string, List<string>>(), parts);
                // The merged export shows the error and stops when this step throws.
                Assert.Throws<TargetInvocationException>(() => Host.Invoke(manager, "SummaryExcel", check[0], target, files, parts, false));
            }
        }
    }
}
