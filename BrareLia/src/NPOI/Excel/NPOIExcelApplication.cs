using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BrareLia.Base;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using Selbera.DynamicDataDisplay.NPOI.Excel;

namespace Selbera.NPOI.Excel
{
    /// <summary>
    /// A workbook (.xls or .xlsx) read into memory from a template: values are written by row and column,
    /// chart pictures are put at the cells whose comment names them, then the whole is written to a file.
    /// The file is closed as soon as it is read, so callers may delete it before WriteToFile.
    /// </summary>
    public class NPOIExcelApplication
    {
        public IWorkbook Workbook { get; private set; }

        public NPOIExcelApplication(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                Workbook = WorkbookFactory.Create(stream);
            }
        }

        public void WriteToFile(string filePath)
        {
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                Workbook.Write(stream);
            }
        }

        /// <summary>
        /// The cells of the sheet whose comment names commentName. A marker comment reads "#Name#" or
        /// "#Name&amp;90#" (the part after '&amp;' turns the picture); the text without the '#' is the Function.
        /// </summary>
        public List<PictureFunctionInfo> GetPictureCellCommentLocation(string sheetName, string commentName)
        {
            List<PictureFunctionInfo> infos = new List<PictureFunctionInfo>();
            ISheet sheet = Workbook.GetSheet(sheetName);
            if (sheet == null) return infos;
            foreach (KeyValuePair<CellAddress, IComment> comment in sheet.GetCellComments())
            {
                string function = (comment.Value.String?.String ?? "").Trim().Trim('#');
                if (function == commentName || function.StartsWith(commentName + "&"))
                {
                    infos.Add(new PictureFunctionInfo(function, comment.Key.Row, comment.Key.Column));
                }
            }
            return infos;
        }

        public void InsertCommentPicture(string sheetName, string commentName, string imagePath)
        {
            using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(imagePath))))
            {
                InsertCommentPicture(sheetName, commentName, image);
            }
        }

        /// <summary>
        /// Puts the image at every cell of the sheet marked with commentName and removes the marker. The
        /// picture fills the merged region that starts at the cell, or keeps its own size when the cell is
        /// not merged. A null image changes nothing.
        /// </summary>
        public void InsertCommentPicture(string sheetName, string commentName, Image image)
        {
            if (image == null) return;
            ISheet sheet = Workbook.GetSheet(sheetName);
            foreach (PictureFunctionInfo info in GetPictureCellCommentLocation(sheetName, commentName))
            {
                MemoryStream png = new MemoryStream();
                using (Bitmap bitmap = new Bitmap(image))
                {
                    bitmap.RotateFlip(info.RotateFlip);
                    bitmap.Save(png, ImageFormat.Png);
                }
                IClientAnchor anchor = Workbook.GetCreationHelper().CreateClientAnchor();
                anchor.Row1 = info.RowIndex;
                anchor.Col1 = info.ColumnIndex;
                anchor.Row2 = info.RowIndex + 1;
                anchor.Col2 = info.ColumnIndex + 1;
                CellRangeAddress region = null;
                for (int i = 0; i < sheet.NumMergedRegions && region == null; i++)
                {
                    CellRangeAddress merged = sheet.GetMergedRegion(i);
                    if (merged.FirstRow == info.RowIndex && merged.FirstColumn == info.ColumnIndex) region = merged;
                }
                if (region != null)
                {
                    anchor.Row2 = region.LastRow + 1;
                    anchor.Col2 = region.LastColumn + 1;
                }
                IDrawing drawing = sheet.DrawingPatriarch ?? sheet.CreateDrawingPatriarch();
                IPicture picture = drawing.CreatePicture(anchor, Workbook.AddPicture(png.ToArray(), PictureType.PNG));
                if (region == null) picture.Resize();
                GetCell(sheet, info.RowIndex, info.ColumnIndex).RemoveCellComment();
            }
        }

        /// <summary>Writes every value at its row and column of the named sheet.</summary>
        public void SetDataByLocation(List<NPOIValue> values, string sheetName)
        {
            ISheet sheet = Workbook.GetSheet(sheetName);
            foreach (NPOIValue value in values)
            {
                SetValue(sheet, value);
            }
        }

        /// <summary>Writes every value at its row and column of the sheet the value names.</summary>
        public void SetDataByLocation(List<NPOIValue> values)
        {
            foreach (NPOIValue value in values)
            {
                SetValue(Workbook.GetSheet(value.SheetName), value);
            }
        }

        /// <summary>Shows (isShow true) or hides the rows firstRow to lastRow of the sheet.</summary>
        public void SetShowOrHide(string sheetName, int firstRow, int lastRow, bool isShow)
        {
            ISheet sheet = Workbook.GetSheet(sheetName);
            for (int r = firstRow; r <= lastRow; r++)
            {
                (sheet.GetRow(r) ?? sheet.CreateRow(r)).ZeroHeight = !isShow;
            }
        }

        /// <summary>Appends a copy of the sheet sourceSheetName under the name newSheetName.</summary>
        public void CopySheet(string sourceSheetName, string newSheetName)
        {
            ISheet copy = Workbook.CloneSheet(Workbook.GetSheetIndex(sourceSheetName));
            Workbook.SetSheetName(Workbook.GetSheetIndex(copy), newSheetName);
        }

        /// <summary>Numbers are written as numbers (rounded when RoundDigits is set), anything else as its text.</summary>
        private static void SetValue(ISheet sheet, NPOIValue value)
        {
            ICell cell = GetCell(sheet, value.Row, value.Column);
            if (value.Value == null)
            {
                cell.SetBlank();
                return;
            }
            TypeCode code = Convert.GetTypeCode(value.Value);
            if (code >= TypeCode.SByte && code <= TypeCode.Decimal && !(value.Value is Enum))
            {
                double number = Convert.ToDouble(value.Value);
                cell.SetCellValue(value.RoundDigits == Int32.MinValue ? number : Math.Round(number, value.RoundDigits));
            }
            else
            {
                cell.SetCellValue(value.Value.ToString());
            }
        }

        private static ICell GetCell(ISheet sheet, int row, int column)
        {
            IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
            return r.GetCell(column) ?? r.CreateCell(column);
        }
    }
}
