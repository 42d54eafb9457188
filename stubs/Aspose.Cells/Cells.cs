// Stands in for Aspose.Cells, a paid spreadsheet library that is not used here: only the members the program calls,
// doing the work with NPOI (load and save .xls/.xlsx, cells, styles, comments, pictures).
// Saving to a .pdf name writes a plain PDF that lists the text (formulas as their results) of every visible sheet, one line per row
// (Helvetica in WinAnsiEncoding; a sign outside it by its compatibility form, ℃ as °C, others as '?'); no layout, styles or pictures.
// License.SetLicense behaves as the library does when it finds no valid licence: it throws.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Aspose.Cells
{
    public class License
    {
        public void SetLicense(string licenseName)
        {
            if (!File.Exists(licenseName))
            {
                throw new FileNotFoundException("Cannot find license '" + licenseName + "'.", licenseName);
            }
            throw new InvalidOperationException("The license is not valid.");
        }
    }

    public class Workbook
    {
        internal IWorkbook Book;
        private readonly Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();

        public Workbook(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                Book = WorkbookFactory.Create(stream);
            }
            Worksheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Worksheets { get; }

        public void Save(string fileName)
        {
            if (Path.GetExtension(fileName).Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                SavePdf(fileName);
                return;
            }
            // Writes the format the workbook was loaded in, whatever the extension; Aspose.Cells
            // picks the format from the extension.
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                Book.Write(stream);
            }
        }

        /// <summary>One cell style per (original style, number format), so that many cells share few styles.</summary>
        internal ICellStyle StyleWithFormat(ICellStyle original, string format)
        {
            string key = original.Index + "|" + format;
            if (!styles.TryGetValue(key, out ICellStyle style))
            {
                style = Book.CreateCellStyle();
                style.CloneStyleFrom(original);
                style.DataFormat = Book.CreateDataFormat().GetFormat(format);
                styles[key] = style;
            }
            return style;
        }

        private void SavePdf(string fileName)
        {
            DataFormatter formatter = new DataFormatter();
            IFormulaEvaluator evaluator = Book.GetCreationHelper().CreateFormulaEvaluator();
            List<string> lines = new List<string>();
            for (int s = 0; s < Book.NumberOfSheets; s++)
            {
                if (Book.IsSheetHidden(s)) continue;
                ISheet sheet = Book.GetSheetAt(s);
                lines.Add(sheet.SheetName);
                foreach (IRow row in Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r)).Where(r => r != null))
                {
                    string text = string.Join("  ", row.Cells.Select(c => formatter.FormatCellValue(c, evaluator)).Where(t => t.Length > 0));
                    if (text.Length > 0) lines.Add(text);
                }
            }
            const int linesPerPage = 60;
            int pages = Math.Max(1, (lines.Count + linesPerPage - 1) / linesPerPage);
            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content stream for each page.
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pages).Select(p => (4 + 2 * p) + " 0 R")) + "] /Count " + pages + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            for (int p = 0; p < pages; p++)
            {
                StringBuilder content = new StringBuilder("BT /F1 10 Tf 40 800 Td 12 TL\n");
                foreach (string line in lines.Skip(p * linesPerPage).Take(linesPerPage))
                {
                    string safe = string.Concat(line.Select(c => char.IsControl(c) ? "?" : c > 255 ? c.ToString().Normalize(NormalizationForm.FormKC) : c.ToString()));
                    content.Append('(').Append(safe.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
                }
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * p) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            Encoding winAnsi = Encoding.GetEncoding(1252);
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                List<long> offsets = new List<long>();
                Action<string> write = text => { byte[] bytes = winAnsi.GetBytes(text); stream.Write(bytes, 0, bytes.Length); };
                write("%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(stream.Position);
                    write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                long xref = stream.Position;
                write("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
                write("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            }
        }
    }

    public class WorksheetCollection
    {
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>The sheet of that name, or null.</summary>
        public Worksheet this[string name]
        {
            get
            {
                ISheet sheet = workbook.Book.GetSheet(name);
                return sheet == null ? null : new Worksheet(workbook, sheet);
            }
        }

        public Worksheet this[int index]
        {
            get { return new Worksheet(workbook, workbook.Book.GetSheetAt(index)); }
        }

        /// <summary>Appends a copy of the named sheet and returns its index.</summary>
        public int AddCopy(string sheetName)
        {
            ISheet copy = workbook.Book.CloneSheet(workbook.Book.GetSheetIndex(sheetName));
            return workbook.Book.GetSheetIndex(copy);
        }
    }

    public class Worksheet
    {
        internal readonly Workbook Owner;
        internal readonly ISheet Sheet;

        internal Worksheet(Workbook owner, ISheet sheet)
        {
            Owner = owner;
            Sheet = sheet;
        }

        public string Name
        {
            // Set only in this stub; Aspose.Cells lets Worksheet.Name be read as well.
            set { Owner.Book.SetSheetName(Owner.Book.GetSheetIndex(Sheet), value); }
        }

        public bool IsVisible
        {
            // Set only in this stub; Aspose.Cells lets IsVisible be read as well.
            set { Owner.Book.SetSheetHidden(Owner.Book.GetSheetIndex(Sheet), value ? SheetState.Visible : SheetState.Hidden); }
        }

        public Cells Cells { get { return new Cells(this); } }

        /// <summary>The cell comments, in row then column order.</summary>
        public CommentCollection Comments
        {
            get { return new CommentCollection(Sheet.GetCellComments().Keys.OrderBy(a => a.Row).ThenBy(a => a.Column).Select(a => new Comment(a.Row, a.Column)).ToList()); }
        }

        public PictureCollection Pictures { get { return new PictureCollection(this); } }

        public void ClearComments()
        {
            foreach (CellAddress address in Sheet.GetCellComments().Keys.ToList())
            {
                Cells[address.Row, address.Column].Npoi.RemoveCellComment();
            }
        }
    }

    public class Cells
    {
        private readonly Worksheet worksheet;

        internal Cells(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        /// <summary>The cell at that place; it is created when missing.</summary>
        public Cell this[int row, int column]
        {
            get
            {
                IRow r = worksheet.Sheet.GetRow(row) ?? worksheet.Sheet.CreateRow(row);
                return new Cell(worksheet, r.GetCell(column) ?? r.CreateCell(column));
            }
        }

        /// <summary>Index of the last row that holds cells; -1 when the sheet is empty.</summary>
        public int MaxRow
        {
            get { return worksheet.Sheet.PhysicalNumberOfRows == 0 ? -1 : worksheet.Sheet.LastRowNum; }
        }

        /// <summary>The last cell of the last row, or null when the sheet is empty.</summary>
        public Cell LastCell
        {
            get
            {
                IRow row = MaxRow < 0 ? null : worksheet.Sheet.GetRow(MaxRow);
                return row == null || row.LastCellNum < 1 ? null : this[MaxRow, row.LastCellNum - 1];
            }
        }

        public RowCollection Rows { get { return new RowCollection(worksheet.Sheet); } }
    }

    public class RowCollection
    {
        private readonly ISheet sheet;

        internal RowCollection(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public Row this[int index]
        {
            get { return new Row(sheet.GetRow(index) ?? sheet.CreateRow(index)); }
        }
    }

    public class Row
    {
        private readonly IRow row;

        internal Row(IRow row)
        {
            this.row = row;
        }

        /// <summary>Height in points.</summary>
        public double Height
        {
            get { return row.HeightInPoints; }
            set { row.HeightInPoints = (float)value; }
        }
    }

    public class Cell
    {
        private readonly Worksheet worksheet;
        internal readonly ICell Npoi;

        internal Cell(Worksheet worksheet, ICell cell)
        {
            this.worksheet = worksheet;
            Npoi = cell;
        }

        public int Row { get { return Npoi.RowIndex; } }
        public int Column { get { return Npoi.ColumnIndex; } }
        public string StringValue { get { return new DataFormatter().FormatCellValue(Npoi); } }

        public void PutValue(string value) { Npoi.SetCellValue(value); }
        public void PutValue(double value) { Npoi.SetCellValue(value); }

        public Style GetStyle() { return new Style { Custom = Npoi.CellStyle.GetDataFormatString() }; }

        public void SetStyle(Style style)
        {
            Npoi.CellStyle = worksheet.Owner.StyleWithFormat(Npoi.CellStyle, style.Custom);
        }

        /// <summary>The merged range this cell lies in, or null when it is not merged.</summary>
        public Range GetMergedRange()
        {
            for (int i = 0; i < worksheet.Sheet.NumMergedRegions; i++)
            {
                CellRangeAddress region = worksheet.Sheet.GetMergedRegion(i);
                if (region.IsInRange(Row, Column))
                {
                    return new Range { ColumnCount = region.LastColumn - region.FirstColumn + 1 };
                }
            }
            return null;
        }
    }

    public class Style
    {
        /// <summary>The number format, e.g. "#,##0.00".</summary>
        public string Custom { get; set; }
    }

    public class Range
    {
        public int ColumnCount { get; internal set; }
    }

    public class Comment
    {
        internal Comment(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public int Row { get; }
        public int Column { get; }
    }

    public class CommentCollection
    {
        private readonly List<Comment> comments;

        internal CommentCollection(List<Comment> comments)
        {
            this.comments = comments;
        }

        public int Count { get { return comments.Count; } }
        public Comment this[int index] { get { return comments[index]; } }
    }

    public class PictureCollection
    {
        private readonly Worksheet worksheet;

        internal PictureCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        /// <summary>Places the picture over the cells from the upper-left to the lower-right corner given.</summary>
        public void Add(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn, string fileName)
        {
            Add(upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn, new MemoryStream(File.ReadAllBytes(fileName)));
        }

        /// <summary>
        /// Returns nothing in this stub; Aspose.Cells' PictureCollection.Add returns the index of
        /// the new picture.
        /// </summary>
        public void Add(int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn, Stream stream)
        {
            MemoryStream png = new MemoryStream();
            using (Image image = Image.FromStream(stream))
            {
                image.Save(png, ImageFormat.Png);
            }
            IWorkbook book = worksheet.Owner.Book;
            int index = book.AddPicture(png.ToArray(), PictureType.PNG);
            IClientAnchor anchor = book.GetCreationHelper().CreateClientAnchor();
            anchor.Row1 = upperLeftRow;
            anchor.Col1 = upperLeftColumn;
            anchor.Row2 = lowerRightRow;
            anchor.Col2 = lowerRightColumn;
            (worksheet.Sheet.DrawingPatriarch ?? worksheet.Sheet.CreateDrawingPatriarch()).CreatePicture(anchor, index);
        }
    }
}
