/*
 * Holds one cell write for an Excel sheet: the sheet name, the row, the column, the value and an
 * optional count of rounding digits. Constructors that take no position set Row and Column to -1.
 * Constructors that take no digits argument set RoundDigits to Int32.MinValue. Both values lie
 * outside any real cell index or digit count, so a reader can tell "not given" apart from a real
 * setting such as row 0 or 2 digits.
 */
namespace BrareLia.Base
{
    using System;
    /// <summary>
    /// 用于写入Excel 每次写入操作对应一个NPOIValue对象
    /// </summary>
    public struct NPOIValue
    {
        public int Row;              //写入数据的行数
        public int Column;           //写入数据的列数
        public Object Value;         //写入的数据

        public int RoundDigits;

        public string SheetName;     //写入数据的工作表（不另给工作表时）

        public NPOIValue(Object value)
        {
            Row = -1 ;
            Column = -1 ;
            Value = value;
            RoundDigits = Int32.MinValue;
        }
        public NPOIValue(Object value,int digits)
        {
            Row = -1;
            Column = -1;
            Value = value;
            RoundDigits = digits;
        }
        public NPOIValue(int row,int col,Object value)
        {
            Row = row;
            Column = col;
            Value = value;
            RoundDigits = Int32.MinValue;
        }
        public NPOIValue(string sheetName, int row, int col, Object value)
        {
            SheetName = sheetName;
            Row = row;
            Column = col;
            Value = value;
            RoundDigits = Int32.MinValue;
        }
        public NPOIValue(int row, int col, Object value,int digits)
        {
            Row = row;
            Column = col;
            Value = value;
            RoundDigits = digits;
        }
    }

}
