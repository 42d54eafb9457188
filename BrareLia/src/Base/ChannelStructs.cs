namespace BrareLia.Base
{
    // The multi-channel pickers buffer the same rows as the ADT760 channel entities.
    public class ChannelDataStruct : BizLogic.ADT760ChannelData
    {
        // The pickers key buffered rows by a generated text ID; the stored row gets its own.
        public new string ID { get; set; }
    }

    public class ChannelInfoStruct : BizLogic.ADT760ChannelInfo
    {
    }
}
