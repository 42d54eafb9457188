/*
 * Keeps shared settings for merged Excel export as public static fields: template sheet names,
 * chart comment keywords and the point limit per chart sheet. Each instance turns FilePath into
 * sheet names. SheetNameBase takes the file name from the path, and SheetDataNameBase and
 * SheetReportName add the fixed Data and Report suffixes to it. FilePath therefore has to be set
 * before any sheet name is read. DataSheetNum is a plain count that the caller sets and reads.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BrareLia.BizLogic.Excel
{
    /// <summary>
    /// Export模块和KnownData中的全局量
    /// </summary>
    public class MergeExportGloblePara
    {
        /// <summary>
        /// Pressure和Temperature曲线图每个sheet的上限数据实际点数
        /// for T02 T10机型
        /// </summary>
        public static int RaiseTimesForMulti = 25;

        /// <summary>
        /// Power On Export 文件名字关键开始字符
        /// </summary>
        public static string MergeExportFNStart = "MergeDataLog";

        /// <summary>
        /// Multi用 的图示模版中的待修改Sheet名称
        /// 这里要注意顺序，最开始是报告Sheet名称
        /// 后面跟着的是数据Sheet名称
        /// </summary>
        public static List<string> ListTempletSheetName = new List<string>()
        {
            "Sheet0",
            "Sheet2",
            "Sheet3",
            "Sheet4",
            "Sheet5",
            "Sheet6",
            "Sheet7",
            "Sheet8",
            "Sheet9",
            "Sheet10"
        };

        /// <summary>
        /// Multi用 Report需要更改的内容批注列表
        /// </summary>
        public static List<string> ListCommentContentForMulti = new List<string>()
        {
            "Chart1",
            "Chart2",
            "Chart3",
            "Chart4",
            "Chart5",
            "Chart6",
            "Chart7",
            "Chart8",
            "Chart9"
        };

        /// <summary>
        /// Multi用  UTC模块Report需要更改的内容批注列表
        /// </summary>
        public static List<string> ListCommentContentForMultiUTC = new List<string>()
        {
            "Chart1",
            "Chart2",
            "Chart3",
            "Chart4",
            "Chart5",
            "Chart6",
            "Chart7"
        };

        /// <summary>
        /// 气压内容 批注关键词
        /// </summary>
        public static  string PressureChartComment = "PressureChart";

        /// <summary>
        /// 温度内容 批注关键词
        /// </summary>
        public static  string TemperatureChartComment = "TemperatureChart";

        /// <summary>
        /// 图示sheet中的Report名称
        /// </summary>
        public static string TempletSheetReportName = "Report";

        /// <summary>
        /// 图示sheet中的Data名称
        /// </summary>
        public static string TempletSheetDataName = "Sheet1";

        /// <summary>
        /// 后面带Data字符串的sheet名称
        /// </summary>
        public static string SheetDataNameEnd = "Data";

        /// <summary>
        /// 后面带Report字符串的sheet名称
        /// </summary>
        public static string SheetReportNameEnd = "Report";


        /// <summary>
        /// 路径+合并导出文件名字 文全名
        /// </summary>
        public string FilePath
        {
            get;
            set;
        }

        /// <summary>
        /// 单个data sheet的名称
        /// </summary>
        public string SheetDataNameBase
        {
            get
            {
                // For a FilePath of C:\Out\MergeDataLog.xlsx the base is MergeDataLog.xlsx,
                // because FileInfo.Name keeps the extension, so this returns
                // MergeDataLog.xlsxData.
                return SheetNameBase + SheetDataNameEnd;
            }
        }

        /// <summary>
        /// 单个report sheet的名称
        /// </summary>
        public string SheetReportName
        {
            get
            {
                // Uses the same base as the data name, so the example path gives
                // MergeDataLog.xlsxReport.
                return SheetNameBase + SheetReportNameEnd;
            }
        }

        /// <summary>
        /// data sheet的数量，主函数中声明
        /// </summary>
        public int DataSheetNum
        {
            get;
            set;
        }

        /// <summary>
        /// sheet名称基，删除执行导入过后sheet，data和report命名基
        /// </summary>
        public string SheetNameBase 
        {
            get
            {
                 try
                    {
                      // FileInfo throws for a null or empty path; it does not need the file to
                      // exist, since only the name part of the path is used.
                      FileInfo fileinfo = new FileInfo(FilePath);
                      return fileinfo.Name;
                     }
                 catch (System.Exception ex)
                    {
                      LogWrapper.Exception(ex);
                      // On failure the base is empty, so the sheet names become just Data and
                      // Report instead of the error reaching the caller.
                      return "";
                     }
            }

            set
            {
                _sheetNameBase = value;
            }
        }
        private string _sheetNameBase;
    }
}
