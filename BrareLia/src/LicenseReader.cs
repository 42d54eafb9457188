/*
 * Reads license parameters: Load replaces the inherited table with one deserialized from the
 * license file, and the getters encrypt the key, look it up and decrypt its value.
 */
using System;
using SPACommon;
using BrareLia.BizLogic;

namespace BrareLia
{
    [Serializable]
    class LicenseReader : SPACommon.LicenseInfo
    {
        private string IV
        {
            get { return "LICENSE_IV_PLACEHOLDER"; }
        }

        internal string GetStringValue(string key)
        {
            try
            {

                // Stored keys are encrypted too, so lookups must use the same IV.
                key = RC4.Instance.Encrypt(key, IV);
                if (!_Parameters.ContainsKey(key)) return "";
                return RC4.Instance.Decrypt(_Parameters[key], IV);
            }
            catch
            {
                return "";
            }
        }

        internal int GetIntValue(string key)
        {
            int num;
            // Missing or unreadable entries come back empty, fail parsing and give 0.
            if (int.TryParse(GetStringValue(key), out num))
            {
                return num;
            }
            return 0;
        }

        internal void Load()
        {
            LicenseInfo info = Base.SerializerFactory.Deserialize(LicenseInfo.LicenseFileName, Base.SerializerType.BINARY) as LicenseInfo;
            // If deserialization yields no LicenseInfo, the current parameters stay.
            if (info != null)
            {
                _Parameters = info.Parameters;
            }
        }
    }
}
