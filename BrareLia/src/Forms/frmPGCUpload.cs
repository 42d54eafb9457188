namespace BrareLia.Forms
{
    /// <summary>
    /// Logger upload for PGC gauges, direct or through NetConn273. The DPG upload form already
    /// handles both machine kinds.
    /// </summary>
    public class frmPGCUpload : frmDPGUpload
    {
        public frmPGCUpload(SingleDataPickerBase datapicker)
            : base(datapicker)
        {
        }
    }
}
