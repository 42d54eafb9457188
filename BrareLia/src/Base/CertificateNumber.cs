/*
 * Builds certificate numbers from a prefix, a zero-padded counter and a suffix, and keeps these
 * four settings in the system settings store under the key "CertificateNumber". LoadSetting fills
 * this instance from the store, or resets the defaults and saves them when nothing is stored yet,
 * so the next load finds an entry.
 */
using System;

namespace BrareLia.Base
{
    [Serializable]
    public class CertificateNumber
    {
        private int certNumber = 1;
        /// <summary>
        /// 证书号
        /// </summary>
        public int CertNumber
        {
            get { return certNumber; }
            set { certNumber = value; }
        }

        private int certLength = 1;
        /// <summary>
        /// 长度
        /// </summary>
        public int CertLength
        {
            get { return certLength; }
            set { certLength = value; }
        }

        private string prefix;
        /// <summary>
        /// 前缀
        /// </summary>
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        private string postFix;
        /// <summary>
        /// 后缀
        /// </summary>
        public string PostFix
        {
            get { return postFix; }
            set { postFix = value; }
        }
        public override string ToString()
        {
            // The counter is left-padded with zeros to CertLength: Prefix "A", CertNumber 7,
            // CertLength 3 and PostFix "-X" give "A007-X". PadLeft never truncates, so 1234 with
            // length 3 stays "1234".
            return string.Format("{0}{1}{2}", Prefix, CertNumber.ToString().PadLeft(CertLength, '0'), PostFix);
        }

        public void LoadSetting()
        {
            CertificateNumber certNumber = DataAccess.SystemSet.Instance.GetObject("CertificateNumber", GetType()) as CertificateNumber;
            if (certNumber != null)
            {
                SerializerFactory.Copy(certNumber, this);
            }
            else
            {
                Prefix = string.Empty;
                PostFix = string.Empty;
                CertNumber = 1;
                CertLength = 1;
                Save();
            }
        }

        public void Save()
        {
            DataAccess.SystemSet.Instance.SaveObject("CertificateNumber", this);
        }
    }
}
