using System.Collections.Generic;

namespace BrareLia.BizLogic
{
    /// <summary>
    /// One record read from an instrument, with its channels and their readings, as handed to
    /// DataRecordHelper.Upload.
    /// </summary>
    public class LogIIRecordData
    {
        public LogIIRecord LogIIRecord { get; set; }
        public List<ADT760ChannelInfo> ADT760ChannelInfos { get; set; }
        public List<ADT760ChannelData> ADT760ChannelDatas { get; set; }
    }
}
