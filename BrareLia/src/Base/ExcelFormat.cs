/*
 * Names the two Excel workbook formats, fixed at 0 and 1.
 */
namespace BrareLia.Base
{
    using System.Windows.Forms;



    public enum ExcelFormat
    {
        Excel2003=0,
        Excel2007=1
    }

}
