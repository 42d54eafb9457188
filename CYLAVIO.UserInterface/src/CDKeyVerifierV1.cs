/*
 * Checks product activation keys for a desktop application and records successful activations in a
 * per-product registration file and a shared trial history file under the common application data
 * folder. The public entry points set a mode flag and call Verify. Verify parses a '|'-separated
 * product message, builds the file paths through Initilize and checks the existing registration
 * file unless a key change was requested. When that check fails, or a change was requested, it
 * opens an activation dialog. VerifyCDKey decodes a 25-character key into a bit string and checks
 * a mod-701 checksum, a field tied to the product ID and a truncated SHA-1 digest. All state sits
 * in static fields that later steps and calls read, so Initilize must run before the file-based
 * checks.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Management;
using System.Collections.Generic;

namespace CYLAVIO.UserInterface
{
    /// <summary>
    /// SPA license verify dll.
    /// </summary>
    public class CDKeyVerifierV1
    {
        /// <summary>
        /// Verify software.
        /// </summary>
        /// <param name="sbPID">Product message</param>
        /// <returns>ErrorCode.</returns>
        public static ErrorCode VerifySoftware(StringBuilder sbPID)
        {
            // Verify reads this flag: false means an existing valid registration file is accepted
            // without showing the activation dialog.
            ChangeCDKeyFlag = false;
            return Verify(sbPID);
        }

        /// <summary>
        /// Change CDKey.
        /// </summary>
        /// <param name="sbPID">Product message</param>
        /// <returns>ErrorCode.</returns>
        public static ErrorCode ChangeCDKey(StringBuilder sbPID)
        {
            // With the flag set, Verify skips the registration file check and goes straight to the
            // dialog, so a new key can replace the current one.
            ChangeCDKeyFlag = true;
            return Verify(sbPID);
        }

        /// <summary>
        /// Verify cd key for development tools.
        /// </summary>
        /// <param name="cdKey">Cd key.</param>
        /// <returns>ErrorCode.</returns>
        public static ErrorCode VerifyCDKeyForTools(string cdKey)
        {
            // With regFile, Manufacturer and ProductName emptied, VerifyCDKey skips the
            // registration-file trial check, IsUsedTrialSN returns false and CheckOneProductOneSN
            // returns early, so only the key's own structure is checked.
            regFile = "";
            errCode = ErrorCode.Success;
            errInfo = "";
            activateDate = "";
            Manufacturer = "";
            ProductName = "";
            return VerifyCDKey(cdKey);
        }

        /// <summary>
        /// Builds the registration path from CommonApplicationData, manufacturer and product code,
        /// and the history path in the manufacturer's Common folder, then creates both folders so
        /// later writes do not fail on a missing directory.
        /// </summary>
        internal static void Initilize(string destDir,string manufacturer,string productCode)
        {
            Manufacturer = manufacturer;
            ProductName = productCode;

            regFile = string.Format(@"{0}\{1}\{2}\{3}",
                           Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), manufacturer, productCode, "LocalizationRes.cfg");

            historyTrialSNFile = string.Format(@"{0}\{1}\{2}\{3}",
                          Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), manufacturer, "Common", "Global.db");

            string regFileDir = Path.GetDirectoryName(regFile);
            if (!Directory.Exists(regFileDir))
            {
                Directory.CreateDirectory(regFileDir);
            }

            string tmp = Path.GetDirectoryName(historyTrialSNFile);
            if (!Directory.Exists(tmp))
            {
                Directory.CreateDirectory(tmp);
            }
        }

        /// <summary>
        /// CDKey, version and pcSN are cleared first and set only when every check passes, so a
        /// failed call leaves them empty or zero. Each failed check returns its own error code, and
        /// an unexpected exception becomes Invalid9001 with its message kept in errInfo.
        /// </summary>
        internal static ErrorCode VerifyCDKey(string cdKey)
        {
            CDKey = "";
            version = 0;
            pcSN = "";

            if (string.IsNullOrEmpty(cdKey))
                return ErrorCode.Invalid1001;            

            // Remove substring "-".
            cdKey = cdKey.Replace("-", "");
            // Dashes are removed before the length test, so five dash-separated groups of five
            // characters pass and any other character count is rejected before decoding.
            if (cdKey.Length != 25)
                return ErrorCode.Invalid1002;            

            try
            {
                byte[] cdKeyBytes = null;

                try
                {
                    cdKeyBytes = Base24Encoding.Default.GetBytes(cdKey);
                }
                catch
                {
                    // Any exception from decoding, such as a character outside the key alphabet,
                    // is reported as an invalid key.
                    return ErrorCode.Invalid1003;
                }

                // Convert bytes to binary string.
                string cdKeyBinaryString = "";
                for (int i = 0; i < cdKeyBytes.Length; i++)
                {
                    // The field layout below needs 14 + 114 = 128 bits, and a shorter decoded
                    // string makes Substring throw, which ends in Invalid9001.
                    cdKeyBinaryString += Utilities.ToDataBitString(cdKeyBytes[i]);
                }

                // Skip the first 14 bits.
                cdKeyBinaryString = cdKeyBinaryString.Substring(14);

                // Split the string.
                string productID = cdKeyBinaryString.Substring(0, 32);    // Product ID.
                // After the skip, bits 0–31 hold the product ID, 32–33 the version, 34–43 the
                // checksum, 44–49 the count of used ID bits, 50–85 the second field, 86–91 its
                // used-bit count, and 92–113 the digest, 114 bits in all.
                string productVersion = cdKeyBinaryString.Substring(32, 2);    // Product Version.
                string crcChecksum = cdKeyBinaryString.Substring(34, 10);    // CRC 701 check sum.
                string pidBitsUsed = cdKeyBinaryString.Substring(44, 6);        // ProductID Bits Used.
                string pcSNString = cdKeyBinaryString.Substring(50, 36);    // PCSN.
                string pcSNBitUsed = cdKeyBinaryString.Substring(86, 6);        // PCSN Bits Used.
                string sha1 = cdKeyBinaryString.Substring(92, 22);            // SHA-1.

                // The 6-bit counts can reach 63, so they are capped at their field widths (32 and
                // 36) before being used as Substring lengths.
                ulong bits = Utilities.BinaryStringToInt(pidBitsUsed);
                if (bits > 32)
                {
                    return ErrorCode.Invalid1003;
                }

                ulong sn = Utilities.BinaryStringToInt(pcSNBitUsed);
                if (sn > 36)
                {
                    return ErrorCode.Invalid1003;
                }

                ulong productVersionInt = Utilities.BinaryStringToInt(productVersion);
                ulong totalUnits = Utilities.BinaryStringToInt(sha1);
                // Only the rightmost `bits` characters of the 32-bit field form the ID. For
                // example, bits = 20 takes Substring(12, 20).
                productID = productID.Substring(32 - (int)bits, (int)bits);
                ulong productIDInt = Utilities.BinaryStringToInt(productID);
                // The checksum rule needs ID plus checksum to be a multiple of 701. For example,
                // ID 1000 needs checksum 402, since 1402 = 2 × 701.
                ulong productIDCrc = Utilities.BinaryStringToInt(crcChecksum);

                // CRC 701 Check for PIDn.
                if ((productIDInt + productIDCrc) % 701 != 0)
                {
                    return ErrorCode.Invalid1004;
                }

                // Re-compute PC SN from N10 to N13
                ulong pcSNInt = Utilities.BinaryStringToInt(pcSNString.Substring(36 - (int)sn, (int)sn));
                // The rightmost sn bits of the 36-bit field, passed through
                // Utilities.ConvertN10ToN13, must equal the product ID, which ties the two fields
                // together.
                ulong pcSNConvert = Utilities.ConvertN10ToN13(pcSNInt);
                if (pcSNConvert != productIDInt)
                {
                    return ErrorCode.Invalid1005;
                }

                // Re-compute SHA-1 to compare with the facility input string.
                ulong sha1Value = 0;
                SHA1 sha = SHA1.Create();
                // The hash covers the first 92 bit characters as ASCII '0'/'1' text, not the
                // packed bits.
                byte[] _sha1HashAsByteStr = sha.ComputeHash(new ASCIIEncoding().GetBytes(cdKeyBinaryString.Substring(0, 92)));

                StringBuilder _sha1HashBuilder = new StringBuilder();
                // The 22 compared bits are the lowest bit of each of hash bytes 0–18, followed by
                // byte 19's bit string from index 5 on, which is its three lowest bits for an
                // eight-character string.
                for (int j = 0; j < 20; j++)
                {
                    if (j == 19)
                    {
                        _sha1HashBuilder.Append(Utilities.ToDataBitString(_sha1HashAsByteStr[j]).Substring(5));
                    }
                    else
                    {
                        byte _byteTemp = (byte)(_sha1HashAsByteStr[j] & 1);
                        _sha1HashBuilder.Append(_byteTemp.ToString());
                    }
                }
                sha1Value = Utilities.BinaryStringToInt(_sha1HashBuilder.ToString());

                if (sha1Value != totalUnits)
                {
                    return ErrorCode.Invalid1006;
                }

                // The stored entry's fields are [2] version, [3] product ID and [4] activation
                // date. When a trial entry matches this key's ID and version and is more than
                // trialDay days old, the key is refused, so an expired trial key cannot be entered
                // again. Parse failures skip the check.
                if ((!regFile.Equals("")) && File.Exists(regFile))
                {
                    string regInfo = ReadConfig(regFile);
                    if (!string.IsNullOrEmpty(regInfo))
                    {
                        string[] regInfos = regInfo.Split(separator);
                        if (regInfos.Length >= 7)
                        {
                            ulong newVersion = 0;
                            try
                            {
                                // A non-numeric stored version leaves newVersion at 0.
                                newVersion = ulong.Parse(regInfos[2]);
                            }
                            catch
                            { }

                            if (regInfos[3].Equals(productIDInt.ToString()) && newVersion == productVersionInt && productVersionInt == (ulong)SoftVersion.Trial)
                            {
                                DateTime regTime = DateTime.MinValue;
                                try
                                {
                                    regTime = DateTime.Parse(regInfos[4]);
                                    if ((DateTime.Now - regTime).Days > trialDay) return ErrorCode.Invalid1008;
                                }
                                catch { }
                            }                            
                        }
                    }
                }

                // 试用版SN不能重复激活，只能使用一次
                if (IsUsedTrialSN(cdKey))
                    return ErrorCode.Invalid1010;

                // Runs for every passing key and may delete other products' registration files
                // that hold the same key.
                CheckOneProductOneSN(cdKey);

                // These results are read later by Verify, WriteRegFile and
                // WriteHistoryTrialSnFile.
                CDKey = cdKey;
                pcSN = productIDInt.ToString();
                version = productVersionInt;
                return ErrorCode.Success;
            }
            catch (Exception ex)
            {
                errInfo = ex.Message;
                return ErrorCode.Invalid9001;
            }
        }

        /// <summary>
        /// Expects '|'-separated fields: [0] use mode, [1] a directory, [2] manufacturer, [3]
        /// product code and an optional [4] language. It throws when there are fewer than four
        /// fields. On return, sbPID holds either the product ID line or an error message.
        /// </summary>
        private static ErrorCode Verify(StringBuilder sbPID)
        {
            string[] inputPID = sbPID.ToString().Split(separator);
            if (inputPID.Length < 4)
            {
                throw new Exception("VerifySoftware function: input parameter error.");
            }
            
            if (inputPID.Length >= 5)
            {
                if (inputPID[4].Equals("Chinese") || inputPID[4].Equals("zh-CN") || inputPID[4].Equals("zh-TW"))
                {
                    ChineseLanguage = true;
                }
                else
                {
                    ChineseLanguage = false;
                }
            }

            // Must run before VerifyRegFile and DeleteFile, which use the paths it sets.
            Initilize(inputPID[1], inputPID[2], inputPID[3]);
            
            errCode = ErrorCode.Success;
            errInfo = "";
            activateDate = "";
            productID = "";
            
            string useMode = inputPID[0];
            // The input is cleared here so the same builder can carry the result back to the
            // caller.
            sbPID.Remove(0, sbPID.Length);

            if (!ChangeCDKeyFlag)
            {
                errCode = VerifyRegFile();
            }

            // Error codes above zero are failures. This block runs on any failure, and always in
            // key-change mode.
            if ((int)errCode > 0 || ChangeCDKeyFlag)
            {
                // Delete reg file for trial version expired or invalid reg file.
                if (ChangeCDKeyFlag == false)
                {
                    // An expired trial (Invalid4005) keeps its file, because VerifyCDKey reads
                    // that file to refuse the same expired key again. Outside "SetupMode" the user
                    // is warned. Any other failure deletes the file before the dialog.
                    if (errCode == ErrorCode.Invalid4005 && !useMode.Equals("SetupMode"))
                    {
                        MessageBox.Show(ChineseLanguage ? "试用码过期，请输入一个新序列号！" : "This trial secret key is expired,please input a new one.", ChineseLanguage ? "提示" : "Info", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        DeleteFile(regFile);
                    }
                }
                
                errCode = StartActivate();
                if ((int)errCode > 0)
                {
                    sbPID.AppendLine(ChineseLanguage ? "激活失败，应用程序即将退出！" : "Activation failed,the application can not continue to use.");
                    return errCode;
                }
            }

            // Enum.Parse accepts any numeric string, so an undefined version is only caught when
            // the description lookup below comes back empty.
            SoftVersion softVersion = (SoftVersion)Enum.Parse(typeof(SoftVersion), version.ToString());
            string versionDescription = Utilities.GetEnumDescription(typeof(SoftVersion), softVersion.ToString());
            if (string.IsNullOrEmpty(versionDescription))
            {
                sbPID.AppendLine(ChineseLanguage ? "\r\n软件类型错误，应用程序即将退出！" : "\r\nSoftware type error,the application can not continue to use.");
                return ErrorCode.ErrorOne;
            }

            // For example, a pcSN of "1234" is padded to "0000001234" after the description and a
            // dash.
            productID = string.Format("{0}-{1}", versionDescription, pcSN.PadLeft(10, '0'));
            sbPID.AppendLine(productID);

            return ErrorCode.Success;
        }

        /// <summary>
        /// 一台机器上相同产品一个SN
        /// </summary>
        /// <param name="cdKey"></param>
        private static void CheckOneProductOneSN(string cdKey)
        {
            // Without manufacturer and product name there is no folder to scan, as in the
            // VerifyCDKeyForTools path.
            if(string.IsNullOrEmpty(cdKey) || Manufacturer.Equals("") || ProductName.Equals(""))
            {
                return;
            }

            string dir = string.Format(@"{0}\{1}",
                       Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Manufacturer);
            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            if (!dirInfo.Exists)
            {
                return;
            }

            // Search covers the whole manufacturer folder tree. This product's own file is skipped
            // by name, and the upper-cased, dash-free key is compared with field [5].
            cdKey = cdKey.Replace("-", "").ToUpper();
            FileInfo[] fileInfos = dirInfo.GetFiles("LocalizationRes.cfg", SearchOption.AllDirectories);
            for (int i = 0; i < fileInfos.Length; i++)
            {
                if (fileInfos.Length == 0)
                    continue;
                string regInfo = ReadConfig(fileInfos[i].FullName);
                string[] regInfos = regInfo.Split(separator);
                if (regInfos.Length < 7 || regInfos[1] == ProductName || !regInfos[5].Equals(cdKey))
                    continue;
                
                int ver = 0;
                // A trial entry with this key stops the whole scan, leaving later files alone. A
                // non-trial entry is deleted, and an entry with a non-numeric version is left in
                // place.
                if (int.TryParse(regInfos[2], out ver))
                {
                    if (ver.Equals((int)SoftVersion.Trial))
                    {                                                                            
                        return;
                    }
                    else
                    {
                        DeleteFile(fileInfos[i].FullName);
                    }                    
                }               
            }
        }

        /// <summary>
        /// 历史使用过的试用版SN不能再次使用
        /// </summary>
        /// <param name="cdKey"></param>
        /// <returns></returns>
        private static bool IsUsedTrialSN(string cdKey)
        {
            // Returns true only when a history line begins with this key and its stored date lies
            // before now.
            if (Manufacturer.Equals("") || ProductName.Equals(""))
            {
                return false;
            }
           
            FileInfo info = new FileInfo(historyTrialSNFile);
            if (!info.Exists || info.Length == 0)
                return false;

            string regInfo = ReadConfig(historyTrialSNFile);            
            cdKey = cdKey.Replace("-", "");

            // 检查历史试用文件信息
            string[] regInfos = regInfo.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < regInfos.Length; i++)
            {
                // Lines are "key|date" as written by WriteHistoryTrialSnFile, which stores the
                // activation date plus 30 days, so a key counts as used once that date has passed.
                // A line whose date cannot be parsed is ignored.
                string[] tempInfos = regInfos[i].Split(separator);
                if (tempInfos.Length > 1 && tempInfos[0].Equals(cdKey))
                {                                                 
                    DateTime regTime = DateTime.MinValue;
                    try
                    {
                        regTime = DateTime.Parse(tempInfos[1]);
                        if ((DateTime.Now - regTime).TotalDays > 0)
                        {
                            return true;
                        }
                    }
                    catch
                    {                                                   
                    }
                }
            }
            return false;
        }

        private static ErrorCode StartActivate()
        {                        
            // OK writes the registration file and, for a trial version, the history file. A write
            // failure returns its error code, Cancel returns Invalid4001, and every other result,
            // including OK after successful writes, returns the dialog's ErrorCode.
            frmSNVerify dlg = new frmSNVerify();
            DialogResult res = dlg.ShowDialog();
            if (res == DialogResult.OK)
            {
                ErrorCode err = WriteRegFile();
                if((int)err > 0)
                {
                    return err;
                }

                if (version == (ulong)SoftVersion.Trial)
                {
                    err = WriteHistoryTrialSnFile();
                    if ((int)err > 0)
                    {
                        return err;
                    }
                }
            }

            if (res == DialogResult.Cancel)
            {
                return ErrorCode.Invalid4001;
            }

            return dlg.ErrorCode;
        }

        /// <summary>
        /// Checks run in order, and the first failure returns its code: missing or empty file 4000,
        /// unreadable content 4001, fewer than seven fields 4002, bad version 4003, bad date 4004,
        /// expired trial 4005, CPU mismatch 4006 and wrong manufacturer or product 4007.
        /// </summary>
        private static ErrorCode VerifyRegFile()
        {
            FileInfo info = new FileInfo(regFile);
            if (!info.Exists || info.Length == 0)
                return ErrorCode.Invalid4000;

            string regInfo = ReadConfig(regFile);
            if (string.IsNullOrEmpty(regInfo))
                return ErrorCode.Invalid4001;

            string[] regInfos = regInfo.Split(separator);
            if (regInfos.Length < 7)
                return ErrorCode.Invalid4002;

            try
            {
                version = ulong.Parse(regInfos[2]);
            }
            catch
            {
                return ErrorCode.Invalid4003;
            }

            pcSN = regInfos[3];
            activateDate = regInfos[4];
            DateTime dt = DateTime.MinValue;
            try
            {
                dt = DateTime.Parse(activateDate);
            }
            catch
            {
                return ErrorCode.Invalid4004;
            }

            if (version == (ulong)SoftVersion.Trial)
            {
                // Days counts whole days, so a trial fails once 31 full days have passed since
                // activation.
                if ((DateTime.Now - dt).Days > trialDay) return ErrorCode.Invalid4005;
            }

            // The CPU ID comparison is skipped when either the stored or the current value is
            // empty.
            if (regInfos[6] != "" && Utilities.CpuID != "" && !regInfos[6].Equals(Utilities.CpuID))
            {
                return ErrorCode.Invalid4006;
            }

            if (regInfos[0] != Manufacturer || regInfos[1] != ProductName)
                return ErrorCode.Invalid4007;

            // Check one machine one license
            CheckOneProductOneSN(regInfos[5]);  

            return ErrorCode.Success;
        }
      
        /// <summary>
        /// The field order [0] manufacturer, [1] product, [2] version, [3] product ID, [4]
        /// yyyy-MM-dd date, [5] key and [6] CPU ID matches the indexes used by VerifyRegFile,
        /// VerifyCDKey and CheckOneProductOneSN.
        /// </summary>
        private static ErrorCode WriteRegFile()
        {
            DeleteFile(regFile);

            string regInfo = string.Format("{0}|{1}|{2}|{3}|{4}|{5}|{6}",
                    Manufacturer, ProductName, version, pcSN, DateTime.Now.ToString("yyyy-MM-dd"), CDKey, Utilities.CpuID);
            try
            {
                using (StreamWriter sw = new StreamWriter(regFile, false, Encoding.UTF8))
                {
                    RC4 rc4 = new RC4();
                    sw.Write(rc4.Encrypt(regInfo, "RC4_KEY_PLACEHOLDER"));
                }
                return ErrorCode.Success;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return ErrorCode.Invalid9002;
            }
        }

        /// <summary>
        /// Any read or decrypt exception yields "", which callers treat as a missing file or one
        /// with too few fields.
        /// </summary>
        private static string ReadConfig(string fileName)
        {
            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    RC4 rc4 = new RC4();
                    string str = sr.ReadToEnd();
                    if (string.IsNullOrEmpty(str)) return "";
                    return rc4.Decrypt(str, "");
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Attributes are reset to Normal so a read-only file can still be deleted, and errors are
        /// ignored.
        /// </summary>
        private static void DeleteFile(string fileName)
        {
            try
            {
                FileInfo fileInfo = new FileInfo(fileName);
                if (fileInfo.Exists)
                {
                    fileInfo.Attributes = FileAttributes.Normal;
                    fileInfo.Delete();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the whole history, appends a "key|date" line when the key text does not already
        /// occur anywhere in it, and rewrites the entire file.
        /// </summary>
        private static ErrorCode WriteHistoryTrialSnFile()
        {
            string regInfo = "";

            FileInfo info = new FileInfo(historyTrialSNFile);
            if (info.Exists && info.Length > 0)
            {
                regInfo = ReadConfig(historyTrialSNFile);
            }

            string cdKey = CDKey.Replace("-", "");

            if (!regInfo.Contains(cdKey))
            {
                // 末尾添加
                regInfo += string.Format("{0}{1}{2}\r\n", cdKey, separator, DateTime.Now.Date.AddDays(30).ToString("yyyy-MM-dd"));
                try
                {
                    using (StreamWriter sw = new StreamWriter(historyTrialSNFile, false, Encoding.UTF8))
                    {
                        RC4 rc4 = new RC4();
                        sw.Write(rc4.Encrypt(regInfo, "RC4_KEY_PLACEHOLDER"));
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return ErrorCode.Invalid9003;
                }
            }

            return ErrorCode.Success;
        }

        /// <summary>
        /// Empty until Initilize or Verify sets it, and VerifyCDKey skips its file check while it
        /// is empty.
        /// </summary>
        internal static string regFile = "";
        internal static string historyTrialSNFile = "";
        private static string activateDate = "";        
        private static ulong version = 0;
        /// <summary>
        /// Trial length in days, shared by the checks in VerifyCDKey and VerifyRegFile.
        /// </summary>
        private static int trialDay = 30;
        private static string productID = "";
        private static string pcSN = "";
        private static string Manufacturer = "";
        private static string ProductName = "";
        private static string errInfo = "";
        private static string CDKey = "";
        /// <summary>
        /// Separates fields in the product message, the registration file and each history line.
        /// </summary>
        private readonly static char separator = '|';
        internal static bool ChineseLanguage = false;
        internal static bool ChangeCDKeyFlag = false;
        private static ErrorCode errCode = ErrorCode.Success;
        private const uint CRC_PRIME = 701;
        private const int REG_FIELD_LENGTH = 7;
    }
}
