/*
 * Exports measurement tables and chart snapshots as CSV text, spreadsheet XML, or binary .xls
 * workbooks built from template files. The CSV and XML paths split large tables at the
 * MAX_EXPORTROWS boundary into numbered part files or cloned worksheets, and the XML path fills a
 * Row template whose Data cells carry #EXCELPARAM# placeholders. The .xls paths open an existing
 * template and write header values beside key cells found by GetCellByValue and
 * GetCellByCellAndXY. They then append data rows to the numbered data sheets, save, and reopen the
 * file to hide the unused data sheets up to number 10. Picture exports turn each WPF BitmapSource
 * into BMP bytes, then either draw the images in preset row bands or place them at cells marked by
 * comments, as CheckIsTheTemplateVersion decides. Most workbook methods overwrite the file they
 * read, and they log exceptions instead of passing them to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Data.OleDb;
using System.Drawing;
using BrareLia.BizLogic;
using BrareLia.Controls;
using BrareLia.DataAccess;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using BrareLia.Leak;

/*
 * 备注:目前使用Excel另存的CSV格式,2010可以正常打开,2013打开每行最后一列后会有一个多余的"  "2个空格
 * 这个的产生原因与正常数据无关,生成一个CSV文件的时候,就会有,使用Excel进行测试,新建工作簿输入一行数据选中另存为CSV,至使存在这个问题
 */

namespace BrareLia.Base
{
    using System.Drawing.Imaging;
    using System.Xml.XPath;

    using LanguageSelect;

    using Selbera.Comm.Devices.PGC2;
    using Selbera.NPOI;
    using Selbera.NPOI.Excel;
    using Selbera.DynamicDataDisplay.NPOI.Excel;

    using NPOI.HSSF.UserModel;
    using NPOI.SS.UserModel;
    using NPOI.SS.Util;
    using NPOI.XSSF.UserModel;

    /// <summary>
    /// Holds only static members; the list separator and the stored CSV base name are the only
    /// state kept between calls, and no workbook or stream outlives the call that opened it.
    /// </summary>
    public class ExcelExportTools
    {
        /// <summary>
        ///  多少行进行一次分表
        /// </summary>
        public const int MAX_EXPORTROWS = 65000;

        /// <summary>
        /// Buffer size passed to the CSV StreamWriter, 512 × 1024 = 524288 characters, so rows
        /// collect in memory between the periodic flushes instead of reaching the disk field by
        /// field.
        /// </summary>
        public const int EXPORT_BUFFER = 512 * 1024;

        /// <summary>
        /// 保存当然系统设置的行分隔符
        /// </summary>
        private static string currentInfoListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;

        /// <summary>
        /// 原始保存的文件名
        /// </summary>
        private static string exportFileName = string.Empty;

        /// <summary>
        /// DataTable导出为CSV文件
        /// </summary>
        /// <remarks>
        /// 执行的数据都将导出为CSV文件内的数据
        /// 若不传递导出列索引，则使用全部列导出
        /// </remarks>
        /// <param name="dt">需要导出的数据</param>
        /// <param name="exportColumns">需要导出的列名称,若不传递则导出全部列</param>
        /// <param name="exportPath">导出csv文件的路径</param>
        /// <returns>导出结果</returns>
        public static bool DataTableToCSV(DataTable dt, DataTable unregularData, string[] exportColumns, string exportPath)
        {
            // Only this public entry checks for data; the private overload relies on it, so an
            // empty or null table throws before any CSV file is created or truncated.
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new Exception("No found any export data!");
            }

            // The base name goes into the shared static field so every recursive call can build
            // sibling part names from it; a later export overwrites it. For C:\out\log.csv it
            // holds log, and the part files become log.part.2.csv, log.part.3.csv and so on in the
            // same folder.
            exportFileName = Path.GetFileNameWithoutExtension(exportPath);

            // Starts at row 0; the private overload calls itself once for each extra part file and
            // returns true only after the last part is written, so the caller sees one result for
            // the whole split export.
            return DataTableToCSV(dt, unregularData, exportColumns, exportPath, 0);
        }

        /// <summary>
        /// DataTable导出为CSV文件
        /// </summary>
        /// <remarks>
        /// 执行的数据都将导出为CSV文件内的数据
        /// 若不传递导出列索引，则使用全部列导出
        /// </remarks>
        /// <param name="dt">需要导出的数据</param>
        /// <param name="exportColumns">需要导出的列名称,若不传递则导出全部列</param>
        /// <param name="exportPath">导出csv文件的路径</param>
        /// <param name="currRowIndex">当前写入的数据集索引</param>
        /// <returns>导出结果</returns>
        private static bool DataTableToCSV(DataTable dt, DataTable unregularData, string[] exportColumns, string exportPath, int currRowIndex)
        {
            bool isError = false;//是否需要分页写入下一个文件
            

            // ToUpper makes the extension test case-insensitive, so .csv and .CSV both pass; the
            // part paths built further down always end in .csv and pass this check in the
            // recursive calls too.
            if (Path.GetExtension(exportPath).ToUpper().Equals(".CSV") == false)
            {
                throw new Exception("Export file's extension must be csv!");
            }

            // Only a longer list is rejected; a shorter one exports just the named columns in the
            // given order, and a name that is not a column of dt throws later from the row
            // indexer.
            if (exportColumns != null && exportColumns.Length > dt.Columns.Count)
            {
                throw new Exception("The export column array's length is more than datatable's length!");
            }
            
            // Append false truncates any existing file at this path; Encoding.UTF8 writes a
            // byte-order mark at the start of each part file, so every part opens as UTF-8 on its
            // own.
            StreamWriter sw = new StreamWriter(exportPath, false, Encoding.UTF8, EXPORT_BUFFER);
            // AutoFlush stays off so writes gather in the large buffer; the explicit Flush calls
            // in the loop and after it decide when text reaches the disk.
            sw.AutoFlush = false;

            #region 若未设置需要导出的列名,则全部导出

            // An empty array is treated like null, so both export every column of dt in table
            // order; this runs again in each recursive call but yields the same list.
            if (exportColumns == null || exportColumns.Length == 0)
            {
                List<string> columns = new List<string>();
                foreach (DataColumn dc in dt.Columns)
                {
                    columns.Add(dc.ColumnName);
                }

                exportColumns = columns.ToArray();
            }

            #endregion

            // Free-form rows are written at the top of every part file, since each recursive call
            // passes through this block again; each cell is quoted and joined with the culture
            // list separator.
            if (unregularData != null)
            {
                for (int i = 0; i < unregularData.Rows.Count; i++)
                {
                    for (int n = 0; n < unregularData.Columns.Count; n++)
                    {
                        // These values use their default ToString inside double quotes as they
                        // are; the DateTime formatting applied to the main rows below does not
                        // apply here.
                        sw.Write("\"" + unregularData.Rows[i][n] + "\"");
                        if (n < unregularData.Columns.Count - 1)
                        {
                            sw.Write(currentInfoListSeparator);
                        }
                    }

                    sw.Write(sw.NewLine);
                }
            }


            #region 如果无法读取更多至时,开始换页

            // The loop variable is the parameter itself, so a recursive call resumes exactly at
            // the row index where the previous part stopped, and no row is written twice.
            for (; currRowIndex < dt.Rows.Count; currRowIndex++)
            {
                for (int i = 0; i < exportColumns.Length; i++)
                {
                    // DBNull becomes an empty quoted field, so every line keeps the same number of
                    // fields even when values are absent.
                    if (!Convert.IsDBNull(dt.Rows[currRowIndex][exportColumns[i]]))
                    {
                        if (dt.Rows[currRowIndex][exportColumns[i]] is DateTime)
                        {
                            DateTime dtme = (DateTime)dt.Rows[currRowIndex][exportColumns[i]];
                            // Dates use the application-wide MainForm.DateTimeFormat rather than
                            // the culture default, so the date text is the same in every part
                            // file.
                            sw.Write("\"" + dtme.ToString(MainForm.DateTimeFormat) + "\"");
                        }
                        else
                        {
                            sw.Write("\"" + dt.Rows[currRowIndex][exportColumns[i]].ToString() + "\"");
                        }
                    }
                    else
                    {
                        sw.Write("\"\"");
                    }
                    // The separator is written only between fields, so a line has
                    // exportColumns.Length − 1 separators and none at the end; with three columns
                    // a line reads "a";"b";"c" under a semicolon culture.
                    if (i < exportColumns.Length - 1)
                    {
                        //兼容导出到csv文件后的数据可以在Excel
                        sw.Write(currentInfoListSeparator);
                    }
                }

                // Each data row ends with the writer's NewLine, the same line break used after the
                // free-form rows above.
                sw.Write(sw.NewLine);

                /**
                 * 计数达到100次后,flush,不让其要保存的数据慢慢积累
                 * */
                if (currRowIndex % 100 == 0)
                {
                    // Flushes after rows 0, 100, 200 and so on, which limits how much text waits
                    // in the buffer at any time.
                    sw.Flush();
                }

                //处理分页
                if (currRowIndex % MAX_EXPORTROWS == 0 && currRowIndex != 0 && currRowIndex + 1 != dt.Rows.Count)
                {
                    // The boundary row was already written to this part, so the index moves past
                    // it before leaving; the first part therefore holds rows 0 to 65000, that is
                    // 65001 rows. Row 0 and the table's final row never trigger a split, so a
                    // table of exactly 65001 rows stays in one file.
                    ++currRowIndex;
                    isError = true;
                    break;
                }
            }
            // Flush and Close push the tail of the buffer to disk and release the file before the
            // next part file is opened by the recursive call.
            sw.Flush();
            sw.Close();
            #endregion
            if (isError)
            {
                // The part number comes from the next row index. With 130002 rows the first stop
                // gives 65001 / 65000 + 1 = 2 and log.part.2.csv; the second stops at row 130000
                // with index 130001, giving 3 and log.part.3.csv, which holds only row 130001.
                int parseNum = currRowIndex / MAX_EXPORTROWS + 1;

                //替换PATH
                string newPath = Path.GetDirectoryName(exportPath) + "\\" + exportFileName + ".part." + parseNum + ".csv";

                //递归写入
                return DataTableToCSV(dt, unregularData, exportColumns, newPath, currRowIndex);
            }
            else
            {
                // Reached only by the call that writes the final part, so true travels back up
                // through every level of the recursion.
                return true;
            }
        }

        /// <summary>
        /// DataTable导出为Excel2003的Xml格式
        /// </summary>
        /// <remarks>
        /// 执行的数据都将导出为第一张sheet内的数据
        /// 转换规则如下:
        /// 1.若未填充导出的列明,则使用全部列字符用于导出
        /// 2.若需要修改Excel文件的格式,则自行编辑Excel的sheet,将它按照模板保存后,datatable会去找到对应的单元格,并创建它作为值
        /// 3.若未升级模板,则不支持该功能
        /// </remarks>
        /// <param name="dt">导出的数据</param>
        /// <param name="exportPath">导出文件路径</param>
        /// <returns>执行结果</returns>
        public static bool DataTableToExcelXml(DataTable dt, string exportPath)
        {
            // Passing null for the column list makes the three-argument overload export every
            // column of dt in table order.
            return ExcelExportTools.DataTableToExcelXml(dt, null, exportPath);
        }
        public static bool DataTableToExcelXml(DataTable dt, string[] exportColumns, string exportPath)
        {
            // Throws rather than returning false on empty data, so a caller sees either true or an
            // exception, never false.
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new Exception("No found any export data!");
            }

            // The file at exportPath is both the template and the output: it is loaded below and
            // later saved back over itself.
            if (Path.GetExtension(exportPath).ToUpper().Equals(".XML") == false)
            {
                throw new Exception("The file's extension must be xml!");
            }

            #region 若未设置需要导出的列名,则全部导出

            // As in the CSV export, an empty array counts as no selection and every column of dt
            // is exported.
            if (exportColumns == null || exportColumns.Length == 0)
            {
                List<string> columns = new List<string>();
                foreach (DataColumn dc in dt.Columns)
                {
                    columns.Add(dc.ColumnName);
                }

                exportColumns = columns.ToArray();
            }

            #endregion

            XmlDocument doc = new XmlDocument();
            // With no resolver set, loading does not fetch DTDs or other external resources the
            // template may name.
            doc.XmlResolver = null;
            // The XML spreadsheet template must already exist at exportPath; Load throws when the
            // file is absent or not well-formed XML.
            doc.Load(exportPath);

            // workbook 
            XmlNode workbook = CheckTemplates(GetXmlNode(doc, "Workbook"));

            // GetXmlNode compares full element names, prefix included, so the template needs
            // exactly Workbook at the root with DocumentProperties and Worksheet under it, then
            // Table, RowTemplates and Row; CheckTemplates turns any absent one into an exception.
            XmlNode documentProperties = CheckTemplates(GetXmlNode(workbook, "DocumentProperties"));

            // LastSaved is optional, which is why this lookup alone is not wrapped in
            // CheckTemplates.
            XmlNode lastSave = GetXmlNode(documentProperties, "LastSaved");
            if (lastSave != null)
            {
                // T and Z are literal characters in the format string, so local time is written
                // with a Z suffix and no conversion to UTC.
                lastSave.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ssZ");
            }

            // Only the first Worksheet child is filled directly; further sheets are clones added
            // during the split.
            XmlNode worksheet = CheckTemplates(GetXmlNode(workbook, "Worksheet"));

            XmlNode table = CheckTemplates(GetXmlNode(worksheet, "Table"));

            XmlNode rowTemlates = CheckTemplates(GetXmlNode(table, "RowTemplates"));

            // The first Row inside RowTemplates is the pattern for every data row; its Data cells
            // hold the placeholders built by NormalParam.
            XmlNode row = CheckTemplates(GetXmlNode(rowTemlates, "Row"));

            // Cloned before RowTemplates is detached, so the copy survives the removal and can be
            // cloned again for each data row.
            XmlNode rowTemplate = row.Clone();

            // Removing the template block keeps the placeholder row out of the saved file and out
            // of the sheet clone taken next.
            table.RemoveChild(rowTemlates);

            // Taken after the removal and before any data row is added, so each new sheet starts
            // with the template's own rows and no data.
            XmlNode sheetTemplate = worksheet.Clone();

            // Counter for ss:ExpandedRowCount, starting at 1 for the template's first row; the
            // first data row raises it to 2.
            int rowCount = 1;
            #region 导出数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A fresh clone per row, because SetDataColumnValue overwrites the placeholder
                // text in the node it is given.
                XmlNode newRow = rowTemplate.Clone();

                // Fill in the cells in a row.
                for (int m = 0; m < exportColumns.Length; m++)
                {
                    // Going through dt.Columns[...] means a name that is not a column of dt gives
                    // null here and throws before any cell of this row is touched.
                    SetDataColumnValue(newRow, dt.Rows[i], dt.Columns[exportColumns[m]].ColumnName);
                }

                // Appended to the current sheet's Table, which the split below may replace with
                // the Table of a freshly cloned sheet.
                table.AppendChild(newRow);

                // The template's Table element must carry ss:ExpandedRowCount; the value is
                // rewritten after every row, so it is right whenever the loop ends.
                table.Attributes["ss:ExpandedRowCount"].Value = Convert.ToString(++rowCount);

