namespace BrareLia.BizLogic.DataloggerRecord.Excel
{
    /// <summary>One text written into a workbook at a row and column (AsposeHelper.SetDataByLocation).</summary>
    public class CellValue
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public string Value { get; set; }

        public CellValue(int row, int column, string value)
        {
            Row = row;
            Column = column;
            Value = value;
        }
    }
}
