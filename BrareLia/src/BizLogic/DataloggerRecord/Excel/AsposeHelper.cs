using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.Cells;

namespace BrareLia.BizLogic.DataloggerRecord.Excel
{
    /// <summary>
    /// A workbook opened through Aspose.Cells: values by row and column, sheet copies, pictures at the comment
    /// cells, and saving in the format the file name asks for (.xls, .xlsx or .pdf).
    /// </summary>
    public class AsposeHelper
    {
        private readonly Workbook workbook;

        public AsposeHelper(string fileName)
        {
            workbook = new Workbook(fileName);
        }

        public void WriteToFile(string fileName)
        {
            workbook.Save(fileName);
        }

        /// <summary>The first cell of the column whose text equals value, or null.</summary>
        public Cell GetCellByValue(string sheetName, int column, string value)
        {
            Cells cells = workbook.Worksheets[sheetName].Cells;
            for (int row = 0; row <= cells.MaxRow; row++)
            {
                if (cells[row, column].StringValue == value)
                {
                    return cells[row, column];
                }
            }
            return null;
        }

        public void SetDataByLocation(List<CellValue> values, string sheetName)
        {
            Cells cells = workbook.Worksheets[sheetName].Cells;
            foreach (CellValue value in values)
            {
                cells[value.Row, value.Column].PutValue(value.Value);
            }
        }

        public void CopySheet(string sourceSheetName, string newSheetName)
        {
            int index = workbook.Worksheets.AddCopy(sourceSheetName);
            workbook.Worksheets[index].Name = newSheetName;
        }

        public int GetSheetLastRowNum(string sheetName)
        {
            return workbook.Worksheets[sheetName].Cells.MaxRow;
        }

        /// <summary>
        /// Picture i goes on the sheet's i-th comment, over the comment cell's merged width and one row down;
        /// the comments are then removed so the markers do not show.
        /// </summary>
        public void SetPicturesByComment(string sheetName, List<Image> images)
        {
            Worksheet sheet = workbook.Worksheets[sheetName];
            CommentCollection comments = sheet.Comments;
            for (int i = 0; i < images.Count && i < comments.Count; i++)
            {
                Comment comment = comments[i];
                Aspose.Cells.Range range = sheet.Cells[comment.Row, comment.Column].GetMergedRange();
                MemoryStream stream = new MemoryStream();
                images[i].Save(stream, ImageFormat.Png);
                stream.Position = 0;
                sheet.Pictures.Add(comment.Row, comment.Column, comment.Row + 1, comment.Column + (range == null ? 1 : range.ColumnCount), stream);
            }
            sheet.ClearComments();
        }
    }
}
