using System;
using System.Collections.Generic;
using System.IO;

namespace SPACommon
{
    /// <summary>
    /// The licence issued for an installation: named parameters (company, product, device count …) as the
    /// licence file holds them, names and values both encrypted by the issuer. This class only carries them;
    /// readers such as the program's LicenseReader decrypt the values they need.
    /// </summary>
    [Serializable]
    public class LicenseInfo
    {
        /// <summary>
        /// The licence file beside the program, a binary-serialized LicenseInfo written by the issuer.
        /// </summary>
        public static string LicenseFileName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "License.lic"); }
        }

        protected Dictionary<string, string> _Parameters = new Dictionary<string, string>();

        public Dictionary<string, string> Parameters
        {
            get { return _Parameters; }
        }
    }
}
