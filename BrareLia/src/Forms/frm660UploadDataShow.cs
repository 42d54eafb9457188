using System.Data;

namespace BrareLia.Forms
{
    /// <summary>
    /// Shows a record of a 660 series board. Its channels are stored in the same channel tables as the 760's,
    /// so the 760 viewer does the work.
    /// </summary>
    public class frm660UploadDataShow : frm760UploadDataShow
    {
        public frm660UploadDataShow(string ReCordIDValue, string startTime, string interval, DataTable tb, string SerialNumber, string Rname, string RNumber)
            : base(ReCordIDValue, startTime, interval, tb, SerialNumber, Rname, RNumber)
        {
        }
    }
}
