using System.Collections.Generic;
using System.IO;
using BrareLia.Base;
using NPOI.HSSF.UserModel;
using Selbera.NPOI.Excel;
using Xunit;

namespace Program.Tests
{
    public partial class ExportTests
    {
        [Fact]
        public void NPOIExcelApplication_WritesValuesAtTheirRowAndColumn_IntoTheSavedFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls");
            HSSFWorkbook template = new HSSFWorkbook();
            template.CreateSheet("Certificate");
            using (FileStream stream = File.Create(file)) template.Write(stream);

            NPOIExcelApplication excel = new NPOIExcelApplication(file);
            File.Delete(file);
            excel.SetDataByLocation(new List<NPOIValue> { new NPOIValue(4, 2, "DPG"), new NPOIValue(7, 2, 12) }, "Certificate");
            excel.WriteToFile(file);

            using (FileStream stream = File.OpenRead(file))
            {
                var sheet = new HSSFWorkbook(stream).GetSheet("Certificate");
                Assert.Equal("DPG", sheet.GetRow(4).GetCell(2).StringCellValue);
                Assert.Equal(12, sheet.GetRow(7).GetCell(2).NumericCellValue);
            }
            File.Delete(file);
        }
    }
}
