// Stands in for the SystemEx helper library's zip class (SystemEx.ICEZipLib.ZipHelper), which no registry serves:
// the two calls the program makes, done with SharpZipLib.
using System;
using ICSharpCode.SharpZipLib.Zip;

namespace SystemEx.ICEZipLib
{
    public class ZipHelper
    {
        /// <summary>
        /// Packs every file under sourceDirectory, sub-folders included, into zipFileName. An empty password
        /// means no encryption. Failures throw.
        /// </summary>
        public void Compress(string zipFileName, string password, string sourceDirectory)
        {
            FastZip zip = new FastZip();
            if (!string.IsNullOrEmpty(password))
            {
                zip.Password = password;
            }
            zip.CreateZip(zipFileName, sourceDirectory, true, null);
        }

        /// <summary>
        /// Unpacks zipFileName into targetDirectory. Returns false when the archive cannot be read or the
        /// password is wrong.
        /// </summary>
        public bool Extract(string zipFileName, string password, string targetDirectory)
        {
            try
            {
                FastZip zip = new FastZip();
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                zip.ExtractZip(zipFileName, targetDirectory, null);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
