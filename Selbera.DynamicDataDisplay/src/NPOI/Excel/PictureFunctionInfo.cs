/*
 * Records an image cell's comment text together with its row and column, and reads a rotation from
 * that text. RotateFlip takes whatever follows the last '&' in Function. It maps exactly "90",
 * "180" or "270" to the matching rotation, and anything else to none.
 */
using System;
using System.Linq;
using System.Drawing;
using NPOI.HPSF;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Record;
using NPOI.POIFS.FileSystem;
using NPOI.SS.Formula;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.Util;
using NPOI.XWPF.UserModel;
using Selbera.DynamicDataDisplay.Controls.Charts;

namespace Selbera.DynamicDataDisplay.NPOI.Excel
{
    public class PictureFunctionInfo
    {
        /// <summary>
        /// 标注的函数
        /// </summary>
        public string Function { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// 列号
        /// </summary>
        public int ColumnIndex { get; set; }
        /// <summary>
        /// 获取函数中的旋转值
        /// </summary>
        public RotateFlipType RotateFlip
        {
            get
            {
                // Null or empty text, or text without '&', means no rotation.
                if (string.IsNullOrEmpty(Function) || !Function.Contains("&")) return RotateFlipType.RotateNoneFlipNone;

                // Example: "logo&x&180" gives "180" and Rotate180FlipNone. "logo&45" and "logo&
                // 90" match nothing and give no rotation, since the comparison is exact.
                string value = Function.Substring(Function.LastIndexOf("&") + 1);

                if ("90" == value) return RotateFlipType.Rotate90FlipNone;
                else if ("180" == value) return RotateFlipType.Rotate180FlipNone;
                else if ("270" == value) return RotateFlipType.Rotate270FlipNone;
                else return RotateFlipType.RotateNoneFlipNone;
            }
        }
        /// <summary>
        /// 实例化
        /// </summary>
        public PictureFunctionInfo(string commentContent, int row, int column)
        {
            // Stored as given. A null comment is allowed and makes RotateFlip report no rotation.
            Function = commentContent;
            RowIndex = row;
            ColumnIndex = column;
        }
    }
}