                // The sheet split follows the same boundary rule as the CSV export. The new sheet
                // name comes from the next row index. For example, i of 65000 gives the next index
                // 65001, giving "Sheet2".
                if (i % MAX_EXPORTROWS == 0 && i != 0 && i + 1 != dt.Rows.Count)
                {
                    int sheetIndex = (i + 1) / MAX_EXPORTROWS + 1;

                    // Cloned from sheetTemplate rather than from the filled sheet, so the new
                    // sheet carries none of the previous sheet's data rows.
                    XmlNode sheet = sheetTemplate.Clone();
                    // The Worksheet element must carry an ss:Name attribute; the clone keeps the
                    // template's name until it is set here.
                    sheet.Attributes["ss:Name"].Value = "Sheet" + sheetIndex;

                    // Appended after the existing children of Workbook, so added sheets follow the
                    // first in creation order.
                    workbook.AppendChild(sheet);

                    // From here rows go to the new sheet's Table; row i itself stayed on the
                    // previous sheet, so the first sheet holds rows 0 to 65000.
                    table = CheckTemplates(GetXmlNode(sheet, "Table"));

                    // Restarts the count for the new sheet's own ss:ExpandedRowCount.
                    rowCount = 1;
                }
            }
            #endregion
            // Saves over the template file that was loaded, so exportPath ends up holding the
            // filled workbook.
            doc.Save(exportPath);
            return true;
        }

        /// <summary>
        /// 将DataTable转换为带模板Excel格式数据
        /// </summary>
        /// <param name="regularData"></param>
        /// <param name="unregularData"></param>
        /// <param name="exportColumns"></param>
        /// <param name="exportPath"></param>
        public static bool DataTableToExcelXml(DataTable regularData, DataTable unregularData, string[] exportColumns, string exportPath)
        {
            // Only regularData is checked; unregularData is read below with no null test, so
            // callers must pass a table, even an empty one.
            if (regularData == null || regularData.Rows.Count == 0)
            {
                throw new Exception("No found any export data!");
            }

            // Same rule as the other XML overloads: the file at exportPath is both the template
            // and the output.
            if (Path.GetExtension(exportPath).ToUpper().Equals(".XML") == false)
            {
                throw new Exception("The file's extension must be xml!");
            }



            #region 若未设置需要导出的列名,则全部导出

            // An empty or null selection exports every column of regularData.
            if (exportColumns == null || exportColumns.Length == 0)
            {
                List<string> columns = new List<string>();
                foreach (DataColumn dc in regularData.Columns)
                {
                    columns.Add(dc.ColumnName);
                }

                exportColumns = columns.ToArray();
            }

            #endregion
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            // Loading uses no resolver, so only the template file itself is read.
            doc.Load(exportPath);
            // workbook 
            XmlNode workbook = CheckTemplates(GetXmlNode(doc, "Workbook"));

            XmlNode documentProperties = CheckTemplates(GetXmlNode(workbook, "DocumentProperties"));

            XmlNode lastSave = GetXmlNode(documentProperties, "LastSaved");
            if (lastSave != null)
            {
                lastSave.InnerText = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ssZ");
            }

            XmlNode worksheet = CheckTemplates(GetXmlNode(workbook, "Worksheet"));

            XmlNode table = CheckTemplates(GetXmlNode(worksheet, "Table"));

            XmlNode rowTemlates = CheckTemplates(GetXmlNode(table, "RowTemplates"));

            XmlNode row = CheckTemplates(GetXmlNode(rowTemlates, "Row"));

            // As in the other overload, the row pattern is cloned before RowTemplates is removed
            // from the table.
            XmlNode rowTemplate = row.Clone();

            table.RemoveChild(rowTemlates);

            //统计模板中已有的行
            int startedRows = 0;
            // Counted after RowTemplates is removed, so only rows the template itself shows are
            // included; the name test ignores case.
            foreach (XmlNode item in table.ChildNodes)
            {
                if (item.Name.ToLower().Equals("row"))
                {
                    startedRows++;
                }
            }

            #region 导出数据
            // Each unregularData row is a search-and-replace pair: column 0 is the text to find
            // and column 1 the replacement, XML-escaped so characters such as < or & keep the
            // markup valid; a pair ("#SN#", "A&B") turns #SN# into A&amp;B.
            for (int i = 0; i < unregularData.Rows.Count; i++)
            {
                // Replacing InnerXml reparses the whole Table and rebuilds its children, and every
                // occurrence changes, attribute values included. The search text is matched
                // against serialized XML, so it must be given in escaped form. This runs before
                // sheetTemplate is cloned, so added sheets carry the replaced text too.
                table.InnerXml = table.InnerXml.Replace(unregularData.Rows[i][0].ToString(), System.Security.SecurityElement.Escape(unregularData.Rows[i][1].ToString()));
            }

            XmlNode sheetTemplate = worksheet.Clone();

            // Starts from the template's row count, so ss:ExpandedRowCount ends as template rows
            // plus data rows; with 5 template rows the first data row sets it to 6.
            int rowCount = startedRows;

            for (int i = 0; i < regularData.Rows.Count; i++)
            {
                XmlNode newRow = rowTemplate.Clone();

                // Fill in the cells in a row.
                for (int m = 0; m < exportColumns.Length; m++)
                {
                    // Fills the placeholders of each exported column in the fresh row clone, one
                    // column at a time.
                    SetDataColumnValue(newRow, regularData.Rows[i], regularData.Columns[exportColumns[m]].ColumnName);
                }

                table.AppendChild(newRow);

                // Rewritten after every appended row so the count stays right even if the loop
                // ends on this row.
                table.Attributes["ss:ExpandedRowCount"].Value = Convert.ToString(++rowCount);

                // Same boundary rule as the CSV export: the first sheet takes rows 0 to 65000 and
                // each later sheet 65000 rows.
                if (i % MAX_EXPORTROWS == 0 && i != 0 && i + 1 != regularData.Rows.Count)
                {
                    int sheetIndex = (i + 1) / MAX_EXPORTROWS + 1;

                    XmlNode sheet = sheetTemplate.Clone();
                    sheet.Attributes["ss:Name"].Value = "Sheet" + sheetIndex;

                    workbook.AppendChild(sheet);

                    table = CheckTemplates(GetXmlNode(sheet, "Table"));

                    // Each new sheet is a clone of the filled template, so it already holds
                    // startedRows rows before its first data row.
                    rowCount = startedRows;
                }
            }
            #endregion


            // Written over the template file that was loaded at the start.
            doc.Save(exportPath);
            return true;


        }
        /// <summary>
        /// Scans the row's direct children, takes each one's first Data child and compares its text
        /// with the column's placeholder. Only the first matching cell is filled, since the method
        /// returns there, so a placeholder repeated within one row is replaced once; a column with
        /// no matching cell leaves the row unchanged.
        /// </summary>
        private static void SetDataColumnValue(XmlNode rowDataNode, DataRow dr, string columnName)
        {
            foreach (XmlNode node in rowDataNode.ChildNodes)
            {
                XmlNode data = ExcelExportTools.GetXmlNode(node, "Data");
                if (data != null && data.InnerText.Equals(NormalParam(columnName)))
                {
                    #region 值的处理方式
                    // DBNull clears the placeholder to an empty cell so no marker text is left in
                    // the output.
                    if (!Convert.IsDBNull(dr[columnName]))
                    {
                        if (dr[columnName] is DateTime)
                        {
                            DateTime dtcol = (DateTime)dr[columnName];
                            // Dates use MainForm.XmlSheetDateTimeFormat, a different setting from
                            // the one the CSV export uses.
                            data.InnerText = dtcol.ToString(MainForm.XmlSheetDateTimeFormat);
                        }
                        else
                        {
                            // Other types go through ToString, so numbers follow the current
                            // culture's formatting.
                            data.InnerText = dr[columnName].ToString();
                        }
                    }
                    else
                    {
                        data.InnerText = string.Empty;
                    }
                    #endregion

                    return;
                }
            }
        }
        /// <summary>
        /// 生成需要替换的正则匹配标识
        /// </summary>
        /// <param name="paramName"></param>
        /// <returns></returns>
        private static string NormalParam(string paramName)
        {
            // Placeholder text is the column name between two #EXCELPARAM# markers; for a column
            // Pressure the cell must hold exactly #EXCELPARAM#Pressure#EXCELPARAM#, because the
            // match is an exact string comparison.
            return string.Format("#EXCELPARAM#{0}#EXCELPARAM#", paramName);
        }

        #region 操作helper
        /// <summary>
        /// Turns a failed lookup into one exception with a fixed message and returns the node, so
        /// lookups can be nested in a single expression.
        /// </summary>
        private static XmlNode CheckTemplates(XmlNode node)
        {
            if (node == null)
            {
                throw new Exception("Xml Templates invalid!");
            }

            return node;
        }

        /// <summary>
        /// Searches only the document's top-level children, such as the declaration and the root
        /// element, and returns the first with this exact name, or null.
        /// </summary>
        private static XmlNode GetXmlNode(XmlDocument doc, string nodeName)
        {
            foreach (XmlNode item in doc.ChildNodes)
            {
                if (item.Name.Equals(nodeName))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks one level down only and returns the first child whose Name matches exactly, case
        /// and prefix included, or null.
        /// </summary>
        private static XmlNode GetXmlNode(XmlNode node, string nodeName)
        {
            foreach (XmlNode item in node.ChildNodes)
            {
                if (item.Name.Equals(nodeName))
                {
                    return item;
                }
            }

            return null;
        }
        #endregion
        /// <summary>
        /// 将DataTable中数据写入到Excel中
        /// 已用  使用NPOI组件
        /// </summary>
        /// <param name="Table760ChannelInfo"></param>
        /// <param name="regulardatatable"></param>
        /// <param name="Table760Info">single表格对应的数据</param>
        /// <param name="exportColumns">需要导出DataTable中的哪些数据,导出Excel列</param>
        /// <param name="fileName"></param>
        /// <param name="witchOne"></param>
        public static void DataTableToExcelbook(DataTable Table760ChannelInfo, DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            // Empty data or an absent template returns at once, leaving the file untouched and
            // sheetCount as the caller passed it.
            if (regulardatatable == null || regulardatatable.Rows.Count == 0 || !File.Exists(fileName))
            {
                return;
            }
            //指定模板文件 
            string fname = fileName;

            // The Jet 4.0 OLE DB provider opens the .xls template as a database; Excel 8.0 selects
            // the binary workbook format, and HDR=NO treats every row as data and names the
            // columns F1, F2 and so on, which ExecuteSheetUpdate relies on.
            string connetionStr = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties='Excel 8.0;HDR=NO;'", fname);
            OleDbConnection conn = new OleDbConnection(connetionStr);

            try
            {
                // Total data rows; the sheet count and the insert loop both work from this value.
                int length = regulardatatable.Rows.Count;

                #region 如果sheet中不存在指定的Export所指定的列,则将全部写入
                // Here only null selects all columns; an empty array is kept as given.
                if (exportColumns == null)
                {
                    List<string> columns = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        columns.Add(dc.ColumnName);
                    }

                    exportColumns = columns.ToArray();
                }
                #endregion

                // Opens the template itself; the connection must be closed again before the NPOI
                // stage reads the same file.
                conn.Open();
                OleDbCommand cmd = new OleDbCommand();
                cmd.Connection = conn;

                #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本
                int intMaxRows = MAX_EXPORTROWS;
                // Number of data sheets at 65000 rows each, rounded up: 1 to 65000 rows give 1,
                // 65001 give 2, 130001 give 3. The caller receives it through the ref parameter
                // even if a later step fails.
                sheetCount = (length - 1) / intMaxRows + 1;
                int ICurrentSheetRowIndex = 0;
                for (int itableindex = 0; itableindex < sheetCount; itableindex++)
                {
                    // Data sheets are Sheet1$, Sheet2$ and so on; the $ suffix is how the provider
                    // names a worksheet, and Sheet0$ holds the header keys.
                    string sheetName = string.Format("Sheet{0}$", itableindex + 1);
                    cmd.Parameters.Clear();
                    // Reads the sheet to learn its column count and types, which getInsertSQL uses
                    // to fill columns beyond the exported ones.
                    cmd.CommandText = string.Format("Select * from [{0}]", sheetName);
                    OleDbDataAdapter oda = new OleDbDataAdapter(cmd);
                    DataTable tableData = new DataTable();

                    int readrows = oda.Fill(tableData);

                    if (readrows == 0)
                    {
                        // A sheet that reads no rows is skipped without inserting;
                        // ICurrentSheetRowIndex does not move, so the next sheet starts where the
                        // last filled one stopped.
                        continue;
                    }

                    // The header updates sit inside the sheet loop, so they repeat for every data
                    // sheet that has rows, writing the same values each time.
                    if (Table760ChannelInfo != null && Table760ChannelInfo.Rows.Count > 0)
                    {
                        // The width check gives the same answer on every pass, so a channel table
                        // not exactly 7 columns wide ends the export at the first non-empty sheet,
                        // before any row is inserted; the finally still closes the connection, and
                        // no sheets are hidden.
                        if (Table760ChannelInfo.Columns.Count != 7)
                        {
                            return;
                        }

                        for (int i = 0; i < Table760ChannelInfo.Rows.Count; i++)
                        {
                            string range = "";//范围
                            // Columns 2 and 3 are the two ends of the range, joined with a hyphen
                            // only when both are non-empty: 0 and 100 give 0-100, while one blank
                            // end leaves the range empty.
                            string temp1 = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][2].ToString());
                            string temp2 = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][3].ToString());
                            if (!string.IsNullOrEmpty(temp1) && !string.IsNullOrEmpty(temp2))
                            {
                                range = temp1 + "-" + temp2;
                            }
                            string chanelname = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][5].ToString());//通道名称
                            string chaneluinit = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][4].ToString());//通道单位

                            // Keys are numbered from 1 in channel order: the first row writes
                            // Channel1Range, Channel1Name and Channel1Unit into F2 beside those
                            // keys in F1. A key the sheet lacks updates no rows, and the count is
                            // not checked.
                            int affectRowsCount1 = ExecuteSheetUpdate(cmd, range, "Channel" + (i + 1).ToString() + "Range");
                            int affectRowsCount2 = ExecuteSheetUpdate(cmd, chanelname, "Channel" + (i + 1).ToString() + "Name");
                            int affectRowsCount3 = ExecuteSheetUpdate(cmd, chaneluinit, "Channel" + (i + 1).ToString() + "Unit");
                        }
                    }
                    #region 写入CSV列定义数据
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {

                            // Table760Info rows are key/value pairs: column 0 names the F1 key and
                            // column 1 is the value, with single quotes removed first.
                            string value = Table760Info.Rows[i][1].ToString();
                            string newvalue = value.Replace("'", null);

                            int affectRows = ExecuteSheetUpdate(cmd, newvalue, Table760Info.Rows[i][0].ToString());
                        }
                    }

                    #endregion

                    #region 插入数据

                    // Each sheet takes at most 65000 rows; ICurrentSheetRowIndex carries over
                    // between sheets, so with 70000 rows Sheet1 gets rows 0 to 64999 and Sheet2
                    // rows 65000 to 69999.
                    for (int i = 0; i < intMaxRows; i++)
                    {
                        if (ICurrentSheetRowIndex >= length)
                        {
                            break;
                        }

                        // getInsertSQL clears and refills cmd.Parameters, which also drops the
                        // value and key left by ExecuteSheetUpdate.
                        string insertsql = getInsertSQL(regulardatatable, ICurrentSheetRowIndex, sheetName, exportColumns, tableData, cmd.Parameters);
                        ICurrentSheetRowIndex++;
                        cmd.CommandText = insertsql;
                        int affectRowCount = cmd.ExecuteNonQuery();
                    }
                    #endregion
                }

                #endregion

                #region 不知道为何,打开文件时,总会写入10个sheet,将写入11-10=1-10这些为隐藏页为透明,不影响显示
                // Recomputed from the same inputs, so sheetCount equals the value used for the
                // inserts.
                intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;

                //将系统用不到的sheet进行隐藏 否则无法打开 2K可以打开 2007不能打开 20140331
                conn.Close();
                HSSFWorkbook hssfworkbook;
                // Reads the whole file into memory; FileShare.Delete lets other code delete the
                // file while this stream is open.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);
                    // Hides each data sheet after the last one used, up to Sheet10: with
                    // sheetCount 2, Sheet3 to Sheet10 are hidden, and with 10 or more nothing is.
                    // The template is expected to contain all ten.
                    for (int a = sheetCount + 1; a <= 10; a++)
                    {
                        ISheet sheet = hssfworkbook.GetSheet("Sheet" + a);
                        int count = hssfworkbook.GetSheetIndex(sheet);
                        hssfworkbook.SetSheetHidden(count, true);
                    }
                }

                // FileMode.Create truncates the template and writes the whole in-memory workbook
                // back over it.
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook.Write(file);
                file.Close();
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are logged only; the caller cannot tell a failed export from a finished
                // one.
                LogWrapper.Exception(ex);
            }
            finally
            {
                // Runs after every return path inside the try, releasing the connection and the
                // file it holds.
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// 以参数方式更新Sheet0中F1为指定键的F2单元格
        /// </summary>
        /// <param name="cmd">OleDb命令</param>
        /// <param name="value">写入的值</param>
        /// <param name="key">F1列中的键</param>
        /// <returns>影响的行数</returns>
        private static int ExecuteSheetUpdate(OleDbCommand cmd, string value, string key)
        {
            // OleDb binds ? markers by position, not by name, so the value must be added before
            // the key; the names are only labels. F1 and F2 are the first two columns of Sheet0
            // under HDR=NO.
            cmd.CommandText = "update  [Sheet0$] set F2=? where F1=?";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@value", value);
            cmd.Parameters.AddWithValue("@key", key);
            // Returns the number of rows whose F1 equals the key; 0 means Sheet0 has no such key.
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 根据表格名称,导出的列,进行处理,生成一个可以在指定的列写入指定数据的OleDb写入的SQL脚本
        /// </summary>
        /// <param name="table">DataTable数据</param>
        /// <param name="rowIndex">DataTable数据的行索引</param>
        /// <param name="sheetName">Excel操作的名称</param>
        /// <param name="exportColumns">需要写入到Excel中的列</param>
        /// <param name="sheetTable">对应写入的Sheet的DataTable</param>
        /// <param name="parameters">接收写入值的参数集合</param>
        /// <returns></returns>
        private static string getInsertSQL(DataTable table, int rowIndex, string sheetName, string[] exportColumns, DataTable sheetTable, OleDbParameterCollection parameters)
        {
            // Guards against an index past the table's end; the shown caller checks the index
            // before calling, so it never sends the empty string as SQL.
            if (rowIndex > table.Rows.Count - 1)
                return string.Empty;

            // Clears the collection it is given, which is the command's own, so parameters from
            // the previous statement are dropped.
            parameters.Clear();

            int exportColumnsCount = exportColumns.Length;
            // The VALUES list must cover every sheet column, so its length is the larger of the
            // exported count and the sheet's column count.
            if (sheetTable != null && exportColumnsCount < sheetTable.Columns.Count)
                exportColumnsCount = sheetTable.Columns.Count;

            //列对应的值,主要是字符串类型的Sheet,必须要转化为String类型,否则当出现数字文本格式数据时(每个单元格的左上角有一个绿三角)
            //将会导致数据可能无法成功写入(比如表格进行汇总计算的时候)
            string values = string.Empty;
            string[] strs = new string[exportColumnsCount];

            // Exported columns become ? markers in order; remaining sheet columns get literals
            // chosen by type. With 3 exported columns and a sheet whose fourth and fifth columns
            // are text and number, the statement is insert into [Sheet1$] Values(?, ?, ?, '', 0).
            for (int i = 0; i < exportColumnsCount; ++i)
            {
                if (i < exportColumns.Length)
                {
                    strs[i] = "?";
                    // Each value is sent as a string; the names @p0, @p1 and so on are ignored by
                    // OleDb, and only their order counts.
                    parameters.AddWithValue("@p" + i, Convert.ToString(table.Rows[rowIndex][exportColumns[i]]));
                }
                else
                {
                    if (sheetTable != null)
                    {
                        // sheetTable.Columns[i] exists here, because the count was widened to the
                        // sheet's column count whenever it was larger.
                        if (sheetTable.Columns[i].DataType.Equals(typeof(string)))
                            strs[i] = string.Format("'{0}'", "");
                        else
                            strs[i] = string.Format("{0}", 0);
                    }
                    else
                        strs[i] = string.Format("'{0}'", "");
                }
            }
            // Joins the markers and literals with comma-space into the VALUES list.
            values = string.Join(", ", strs);

            values = string.Format("insert into [{0}] Values({1})", sheetName, values);

            return values;
        }

        /// <summary>  
        /// 单个波形的截图  先存储成文件，再把图片插入到NPOIExcelApplication中  
        /// </summary>  
        /// <param name="fileName"></param>  
        public static void ExportExcel(string fileName, string sheetName, BitmapSource snapShotPressure, BitmapSource snapShotTemperature)
        {
            // Reads the workbook into memory and deletes the file while the stream is still open,
            // which FileShare.Delete permits; the workbook is written back to the same path
            // afterwards.
            try
            {
                #region 用NPOI来替代传递模板的过程
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);
                    File.Delete(fileName);
                }

                // sheetName chooses the sheet for the drawn pictures; the comment placement
                // further down always uses ExportHelper.TempletSheetReportName.
                ISheet sheet = hssfworkbook.GetSheet(sheetName);
                IDrawing patriarch = sheet.CreateDrawingPatriarch(); //create new 

                byte[] bytePressure = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure));
                // The pressure picture spans columns 0 to 9 and rows 0 to 22; the temperature
                // picture spans the same columns and rows 22 to 33, so the two are stacked.
                HSSFClientAnchor anchor1 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 9, 22);
                anchor1.AnchorType = AnchorType.MoveAndResize;
                // Registers the BMP bytes with the workbook; the returned index links the picture
                // shape to that data.
                int index1 = hssfworkbook.AddPicture(bytePressure, PictureType.JPEG);
                HSSFPicture picture1 = (HSSFPicture)patriarch.CreatePicture(anchor1, index1);
                // Resize sets the picture's extent from the image's own size, keeping the anchor's
                // top-left corner.
                picture1.Resize();

                byte[] byteTemperature = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotTemperature));
                HSSFClientAnchor anchor2 = new HSSFClientAnchor(0, 0, 0, 0, 0, 22, 9, 33);
                anchor2.AnchorType = AnchorType.MoveAndResize;
                int index2 = hssfworkbook.AddPicture(byteTemperature, PictureType.JPEG);
                HSSFPicture picture2 = (HSSFPicture)patriarch.CreatePicture(anchor2, index2);
                picture2.Resize();

                // The path was deleted when the workbook was read, so Create writes a new file.
                FileStream file = new FileStream(fileName, FileMode.Create);
                hssfworkbook.Write(file);
                file.Close();

                //仅供注释截图使用
                NPOIExcelApplication excel = new NPOIExcelApplication(fileName);
                // A second workbook object is built from the file just written, and the file is
                // deleted; WriteToFile at the end writes the final result to the same path.
                File.Delete(fileName);

                // Both snapshots are converted again into GDI+ images for the comment placement;
                // the memory streams are left open, as Image.FromStream needs for the image's
                // lifetime.
                System.Drawing.Image pImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure))));
                System.Drawing.Image tImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotTemperature))));

                // Each image goes with the comment text that marks its target:
                // PressureChartComment for pressure, TemperatureChartComment for temperature.
                excel.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.PressureChartComment, pImage);
                excel.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.TemperatureChartComment, tImage);

                excel.WriteToFile(fileName);
                #endregion
            }
            catch (Exception ex)
            {
                // Any exception in either stage is logged and not rethrown.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 多个波形的截图  先存储成文件，再把图片插入到Excel中
        /// </summary>
        /// <param name="fileName"></param>
        public static void ExportExcel(string fileName, string sheetName, List<BitmapSource> snapShots)
        {
            try
            {
                #region 用NPOI来替代传递模板的过程
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    // The in-memory workbook is the only copy once the file is deleted on the next
                    // line.
                    hssfworkbook = new HSSFWorkbook(fs);
                    File.Delete(fileName);
                }

                ISheet sheet = hssfworkbook.GetSheet(sheetName);
                // The cast is valid because the workbook was opened as HSSF, so its patriarch is
                // an HSSFPatriarch.
                HSSFPatriarch patriarch = (HSSFPatriarch)sheet.CreateDrawingPatriarch();
                for (int i = 0; i < snapShots.Count; i++)
                {
                    //生成位图链接
                    byte[] bingpicture = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                    int pictureIndex = hssfworkbook.AddPicture(bingpicture, PictureType.JPEG);
                    // Picture i spans columns 0 to 6 and rows 16 + 25i to 40 + 25i: the first
                    // covers rows 16 to 40 and the second 41 to 65, so the bands follow each other
                    // every 25 rows.
                    HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 16 + 25 * i, 6, 40 + 25 * i);
                    anchor.AnchorType = AnchorType.MoveAndResize;
                    // No Resize is called here, so each picture is stretched to fill its anchor
                    // band.
                    HSSFPicture picture = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIndex);
                }
                // The file was deleted when the workbook was read, so OpenOrCreate creates it
                // afresh.
                FileStream file = new FileStream(fileName, FileMode.OpenOrCreate);
                hssfworkbook.Write(file);
                file.Close();
                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>  
        /// 单个波形的截图，为了后边取出图片进行pdf合成，仅用于PGC2  
        /// </summary>  
        /// <param name="fileName"></param>  
        public static void ExportExcel(string fileName, string sheetName, BitmapSource snapShotPressure, BitmapSource snapShotTemperature, ref List<string> imagePath)
        {
            try
            {
                // No pictures are drawn with NPOI here; only the comment placement runs, and the
                // file name is kept for naming the temporary images.
                NPOIExcelApplication excel = new NPOIExcelApplication(fileName);
                FileInfo fi = new FileInfo(fileName);
                var oriFileName = fi.Name;
                // Deleted after the workbook object is built; WriteToFile at the end writes the
                // result to the same path.
                File.Delete(fileName);

                System.Drawing.Image pImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure))));
                System.Drawing.Image tImage = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotTemperature))));

                // Temp paths join the folder, image, the file's name with extension and 0 or 1:
                // for Report.xls they end in imageReport.xls0 and imageReport.xls1. The folder is
                // not created here, so it must already exist.
                var carryPath_0 = GlobalParameters.ExportImageTempFolderDir + "\\image" + oriFileName + 0;
                var carryPath_1 = GlobalParameters.ExportImageTempFolderDir + "\\image" + oriFileName + 1;
                pImage.Save(carryPath_0);
                tImage.Save(carryPath_1);
                // Appended in the order pressure then temperature, after whatever the caller's
                // list already holds; the files stay on disk after the method returns.
                imagePath.Add(carryPath_0);
                imagePath.Add(carryPath_1);

                excel.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.PressureChartComment, pImage);
                excel.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.TemperatureChartComment, tImage);

                excel.WriteToFile(fileName);
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>  
        /// 将表头数据和数据行写入211模板
        /// </summary>  
        /// <param name="fileName"></param> 
        public static void DataTable211ExcelbookNPOI(DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, bool isShowTemprature, ref int sheetCount)
        {
            // When temperature is hidden only the first four export columns are kept; this runs
            // before the null check, so exportColumns must hold at least four names here.
            try
            {
                if (!isShowTemprature)
                {
                    exportColumns = new string[] { exportColumns[0], exportColumns[1], exportColumns[2], exportColumns[3] };
                }
                // Empty data or an absent template returns silently, before sheetCount is set.
                if (regulardatatable == null || regulardatatable.Rows.Count == 0 || !File.Exists(fileName))
                {
                    return;
                }
                int length = regulardatatable.Rows.Count;

                #region 如果sheet中不存在指定的Export所指定的列,则将全部写入
                if (exportColumns == null)
                {
                    List<string> columns = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        columns.Add(dc.ColumnName);
                    }

                    exportColumns = columns.ToArray();
                }
                #endregion

                #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本
                int intMaxRows = MAX_EXPORTROWS;
                // Number of data sheets at 65000 rows each, also handed back to the caller.
                sheetCount = (length - 1) / intMaxRows + 1;

                HSSFWorkbook hssfworkbook1;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook1 = new HSSFWorkbook(fs);
                    // Sheet0 holds the header: each key sits in column A and its value goes one
                    // cell to the right.
                    ISheet sheet = hssfworkbook1.GetSheet("Sheet0");

                    #region 表格头部数据
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string value = Table760Info.Rows[i][1].ToString();
                            string newvalue = value.Replace("'", null);

                            // GetCellByValue finds the key in column 0 and GetCellByCellAndXY
                            // steps one column right on the same row; a key the sheet lacks yields
                            // null and is skipped.
                            ICell cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(newvalue); }
                        }
                    }
                    #endregion

                    #region 写数据
                    int currentDataTableLength = 0;

                    for (int itableindex = 0; itableindex < sheetCount; itableindex++)
                    {
                        string sheetName = string.Format("Sheet{0}", itableindex + 1);

                        // Sheet1, Sheet2 and so on must exist in the template for every sheet the
                        // data needs.
                        ISheet dataSheet = hssfworkbook1.GetSheet(sheetName);
                        int exportColumnsLength = exportColumns.Length;
                        //lastrow是从第0行开始算，而count是从第1行开始算的,若Sheet1,没有LastRowNum
                        if (dataSheet.LastRowNum < 1)
                        {
                            // A data sheet with at most one row ends the whole method here, inside
                            // the using block, so neither header values nor rows reach the file.
                            return;
                        }

                        for (int i = 0; i < intMaxRows; i++)
                        {
                            if (currentDataTableLength >= length)
                            {
                                break;
                            }

                            // Each row goes directly below the current last row, so data follows
                            // whatever the template has; with a template ending at row 5, the
                            // first data row lands on row 6.
                            int sheetCurrentLastRowId = dataSheet.LastRowNum;
                            IRow createRow = dataSheet.CreateRow(sheetCurrentLastRowId + 1);
                            for (int sheetColumnCounti = 0; sheetColumnCounti < exportColumnsLength; sheetColumnCounti++)
                            {
                                // Every value is written as a text cell, whatever its type in the
                                // table.
                                createRow.CreateCell(sheetColumnCounti, CellType.String).SetCellValue(regulardatatable.Rows[currentDataTableLength][exportColumns[sheetColumnCounti]].ToString());
                            }

                            // The data index carries over to the next sheet, which continues where
                            // this one stopped.
                            currentDataTableLength++;
                        }
                    }
                    #endregion
                }

                //覆盖保存,防止函数不计算问题
                for (int itableindex = 0; itableindex < hssfworkbook1.NumberOfSheets; itableindex++)
                {
                    // Flags every sheet, not only the data sheets, so formulas anywhere in the
                    // workbook are recalculated when it is opened.
                    hssfworkbook1.GetSheetAt(itableindex).ForceFormulaRecalculation = true;
                }
                // First save: the filled workbook replaces the template before it is reopened to
                // hide sheets.
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook1.Write(file);
                file.Close();
                #endregion

                #region 不知道为何,打开文件时,总会写入10个sheet,将写入11-10=1-10这些为隐藏页为透明,不影响显示
                //将系统用不到的sheet进行隐藏 否则无法打开 2K可以打开 2007不能打开 20140331
                intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;
                HSSFWorkbook hssfworkbook;
                // Reopens the saved file as a new workbook; only sheet visibility changes in this
                // pass.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);
                    // With one data sheet, Sheet2 to Sheet10 are hidden; with ten or more the loop
                    // does nothing.
                    for (int a = sheetCount + 1; a <= 10; a++)
                    {
                        ISheet sheet = hssfworkbook.GetSheet("Sheet" + a);
                        int count = hssfworkbook.GetSheetIndex(sheet);
                        hssfworkbook.SetSheetHidden(count, true);
                    }
                }
                // Second save over the same path, now with the unused sheets hidden.
                FileStream file2 = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook.Write(file2);
                file2.Close();
                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions from either pass are logged and not rethrown.
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>  
        /// 将漏气测试数据写入模板
        /// </summary>  
        /// <param name="fileName"></param> 
        public static void LeakDataExcelbookNPOI(LeakModel leakModel, string fileName)
        {
            try
            {
                // Only ProgressData and ResultData are checked; UUTInfo and Setting are read
                // without a test, so they must be set.
                if (leakModel?.ProgressData == null || leakModel?.ResultData == null)
                {
                    return;
                }


                #region 表格头部数据
                HSSFWorkbook hssfworkbook1;
                // Reads the template into memory; only Sheet0 is changed.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook1 = new HSSFWorkbook(fs);
                    ISheet sheet = hssfworkbook1.GetSheet("Sheet0");

                    //写单数据单元格

                    #region 开始时间
                    ICell cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "LogStartTime"), 1, 0);
                    // Each block looks up a set key in column 0 of Sheet0 and writes into the cell
                    // to its right; a key the template lacks is skipped.
                    if (cel != null)
                    {
                        // LogStartTime is written with ToString directly, unlike the nullable
                        // times below, so its text follows the current culture's date format.
                        cel.SetCellValue(leakModel.ProgressData.LogStartTime.ToString());
                    }
                    #endregion 开始时间

                    #region 结束时间
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "LogEndTime"), 1, 0);
                    if (cel != null)
                    {
                        // A null time becomes an empty string; a set value uses its default
                        // culture-dependent text.
                        cel.SetCellValue(leakModel.ProgressData.LogEndTime == null ? "" : leakModel.ProgressData.LogEndTime.Value.ToString());
                    }
                    #endregion 结束时间

                    #region 漏气开始时间
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "LeakStartTime"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.ProgressData.LeakStartTime == null ? "" : leakModel.ProgressData.LeakStartTime.Value.ToString());
                    }
                    #endregion 漏气开始时间

                    #region 漏气结束时间
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "LeakEndTime"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.ProgressData.LeakEndTime == null ? "" : leakModel.ProgressData.LeakEndTime.Value.ToString());
                    }
                    #endregion 漏气结束时间

                    #region 预留时间(S)
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "WaitTimeS"), 1, 0);
                    if (cel != null)
                    {
                        // A null wait time gives empty text; otherwise the value's ToString.
                        cel.SetCellValue(leakModel.ProgressData.WaitTimeS == null ? "" : leakModel.ProgressData.WaitTimeS.ToString());
                    }
                    #endregion 预留时间(S)

                    #region 开始输入值
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "StartValue"), 1, 0);
                    if (cel != null)
                    {
                        // Start and end values follow the same null-to-empty rule as the times.
                        cel.SetCellValue(leakModel.ProgressData.StartValue == null ? "" : leakModel.ProgressData.StartValue.ToString());
                    }
                    #endregion 开始输入值

                    #region 结束输入值
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "EndValue"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.ProgressData.EndValue == null ? "" : leakModel.ProgressData.EndValue.ToString());
                    }
                    #endregion 结束输入值

                    #region 漏气量
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "Leakage"), 1, 0);
                    if (cel != null)
                    {
                        // The unit is appended with no space: a leakage of 1.2 with unit kPa
                        // becomes 1.2kPa.
                        string unit = leakModel.UUTInfo.Unit == null ? "" : leakModel.UUTInfo.Unit.ToString();
                        string Leakage = leakModel.ResultData.Leakage == null ? "" : leakModel.ResultData.Leakage.ToString();
                        cel.SetCellValue(Leakage + unit);
                    }
                    #endregion 漏气量

                    #region 漏气速率
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "LeakRate"), 1, 0);
                    if (cel != null)
                    {
                        // The /s suffix is added only when a unit exists, so with unit kPa and
                        // rate 0.05 the cell reads 0.05kPa/s, and with no unit just 0.05.
                        string unit = leakModel.UUTInfo.Unit == null ? "" : leakModel.UUTInfo.Unit.ToString() + "/s";
                        string LeakRate = leakModel.ResultData.LeakRate == null ? "" : leakModel.ResultData.LeakRate.ToString();
                        cel.SetCellValue(LeakRate + unit);
                    }
                    #endregion 漏气速率

                    #region 测试名称
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "TestName"), 1, 0);
                    if (cel != null)
                    {
                        // Setting fields below use the same null-to-empty rule.
                        cel.SetCellValue(leakModel.Setting.TestName == null ? "" : leakModel.Setting.TestName.ToString());
                    }
                    #endregion 测试名称

                    #region 设置点
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "SetPoint"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.Setting.SetPoint == null ? "" : leakModel.Setting.SetPoint.ToString());
                    }
                    #endregion 设置点

                    #region 单位
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "Unit"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.UUTInfo.Unit == null ? "" : leakModel.UUTInfo.Unit.ToString());
                    }
                    #endregion 单位

                    #region 持续时间(S)
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "DurationTimeS"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.Setting.DurationTimeS == null ? "" : leakModel.Setting.DurationTimeS.ToString());
                    }
                    #endregion 持续时间(S)

                    #region 备注
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "Note"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.Setting.Note == null ? "" : leakModel.Setting.Note.ToString());
                    }
                    #endregion 备注

                    #region 允许误差值
                    cel = GetCellByCellAndXY(sheet, GetCellByValue(sheet, 0, "AllowedErrorPercent"), 1, 0);
                    if (cel != null)
                    {
                        cel.SetCellValue(leakModel.Setting.AllowedErrorPercent == null ? "" : leakModel.Setting.AllowedErrorPercent.ToString());
                    }
                    #endregion 允许误差值

                }
                #endregion

                //覆盖保存,防止函数不计算问题
                for (int itableindex = 0; itableindex < hssfworkbook1.NumberOfSheets; itableindex++)
                {
                    // Every sheet is flagged for recalculation before the single save; this export
                    // hides no sheets.
                    hssfworkbook1.GetSheetAt(itableindex).ForceFormulaRecalculation = true;
                }
                // Overwrites the template path with the filled workbook.
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook1.Write(file);
                file.Close();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown.
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 将表头数据、列头和数据行写入模板
        /// </summary>
        /// <param name="fileName"></param>
        public static void DataTableVirtualExcelbookNPOI(DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, bool isShowTemprature, ref int sheetCount)
        {
            try
            {
                if (!isShowTemprature)
                {
                    // As in the 211 export, hiding temperature keeps the first four names, so the
                    // array must hold at least four before the null check below.
                    exportColumns = new string[] { exportColumns[0], exportColumns[1], exportColumns[2], exportColumns[3] };
                }
                if (regulardatatable == null || regulardatatable.Rows.Count == 0 || !File.Exists(fileName))
                {
                    return;
                }
                // Total rows; the data index below runs from 0 to this value across all sheets.
                int length = regulardatatable.Rows.Count;

                #region 如果sheet中不存在指定的Export所指定的列,则将全部写入
                if (exportColumns == null)
                {
                    List<string> columns = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        columns.Add(dc.ColumnName);
                    }

                    exportColumns = columns.ToArray();
                }
                #endregion

                #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本
                int intMaxRows = MAX_EXPORTROWS;
                // Data sheets at 65000 rows each, also handed back to the caller.
                sheetCount = (length - 1) / intMaxRows + 1;

                HSSFWorkbook hssfworkbook1;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    //将文件流读取为一个Excel对象
                    hssfworkbook1 = new HSSFWorkbook(fs);

                    #region 760写表格头部数据
                    // Header values go to Sheet0 the same way as in the 211 export.
                    ISheet headSheet = hssfworkbook1.GetSheet("Sheet0");
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string value = Table760Info.Rows[i][1].ToString();
                            string newvalue = value.Replace("'", null);

                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(newvalue); }
                        }
                    }
                    #endregion

                    #region 写数据
                    int currentDataTableLength = 0;

                    for (int itableindex = 0; itableindex < sheetCount; itableindex++)
                    {
                        string sheetName = string.Format("Sheet{0}", itableindex + 1);

                        //获取workbook的sheet的Sheet1,循环Sheet1到Sheet10,如果Workbook的sheet的name不匹配,
                        ISheet sheet = hssfworkbook1.GetSheet(sheetName);
                        // A sheet with at most one row ends the method below without saving.
                        int exportColumnsLength = exportColumns.Length;
                        //lastrow是从第0行开始算，而count是从第1行开始算的,若Sheet1,没有LastRowNum
                        if (sheet.LastRowNum < 1)
                        {
                            return;
                        }

                        // The template's last row becomes the column-header row; data starts on
                        // the row after it.
                        int sheetCurrentLastRowId = sheet.LastRowNum;

                        // Not null, since LastRowNum names a row that exists once the check above
                        // passed.
                        IRow lastSheetCurrentRow = sheet.GetRow(sheetCurrentLastRowId);

                        #region 遍历Sheet所有列,根据有效性进行写入
                        //读取当前Sheet的表头的内容,如果不存在,则也会进行创建,
                        //小于表头长度的创建表头
                        for (int sheeti = 0; sheeti < exportColumnsLength; sheeti++)
                        {
                            //如果该列单元格不存在,创建之,并且设置为表头
                            if (lastSheetCurrentRow.GetCell(sheeti) == null)
                            {
                                #region 设置Sheet的字段
                                // A header cell the template lacks is created, and its column gets
                                // the width of column 0 so added columns match the first.
                                lastSheetCurrentRow.CreateCell(sheeti);
                                int columnWidth = (int)sheet.GetColumnWidth(0);
                                sheet.SetColumnWidth(sheeti, columnWidth);
                                #endregion
                            }

                            //清除表头单元格中的公式
                            if (lastSheetCurrentRow.GetCell(sheeti).CellType == CellType.Formula
                                && !string.IsNullOrEmpty(lastSheetCurrentRow.GetCell(sheeti).CellFormula))
                            {
                                // A header cell holding a formula has it cleared before the column
                                // name is written into it.
                                lastSheetCurrentRow.GetCell(sheeti).CellFormula = string.Empty;
                            }

                            //设置列头
                            lastSheetCurrentRow.GetCell(sheeti).SetCellValue(
                                regulardatatable.Columns[exportColumns[sheeti]].ColumnName);
                        }
                        #endregion

                        #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本

                        for (int i = 0; i < intMaxRows; i++)
                        {
                            if (currentDataTableLength >= length)
                            {
                                break;
                            }

                            // Read again for every row: on the first pass it is the header row,
                            // afterwards the last data row just written.
                            sheetCurrentLastRowId = sheet.LastRowNum;
                            IRow createRow = sheet.CreateRow(sheetCurrentLastRowId + 1);
                            for (int sheetColumnCounti = 0; sheetColumnCounti < exportColumnsLength; sheetColumnCounti++)
                            {
                                // Values are written as text cells in exportColumns order, under
                                // the names set in the header row.
                                createRow.CreateCell(sheetColumnCounti, CellType.String).SetCellValue(regulardatatable.Rows[currentDataTableLength][exportColumns[sheetColumnCounti]].ToString());
                            }

                            currentDataTableLength++;
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion

                #region 不知道为何,打开文件时,总会写入10个sheet,将写入11-10=1-10这些为隐藏页为透明,不影响显示
                //覆盖保存,防止函数不计算问题
                for (int itableindex = 0; itableindex < hssfworkbook1.NumberOfSheets; itableindex++)
                {
                    // Recalculation is flagged on every sheet before the first save.
                    hssfworkbook1.GetSheetAt(itableindex).ForceFormulaRecalculation = true;
                }
                // First save replaces the template with the filled workbook.
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook1.Write(file);
                file.Close();

                intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;
                //将系统用不到的sheet进行隐藏 否则无法打开 2K可以打开 2007不能打开 20140331
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);

                    // Same hiding rule as the other template exports: data sheets after sheetCount
                    // up to Sheet10.
                    for (int a = sheetCount + 1; a <= 10; a++)
                    {
                        ISheet sheet = hssfworkbook.GetSheet("Sheet" + a);
                        int count = hssfworkbook.GetSheetIndex(sheet);
                        hssfworkbook.SetSheetHidden(count, true);
                    }
                }
                FileStream file2 = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook.Write(file2);
                file2.Close();
                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 注意写表头,一定不要写在Excel内,不然写入表格数据后,区域可能会出错
        /// PGC760只有一个
        /// </summary>
        /// <param name="regulardatatable"></param>
        /// <param name="Table760Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        public static void DataTable760ExcelbookNPOI(DataTable Table760ChannelInfo, DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                // Empty data or an absent template returns before sheetCount is set.
                if (regulardatatable == null || regulardatatable.Rows.Count == 0 || !File.Exists(fileName))
                {
                    return;
                }
                int length = regulardatatable.Rows.Count;

                #region 如果sheet中不存在指定的Export所指定的列,则将全部写入
                if (exportColumns == null)
                {
                    List<string> columns = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        columns.Add(dc.ColumnName);
                    }

                    // Only null selects every column of regulardatatable.
                    exportColumns = columns.ToArray();
                }
                #endregion

                #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本
                int intMaxRows = MAX_EXPORTROWS;
                // Data sheets at 65000 rows each, also handed back to the caller.
                sheetCount = (length - 1) / intMaxRows + 1;

                HSSFWorkbook hssfworkbook1;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    //将文件流读取为一个Excel对象
                    hssfworkbook1 = new HSSFWorkbook(fs);

                    #region 表格头部数据
                    // Sheet names here come from ExportHelper.TempletSheetDataName: the header
                    // sheet is that prefix plus 0, and the data sheets are the prefix plus 1, 2
                    // and so on.
                    ISheet headSheet = hssfworkbook1.GetSheet(ExportHelper.TempletSheetDataName + "0");
                    if (Table760ChannelInfo != null && Table760ChannelInfo.Rows.Count > 0)
                    {
                        if (Table760ChannelInfo.Columns.Count != 7)
                        {
                            // A channel table not exactly 7 columns wide ends the method inside
                            // the using block, so the file stays as it was.
                            return;
                        }

                        for (int i = 0; i < Table760ChannelInfo.Rows.Count; i++)
                        {
                            string range = "";//范围
                            // Columns 2 and 3 form the range text only when both are non-empty, as
                            // in the OleDb export.
                            string temp1 = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][2].ToString());
                            string temp2 = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][3].ToString());
                            if (!string.IsNullOrEmpty(temp1) && !string.IsNullOrEmpty(temp2))
                            {
                                range = temp1 + "-" + temp2;
                            }
                            string chanelname = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][5].ToString());//通道名称
                            string chaneluinit = TurnStringWithoutSingle(Table760ChannelInfo.Rows[i][4].ToString());//通道单位

                            // Channel keys are numbered from 1 in table order; each is found in
                            // column 0 and its value written one cell to the right.
                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(range); }

                            cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(chanelname); }

                            cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(chaneluinit); }
                        }
                    }
                    #region 写入表头列定义数据
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string value = Table760Info.Rows[i][1].ToString();
                            string newvalue = value.Replace("'", null);

                            // The key/value header rows follow the channel rows, so a key in both
                            // is finally given this value.
                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(newvalue); }
                        }
                    }
                    #endregion
                    #endregion

                    #region 写数据 依据是否需要分表操作
                    int currentDataTableLength = 0;

                    for (int itableindex = 0; itableindex < sheetCount; itableindex++)
                    {
                        // Data sheets use the same prefix, numbered from 1.
                        string sheetName = string.Format("{0}{1}", ExportHelper.TempletSheetDataName, itableindex + 1);
                        ISheet sheet = hssfworkbook1.GetSheet(sheetName);

                        int exportColumnsLength = exportColumns.Length;
                        //lastrow是从第0行开始算，而count是从第1行开始算的,若Sheet1,没有LastRowNum
                        if (sheet.LastRowNum < 1)
                        {
                            // Returning here leaves the file untouched, since the only saves come
                            // after the using block.
                            return;
                        }

                        for (int i = 0; i < intMaxRows; i++)
                        {
                            if (currentDataTableLength >= length)
                            {
                                break;
                            }

                            int currentSheetRowIndex = sheet.LastRowNum;
                            IRow lastSheetCurrentRow = sheet.CreateRow(currentSheetRowIndex + 1);
                            for (int tablei = 0; tablei < exportColumnsLength; tablei++)
                            {
                                // Values are written as text cells below the template's last row.
                                lastSheetCurrentRow.CreateCell(tablei, CellType.String).SetCellValue(regulardatatable.Rows[currentDataTableLength][exportColumns[tablei]].ToString());
                            }

                            currentDataTableLength++;
                        }
                    }
                    #endregion
                }
                #endregion

                #region 不知道为何,打开文件时,总会写入10个sheet,将写入11-10=1-10这些为隐藏页为透明,不影响显示
                //覆盖保存,防止函数不计算问题
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                // This export saves without setting the recalculation flag.
                hssfworkbook1.Write(file);
                file.Close();

                intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;
                //将系统用不到的sheet进行隐藏 否则无法打开 2K可以打开 2007不能打开 20140331
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);

                    for (int a = sheetCount + 1; a <= 10; a++)
                    {
                        // Hidden sheets use the same TempletSheetDataName prefix as the data
                        // sheets.
                        ISheet sheet = hssfworkbook.GetSheet(ExportHelper.TempletSheetDataName + a);
                        int count = hssfworkbook.GetSheetIndex(sheet);
                        hssfworkbook.SetSheetHidden(count, true);
                    }
                }
                FileStream file2 = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook.Write(file2);
                file2.Close();
                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 注意写表头,一定不要写在Excel内,不然写入表格数据后,区域可能会出错
        /// PGC660只有一个,还有内存检测通道
        /// </summary>
        /// <param name="regulardatatable"></param>
        /// <param name="Table760Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        public static void DataTable660ExcelbookNPOI(DataTable Table760ChannelInfo, DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                if (regulardatatable == null || regulardatatable.Rows.Count == 0 || !File.Exists(fileName))
                {
                    return;
                }
                // Total rows written across the data sheets.
                int length = regulardatatable.Rows.Count;

                #region 如果sheet中不存在指定的Export所指定的列,则将全部写入
                if (exportColumns == null)
                {
                    List<string> columns = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        columns.Add(dc.ColumnName);
                    }

                    exportColumns = columns.ToArray();
                }
                #endregion

                #region 向前搜索
                List<DataRow> rowList = new List<DataRow>();
                // Table760ChannelInfo is enumerated before the null test further down, so it must
                // be non-null here.
                foreach (DataRow dr in Table760ChannelInfo.Rows)
                {
                    rowList.Add(dr);
                }

                // Reversing makes the last channel row Channel1: rows A, B, C become Channel1 = C,
                // Channel2 = B, Channel3 = A.
                rowList.Reverse();
                #endregion

                #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本
                int intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;

                HSSFWorkbook hssfworkbook1;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    //将文件流读取为一个Excel对象
                    hssfworkbook1 = new HSSFWorkbook(fs);

                    #region 表格头部数据
                    // This export uses the plain names Sheet0 for the header and Sheet1 onward for
                    // data.
                    ISheet headSheet = hssfworkbook1.GetSheet("Sheet0");
                    #region 表格头部通道数据
                    //倒序查找数据,正向查找
                    if (Table760ChannelInfo != null && rowList.Count > 0)
                    {
                        if (Table760ChannelInfo.Columns.Count != 7)
                        {
                            // A channel table not exactly 7 columns wide ends the method before
                            // any save.
                            return;
                        }

                        for (int i = 0; i < rowList.Count; i++)
                        {
                            string range = "";//范围
                            string temp1 = TurnStringWithoutSingle(rowList[i][2].ToString());
                            string temp2 = TurnStringWithoutSingle(rowList[i][3].ToString());
                            if (!string.IsNullOrEmpty(temp1) && !string.IsNullOrEmpty(temp2))
                            {
                                range = temp1 + "-" + temp2;
                            }
                            string chanelname = TurnStringWithoutSingle(rowList[i][5].ToString());//通道名称
                            string chaneluinit = TurnStringWithoutSingle(rowList[i][4].ToString());//通道单位

                            // i counts positions in the reversed list, so the numbering in the
                            // keys follows the reversed order.
                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(range); }

                            cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(chanelname); }

                            cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(chaneluinit); }
                        }
                    }
                    #endregion

                    #region 表格头部复合数据
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string value = Table760Info.Rows[i][1].ToString();
                            string newvalue = value.Replace("'", null);

                            // Key/value header rows are written after the channel keys, as in the
                            // 760 export.
                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(newvalue); }
                        }
                    }
                    #endregion
                    #endregion

                    #region 写数据 依据是否需要分表操作
                    int currentDataTableLength = 0;

                    for (int itableindex = 0; itableindex < sheetCount; itableindex++)
                    {
                        string sheetName = string.Format("Sheet{0}", itableindex + 1);

                        //获取workbook的sheet的Sheet1,循环Sheet1到Sheet10,如果Workbook的sheet的name不匹配,
                        ISheet sheet = hssfworkbook1.GetSheet(sheetName);
                        int exportColumnsLength = exportColumns.Length;
                        //lastrow是从第0行开始算，而count是从第1行开始算的,若Sheet1,没有LastRowNum
                        if (sheet.LastRowNum < 1)
                        {
                            // A data sheet with at most one row ends the method unsaved.
                            return;
                        }
                        #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本


                        for (int i = 0; i < intMaxRows; i++)
                        {
                            if (currentDataTableLength >= length)
                            {
                                break;
                            }

                            int currentSheetRowIndex = sheet.LastRowNum;
                            IRow lastSheetCurrentRow = sheet.CreateRow(currentSheetRowIndex + 1);
                            for (int tablei = 0; tablei < exportColumnsLength; tablei++)
                            {
                                lastSheetCurrentRow.CreateCell(tablei, CellType.String).SetCellValue(regulardatatable.Rows[currentDataTableLength][exportColumns[tablei]].ToString());
                            }

                            currentDataTableLength++;
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion

                #region 不知道为何,打开文件时,总会写入10个sheet,将写入11-10=1-10这些为隐藏页为透明,不影响显示
                //覆盖保存,防止函数不计算问题
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                // First save of the filled workbook over the template.
                hssfworkbook1.Write(file);
                file.Close();

                intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;
                //将系统用不到的sheet进行隐藏 否则无法打开 2K可以打开 2007不能打开 20140331
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);

                    for (int a = sheetCount + 1; a <= 10; a++)
                    {
                        // Hides data sheets after sheetCount up to Sheet10.
                        ISheet sheet = hssfworkbook.GetSheet("Sheet" + a);
                        int count = hssfworkbook.GetSheetIndex(sheet);
                        hssfworkbook.SetSheetHidden(count, true);
                    }
                }
                FileStream file2 = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook.Write(file2);
                file2.Close();
                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 注意写表头,一定不要写在Excel内,不然写入表格数据后,区域可能会出错
        /// </summary>
        /// <param name="regulardatatable"></param>
        /// <param name="Table760Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        public static void DataTable685ExcelbookNPOI(DataTable Table760ChannelInfo,
          DataTable regulardatatable, DataTable Table760Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                if (regulardatatable == null || regulardatatable.Rows.Count == 0 || !File.Exists(fileName))
                {
                    return;
                }

                // Total rows written across the data sheets.
                int length = regulardatatable.Rows.Count;

                #region 如果sheet中不存在指定的Export所指定的列,则将全部写入
                if (exportColumns == null)
                {
                    List<string> columns = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        columns.Add(dc.ColumnName);
                    }

                    exportColumns = columns.ToArray();
                }
                #endregion

                #region 向前搜索
                List<DataRow> rowList = new List<DataRow>();
                // Enumerated without a null test, so Table760ChannelInfo must be non-null.
                foreach (DataRow dr in Table760ChannelInfo.Rows)
                {
                    rowList.Add(dr);
                }

                // Reversed so the last channel row is written first, into column 2 of each data
                // sheet.
                rowList.Reverse();
                #endregion

                #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本
                int intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;

                HSSFWorkbook hssfworkbook1;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    //将文件流读取为一个Excel对象
                    hssfworkbook1 = new HSSFWorkbook(fs);

                    #region 表格头部数据
                    ISheet headSheet = hssfworkbook1.GetSheet("Sheet0");

                    #region 表格头部复合数据
                    // Only key/value header rows go to Sheet0; channel details are written into
                    // each data sheet instead.
                    if (Table760Info != null && Table760Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < Table760Info.Rows.Count; i++)
                        {
                            string value = Table760Info.Rows[i][1].ToString();
                            string newvalue = value.Replace("'", null);

                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, Table760Info.Rows[i][0].ToString()), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(newvalue); }
                        }
                    }
                    #endregion

                    #endregion

                    #region 写数据 依据是否需要分表操作
                    int currentDataTableLength = 0;

                    for (int itableindex = 0; itableindex < sheetCount; itableindex++)
                    {
                        string sheetName = string.Format("Sheet{0}", itableindex + 1);

                        //获取workbook的sheet的Sheet1,循环Sheet1到Sheet10,如果Workbook的sheet的name不匹配,
                        ISheet sheet = hssfworkbook1.GetSheet(sheetName);

                        #region 写单数据单元格
                        // Channel details are written into every data sheet, in reversed channel
                        // order, before any data row is appended.
                        if (Table760ChannelInfo != null && rowList.Count > 0)
                        {
                            for (int ichannelnumber = 0; ichannelnumber < rowList.Count; ichannelnumber++)
                            {
                                //principal reactive power
                                BrareLia.DataAccess.BrareLiaDataSet.LogIIPressureDataTable TableState = DataAccess.LogIIPressure.Instance.GetDataByRecordID(rowList[ichannelnumber].ItemArray[1].ToString());

                                string principalReactivePower = string.Empty;
                                if (TableState.Rows.Count > 0)
                                {
                                    principalReactivePower = TableState.Rows[0].ItemArray[2].ToString();
                                    int principalReactivePowerInt;
                                    if (int.TryParse(principalReactivePower, out principalReactivePowerInt))
                                    {
                                        principalReactivePower = UnitDir.Dic.Keys.Contains((ushort)principalReactivePowerInt) ? UnitDir.Dic[(ushort)principalReactivePowerInt] : principalReactivePowerInt.ToString();
                                    }
                                }


                                // Column 4 of the channel row is the value for sheet row 10, the
                                // eleventh row.
                                string range = rowList[ichannelnumber].ItemArray[4].ToString();//通道名称

                                //Master of electrical function
                                string masterElectricalFunction = "";
                                string masterRange = "";
                                // Column 19 is read as text and compared case-insensitively with
                                // true; when it matches, columns 11 and 12 supply the function and
                                // range text as stored.
                                if (rowList[ichannelnumber].ItemArray[19].ToString().ToLower().Equals("true"))//判断isUserDefinedRange
                                {
                                    masterElectricalFunction = rowList[ichannelnumber].ItemArray[11].ToString();
                                    masterRange = rowList[ichannelnumber].ItemArray[12].ToString();
                                }
                                else
                                {
                                    // Otherwise columns 6 and 7 must parse as bytes, 0 to 255; any
                                    // other text throws, the outer catch logs it, and the workbook
                                    // is never saved.
                                    byte ltypeseqGraph = byte.Parse(rowList[ichannelnumber].ItemArray[6].ToString());
                                    byte ltyperangeGraph = byte.Parse(rowList[ichannelnumber].ItemArray[7].ToString());

                                    masterElectricalFunction = ChannelHorControlContainer.EnumToStringElectricalFunctionType(ltypeseqGraph);

                                    masterRange = "";
                                    //是否为自动量程
                                    if (rowList[ichannelnumber].ItemArray[1].ToString().Equals("1"))
                                    {
                                        // Column 1 equal to 1 selects the fixed automatic-range
                                        // label instead of a computed range.
                                        masterRange = "自动量程";
                                    }
                                    else
                                    {
                                        // For a set range the text is built from the two parsed
                                        // bytes and column 9.
                                        masterRange = ChannelHorControlContainer.EnumToStringRangeIfNotAuto(ltypeseqGraph, ltyperangeGraph, rowList[ichannelnumber].ItemArray[9].ToString());
                                    }
                                }


                                // Rows 10, 11 and 12 (0-based) take column 4's value, the function
                                // text and the range text; channel k goes to column 2 + k, so
                                // three channels fill columns C, D and E.
                                IRow row = sheet.GetRow(10);
                                if (row == null)
                                {
                                    // Absent rows and cells are created, so these positions exist
                                    // even in a sparse template.
                                    row = sheet.CreateRow(10);
                                }
                                ICell cel = row.GetCell(2 + ichannelnumber);
                                if (cel == null)
                                {
                                    cel = row.CreateCell(2 + ichannelnumber);
                                }

                                cel.SetCellValue(range);

                                row = sheet.GetRow(11);
                                if (row == null)
                                {
                                    row = sheet.CreateRow(11);
                                }
                                cel = row.GetCell(2 + ichannelnumber);
                                if (cel == null)
                                {
                                    cel = row.CreateCell(2 + ichannelnumber);
                                }
                                cel.SetCellValue(masterElectricalFunction);

                                row = sheet.GetRow(12);
                                if (row == null)
                                {
                                    row = sheet.CreateRow(12);
                                }
                                cel = row.GetCell(2 + ichannelnumber);
                                if (cel == null)
                                {
                                    cel = row.CreateCell(2 + ichannelnumber);
                                }
                                cel.SetCellValue(masterRange);
                            }
                        }

                        #endregion
                        // When a channel was written rows 10 to 12 exist, so LastRowNum is at
                        // least 12 and data starts below row 12 or below the template's last row,
                        // whichever is later.
                        int exportColumnsLength = exportColumns.Length;
                        //lastrow是从第0行开始算，而count是从第1行开始算的,若Sheet1,没有LastRowNum
                        if (sheet.LastRowNum < 1)
                        {
                            // With no channels, a sheet of at most one row still ends the method
                            // unsaved.
                            return;
                        }

                        #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本


                        for (int i = 0; i < intMaxRows; i++)
                        {
                            if (currentDataTableLength >= length)
                            {
                                break;
                            }

                            int currentSheetRowIndex = sheet.LastRowNum;
                            IRow lastSheetCurrentRow = sheet.CreateRow(currentSheetRowIndex + 1);
                            for (int tablei = 0; tablei < exportColumnsLength; tablei++)
                            {
                                // Values are written as text cells in exportColumns order.
                                lastSheetCurrentRow.CreateCell(tablei, CellType.String).SetCellValue(regulardatatable.Rows[currentDataTableLength][exportColumns[tablei]].ToString());
                            }

                            currentDataTableLength++;
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion

                #region 不知道为何,打开文件时,总会写入10个sheet,将写入11-10=1-10这些为隐藏页为透明,不影响显示
                //覆盖保存,防止函数不计算问题
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook1.Write(file);
                file.Close();

                intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;
                //将系统用不到的sheet进行隐藏 否则无法打开 2K可以打开 2007不能打开 20140331
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);

                    for (int a = sheetCount + 1; a <= 10; a++)
                    {
                        ISheet sheet = hssfworkbook.GetSheet("Sheet" + a);
                        int count = hssfworkbook.GetSheetIndex(sheet);
                        // Hides Sheet numbers after sheetCount up to 10.
                        hssfworkbook.SetSheetHidden(count, true);
                    }
                }
                FileStream file2 = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook.Write(file2);
                file2.Close();
                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>
        /// 注意写表头,一定不要写在Excel内,不然写入表格数据后,区域可能会出错
        /// </summary>
        /// <param name="regulardatatable"></param>
        /// <param name="TablePGC2Info"></param>
        /// <param name="exportColumns"></param>
        /// <param name="fileName"></param>
        public static void DataTablePGC2ExcelbookNPOI(DataTable TablePGC2hannelInfo,
          DataTable regulardatatable, DataTable TablePGC2Info, string[] exportColumns, string fileName, string witchOne, ref int sheetCount)
        {
            try
            {
                if (regulardatatable == null || regulardatatable.Rows.Count == 0 || !File.Exists(fileName))
                {
                    return;
                }
                // Total rows written across the data sheets.
                int length = regulardatatable.Rows.Count;
                #region 如果sheet中不存在指定的Export所指定的列,则将全部写入
                if (exportColumns == null)
                {
                    List<string> columns = new List<string>();
                    foreach (DataColumn dc in regulardatatable.Columns)
                    {
                        columns.Add(dc.ColumnName);
                    }

                    exportColumns = columns.ToArray();
                }
                #endregion

                #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本
                int intMaxRows = MAX_EXPORTROWS;
                // Data sheets at 65000 rows each, also handed back to the caller.
                sheetCount = (length - 1) / intMaxRows + 1;

                HSSFWorkbook hssfworkbook1;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    //将文件流读取为一个Excel对象
                    hssfworkbook1 = new HSSFWorkbook(fs);

                    #region 表格头部数据
                    ISheet headSheet = hssfworkbook1.GetSheet("Sheet0");
                    if (TablePGC2hannelInfo != null && TablePGC2hannelInfo.Rows.Count > 0)
                    {
                        if (TablePGC2hannelInfo.Columns.Count != 7)
                        {
                            // A channel table not exactly 7 columns wide ends the method before
                            // any save.
                            return;
                        }

                        for (int i = 0; i < TablePGC2hannelInfo.Rows.Count; i++)
                        {
                            string range = "";//范围
                            string temp1 = TurnStringWithoutSingle(TablePGC2hannelInfo.Rows[i][2].ToString());
                            string temp2 = TurnStringWithoutSingle(TablePGC2hannelInfo.Rows[i][3].ToString());
                            if (!string.IsNullOrEmpty(temp1) && !string.IsNullOrEmpty(temp2))
                            {
                                range = temp1 + "-" + temp2;
                            }
                            string chanelname = TurnStringWithoutSingle(TablePGC2hannelInfo.Rows[i][5].ToString());//通道名称
                            string chaneluinit = TurnStringWithoutSingle(TablePGC2hannelInfo.Rows[i][4].ToString());//通道单位

                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Range"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(range); }

                            cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Name"), 1, 0);
                            if (cel != null)
                            {
                                //导出多国语的通道名称
                                if (chanelname.Contains("_"))
                                {
                                    // A name with an underscore is looked up by the part after the
                                    // first underscore: CH_Pressure uses the key Pressure, and
                                    // a_b_c uses b.
                                    string chanelNameValue = LangService.Resources[chanelname.Split('_')[1]];
                                    cel.SetCellValue(chanelNameValue);
                                }
                                else
                                {
                                    // A name with no underscore is used whole as the lookup key.
                                    string chanelNameValue = LangService.Resources[chanelname];
                                    cel.SetCellValue(chanelNameValue);
                                }
                            }

                            cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, "Channel" + (i + 1).ToString() + "Unit"), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(chaneluinit); }
                        }
                    }

                    #region 表格头部复合数据
                    if (TablePGC2Info != null && TablePGC2Info.Rows.Count > 0)
                    {
                        for (int i = 0; i < TablePGC2Info.Rows.Count; i++)
                        {
                            string value = TablePGC2Info.Rows[i][1].ToString();
                            string newvalue = value.Replace("'", null);

                            // Key/value header rows follow the channel rows, as in the other
                            // template exports.
                            ICell cel = GetCellByCellAndXY(headSheet, GetCellByValue(headSheet, 0, TablePGC2Info.Rows[i][0].ToString()), 1, 0);
                            if (cel != null)
                            { cel.SetCellValue(newvalue); }
                        }
                    }
                    #endregion
                    #endregion

                    #region 写数据 依据是否需要分表操作
                    int currentDataTableLength = 0;

                    for (int itableindex = 0; itableindex < sheetCount; itableindex++)
                    {
                        string sheetName = string.Format("Sheet{0}", itableindex + 1);

                        //获取workbook的sheet的Sheet1,循环Sheet1到Sheet10,如果Workbook的sheet的name不匹配,
                        ISheet sheet = hssfworkbook1.GetSheet(sheetName);
                        int exportColumnsLength = exportColumns.Length;
                        //lastrow是从第0行开始算，而count是从第1行开始算的,若Sheet1,没有LastRowNum
                        if (sheet.LastRowNum < 1)
                        {
                            // A data sheet with at most one row ends the method unsaved.
                            return;
                        }

                        #region 如果DataTable中数据大于Sheet0(设置的ERP办公最大值0X10000=65536行),则会自动创建sheet的副本,副本名称为Sheet1的格式直到到达10,并且依次写入这些副本

                        for (int i = 0; i < intMaxRows; i++)
                        {
                            if (currentDataTableLength >= length)
                            {
                                break;
                            }

                            int currentSheetRowIndex = sheet.LastRowNum;
                            IRow lastSheetCurrentRow = sheet.CreateRow(currentSheetRowIndex + 1);
                            for (int tablei = 0; tablei < exportColumnsLength; tablei++)
                            {
                                // Values are written as text cells below the template's last row.
                                lastSheetCurrentRow.CreateCell(tablei, CellType.String).SetCellValue(regulardatatable.Rows[currentDataTableLength][exportColumns[tablei]].ToString());
                            }

                            currentDataTableLength++;
                        }
                        #endregion
                    }
                    #endregion
                }
                #endregion

                #region 不知道为何,打开文件时,总会写入10个sheet,将写入11-10=1-10这些为隐藏页为透明,不影响显示
                //覆盖保存,防止函数不计算问题
                FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook1.Write(file);
                file.Close();

                intMaxRows = MAX_EXPORTROWS;
                sheetCount = (length - 1) / intMaxRows + 1;
                //将系统用不到的sheet进行隐藏 否则无法打开 2K可以打开 2007不能打开 20140331
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);

                    for (int a = sheetCount + 1; a <= 10; a++)
                    {
                        ISheet sheet = hssfworkbook.GetSheet("Sheet" + a);
                        int count = hssfworkbook.GetSheetIndex(sheet);
                        hssfworkbook.SetSheetHidden(count, true);
                    }
                }
                FileStream file2 = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                hssfworkbook.Write(file2);
                file2.Close();
                #endregion
            }
            catch (Exception ex)
            {
                // This export logs the whole exception text at debug level rather than through
                // LogWrapper.Exception.
                LogWrapper.Debug(ex.ToString());
            }
        }

        /// <summary>
        /// Chooses the placement from the template at templatePath, not from fileName: a template
        /// without chart comments gets pictures drawn in preset row bands, one with comments gets
        /// images placed at the commented cells.
        /// </summary>
        public static void ExportPGC2Excel(string fileName, string sheetName, List<BitmapSource> snapShots, string templatePath)
        {
            try
            {
                if (CheckIsTheTemplateVersion(templatePath) == TemplateVersion.PcitureMapping)
                {
                    try
                    {
                        #region 用NPOI来替代传递模板的过程

                        #region GetSpecial图片
                        HSSFWorkbook hssfworkbook;
                        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                        {
                            hssfworkbook = new HSSFWorkbook(fs);
                            // The workbook stays in memory while the file is deleted; it is
                            // written back after the drawing.
                            File.Delete(fileName);
                        }

                        //图片布局调整，由单列变成单列模式，每张图片显示仍保持整寸
                        ISheet sheet = hssfworkbook.GetSheet(sheetName);
                        IDrawing patriarch = sheet.CreateDrawingPatriarch(); //create new drawing object
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            // Snapshots are laid out bottom-up, the last one at the top. With 3
                            // snapshots, i = 0 uses band 2 (rows 70 to 104), i = 1 band 1 (rows 35
                            // to 69) and i = 2 band 0 (rows 0 to 34); each band spans 35 rows and
                            // columns 0 to 9.
                            int pictureRowIndex = snapShots.Count - 1 - i;
                            //生成位图链接
                            byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 35 * pictureRowIndex, 9, 35 * (pictureRowIndex + 1) - 1);
                            anchor.AnchorType = AnchorType.MoveAndResize;
                            int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                            HSSFPicture picture = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIndex);
                            // Resize sets each picture's extent from its image, keeping the
                            // top-left corner of the band.
                            picture.Resize();
                        }

                        //单曲波形图--新增情况下操作
                        ISheet report = hssfworkbook.GetSheet("Report");
                        // The same snapshots are drawn a second time on the Report sheet, which
                        // must exist in the workbook.
                        IDrawing patriarch1 = report.CreateDrawingPatriarch();
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            int pictureRowIndex = snapShots.Count - 1 - i;
                            //生成位图链接
                            byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                            // Report bands use columns 1 to 6 and are shifted down 14 rows: with 3
                            // snapshots the top picture covers rows 14 to 48 and the bottom one
                            // rows 84 to 118. These are not resized, so they stretch to the band.
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 1, 35 * pictureRowIndex + 14, 6, 35 * (pictureRowIndex + 1) - 1 + 14);
                            anchor.AnchorType = AnchorType.MoveAndResize;
                            int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                            HSSFPicture picture = (HSSFPicture)patriarch1.CreatePicture(anchor, pictureIndex);
                        }
                        #endregion
                        //替换表头
                        #region ReplaceReportHeader
                        int lastRowinreport = 35 * snapShots.Count - 1 + 14 + 2; //最后一次生成图像后的Y坐标
                        //替换表头
                        HSSFSheet sheetReport = (HSSFSheet)hssfworkbook.GetSheet("Report");
                        // lastRowinreport lies two rows below the last Report band: 3 snapshots
                        // give 35 × 3 − 1 + 14 + 2 = 120, under a band ending at 118.
                        HSSFPatriarch patr = (HSSFPatriarch)sheetReport.CreateDrawingPatriarch();

                        // The four anchors have zero width or zero height and outline columns 0 to
                        // 7 and rows 0 to lastRowinreport: vertical at column 7, vertical at
                        // column 0, horizontal at lastRowinreport and horizontal at row 0.
                        HSSFClientAnchor reportheaderanchor1 = new HSSFClientAnchor(0, 0, 0, 0, 7, 0, 7, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor12 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 0, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor2 = new HSSFClientAnchor(0, 0, 0, 0, 0, lastRowinreport, 7, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor21 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 7, 0);

                        // Shapes are created in the order right, bottom, left, top; each then gets
                        // the same shape type, solid line style and line width.
                        HSSFSimpleShape SNheadershape = patr.CreateSimpleShape(reportheaderanchor1);
                        HSSFSimpleShape headershape = patr.CreateSimpleShape(reportheaderanchor2);
                        HSSFSimpleShape headershape2 = patr.CreateSimpleShape(reportheaderanchor12);
                        HSSFSimpleShape headershape1 = patr.CreateSimpleShape(reportheaderanchor21);//替换上边框

                        headershape1.ShapeType = 20;
                        headershape1.LineStyle = NPOI.SS.UserModel.LineStyle.Solid; //设置样式线条实心

                        SNheadershape.ShapeType = 20;
                        SNheadershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape.ShapeType = 20;
                        headershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape2.ShapeType = 20;
                        headershape2.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape.LineWidth = 6350;
                        SNheadershape.LineWidth = 6350;
                        headershape2.LineWidth = 6350;
                        headershape1.LineWidth = 6350;
                        #endregion
                        // The path was deleted when the workbook was read, so Create writes a new
                        // file.
                        FileStream file = new FileStream(fileName, FileMode.Create);
                        hssfworkbook.Write(file);
                        file.Close();
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // A failure in the band branch is logged here and does not reach the outer
                        // handler.
                        LogWrapper.Exception(ex);
                    }
                }
                else
                {

                    // Comment branch: snapshot i is matched to the comment text
                    // ExportHelper.ListCommentContentForMulti[i], so that list needs at least as
                    // many entries as there are snapshots.
                    List<PictureFunctionInfo> listPictureInfo = new List<PictureFunctionInfo>();
                    List<string> imagePath = new List<string>();

                    NPOIExcelApplication excel = new NPOIExcelApplication(fileName);
                    FileInfo fi = new FileInfo(fileName);
                    string oriFileName = fi.Name;

                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        // Every location returned for a comment text is kept, so one text can mark
                        // several rows.
                        listPictureInfo.AddRange(excel.GetPictureCellCommentLocation(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i]));

                        System.Drawing.Image depositImage0 = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap((GetBitmapFromBitmapSource(snapShots[i])))));
                        // The temp folder is created on demand before the first image is saved.
                        if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                        {
                            Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                        }
                        // The temp name joins the folder, image, the file's name and the snapshot
                        // index, for example imageReport.xls2 for the third snapshot.
                        var currentTempPath0 = GlobalParameters.ExportImageTempFolderDir + "\\image" + oriFileName + i;
                        depositImage0.Save(currentTempPath0);
                        imagePath.Add(currentTempPath0);
                    }
                    // With no comment found the method returns before deleting anything; the temp
                    // images already saved stay on disk.
                    if (listPictureInfo == null || listPictureInfo.Count == 0)
                    { return; }

                    // Deleted only after a location is known; excel still holds its workbook, and
                    // WriteToFile recreates the file.
                    File.Delete(fileName);
                    // An empty IsTemplateFixPicSize value in the TemplateStyle section turns row
                    // growth on; any non-empty value keeps the template's row heights.
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                    {
                        for (int idx = 0; idx < listPictureInfo.Count; idx++)
                        {
                            try
                            {
                                ISheet page = excel.Workbook.GetSheet(ExportHelper.TempletSheetReportName);
                                IRow row = page.GetRow(listPictureInfo[idx].RowIndex);
                                // Each commented row is made taller by
                                // ExportHelper.RaiseTimesForMulti: a row 300 high with a factor of
                                // 2 becomes 600, and the product is cast to short.
                                short rowheight = page.GetRow(listPictureInfo[idx].RowIndex).Height;
                                row.Height = (short)(rowheight * ExportHelper.RaiseTimesForMulti);   //根据倍数进行行高调整
                            }
                            catch (Exception ex)
                            {
                                // A row that cannot be read or resized is logged, and the
                                // remaining rows are still processed.
                                LogWrapper.Debug(ex.ToString());
                            }
                        }
                    }
                    // First write keeps the resized rows; the file is then reloaded and deleted
                    // again so pictures are placed into the resized layout.
                    excel.WriteToFile(fileName);

                    NPOIExcelApplication excelagain = new NPOIExcelApplication(fileName);
                    File.Delete(fileName);

                    for (int i = 0; i < imagePath.Count; i++)
                    {
                        // Picture i goes to comment text i and is read back from its temporary
                        // file.
                        excelagain.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i], imagePath[i]);
                    }

                    excelagain.WriteToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }
        /// <summary>
        /// Runs both placements in sequence on fileName: band pictures first, then comment-based
        /// images, and hands the temporary image paths back through imagePathList.
        /// </summary>
        public static void ExportPGC2Excel(string fileName, string sheetName, List<BitmapSource> snapShots, ref List<string> imagePathList)
        {

            try
            {
                #region PictureMapping
                #region GetSpecial图片



                List<PictureFunctionInfo> listPictureInfo = new List<PictureFunctionInfo>();
                NPOIExcelApplication excel;
                try
                {
                    HSSFWorkbook hssfworkbook;
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                    {
                        hssfworkbook = new HSSFWorkbook(fs);
                        // The in-memory workbook is the only copy until it is written back below.
                        File.Delete(fileName);
                    }

                    //图片布局调整，由单列变成单列模式，每张图片显示仍保持整寸
                    ISheet sheet = hssfworkbook.GetSheet(sheetName);
                    IDrawing patriarch = sheet.CreateDrawingPatriarch(); //create new drawing object
                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        int pictureRowIndex = snapShots.Count - 1 - i;
                        //生成位图链接
                        byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                        HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 35 * pictureRowIndex, 9, 35 * (pictureRowIndex + 1) - 1);
                        anchor.AnchorType = AnchorType.MoveAndResize;
                        int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                        HSSFPicture picture = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIndex);
                        // Sizes each band picture from its image, as in the templated overload.
                        picture.Resize();
                    }

                    //单曲波形图--新增情况下操作
                    ISheet report = hssfworkbook.GetSheet("Report");
                    IDrawing patriarch1 = report.CreateDrawingPatriarch();
                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        int pictureRowIndex = snapShots.Count - 1 - i;
                        //生成位图链接
                        byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                        HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 1, 35 * pictureRowIndex + 14, 6, 35 * (pictureRowIndex + 1) - 1 + 14);
                        anchor.AnchorType = AnchorType.MoveAndResize;
                        int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                        HSSFPicture picture = (HSSFPicture)patriarch1.CreatePicture(anchor, pictureIndex);
                    }
                    #region ReplaceReportHeader
                    // Two rows below the last Report band, the same rule as in the templated
                    // overload.
                    int lastRowinreport = 35 * snapShots.Count - 1 + 14 + 2; //最后一次生成图像后的Y坐标
                    //替换表头
                    HSSFSheet sheetReport = (HSSFSheet)hssfworkbook.GetSheet("Report");
                    HSSFPatriarch patr = (HSSFPatriarch)sheetReport.CreateDrawingPatriarch();

                    HSSFClientAnchor reportheaderanchor1 = new HSSFClientAnchor(0, 0, 0, 0, 7, 0, 7, lastRowinreport);
                    HSSFClientAnchor reportheaderanchor12 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 0, lastRowinreport);
                    HSSFClientAnchor reportheaderanchor2 = new HSSFClientAnchor(0, 0, 0, 0, 0, lastRowinreport, 7, lastRowinreport);
                    HSSFClientAnchor reportheaderanchor21 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 7, 0);

                    HSSFSimpleShape SNheadershape = patr.CreateSimpleShape(reportheaderanchor1);
                    HSSFSimpleShape headershape = patr.CreateSimpleShape(reportheaderanchor2);
                    HSSFSimpleShape headershape2 = patr.CreateSimpleShape(reportheaderanchor12);
                    HSSFSimpleShape headershape1 = patr.CreateSimpleShape(reportheaderanchor21);//替换上边框

                    headershape1.ShapeType = 20;
                    headershape1.LineStyle = NPOI.SS.UserModel.LineStyle.Solid; //设置样式线条实心

                    SNheadershape.ShapeType = 20;
                    SNheadershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                    headershape.ShapeType = 20;
                    headershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                    headershape2.ShapeType = 20;
                    headershape2.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                    headershape.LineWidth = 6350;
                    SNheadershape.LineWidth = 6350;
                    headershape2.LineWidth = 6350;
                    headershape1.LineWidth = 6350;
                    #endregion
                    FileStream file = new FileStream(fileName, FileMode.Create);
                    hssfworkbook.Write(file);
                    // The drawn workbook is saved before the comment stage reopens the same path.
                    file.Close();
                }
                catch
                {
                    throw;
                }
                #endregion
                #endregion
                // The comment stage runs only when the drawing stage above succeeded; a failure
                // there goes to the outer handler.
                listPictureInfo = new List<PictureFunctionInfo>();
                // Rebuilt from the file written by the drawing stage, so comment lookups see the
                // drawn workbook.
                excel = new NPOIExcelApplication(fileName);

                FileInfo fi = new FileInfo(fileName);
                string oriFileName = fi.Name;

                for (int i = 0; i < snapShots.Count; i++)
                {
                    List<PictureFunctionInfo> infos = excel.GetPictureCellCommentLocation(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i]);
                    listPictureInfo.AddRange(infos);

                    System.Drawing.Image depositImage0 = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]))));
                    if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                    {
                        Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                    }
                    var currentTempPath0 = GlobalParameters.ExportImageTempFolderDir + "\\image" + oriFileName + i;
                    depositImage0.Save(currentTempPath0);
                    // Paths are appended to the caller's list, and the insert loop below walks the
                    // whole list, pairing entry i with comment text i, so the list should be empty
                    // on entry.
                    imagePathList.Add(currentTempPath0);
                }
                if (listPictureInfo == null || listPictureInfo.Count == 0)
                {
                    // Returns before the delete when no comment was found; the file keeps the
                    // drawn pictures and the temp paths stay in the caller's list.
                    return;
                }
                // Deleted only once a location is known; WriteToFile below recreates the file.
                File.Delete(fileName);

                if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                {
                    //注: listPictureInfo是一个0-base数组
                    for (int idx = 0; idx < listPictureInfo.Count; idx++)
                    {
                        try
                        {
                            ISheet page = excel.Workbook.GetSheet(ExportHelper.TempletSheetReportName);
                            IRow row = page.GetRow(listPictureInfo[idx].RowIndex);
                            short rowheight = page.GetRow(listPictureInfo[idx].RowIndex).Height;
                            row.Height = (short)(rowheight * ExportHelper.RaiseTimesForMulti);   //根据倍数进行行高调整
                        }
                        catch
                        {
                        }
                    }
                }
                // First write keeps the resized rows before the file is reloaded for picture
                // insertion.
                excel.WriteToFile(fileName);

                NPOIExcelApplication excelagain = new NPOIExcelApplication(fileName);
                File.Delete(fileName);

                for (int i = 0; i < imagePathList.Count; i++)
                {
                    excelagain.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i], imagePathList[i]);
                }

                // Final write of the workbook with pictures at the commented cells.
                excelagain.WriteToFile(fileName);

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #region sheet.GetRow(i).GetCell(1).NumericCellValue == ExportValue

        /// <summary>
        /// 通过指定的值得到当前的单元格
        /// </summary>
        /// <param name="sheet">sheet</param>
        /// <param name="columnIndex">进行匹配的列索引</param>
        /// <param name="value">需要再sheet中进行匹配的值</param>
        public static ICell GetCellByValue(ISheet sheet, int columnIndex, string value)
        {
            // Scans rows 0 through LastRowNum, compares each row's cell in columnIndex with value
            // by exact ordinal equality, and returns the first match, or null when none matches.
            try
            {
                int rowCount = sheet.LastRowNum;
                for (int i = 0; i < rowCount + 1; i++)
                {
                    try
                    {
                        // An absent row or cell, or a cell whose text cannot be read, throws
                        // inside this inner try; it is logged at debug level and the scan moves
                        // on.
                        IRow row = sheet.GetRow(i);

                        ICell cell = row.GetCell(columnIndex);

                        if (value == cell.StringCellValue)
                        {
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
                // An outer failure, such as a null sheet, is logged and also gives null, so
                // callers only ever see a cell or null.
                LogWrapper.Exception(ex);
                return null;
            }
        }
        /// <summary>
        /// 写入报表头数据
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="cellInstance"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static ICell GetCellByCellAndXY(ISheet sheet, ICell cellInstance, int x, int y)
        {
            //不要求找到
            if (cellInstance == null)
            {
                // A null anchor cell gives null, which lets callers pass GetCellByValue's result
                // straight in.
                return null;
            }

            try
            {
                // Offsets are x columns and y rows from the found cell: a key at row 4, column 0
                // with x 1 and y 0 gives row 4, column 1, the cell B5.
                IRow row = sheet.GetRow(cellInstance.RowIndex + y);
                ICell cell = row.GetCell(cellInstance.ColumnIndex + x);

                if (cell == null)
                {
                    // A target cell absent from an existing row is created so header values can go
                    // into blank template cells; an absent row throws, is logged, and gives null.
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
        #endregion

        /// <summary>  
        /// 单张图片的截图  先存储成文件，再把图片插入到Excel中  
        /// </summary>  
        /// <param name="fileName"></param>  
        public static void ExportExcel(string fileName, string sheetName, BitmapSource snapShotPressure)
        {
            try
            {
                #region 用NPOI来替代传递模板的过程
                HSSFWorkbook hssfworkbook;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                {
                    hssfworkbook = new HSSFWorkbook(fs);
                    File.Delete(fileName);
                }

                ISheet sheet = hssfworkbook.GetSheet(sheetName);
                IDrawing patriarch = sheet.CreateDrawingPatriarch(); //create new 

                byte[] bytePressure = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShotPressure));
                // One picture spans columns 0 to 9 and rows 0 to 33, and Resize then adjusts its
                // extent to the image.
                HSSFClientAnchor anchor1 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 9, 33);
                anchor1.AnchorType = AnchorType.MoveAndResize;
                int index1 = hssfworkbook.AddPicture(bytePressure, PictureType.JPEG);
                HSSFPicture picture1 = (HSSFPicture)patriarch.CreatePicture(anchor1, index1);
                picture1.Resize();

                // The path was deleted when the workbook was read, so Create writes a new file.
                FileStream file = new FileStream(fileName, FileMode.Create);
                hssfworkbook.Write(file);
                file.Close();
                #endregion
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>  
        /// 多波形导出截图  
        /// </summary>  
        /// <param name="fileName"></param>  
        public static void ExportExcel(string fileName, string sheetName, List<BitmapSource> snapShots, string templatePath)
        {
            try
            {
                // Same flow as the templated PGC2 picture export, except that a failure in the
                // band branch is caught and dropped without logging.
                if (CheckIsTheTemplateVersion(templatePath) == TemplateVersion.PcitureMapping)
                {
                    try
                    {
                        #region 用NPOI来替代传递模板的过程

                        #region GetSpecial图片
                        HSSFWorkbook hssfworkbook;
                        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                        {
                            hssfworkbook = new HSSFWorkbook(fs);
                            File.Delete(fileName);
                        }

                        //图片布局调整，由单列变成单列模式，每张图片显示仍保持整寸
                        ISheet sheet = hssfworkbook.GetSheet(sheetName);
                        IDrawing patriarch = sheet.CreateDrawingPatriarch(); //create new drawing object
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            int pictureRowIndex = snapShots.Count - 1 - i;
                            //生成位图链接
                            byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 35 * pictureRowIndex, 9, 35 * (pictureRowIndex + 1) - 1);
                            anchor.AnchorType = AnchorType.MoveAndResize;
                            int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                            HSSFPicture picture = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIndex);
                            picture.Resize();
                        }

                        //单曲波形图--新增情况下操作
                        ISheet report = hssfworkbook.GetSheet("Report");
                        IDrawing patriarch1 = report.CreateDrawingPatriarch();
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            int pictureRowIndex = snapShots.Count - 1 - i;
                            //生成位图链接
                            byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 1, 35 * pictureRowIndex + 14, 6, 35 * (pictureRowIndex + 1) - 1 + 14);
                            anchor.AnchorType = AnchorType.MoveAndResize;
                            int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                            HSSFPicture picture = (HSSFPicture)patriarch1.CreatePicture(anchor, pictureIndex);
                        }
                        #endregion

                        #region ReplaceReportHeader
                        int lastRowinreport = 35 * snapShots.Count - 1 + 14 + 2; //最后一次生成图像后的Y坐标
                        //替换表头
                        HSSFSheet sheetReport = (HSSFSheet)hssfworkbook.GetSheet("Report");
                        HSSFPatriarch patr = (HSSFPatriarch)sheetReport.CreateDrawingPatriarch();

                        HSSFClientAnchor reportheaderanchor1 = new HSSFClientAnchor(0, 0, 0, 0, 7, 0, 7, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor12 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 0, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor2 = new HSSFClientAnchor(0, 0, 0, 0, 0, lastRowinreport, 7, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor21 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 7, 0);

                        HSSFSimpleShape SNheadershape = patr.CreateSimpleShape(reportheaderanchor1);
                        HSSFSimpleShape headershape = patr.CreateSimpleShape(reportheaderanchor2);
                        HSSFSimpleShape headershape2 = patr.CreateSimpleShape(reportheaderanchor12);
                        HSSFSimpleShape headershape1 = patr.CreateSimpleShape(reportheaderanchor21);//替换上边框

                        headershape1.ShapeType = 20;
                        headershape1.LineStyle = NPOI.SS.UserModel.LineStyle.Solid; //设置样式线条实心

                        SNheadershape.ShapeType = 20;
                        SNheadershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape.ShapeType = 20;
                        headershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape2.ShapeType = 20;
                        headershape2.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape.LineWidth = 6350;
                        SNheadershape.LineWidth = 6350;
                        headershape2.LineWidth = 6350;
                        headershape1.LineWidth = 6350;
                        #endregion
                        FileStream file = new FileStream(fileName, FileMode.Create);
                        hssfworkbook.Write(file);
                        file.Close();
                        #endregion
                    }
                    catch
                    {
                    }
                }
                else
                {
                    List<PictureFunctionInfo> listPictureInfo = new List<PictureFunctionInfo>();
                    List<string> imagePath = new List<string>();

                    NPOIExcelApplication excel = new NPOIExcelApplication(fileName);
                    FileInfo fi = new FileInfo(fileName);
                    string oriFileName = fi.Name;

                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        // Comment texts come from ListCommentContentForMulti by snapshot index, as
                        // in the PGC2 export.
                        listPictureInfo.AddRange(excel.GetPictureCellCommentLocation(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i]));

                        System.Drawing.Image depositImage0 = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]))));
                        if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                        {
                            Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                        }
                        var currentTempPath0 = GlobalParameters.ExportImageTempFolderDir + "\\image" + oriFileName + i;
                        depositImage0.Save(currentTempPath0);
                        imagePath.Add(currentTempPath0);
                    }
                    if (listPictureInfo == null || listPictureInfo.Count == 0)
                    { return; }

                    File.Delete(fileName);
                    // Empty IsTemplateFixPicSize turns row growth on, as in the PGC2 export.
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                    {
                        for (int idx = 0; idx < listPictureInfo.Count; idx++)
                        {
                            try
                            {
                                ISheet page = excel.Workbook.GetSheet(ExportHelper.TempletSheetReportName);
                                IRow row = page.GetRow(listPictureInfo[idx].RowIndex);
                                short rowheight = page.GetRow(listPictureInfo[idx].RowIndex).Height;
                                row.Height = (short)(rowheight * ExportHelper.RaiseTimesForMulti);   //根据倍数进行行高调整
                            }
                            catch
                            {
                            }
                        }
                    }
                    // First write keeps the resized rows before the file is reloaded for picture
                    // insertion.
                    excel.WriteToFile(fileName);

                    NPOIExcelApplication excelagain = new NPOIExcelApplication(fileName);
                    File.Delete(fileName);

                    for (int i = 0; i < imagePath.Count; i++)
                    {
                        excelagain.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i], imagePath[i]);
                    }

                    excelagain.WriteToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>  
        /// EXcel导出UTC截图  
        /// </summary>  
        /// <param name="fileName"></param>  
        public static void ExportUTCExcel(string fileName, string sheetName, List<BitmapSource> snapShots, string templatePath)
        {
            // Identical to the templated multi-picture export except that comment texts come from
            // ExportHelper.ListCommentContentForMultiUTC, both when locating rows and when
            // inserting pictures.
            try
            {
                if (CheckIsTheTemplateVersion(templatePath) == TemplateVersion.PcitureMapping)
                {
                    try
                    {
                        #region 用NPOI来替代传递模板的过程

                        #region GetSpecial图片
                        HSSFWorkbook hssfworkbook;
                        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                        {
                            hssfworkbook = new HSSFWorkbook(fs);
                            File.Delete(fileName);
                        }

                        //图片布局调整，由单列变成单列模式，每张图片显示仍保持整寸
                        ISheet sheet = hssfworkbook.GetSheet(sheetName);
                        IDrawing patriarch = sheet.CreateDrawingPatriarch(); //create new drawing object
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            int pictureRowIndex = snapShots.Count - 1 - i;
                            //生成位图链接
                            byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 35 * pictureRowIndex, 9, 35 * (pictureRowIndex + 1) - 1);
                            anchor.AnchorType = AnchorType.MoveAndResize;
                            int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                            HSSFPicture picture = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIndex);
                            picture.Resize();
                        }

                        //单曲波形图--新增情况下操作
                        ISheet report = hssfworkbook.GetSheet("Report");
                        IDrawing patriarch1 = report.CreateDrawingPatriarch();
                        for (int i = 0; i < snapShots.Count; i++)
                        {
                            int pictureRowIndex = snapShots.Count - 1 - i;
                            //生成位图链接
                            byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                            HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 1, 35 * pictureRowIndex + 14, 6, 35 * (pictureRowIndex + 1) - 1 + 14);
                            anchor.AnchorType = AnchorType.MoveAndResize;
                            int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                            HSSFPicture picture = (HSSFPicture)patriarch1.CreatePicture(anchor, pictureIndex);
                        }
                        #endregion

                        #region ReplaceReportHeader
                        int lastRowinreport = 35 * snapShots.Count - 1 + 14 + 2; //最后一次生成图像后的Y坐标
                        //替换表头
                        HSSFSheet sheetReport = (HSSFSheet)hssfworkbook.GetSheet("Report");
                        HSSFPatriarch patr = (HSSFPatriarch)sheetReport.CreateDrawingPatriarch();

                        HSSFClientAnchor reportheaderanchor1 = new HSSFClientAnchor(0, 0, 0, 0, 7, 0, 7, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor12 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 0, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor2 = new HSSFClientAnchor(0, 0, 0, 0, 0, lastRowinreport, 7, lastRowinreport);
                        HSSFClientAnchor reportheaderanchor21 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 7, 0);

                        HSSFSimpleShape SNheadershape = patr.CreateSimpleShape(reportheaderanchor1);
                        HSSFSimpleShape headershape = patr.CreateSimpleShape(reportheaderanchor2);
                        HSSFSimpleShape headershape2 = patr.CreateSimpleShape(reportheaderanchor12);
                        HSSFSimpleShape headershape1 = patr.CreateSimpleShape(reportheaderanchor21);//替换上边框

                        headershape1.ShapeType = 20;
                        headershape1.LineStyle = NPOI.SS.UserModel.LineStyle.Solid; //设置样式线条实心

                        SNheadershape.ShapeType = 20;
                        SNheadershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape.ShapeType = 20;
                        headershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape2.ShapeType = 20;
                        headershape2.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                        headershape.LineWidth = 6350;
                        SNheadershape.LineWidth = 6350;
                        headershape2.LineWidth = 6350;
                        headershape1.LineWidth = 6350;
                        #endregion
                        FileStream file = new FileStream(fileName, FileMode.Create);
                        hssfworkbook.Write(file);
                        file.Close();
                        #endregion
                    }
                    catch
                    {
                    }
                }
                else
                {
                    List<PictureFunctionInfo> listPictureInfo = new List<PictureFunctionInfo>();
                    List<string> imagePath = new List<string>();

                    NPOIExcelApplication excel = new NPOIExcelApplication(fileName);
                    FileInfo fi = new FileInfo(fileName);
                    string oriFileName = fi.Name;

                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        // The UTC comment list is indexed by snapshot, so it needs at least as
                        // many entries as there are snapshots.
                        listPictureInfo.AddRange(excel.GetPictureCellCommentLocation(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMultiUTC[i]));

                        System.Drawing.Image depositImage0 = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]))));
                        if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                        {
                            Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                        }
                        var currentTempPath0 = GlobalParameters.ExportImageTempFolderDir + "\\image" + oriFileName + i;
                        depositImage0.Save(currentTempPath0);
                        imagePath.Add(currentTempPath0);
                    }
                    if (listPictureInfo == null || listPictureInfo.Count == 0)
                    { return; }

                    File.Delete(fileName);
                    if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                    {
                        for (int idx = 0; idx < listPictureInfo.Count; idx++)
                        {
                            try
                            {
                                ISheet page = excel.Workbook.GetSheet(ExportHelper.TempletSheetReportName);
                                IRow row = page.GetRow(listPictureInfo[idx].RowIndex);
                                short rowheight = page.GetRow(listPictureInfo[idx].RowIndex).Height;
                                row.Height = (short)(rowheight * ExportHelper.RaiseTimesForMulti);   //根据倍数进行行高调整
                            }
                            catch
                            {
                            }
                        }
                    }
                    excel.WriteToFile(fileName);

                    NPOIExcelApplication excelagain = new NPOIExcelApplication(fileName);
                    File.Delete(fileName);

                    for (int i = 0; i < imagePath.Count; i++)
                    {
                        // The same UTC comment text used to locate row i receives picture i.
                        excelagain.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMultiUTC[i], imagePath[i]);
                    }

                    excelagain.WriteToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        /// <summary>  
        /// 多个波形的导出截图，并保存图片的临时文件路径  
        /// </summary>  
        /// <param name="fileName"></param>  
        public static void ExportExcel(string fileName, string sheetName, List<BitmapSource> snapShots, ref List<string> imagePathList)
        {

            // Unlike the list overload of ExportPGC2Excel, a failure while drawing is caught and
            // dropped here, so the comment stage still runs on whatever file is then at fileName.
            try
            {
                #region PictureMapping
                #region GetSpecial图片



                List<PictureFunctionInfo> listPictureInfo = new List<PictureFunctionInfo>();
                NPOIExcelApplication excel;
                try
                {
                    HSSFWorkbook hssfworkbook;
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Delete))
                    {
                        hssfworkbook = new HSSFWorkbook(fs);
                        File.Delete(fileName);
                    }

                    //图片布局调整，由单列变成单列模式，每张图片显示仍保持整寸
                    ISheet sheet = hssfworkbook.GetSheet(sheetName);
                    IDrawing patriarch = sheet.CreateDrawingPatriarch(); //create new drawing object
                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        int pictureRowIndex = snapShots.Count - 1 - i;
                        //生成位图链接
                        byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                        HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 0, 35 * pictureRowIndex, 9, 35 * (pictureRowIndex + 1) - 1);
                        anchor.AnchorType = AnchorType.MoveAndResize;
                        int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                        HSSFPicture picture = (HSSFPicture)patriarch.CreatePicture(anchor, pictureIndex);
                        picture.Resize();
                    }

                    //单曲波形图--新增情况下操作
                    ISheet report = hssfworkbook.GetSheet("Report");
                    IDrawing patriarch1 = report.CreateDrawingPatriarch();
                    for (int i = 0; i < snapShots.Count; i++)
                    {
                        int pictureRowIndex = snapShots.Count - 1 - i;
                        //生成位图链接
                        byte[] bytes = GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]));
                        HSSFClientAnchor anchor = new HSSFClientAnchor(0, 0, 0, 0, 1, 35 * pictureRowIndex + 14, 6, 35 * (pictureRowIndex + 1) - 1 + 14);
                        anchor.AnchorType = AnchorType.MoveAndResize;
                        int pictureIndex = hssfworkbook.AddPicture(bytes, PictureType.JPEG);
                        HSSFPicture picture = (HSSFPicture)patriarch1.CreatePicture(anchor, pictureIndex);
                    }
                    #region ReplaceReportHeader
                    int lastRowinreport = 35 * snapShots.Count - 1 + 14 + 2; //最后一次生成图像后的Y坐标
                    //替换表头
                    HSSFSheet sheetReport = (HSSFSheet)hssfworkbook.GetSheet("Report");
                    HSSFPatriarch patr = (HSSFPatriarch)sheetReport.CreateDrawingPatriarch();

                    HSSFClientAnchor reportheaderanchor1 = new HSSFClientAnchor(0, 0, 0, 0, 7, 0, 7, lastRowinreport);
                    HSSFClientAnchor reportheaderanchor12 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 0, lastRowinreport);
                    HSSFClientAnchor reportheaderanchor2 = new HSSFClientAnchor(0, 0, 0, 0, 0, lastRowinreport, 7, lastRowinreport);
                    HSSFClientAnchor reportheaderanchor21 = new HSSFClientAnchor(0, 0, 0, 0, 0, 0, 7, 0);

                    HSSFSimpleShape SNheadershape = patr.CreateSimpleShape(reportheaderanchor1);
                    HSSFSimpleShape headershape = patr.CreateSimpleShape(reportheaderanchor2);
                    HSSFSimpleShape headershape2 = patr.CreateSimpleShape(reportheaderanchor12);
                    HSSFSimpleShape headershape1 = patr.CreateSimpleShape(reportheaderanchor21);//替换上边框

                    headershape1.ShapeType = 20;
                    headershape1.LineStyle = NPOI.SS.UserModel.LineStyle.Solid; //设置样式线条实心

                    SNheadershape.ShapeType = 20;
                    SNheadershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                    headershape.ShapeType = 20;
                    headershape.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                    headershape2.ShapeType = 20;
                    headershape2.LineStyle = NPOI.SS.UserModel.LineStyle.Solid;

                    headershape.LineWidth = 6350;
                    SNheadershape.LineWidth = 6350;
                    headershape2.LineWidth = 6350;
                    headershape1.LineWidth = 6350;
                    #endregion
                    FileStream file = new FileStream(fileName, FileMode.Create);
                    hssfworkbook.Write(file);
                    file.Close();
                }
                catch
                {
                }
                #endregion
                #endregion
                listPictureInfo = new List<PictureFunctionInfo>();
                // Rebuilt from the file written by the drawing stage, so comment lookups see the
                // drawn workbook.
                excel = new NPOIExcelApplication(fileName);

                FileInfo fi = new FileInfo(fileName);
                string oriFileName = fi.Name;

                for (int i = 0; i < snapShots.Count; i++)
                {
                    List<PictureFunctionInfo> infos = excel.GetPictureCellCommentLocation(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i]);
                    listPictureInfo.AddRange(infos);

                    System.Drawing.Image depositImage0 = System.Drawing.Image.FromStream(new System.IO.MemoryStream(GetByteFromBitmap(GetBitmapFromBitmapSource(snapShots[i]))));
                    if (!Directory.Exists(GlobalParameters.ExportImageTempFolderDir))
                    {
                        Directory.CreateDirectory(GlobalParameters.ExportImageTempFolderDir);
                    }
                    var currentTempPath0 = GlobalParameters.ExportImageTempFolderDir + "\\image" + oriFileName + i;
                    depositImage0.Save(currentTempPath0);
                    // Appended to the caller's list; the insert loop below pairs entry i with
                    // comment text i over the whole list, so it should be empty on entry.
                    imagePathList.Add(currentTempPath0);
                }
                if (listPictureInfo == null || listPictureInfo.Count == 0)
                {
                    // Returns before the delete when no comment was found; the file keeps the
                    // drawn pictures.
                    return;
                }
                File.Delete(fileName);

                if (string.IsNullOrEmpty(Utilities.ReadINIValue(GlobalParameters.ProfileFilePath, "TemplateStyle", "IsTemplateFixPicSize")))
                {
                    //注: listPictureInfo是一个0-base数组
                    for (int idx = 0; idx < listPictureInfo.Count; idx++)
                    {
                        try
                        {
                            ISheet page = excel.Workbook.GetSheet(ExportHelper.TempletSheetReportName);
                            IRow row = page.GetRow(listPictureInfo[idx].RowIndex);
                            short rowheight = page.GetRow(listPictureInfo[idx].RowIndex).Height;
                            row.Height = (short)(rowheight * ExportHelper.RaiseTimesForMulti);   //根据倍数进行行高调整
                        }
                        catch
                        {
                        }
                    }
                }
                excel.WriteToFile(fileName);

                NPOIExcelApplication excelagain = new NPOIExcelApplication(fileName);
                File.Delete(fileName);

                for (int i = 0; i < imagePathList.Count; i++)
                {
                    excelagain.InsertCommentPicture(ExportHelper.TempletSheetReportName, ExportHelper.ListCommentContentForMulti[i], imagePathList[i]);
                }

                // Final write of the workbook with pictures at the commented cells.
                excelagain.WriteToFile(fileName);

            }
            catch (Exception ex)
            {
                LogWrapper.Exception(ex);
            }
        }

        #region 图片转换
        /// <summary>
        /// 图片转换-用于Copy波形图
        /// 从图片流中获取到System.Drawing.Bitmap
        /// </summary>
        /// <param name="bmpSource"></param>
        /// <returns></returns>
        private static Bitmap GetBitmapFromBitmapSource(BitmapSource bmpSource)
        {
            //像素的指定格式 Format32bppPArgb:每个像素32位,按Alpha预乘
            Bitmap bmp = new Bitmap(bmpSource.PixelWidth, bmpSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            /*
             * BitmapData.Scan0	位图数据的第一行像素的地址。这也可以看作是位图缓冲区中的首像素地址。 
             * 
             * BitmapData.Stride	位图中一个扫描线的宽度（以字节为单位）。
             * */

            BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size), // a rectangle struct with the size of the bitmap
                                           System.Drawing.Imaging.ImageLockMode.WriteOnly,// flags set to write-only for better performance
                                           System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // Int32Rect.Empty copies the whole source into a buffer of Height × Stride bytes: an
            // 800 × 800 image at 4 bytes per pixel needs 800 × 3200 = 2560000 bytes. No conversion
            // is done, so the source must already use 32 bits per pixel.
            bmpSource.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
            // Unlocking commits the copied pixels to the bitmap before it is returned; the caller
            // owns the returned bitmap.
            bmp.UnlockBits(data);
            return bmp;
        }
        #endregion

        #region 流转位图
        /// <summary>
        /// 从图片流获取字节流
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        private static byte[] GetByteFromBitmap(Bitmap bmp)
        {
            // Encodes as BMP, so the bytes start with a BMP file header; the picture exports hand
            // them to the workbook or to Image.FromStream.
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            // ToArray copies exactly the written length, not the stream's larger internal buffer.
            return ms.ToArray();
        }
        #endregion

        #region 获取图片字节流
        /// <summary>  
        /// 获取bmp原始像素数据  
        /// </summary>  
        /// <param name="bmp">base bitmap</param>  
        /// <returns>bitmap</returns>  
        private static byte[] GetBytesFromBitmapSource(BitmapSource bmp)
        {
            int width = bmp.PixelWidth;
            int height = bmp.PixelHeight;
            int stride = width * ((bmp.Format.BitsPerPixel + 7) / 8);
            byte[] bits = new byte[height * stride];
            bmp.CopyPixels(bits, stride, 0);

            return bits;
        }
        #endregion

        /// <summary>
        /// 去除单引号
        /// </summary>
        /// <param name="oristring"></param>
        /// <returns></returns>
        private static string TurnStringWithoutSingle(string oristring)
        {
            string yStr = oristring;

            // Replacing with null as the new value deletes every single quote: 0'5 becomes 05.
            string xStr = yStr.Replace("'", null);
            return xStr;
        }

        /// <summary>
        /// 检查制定的模板文件是否是合概念版本
        /// 概念版本1:有区域标记的,多波形图打印需要掐边的
        /// 概念版本2:批注版本
        /// </summary>
        /// <param name="templatePath"></param>
        /// <returns></returns>
        public static TemplateVersion CheckIsTheTemplateVersion(string templatePath)
        {
            // Opens the template, not the export target, to decide which placement the exports
            // use.
            NPOIExcelApplication excel = new NPOIExcelApplication(templatePath);
            // Looks on the Report sheet for comments reading Chart1, PressureChartComment or
            // TemperatureChartComment; any location found marks the template as the comment
            // version.
            var listPictureInfo = excel.GetPictureCellCommentLocation("Report", "Chart1");
            listPictureInfo.AddRange(excel.GetPictureCellCommentLocation("Report", ExportHelper.PressureChartComment));
            listPictureInfo.AddRange(excel.GetPictureCellCommentLocation("Report", ExportHelper.TemperatureChartComment));
            //如果存在批注，则认为这个模板为有批注的版本。
            if (listPictureInfo.Count>0)
            {
                return TemplateVersion.WithComment;
            }
            // Without any such comment, pictures are drawn in preset row bands.
            return TemplateVersion.PcitureMapping;
        }
    }
}
