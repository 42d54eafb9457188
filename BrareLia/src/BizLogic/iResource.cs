/*
 * Static shortcuts that read strings from the project's Resources manager, either in the calling
 * thread's current UI culture or in a culture the caller supplies.
 */
using System.Text;
using System.Resources;
using System.Data.Common;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using BrareLia.Properties;

namespace BrareLia.BizLogic
{
    public class iResource
    {
        public static string GetString(string name)
        {
            CultureInfo cul = Thread.CurrentThread.CurrentUICulture;
            return Resources.ResourceManager.GetString(name, cul);
        }

         public static string GetString(string name, CultureInfo culture)
        {
            return Resources.ResourceManager.GetString(name, culture);
        }
    }
}
