using System.Collections.Generic;

namespace BrareLia.Forms
{
    /// <summary>
    /// The logging information of a 685 record file (frm685Upload).
    /// </summary>
    public partial class Frm685LoggingInfo
    {
        /// <summary>
        /// The channel lines of the file header: names, types and ranges, one cell per channel in the same order.
        /// </summary>
        public class ChannelInfo
        {
            public List<string> Name { get; set; } = new List<string>();
            public List<string> Type { get; set; } = new List<string>();
            public List<string> Range { get; set; } = new List<string>();

            /// <summary>The position of a channel name in the header, -1 when it is not there.</summary>
            public int GetIndexByName(string name)
            {
                return Name.IndexOf(name);
            }
        }
    }
}
