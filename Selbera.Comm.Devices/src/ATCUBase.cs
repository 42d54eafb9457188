/*
 * Converts raw device replies into typed values: comma-separated records, Base64-encoded CDatagram
 * blocks and single status words. Every method is private and static, takes the reply array, reads
 * only its first string, writes one out value and returns a success flag. None of them keeps or
 * shares state, so they can be called in any order. Numeric fields mostly go through
 * iAnalyzer.ICStringToDouble, while a few use Convert or Byte.Parse, which throw on bad text
 * instead of returning false. Several methods hand back partly filled results along with false, so
 * callers have to check the bool before trusting the value.
 */
using Selbera.Comm.Commander.CPPI;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.ATCU.Data;
using Selbera.Comm.Devices.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32.SafeHandles;
using Selbera.Domain;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// 控温仪设备服务类
    /// </summary>
    public partial class ATCUBase : SCPI_ECHO_BaseDevice, IResettable, IVersionStringReadable, ISerialNumberModifiable, IDevTypeModifiable,IKeyboardLockable,
        ISystemDateTimeModifiable
    {
       
        #region 方法
        #region IResettable Members

       
        #endregion

        #region IVersionReadable Members

       

        #endregion

        #region ISerialNumberModifiable Members

        

        #endregion

        #region IDevTypeModifiable Members

        

        #endregion

        /// <summary>
        /// 解析ICtring返回值为List回调事件
        /// </summary>
        private static bool ParseDoubleList(string[] returnValue, out List<double> result)
        {
            // Splits the first reply string on commas and keeps only the fields
            // iAnalyzer.ICStringToDouble accepts, in reply order. A rejected field is dropped
            // without changing the return value, so a three-field reply with one rejected field
            // gives a two-item list and true. Only an empty first string returns false, and then
            // with an empty list rather than null.
            List<double> resultLis = new List<double>();
            if (returnValue[0].Length > 0)
            {
                double PPV = 0;
                string[] str = returnValue[0].Split(',').ToArray<string>();                
                foreach (string s in str)
                {
                    if (iAnalyzer.ICStringToDouble(s, out PPV))
                    {
                        resultLis.Add(PPV);
                    }
                }
                result = resultLis;             
                return true;
            }
            else
            {
                result = resultLis;
                return false;
            }
        }

        /// <summary>
        /// 解析Int返回值为String回调事件
        /// </summary>
        private static bool ParseStatusString(string[] returnValue, out string result)
        {
            // result starts empty, so every false return hands back string.Empty. The reply is
            // read as status then text: only a first field of exactly "0" with a second field
            // present succeeds. "0,Ready" gives "Ready" and true, while "1,Ready" or a lone "0"
            // give false. Fields past the second are ignored.
            result = string.Empty;
            string[] str = returnValue[0].Split(',').ToArray<string>();
            if (str.Length >= 2 && str[0].Equals("0"))
            {
                result =str[1];                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Base64/CPPI解析String回调事件
        /// </summary>
        private static bool ParseDatagramString(string[] returnValue, out string result)
        {
            // The first reply string must be Base64 text, because Convert.FromBase64String throws
            // FormatException otherwise. The decoded bytes go into a CDatagram and only its Block
            // is used. A non-empty block is decoded as ASCII, so bytes above 0x7F come out as '?',
            // and an empty block gives an empty string and false.
            CDatagram datagram = new CDatagram(Convert.FromBase64String(returnValue[0]));
            if (datagram.Block.Length != 0)
            {
                result = Encoding.ASCII.GetString(datagram.Block);
                return true;
            }
            result = string.Empty;
            return false;
        }

        /// <summary>
        /// Base64/CPPI解析String MachineLanguages回调事件
        /// </summary>
        private static bool ParseMachineLanguage(string[] returnValue, out MachineLanguages result)
        {
            // Matching is exact and case-sensitive on the whole first string. "zh-CN" and "en-US"
            // map to their enum members. Any other text, including "zh-cn" or a value with a
            // trailing space, gives MachineLanguages.Unknow and false.
            if(returnValue[0]=="zh-CN")
            {
                result = MachineLanguages.zh_CN;
                return true;
            }
            else if(returnValue[0]=="en-US")
            {
                result = MachineLanguages.en_US;
                return true;
            }
            result = MachineLanguages.Unknow;
            return false;
        }
        /// <summary>
        /// 过程数据ControllerRunInfo
        /// </summary>
        private static bool ParseControllerRunInfo(string[] returnValue, out ControllerRunInfo Result)
        {
            // The reply is one comma-separated record with fixed positions: 0 tick counter, 1
            // control mode, 2 measure configuration, 3 Tint2, 4 Tint1, 5 Tex, 6 DTex, 7 DTex2, 8
            // Tair, 9 Atmos, 10 to 15 OL, OH, OH2, OF, OM and RPM, 16 error code, 17 Tint0, 18 V
            // and 19 I. Fields beyond index 19 are ignored.
            string[] responseValue = returnValue[0].Split(',');            
            Result = new ControllerRunInfo();
            // The length check runs before any indexing. A reply with 19 or fewer fields returns
            // false and leaves Result with its default values.
            if (responseValue.Length > 19)
            {
                // double_value is reused for every numeric field. A field the converter rejects
                // leaves its property at the default from new ControllerRunInfo() and does not
                // change the result. Once the length check passes the method returns true, so true
                // means the record was long enough, not that every field parsed.
                double double_value = 0;
                if (iAnalyzer.ICStringToDouble(responseValue[0], out double_value))
                {   
                    Result.TickCounter = double_value;
                }
                // Control mode, measure configuration and the error code at index 16 are copied as
                // raw text with no conversion or validation.
                Result.ControlMode = responseValue[1];
                Result.MeasureConfiguration = responseValue[2];
                if (iAnalyzer.ICStringToDouble(responseValue[3], out double_value))
                {
                    Result.Tint2 = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[4], out double_value))
                {
                    Result.Tint1 = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[5], out double_value))
                {
                    Result.Tex = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[6], out double_value))
                {
                    Result.DTex = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[7], out double_value))
                {
                    Result.DTex2 = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[8], out double_value))
                {
                    Result.Tair = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[9], out double_value))
                {
                    Result.Atmos = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[10], out double_value))
                {
                    Result.OL = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[11], out double_value))
                {
                    Result.OH = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[12], out double_value))
                {
                    Result.OH2 = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[13], out double_value))
                {
                    Result.OF = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[14], out double_value))
                {
                    Result.OM = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[15], out double_value))
                {
                    Result.RPM = double_value;
                }
                Result.ErrorCode = responseValue[16];
                if (iAnalyzer.ICStringToDouble(responseValue[17], out double_value))
                {
                    Result.Tint0 = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[18], out double_value))
                {
                    Result.V = double_value;
                }
                if (iAnalyzer.ICStringToDouble(responseValue[19], out double_value))
                {
                    Result.I = double_value;
                }

                return true;
            }
            return false;
        }
        /// <summary>
        /// 过程数据1-GetRunInfoOL
        /// </summary>
        private static bool ParseRunInfoOL(string[] returnValue, out double Result)
        {

            // Each single-value reader below splits the whole record and picks one fixed index
            // after its own minimum-length check. These positions and thresholds are written into
            // each method and are not shared with ParseControllerRunInfo, so a change of record
            // layout has to be repeated in each one. OL comes from index 10 once at least 16
            // fields are present.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 16)
            {
                // Result is set to 0 first, so a too-short record returns 0 with false. When the
                // converter rejects the field the method also returns false, and Result holds
                // whatever the converter wrote to its out argument.
                if (iAnalyzer.ICStringToDouble(responseValue[10], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoOH
        /// </summary>
        private static bool ParseRunInfoOH(string[] returnValue, out double Result)
        {

            // OH is read from index 11 under the same rule of at least 16 fields, so a reply of 12
            // to 15 fields returns false even though index 11 exists.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 16)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[11], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoOF
        /// </summary>
        private static bool ParseRunInfoOF(string[] returnValue, out double Result)
        {

            // OF is read from index 13, with the same 16-field minimum and the same handling of
            // rejected text.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 16)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[13], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoOH2
        /// </summary>
        private static bool ParseRunInfoOH2(string[] returnValue, out double Result)
        {

            // OH2 is read from index 12, between the OH and OF positions used above.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 16)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[12], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoOM
        /// </summary>
        private static bool ParseRunInfoOM(string[] returnValue, out double Result)
        {
            // OM is read from index 14, the last of the positions these 16-field readers use.
            string[] responseValue = returnValue[0].Split(',');
            Result = 0;
            if (responseValue.Length >= 16)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[14], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoTex
        /// </summary>
        private static bool ParseRunInfoTex(string[] returnValue, out double Result)
        {

            // Tex is read from index 5 of a record of at least 16 fields.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 16)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[5], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoTint1
        /// </summary>
        private static bool ParseRunInfoTint1(string[] returnValue, out double Result)
        {

            // Tint1 is read from index 3 of a record of at least 16 fields.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 16)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[3], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoRPM
        /// </summary>
        private static bool ParseRunInfoRPM(string[] returnValue, out double Result)
        {

            // RPM is read from index 16 and needs at least 20 fields. A 16-field record that the
            // readers above accept therefore returns false here, with Result 0.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 20)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[16], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoTair
        /// </summary>
        private static bool ParseRunInfoTair(string[] returnValue, out double Result)
        {

            // Tair is read from index 9 of a record of at least 16 fields.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 16)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[9], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoErrorCode
        /// </summary>
        private static bool ParseRunInfoErrorCode(string[] returnValue, out bool Result)
        {
            // Result starts as true and is returned unchanged, with false, when the record has
            // fewer than 16 fields or when field 15 has fewer than four '-'-separated parts. Only
            // the first part is tested, and Result becomes false when its 0x20 bit is set. For
            // example, "48-0-0-0" gives 48 & 0x20 = 0x20, so Result is false and the method
            // returns true, while "16-0-0-0" gives 0, so Result is true.
            string[] responseValue = returnValue[0].Split(',');
            Result = true;
            if (responseValue.Length >= 16)
            {
                string[] str = responseValue[15].Split('-');
                if (str.Length >= 4)
                {
                    // Byte.Parse accepts only decimal text from 0 to 255. Anything else throws
                    // FormatException or OverflowException instead of returning false.
                    if ((Byte.Parse(str[0]) & 0x20) == 0x20)
                    {
                        Result = false;
                    }
                    else
                    {
                        Result = true;
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoProcessTemperature
        /// </summary>
        private static bool ParseRunInfoProcessTemperature(string[] returnValue, out bool Result)
        {
            // Reads the same dash-separated field 15 as ParseRunInfoErrorCode but tests bit 0x01
            // of the second part. "0-3-0-0" gives 3 & 0x01 = 1, so Result is true, and "0-2-0-0"
            // gives false. A short record, or a field with fewer than four parts, returns false
            // with Result left true.
            string[] responseValue = returnValue[0].Split(',');
            Result = true;
            if (responseValue.Length >= 16)
            {
                string[] str = responseValue[15].Split('-');
                if (str.Length >= 4)
                {
                    if ((Byte.Parse(str[1]) & 0x01) == 0x01)
                    {
                        Result = true;
                    }
                    else
                    {
                        Result = false;
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetMeasureConfiguration
        /// </summary>
        private static bool ParseMeasureConfiguration(string[] returnValue, out string Result)
        {
            // The value is taken from field 15 when at least 16 fields are present, and the method
            // then returns true.
            string[] str = returnValue[0].Split(',');
            // Result starts empty, so a record of fewer than 16 fields returns "" with false. The
            // field text is passed back as it is, with no conversion.
            Result = "";
            if (str.Length >= 16)
            {
                Result = str[15].ToString();
                return true;
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoI
        /// </summary>
        private static bool ParseRunInfoI(string[] returnValue, out double Result)
        {

            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 20)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[18], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoV
        /// </summary>
        private static bool ParseRunInfoV(string[] returnValue, out double Result)
        {

            // V is read from index 19, the last index the 20-field check guarantees.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 20)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[19], out Result))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 过程数据-GetRunInfoTint0
        /// </summary>
        private static bool ParseRunInfoTint0(string[] returnValue, out double Result)
        {

            // Tint0, Tint2, Tex2, DTex and DTex2 each need at least 22 fields and read indices 16
            // to 20 in that order. Tint0 takes index 16, the same index the RPM reader uses under
            // its 20-field rule.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 22)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[16], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-GetRunInfoTint2
        /// </summary>
        private static bool ParseRunInfoTint2(string[] returnValue, out double Result)
        {

            // Tint2 is read from index 17 of a record of at least 22 fields.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 22)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[17], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-Tex2
        /// </summary>
        private static bool ParseRunInfoTex2(string[] returnValue, out double Result)
        {

            // Tex2 is read from index 18 of a record of at least 22 fields.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 22)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[18], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-DTex
        /// </summary>
        private static bool ParseRunInfoDTex(string[] returnValue, out double Result)
        {

            // DTex is read from index 19 of a record of at least 22 fields.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 22)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[19], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 过程数据-DTex2
        /// </summary>
        private static bool ParseRunInfoDTex2(string[] returnValue, out double Result)
        {

            // DTex2 is read from index 20, one field short of the 22 that the length check
            // requires.
            string[] responseValue = returnValue[0].Split(',');

            Result = 0;
            if (responseValue.Length >= 22)
            {
                if (iAnalyzer.ICStringToDouble(responseValue[20], out Result))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 解析Int返回值为ADoubleValueCallback回调事件
        /// </summary>
        private static bool ParseSecondFieldDouble(string[] returnValue, out double result)
        {
            string[] str = returnValue[0].Split(',');

            if (str.Length >= 4)
            {
                result = Convert.ToDouble(str[1]);
                return true;
            }

            result = 0;
            return false;
        }

        /// <summary>
        /// 解析Int返回值为AIntCallback回调事件
        /// </summary>
        private static bool ParseFourthFieldDouble(string[] returnValue, out double result)
        {
            // Takes index 3, the last field the four-field check guarantees, so "3,2.5,0,7" gives
            // 7.
            string[] str = returnValue[0].Split(',');

            if (str.Length >= 4)
            {
                result =Convert.ToDouble(str[3]);
                return true;
            }

            result = 0;
            return false;
        }       

        /// <summary>
        /// 解析Int返回值为AIntCallback回调事件
        /// </summary>
        private static bool ParseThirdFieldDouble(string[] returnValue, out double result)
        {
            // Takes index 2, so "3,2.5,8,7" gives 8. A three-field reply still returns false with
            // 0.
            string[] str = returnValue[0].Split(',');

            if (str.Length >= 4)
            {
                result = Convert.ToDouble(str[2]);
                return true;
            }

            result = 0;
            return false;
        }

        /// <summary>
        /// 解析Int返回值为AIntCallback回调事件
        /// </summary>
        private static bool ParseFirstFieldDouble(string[] returnValue, out double result)
        {
            // Takes index 0 but still needs four fields, so a lone "5" returns false with 0.
            string[] str = returnValue[0].Split(',');

            if (str.Length >= 4)
            {
                result = Convert.ToDouble(str[0]);
                return true;
            }

            result = 0;
            return false;
        }

        /// <summary>
        /// Base64解析String回调事件
        /// </summary>
        private static bool ParseSelfTestResult(string[] returnValue, out List<string> result)
        {
            // The first reply string is Base64 for at least three status bytes. Each of the first
            // three bytes maps to one label, so a successful result always holds exactly three
            // entries, in byte order. Bytes 1, 1 and 0 give ["Touch", "TestCompletion",
            // "TestFailure"]. Bytes past the third are ignored, and fewer than three bytes return
            // an empty list with false.
            List<string> resultLis = new List<string>();
            byte[] value = Convert.FromBase64String(returnValue[0]);
            if (value.Length >= 3)
            {
                // Only 0 and 1 are matched for the first byte, and every other value from 2 to 255
                // maps to "Speaker".
                if (value[0] == 0)
                {
                    resultLis.Add("Badpixel");
                }
                else if (value[0] == 1)
                {
                    resultLis.Add("Touch");
                }
                else
                {
                    resultLis.Add("Speaker");
                }

                // The second and third bytes are tested only against 0, so any non-zero value
                // selects the second label.
                if (value[1] == 0)
                {
                    resultLis.Add("BeingTested");
                }
                else
                {
                    resultLis.Add("TestCompletion");
                }
                if (value[2] == 0)
                {
                    resultLis.Add("TestFailure");
                }
                else
                {
                    resultLis.Add("TestSuccess");
                }
                result = resultLis;
                return true;
            }
            else
            {
                result = resultLis;
                return false;
            }
        }

        /// <summary>
        /// 解析返回值温度测试点数据回调事件
        /// </summary>
        private static bool ParseTemperatureTestData(string[] returnValue, out TemperatureTestData Result)
        {
            // The record is a count followed by three blocks of count values each: set points at 1
            // to count, external readings at count+1 to 2·count, and reference readings at
            // 2·count+1 to 3·count. With count 2, "2,a,b,c,d,e,f" builds item 0 from fields 1, 3
            // and 5 and item 1 from fields 2, 4 and 6. The reply must hold at least 3·count+1
            // fields, because no length check guards the indexing.
            string[] str = returnValue[0].Split(',');
            Result = new TemperatureTestData();
            // Split returns at least one element, so this branch is taken for any reply string.
            if (str.Length != 0)
            {
                bool allParsed = true;
                Int32 count = 0;
                // If the count does not parse, it stays 0 and the loop is skipped, so DataList
                // comes back empty and the result is false.
                if (Int32.TryParse(str[0], out count))
                {
                    Result.DataCount = count;
                }
                else
                {
                    allParsed = false;
                }
                List<TemperatureTestItem> temperaturelis = new List<TemperatureTestItem>();

                // A value the converter rejects leaves that property at its default, but the item
                // is still added. DataList therefore always has count entries, and only allParsed
                // records the failure.
                for (int i = 1; i < count + 1; i++)
                {
                    TemperatureTestItem item = new TemperatureTestItem();
                    double value;
                    if (iAnalyzer.ICStringToDouble(str[i], out value))
                    {
                        item.SetPoint = value;
                    }
                    else
                    {
                        allParsed = false;
                    }

                    double extvalue;
                    if (iAnalyzer.ICStringToDouble(str[i + count], out extvalue))
                    {
                        item.EXTTemperatureValue = extvalue;
                    }
                    else
                    {
                        allParsed = false;
                    }

                    double refvalue;
                    if (iAnalyzer.ICStringToDouble(str[i + count * 2], out refvalue))
                    {
                        item.ReferenceTemperatureValue = refvalue;
                    }
                    else
                    {
                        allParsed = false;
                    }
                    temperaturelis.Add(item);
                }
                Result.DataList = temperaturelis;
                // DataList is assigned before the check, so callers receive the partial list
                // together with false.
                if (allParsed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 解析返回值温度标定状态数据回调事件
        /// </summary>
        private static bool ParseTemperatureCalibrationState(string[] returnValue, out TemperatureCalibrationState result)
        {
            // isTrue becomes false only when the calibration number fails to parse. Unknown stage
            // and state codes fall back to StageClose and StateError, and a bad spot field becomes
            // 0, none of which fail the result. Tracing "1,0,6,0" gives stage StageOne, state
            // StateClose, number 6 and spot 0, and the method returns true.
            bool isTrue = true;
            result = new TemperatureCalibrationState();

            // The count test is on the array of reply strings, not on the fields. After it, the
            // first string must have at least four comma-separated fields, because str[0] to
            // str[3] are read without a length check.
            if ((returnValue as IEnumerable<string>).Count() > 0)
            {
                //1,0,6,0   第1阶段关闭温度
                string[] str = returnValue[0].Split(',');
                //标定阶段 标定状态 第一阶段 设置点
                if (str[0] == "1")
                    result.CurrentCalibrationStage = CalibrationStage.StageOne;
                else if (str[0] == "2")
                    result.CurrentCalibrationStage = CalibrationStage.StageTwo;
                else
                    result.CurrentCalibrationStage = CalibrationStage.StageClose;

                // Codes "0", "1" and "2" map to StateClose, StateRuning and StateComplete. Any
                // other text, including an empty field, becomes StateError.
                if (str[1] == "0")
                    result.CurrentCalibrationState = CalibrationState.StateClose;
                else if (str[1] == "1")
                    result.CurrentCalibrationState = CalibrationState.StateRuning;
                else if (str[1] == "2")
                    result.CurrentCalibrationState = CalibrationState.StateComplete;
                else
                    result.CurrentCalibrationState = CalibrationState.StateError;

                Int32 value = 0;
                if (Int32.TryParse(str[2], out value))
                {
                    result.CurrentCalibrationNumber = value;
                }
                else
                {
                    isTrue = false;
                }

                value = 0;
                if (Int32.TryParse(str[3], out value))
                {
                    result.CurrentCalibrationSpot = value;
                }
                else
                {
                    result.CurrentCalibrationSpot = 0;
                }

                if (isTrue)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 解析返回值温度标定数据回调事件
        /// </summary>
        private static bool ParseTemperatureCalibrationData(string[] returnValue, out TemperatureCalibrationData Result)
        {
            // The reply holds two ';'-separated records, manufacturer calibration first and axial
            // calibration second, and anything after the second ';' is ignored. Both records are
            // read in full even when earlier fields fail, because allParsed collects failures
            // rather than stopping the method early.
            Result = new TemperatureCalibrationData();
            string[] data = returnValue[0].Split(';');
            if (data.Length >= 2)
            {
                bool allParsed = true;
                //厂家标定
                string[] value = data[0].Split(',');
                // The manufacturer record is laid out as unit, count, count calibration points,
                // count values, then year, month and day as its last three fields. With count 2,
                // "u,2,p1,p2,v1,v2,Y,M,D" puts the points at 2 and 3, the values at 4 and 5, and
                // the date at 6 to 8.
                ManufacturerTemperatureCalibrationData manifacturecalibration = new ManufacturerTemperatureCalibrationData();
                Int32 unitvalue = 0;
                if (Int32.TryParse(value[0], out unitvalue))
                {
                    manifacturecalibration.NowProjectUnit = Unit.Parse(unitvalue);
                }
                else
                {
                    allParsed = false;
                }

                int count = 0;
                if (int.TryParse(value[1], out count))
                {
                    manifacturecalibration.CalibrationCount = count;
                }
                else
                {
                    allParsed = false;
                }

                int year, month, day;

                List<StandardCalibration> standardCalibration = new List<StandardCalibration>();
                // The loop bound uses CalibrationCount, which stays 0 when the count field fails
                // to parse, so a bad count gives an empty point list and a false result. Each
                // point's value sits count places after the point.
                for (int i = 2; i < manifacturecalibration.CalibrationCount + 2; i++)
                {
                    StandardCalibration item = new StandardCalibration();
                    double pointTemperature = 0;
                    if (iAnalyzer.ICStringToDouble(value[i], out pointTemperature))
                    {
                        item.point = pointTemperature;
                    }
                    else
                    {
                        allParsed = false;
                    }

                    double temperatureValue = 0;
                    if (iAnalyzer.ICStringToDouble(value[i + manifacturecalibration.CalibrationCount], out temperatureValue))
                    {
                        item.value = temperatureValue;
                    }
                    else
                    {
                        allParsed = false;
                    }
                    standardCalibration.Add(item);
                }
                manifacturecalibration.StandardCalibrations = standardCalibration;


                // The date is read from the record's last three fields, not from a fixed offset
                // after the value blocks, so any extra fields between them are skipped.
                if (!Int32.TryParse(value[value.Length - 3], out year))
                    allParsed = false;
                if (!Int32.TryParse(value[value.Length - 2], out month))
                    allParsed = false;
                if (!Int32.TryParse(value[value.Length - 1], out day))
                    allParsed = false;

                // The DateTime constructor throws ArgumentOutOfRangeException for out-of-range
                // parts, so the three date fields must form a valid calendar date.
                manifacturecalibration.Date = new DateTime(year, month, day);

                //轴向温度标定
                string[] value2 = data[1].Split(',');
                // With an axial count of 2, point values sit at 4 and 5, control differences at 6
                // and 7, kh at 8 and 9, and kl at 10 and 11. The date is read from the last three
                // fields, which are 12 to 14 in a fifteen-field record.
                AxialCalibrationData axiscalibration = new AxialCalibrationData();

                // unitvalue is reused from the manufacturer record, and TryParse overwrites it
                // whether or not the parse succeeds.
                if (Int32.TryParse(value2[0], out unitvalue))
                {
                    axiscalibration.NowProjectUnit = Unit.Parse(unitvalue);
                }
                else
                {
                    allParsed = false;
                }

                double loadhigh;
                if (iAnalyzer.ICStringToDouble(value2[1], out loadhigh))
                {
                    axiscalibration.Height = loadhigh;
                }
                else
                {
                    allParsed = false;
                }

                double ambienttemperature;
                if (iAnalyzer.ICStringToDouble(value2[2], out ambienttemperature))
                {
                    axiscalibration.AmbientTemperature = ambienttemperature;
                }
                else
                {
                    allParsed = false;
                }

                int axiscount;
                if (int.TryParse(value2[3], out axiscount))
                {
                    axiscalibration.CalibrationCount = axiscount;
                }
                else
                {
                    allParsed = false;
                }

                List<CalibrationDataItem> CalibrationItems = new List<CalibrationDataItem>();
                // The axial record is unit, height, ambient temperature, count, then the per-point
                // blocks starting at index 4. The calibration point, control difference, kh and kl
                // for one item are read at i, then one, two and three steps further on. The step
                // length is the axial record's own count, axiscalibration.CalibrationCount.
                for (int i = 4; i < axiscalibration.CalibrationCount + 4; i++)
                {
                    CalibrationDataItem item = new CalibrationDataItem();
                    double CalibrationPoint = 0;
                    if (iAnalyzer.ICStringToDouble(value2[i], out CalibrationPoint))
                    {
                        item.CalibrationPoint = CalibrationPoint;
                    }
                    else
                    {
                        allParsed = false;
                    }

                    double CTDValue = 0;
                    if (iAnalyzer.ICStringToDouble(value2[i + axiscalibration.CalibrationCount], out CTDValue))
                    {
                        item.ControlTemperatureDifference = CTDValue;
                    }
                    else
                    {
                        allParsed = false;
                    }

                    double khValue = 0;
                    if (iAnalyzer.ICStringToDouble(value2[i + 2 * axiscalibration.CalibrationCount], out khValue))
                    {
                        item.kh = khValue;
                    }
                    else
                    {
                        allParsed = false;
                    }

                    double klValue = 0;
                    if (iAnalyzer.ICStringToDouble(value2[i + 3 * axiscalibration.CalibrationCount], out klValue))
                    {
                        item.kl = klValue;
                    }
                    else
                    {
                        allParsed = false;
                    }

                    CalibrationItems.Add(item);
                }
                axiscalibration.CorrectionDatas = CalibrationItems;

                // As in the manufacturer record, the date comes from the last three fields and
                // must be valid for the DateTime constructor below.
                if (!Int32.TryParse(value2[value2.Length - 3], out year))
                    allParsed = false;
                if (!Int32.TryParse(value2[value2.Length - 2], out month))
                    allParsed = false;
                if (!Int32.TryParse(value2[value2.Length - 1], out day))
                    allParsed = false;

                axiscalibration.Date = new DateTime(year, month, day);

                Result.AxialCalibrationDataItem = axiscalibration;
                // Both records are assigned even when allParsed is false, so the caller receives partially
                // filled data along with the false result.
                Result.CorrectionData = manifacturecalibration;

                if (allParsed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 解析返回值温度测试界面数据回调事件
        /// </summary>
        private static bool ParseCalibrationInterfaceData(string[] returnValue, out CalibrationInterfaceData Result)
        {
            // Double quotes are stripped from the whole reply before splitting, so quoted numbers
            // parse as plain ones. The layout is count, unit code, then twelve blocks of count
            // values each, starting at index 2. The blocks run in this order: set point,
            // difference value, reference, Tgrd, internal, difference temperature, ambient, upper
            // power, lower power, fan power, voltage and current.
            string value = returnValue[0].Replace("\"", string.Empty);
            string[] str = value.Split(',');
            Result = new CalibrationInterfaceData();
            if (str.Length != 0)
            {
                bool allParsed = true;
                Int32 count = 0;
                Int32 untiv = 0;             
                // Field 1 is read without a length check, so the reply needs at least two fields.
                // The unit code is parsed as an integer and passed to Unit.Parse.
                if (Int32.TryParse(str[0],out count))   Result.PointCount = count;else allParsed = false;
                if (Int32.TryParse(str[1],out untiv))   Result.TemUnit = Unit.Parse(untiv);else allParsed = false;
             
                Result.CalibrationDataList =new List<CalibrationInterfaceDataItem>();

                // Each item takes one value from every block at the same offset i. A count that
                // fails to parse stays 0, so the list comes back empty and allParsed is already false.
                for (int i = 0; i < count; i++)
                {
                    double SetPointTemperature = 0;
                    double DifferenceValue = 0;
                    double RefTemperature = 0;
                    double TgrdTemperature = 0;
                    double InternalTemperature = 0;
                    double DifferenceTemperature = 0;
                    double AmbientTemperature = 0;
                    double UpperPower = 0;
                    double LowerPower = 0;
                    double FanPower = 0;
                    double Voltage = 0;
                    double ElectricCurrent = 0;
                    CalibrationInterfaceDataItem item = new CalibrationInterfaceDataItem();

                    // Take count 2 and i = 1: the set point is at 3, the difference value at 5,
                    // the reference at 7, and so on in steps of count. The current is at 2·11+1+2
                    // = 25, so the reply needs 2 + 12·count = 26 fields.
                    if (iAnalyzer.ICStringToDouble(str[i + 2], out SetPointTemperature))  item.SetPoint = SetPointTemperature;else allParsed = false;          
                    if (iAnalyzer.ICStringToDouble(str[count + i + 2], out DifferenceValue))  item.DifferenceValue = DifferenceValue;else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 2 + i + 2], out RefTemperature))  item.RefTemperature = RefTemperature;else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 3 + i + 2], out TgrdTemperature))  item.TgrdTemperature = TgrdTemperature;else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 4 + i + 2], out InternalTemperature)) item.InternalTemperature = InternalTemperature; else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 5 + i + 2], out DifferenceTemperature))   item.DifferenceTemperature = DifferenceTemperature; else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 6 + i + 2], out AmbientTemperature))  item.AmbientTemperature = AmbientTemperature; else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 7 + i + 2], out UpperPower))  item.UpperPower = UpperPower; else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 8 + i + 2], out LowerPower)) item.LowerPower = LowerPower; else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 9 + i + 2], out FanPower))   item.FanPower = FanPower; else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 10 + i + 2], out Voltage)) item.Voltage = Voltage; else allParsed = false;
                    if (iAnalyzer.ICStringToDouble(str[count * 11 + i + 2], out ElectricCurrent)) item.ElectricCurrent = ElectricCurrent; else allParsed = false;
                    Result.CalibrationDataList.Add(item);
                }
              
                if (allParsed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 解析Int返回值为DateTimeCallback回调事件
        /// </summary>
        private static bool ParseDateTime(string[] returnValue, out DateTime result)
        {
            // The reply is a leading field, a comma, then the date text. The date text is
            // everything after the first comma, found by taking the first field's length plus one.
            // "5,?" gives the data "?", which maps to DateTime.MaxValue. The reply must contain a
            // comma, or the computed start index runs past the end of the string.
            if (returnValue[0].Length > 0)
            {                            
                var year = returnValue[0].Split(',')[0]+",";
                int index=year.Length;
                String data=returnValue[0].Substring(index);
                
                if (data == "?") 
                    result = DateTime.MaxValue;
                else
                {
                    // Text that DateTime.TryParse rejects becomes DateTime.MinValue, yet the
                    // method still returns true, and only an empty reply returns false. TryParse
                    // uses the current culture's date formats.
                    if (!DateTime.TryParse(data, out result))
                    {
                        result = DateTime.MinValue;
                    }
                }
                return true;
            }
           
            result = DateTime.MinValue;
            return false;
        }
        /// <summary>
        /// 解析Int返回值为BooleanCallback回调事件
        /// </summary>
        private static bool ParseFirstFieldBoolean(string[] returnValue, out bool result)
        {
            // Only the text before the first comma is used. Convert.ToBoolean accepts "True" or
            // "False" in any letter case, with surrounding whitespace allowed. It throws
            // FormatException for anything else, including "1" and "0".
            if (returnValue[0].Length > 0)
            {
                string retPrint = returnValue[0].Split(',')[0];
                result = Convert.ToBoolean(retPrint);
                return true;
            }
           
            result = false;
            return false;
        }

        /// <summary>
        /// Base64/CPPI解析String回调事件
        /// </summary>
        private static bool ParseDatagramText(string[] returnValue, out string result)
        {
            // Follows the same steps as ParseDatagramString: Base64 decode, wrap in a CDatagram,
            // and ASCII-decode a non-empty Block, otherwise return an empty string with false.
            CDatagram datagram = new CDatagram(Convert.FromBase64String(returnValue[0]));
            if (datagram.Block.Length != 0)
            {
                result = Encoding.ASCII.GetString(datagram.Block);
                return true;
            }
            result = string.Empty;
            return false;
        }
        /// <summary>
        /// Base64/CPPI解析String回调事件
        /// </summary>
        private static bool ParseDatagramAscii(string[] returnValue, out string result)
        {
            // Its body matches ParseDatagramString and ParseDatagramText line for line, so a
            // change to datagram text decoding has to be made in all three.
            CDatagram datagram = new CDatagram(Convert.FromBase64String(returnValue[0]));
            if (datagram.Block.Length != 0)
            {
                result = Encoding.ASCII.GetString(datagram.Block);
                return true;
            }
            result = string.Empty;
            return false;
        }

        /// <summary>
        /// Base64/CPPI解析Int回调事件
        /// </summary>
        private static bool ParseDatagramByte(string[] returnValue, out byte result)
        {
            // Only the first byte of the datagram block is returned, and any further bytes are
            // ignored. result is set to 0 before decoding, so the empty-block path yields 0 with
            // false.
            result = 0;
            CDatagram datagram = new CDatagram(Convert.FromBase64String(returnValue[0]));
            if (datagram.Block.Length != 0)
            {
                result = datagram.Block[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Base64/CPPI解析String回调事件
        /// </summary>
        private static bool ParseDatagramFirstByte(string[] returnValue, out byte result)
        {
            // Gives the same result as ParseDatagramByte, but assigns 0 only on the empty-block
            // path.
            CDatagram datagram = new CDatagram(Convert.FromBase64String(returnValue[0]));
            if (datagram.Block.Length != 0)
            {
                result = datagram.Block[0];
                return true;
            }
            result = 0;
            return false;
        }

        /// <summary>
        /// Base64/CPPI解析String回调事件
        /// </summary>
        private static bool ParseDatagramStatusByte(string[] returnValue, out byte result)
        {
            // Also returns Block[0], or 0 with false. It shares its behaviour with the two methods
            // above, so all three have to be changed together.
            CDatagram datagram = new CDatagram(Convert.FromBase64String(returnValue[0]));
            if (datagram.Block.Length != 0)
            {
                result = datagram.Block[0];
                return true;
            }
            result = 0;
            return false;
        }

        /// <summary>
        /// 解析Int返回值为IntCallback回调事件
        /// </summary>
        private static bool ParseInt(string[] returnValue, out int result)
        {
            // The whole first string is converted without splitting, so "12,3" makes
            // Convert.ToInt32 throw FormatException. Values outside the Int32 range throw
            // OverflowException. Only an empty string returns false.
            if (returnValue[0].Length > 0)
            {
                result = Convert.ToInt32(returnValue[0]);
                return true;
            }
           
            result = 0;
            return false;
        }

        /// <summary>
        /// 解析Int返回值为DoubleValueCallback回调事件
        /// </summary>
        private static bool ParseDouble(string[] returnValue, out double result)
        {
            if (returnValue[0].Length > 0)
            {
                // This parser calls DataProcessing.DataConverter.ICStringToDouble rather than
                // iAnalyzer, and does not check its bool result. Any non-empty reply therefore
                // returns true, with whatever value the converter wrote.
                Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(returnValue[0], out result);
                return true;
            }
           
            result = 0;
            return false;
        }

        /// <summary>
        /// 解析Int返回值为BooleanCallback回调事件
        /// </summary>
        private static bool ParseOneAsTrue(string[] returnValue, out bool result)
        {
            if (returnValue[0].Length > 0)
            {
                // Only the exact string "1" gives true, while "0", "true" or " 1" give false. The
                // method still returns true for any non-empty reply.
                result = returnValue[0].Equals("1");
                return true;
            }
           
            result = false;
            return false;
        }
        /// <summary>
        /// 解析Int返回值为iVersionCallback回调事件
        /// </summary>
        private static bool ParseVersion(string[] returnValue, out iVersion result)
        {
            // Returns true every time. The whole first string goes to
            // iAnalyzer.SELVENOVersionToiVersion, and whatever that returns is passed through
            // unchecked.
            result = iAnalyzer.SELVENOVersionToiVersion(returnValue[0]);
            return true;
        }        

        /// <summary>
        /// 解析Int返回值为OpenCloseStateCallback回调事件
        /// </summary>
        private static bool ParseOpenCloseState(string[] returnValue, out OpenCloseState result)
        {
            // The text is upper-cased with the current culture before comparison, so "on", "On"
            // and "Running" count as open, and "off" or "exited" as closed. "1" and "0" must match
            // exactly. Anything else, including an empty string, returns OpenCloseState.UnKnown
            // with false.
            if (returnValue[0].Equals("1") ||returnValue[0].ToUpper().Equals("ON")|| returnValue[0].ToUpper().Equals("RUNNING"))
            {
                result = OpenCloseState.Open;
                return true;
            }
            else if(returnValue[0].Equals("0")|| returnValue[0].ToUpper().Equals("OFF")|| returnValue[0].ToUpper().Equals("EXITED"))
            {
                result = OpenCloseState.Close;
                return true;
            }
            result = OpenCloseState.UnKnown;
            return false;
        }   

        /// <summary>
        /// 解析Int返回值为CheckStataCallback回调事件
        /// </summary>
        private static bool ParseCheckState(string[] returnValue, out CheckStata result)
        {
            // Only exact matches count: "1" maps to CheckStata.OK and "0" to CheckStata.Fault,
            // both returning true. Any other text gives UnKnown and false.
            result = CheckStata.UnKnown;
            if (returnValue[0].Equals("1"))
            {
                result = CheckStata.OK;
                return true;
            }
            else if (returnValue[0].Equals("0"))
            {
                result = CheckStata.Fault;
                return true;
            }
            result = CheckStata.UnKnown;
            return false;
        }

        
        #endregion
    }
}
