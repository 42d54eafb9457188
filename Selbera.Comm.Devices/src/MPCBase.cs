/*
 * Wraps the SCPI command set of a pressure controller whose version string must contain "MPC".
 * Public methods either send a SCPI query and hand the reply to a delegate that parses it, or send
 * a CPPI byte frame through a SCPI diagnostic command. The private Inner helpers hold the reply
 * formats shared by the other interface members. The CPPI paths run their clear/query/execute
 * sequence under ExecuteLock, so those steps do not interleave with other work that takes the same
 * lock.
 */
namespace Selbera.Comm.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using Selbera.Comm.Commander;
    using Selbera.Comm.Data.Common;
    using System.Diagnostics.Contracts;
    using Selbera.Comm.Data.MPC;
    using Selbera.Comm.Devices.Interface;
    using Selbera.Domain.Electricity;
    using Selbera.Domain;
    using Selbera.Domain.Mechanics;
    using Selbera.Domain.Thermology;
    using System.IO;
    using System.Collections.Concurrent;

    /// <summary>
    /// Mensor的压力控制器的基类，其中实例化指令集为SCPI
    /// </summary>
    public partial class MPCBase : SCPIBaseDevice, IVersionReadable, IVersionStringReadable, IDevTypeModifiable,
        ISerialNumberModifiable, IManufactureDateModifiable, ISystemDateTimeModifiable, IKeyboardLockable, IBuzzerSettable,
        ILanguageModifiable, IResettable, IRestartable, IPressureMeasurementReadable, IPressureControllerDataReadable_PressureData,
        IPressureControllerDataReadable_AllData, IPressureRangeReadable, IPressureRangeDetailedInfoReadable,
        ISupplyPressureMeasurementReadable, IVacuumPressureMeasurementReadable, IAtmosReadable, IPressureUnitModifiable,
        IPressureZeroable, IPressureSetValueModifiable, IPressureControlRangeModifiable,
        IPressureStableStateReadable, IPressureControlModeModifiable, IPressureTypeModifiable, IVentPressureModifiable,
        IVentable, ITemperatureMeasureValueReadable, IExternalPressureModuleSupportable,
        IMeasureItemChangable_mA, IMeasureItemChangable_V, IMeasureItemChangable_mV, IMeasureItemChangable_Switch,
        IMeasureValueReadable, IMeasureValueReadable_mA, IMeasureValueReadable_V, IMeasureValueReadable_mV,
        IMeasureValueReadable_Switch, I24VStateChangable
    {
        #region PA
        /// <summary>
        /// 获取PA设备在线时工作过程信息
        /// </summary>
        /// <param name="item">具体过程项</param>
        /// <returns></returns>
        public iResponse<ValueAndUnit> GetPADeviceProcessInfo(PAProcessItem item)
        {
            // The item's enum name is appended as the query argument, so the text sent depends on
            // how PAProcessItem names its members.
            string cmd = "APP:PROFIBUS:ONLDEVice:PROCess? " + item.ToString();
            AnalyseReturnValueHandler<ValueAndUnit> handler = delegate(string[] returnValue, out ValueAndUnit result)
            {
                bool parsed = true;
                result = ValueAndUnit.Empty;
                // The reply is expected as "value,unit" in the first line. The value is read with
                // iAnalyzer.ICStringToDouble and the unit must be a known PressureUnit, otherwise
                // the handler reports failure.
                string[] valueAndUnit = returnValue[0].Split(',');
                if (valueAndUnit.Length < 2)
                {
                    parsed = false;
                }
                else
                {
                    double value = double.NaN;
                    Unit unit = PressureUnit.unknown;
                    if (!iAnalyzer.ICStringToDouble(valueAndUnit[0], out value)
                        || !PressureUnit.TryParse(valueAndUnit[1], out unit))
                        parsed = false;
                    else
                        result = new ValueAndUnit(value, unit.ToString());
                }
                return parsed;
            };
            // This query passes its own iPolicy rather than using the overload without one.
            return this.OnExecute(handler, new iPolicy(4000, 50, 1, Policy.Eof), cmd);
        }

        /// <summary>
        /// 退出以通讯板作为Master的精密压力校验系统
        /// 在上位机退出后，应向PA设备发送此指令
        /// </summary>
        public iResponse ExitPA()
        {
            List<iResult> resultCollection = new List<iResult>();
            // Nothing is read back here; the single result is wrapped so callers get an iResponse
            // like the other methods return.
            iResult result = ExetuteNonQuery("APP:PROFIBUS:EXIT");
            resultCollection.Add(result);
            return new iResponse(resultCollection);
        }
        #endregion

        #region 诊断传输指令
        /// <summary>
        /// 获取控制器运行数据,采用的是CPPI指令
        /// </summary>
        public iResponse<ControllerRunData> GetControllerInfoByCPPI()
        {
            // The frame carries no payload bytes; 0x0205 and 1 are passed unchanged to
            // iCPPICommand.
            iCPPICommand cmd = new iCPPICommand(1, 0x0205, new byte[] { });
            AnalyseReturnValueHandler_Byte<ControllerRunData> handler = delegate(byte[] returnValue, out ControllerRunData result)
            {
                bool parsed = true;
                result = new ControllerRunData();
                const int oneCmdByteLength = 12;
                int index = 0;
                // The first byte is a record count and the frame must hold count × 12 + 6 bytes.
                // For example, a leading byte of 2 requires exactly 30 bytes. Other lengths fail
                // without reading further.
                if (returnValue.Length != returnValue[0] * oneCmdByteLength + 6)
                {
                    parsed = false;
                }
                else
                {
                    //批名
                    index += 2;
                    // The byte at this index is the byte count of the Unicode batch name that
                    // follows it, and zero means no name. Note that index starts at 0 and has
                    // already been moved on by 2, so the length byte is read at offset 2.
                    if (returnValue[index] == 0)
                    {
                        result.BatchName = "";
                    }
                    else
                    {
                        // The name's UTF-16 bytes start right after the length byte, at offset 3.
                        string batchname = UnicodeEncoding.Unicode.GetString(returnValue, index + 1, returnValue[index]);
                        if (batchname == null)
                        {
                            parsed = false;
                        }
                        else
                            result.BatchName = batchname;
                    }
                    // The name occupies a fixed block, so the batch option is read at offset 23
                    // whatever the name length was.
                    index += 21;

                    //批选项
                    switch (returnValue[index])
                    {
                        case 0:
                            result.BatchOption = 0;
                            break;
                        case 1:
                            result.BatchOption = 1;
                            break;
                        case 2:
                            result.BatchOption = 2;
                            break;
                        default:
                            // An unknown option marks the parse failed, but the later fields are
                            // still filled in.
                            parsed = false;
                            break;
                    }
                    index += 1;

                    //当前值
                    //控制器电信号是2字节无符号数，根据手册单位为mA
                    if (returnValue[index + 1] < returnValue[index + 2])
                        result.ControllerElectricValue = (returnValue[index + 1] / 256.0 + returnValue[index + 2] * 256 - 32768) / 400.0;
                    else
                        result.ControllerElectricValue = (returnValue[index + 1] / 256.0 + returnValue[index + 2] * 256) / 400.0;
                    index += 3;
                    //转换值
                    if ((returnValue[index + 1] < returnValue[index + 2]))
                        result.ControllerTransformValue = (returnValue[index + 1] / 256.0 + returnValue[index + 2] * 256 - 32768) / 400.0;
                    else
                        result.ControllerTransformValue = (returnValue[index + 1] / 256.0 + returnValue[index + 2] * 256) / 400.0;

                    index += 3;
                }
                return parsed;
            };
            // Parsing and retries are handled by ControlTransmissionInstruction, which runs this
            // handler on each raw reply.
            return this.ControlTransmissionInstruction(cmd, handler);
        }

        /// <summary>
        /// 通过SCPI诊断指令透传CPPI指令到控制器，解析失败时读取错误并重试
        /// </summary>
        public iResponse<T> ControlTransmissionInstruction<T>(iCPPICommand command, AnalyseReturnValueHandler_Byte<T> analyseHandler)
        {
            // The raw CPPI frame is sent as Base64 text inside the SCPI diagnostic command.
            string cmd = string.Format("DIAGnostic:CONTroller:COMMand {0}", Convert.ToBase64String(command.Data));
            iPolicy policy = new iPolicy(3000, 600, 5);
            // The whole clear/query/execute sequence and all retries run under the lock.
            lock (ExecuteLock)
            {
                List<iResult> resultCollection = new List<iResult>();
                iErrorCode errorCode = new iErrorCode();
                int retryTimes = 0;
                while (true)
                {
                    // Each attempt clears the device status, then calls ExecuteScalar, waiting 50
                    // ms after each step before sending the frame. Every result, across all
                    // attempts, is collected for the returned response.
                    iResponse response = CLS();
                    resultCollection.AddRange(response.Content);
                    Thread.Sleep(50);
                    iResult result = ExecuteScalar();
                    resultCollection.Add(result);
                    Thread.Sleep(50);
                    result = Execute(policy, cmd);
                    resultCollection.Add(result);
                    T data;
                    if (analyseHandler(result.Data, out data))
                        return new iResponse<T>(resultCollection, data);
                    // A failed parse defaults to Fault3001. If the ERR query itself is not
                    // correct, its error code replaces that default.
                    errorCode = iErrorCode.Fault3001;
                    response = ERR();
                    resultCollection.AddRange(response.Content);
                    if (!response.IsCorrect)
                        errorCode = response.ErrorCode;
                    retryTimes++;
                    // The loop allows RetryCount + 1 attempts in total. For example, a RetryCount
                    // of 2 gives three tries, with RetryTimeSpan between them.
                    if (retryTimes > RetryCount)
                        break;
                    Thread.Sleep(RetryTimeSpan);
                }
                // Reached only after the last attempt fails; it returns the last error code
                // together with every collected result.
                return new iResponse<T>(resultCollection, errorCode);
            }
        }

        /// <summary>
        /// 通过SCPI指令执行CPPI指令，返回原始字节数据
        /// </summary>
        public iResponse<byte[]> OnExecuteCPPIBySCPI<T>(AnalyseReturnValueHandler<T> analyseReturnValue, iPolicy policy, params string[] commands)
        {
            lock (ExecuteLock)
            {
                List<iResult> resultCollection = new List<iResult>();
                iResponse response = CLS();
                resultCollection.AddRange(response.Content);
                Thread.Sleep(50);
                iResult result = ExecuteScalar();
                resultCollection.Add(result);
                Thread.Sleep(50);
                // This runs the same clear/query sequence as ControlTransmissionInstruction but
                // makes a single attempt and does no parsing: result.Data is returned as is.
                result = Execute(policy, commands);
                resultCollection.Add(result);
                return new iResponse<byte[]>(resultCollection, result.Data);
            }
        }
        #endregion

        #region IDeviceOperatable
        /// <summary>
        /// 确认设备是否存在
        /// </summary>
        public override bool IsExist()
        {
            iResponse<string> versionResponse = GetVersion();
            if (versionResponse.IsCorrect)
            {
                // The device counts as present only if the version query succeeds and its text
                // contains "MPC" in any letter case.
                if (isMPC(versionResponse.Result))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取设备名称
        /// </summary>
        public override string GetName()
        {
            iResponse<string> response = GetDevType();
            if (response.IsCorrect)
            {
                // A successful read also caches the type in Name. On failure Name is left
                // unchanged and an empty string is returned.
                this.Name = response.Result;
                return response.Result;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// 获取设备序列号
        /// </summary>
        public override string GetSN()
        {
            iResponse<string> response = GetCode();
            if (response.IsCorrect)
            {
                // As in GetName, only a successful read updates SN.
                this.SN = response.Result;
                return response.Result;
            }
            else
                return string.Empty;
        }
        #endregion

        #region 中间封装方法
        private bool isMPC(string versionPrefix)
        {
            // Upper-casing first makes the match case-insensitive, so "mpc" matches too.
            if (versionPrefix.ToUpper().Contains("MPC"))
                return true;
            else
                return false;
        }

        private iResponse<string> InnerGetString(params string[] cmd)
        {
            // The commands are sent as they are and the reply text comes back without parsing.
            return this.OnExecute(cmd);
        }

        private iResponse<iVersion> InnerGetiVersion(string cmd)
        {
            AnalyseReturnValueHandler<iVersion> handler = delegate(string[] returnValue, out iVersion result)
            {
                // The reply is accepted only when the parsed prefix contains "MPC", so a reply
                // from another device counts as a parse failure.
                result = iAnalyzer.SELVENOVersionToiVersion(returnValue[0]);
                if (isMPC(result.Prefix))
                    return true;
                else
                    return false;
            };
            return this.OnExecute(handler, cmd);
        }

        private iResponse<Pressure> InnerGetPressure(string cmd)
        {
            AnalyseReturnValueHandler<Pressure> handler = delegate(string[] returnValue, out Pressure result)
            {
                // Commas are turned into spaces so a "12.5,kPa" reply becomes "12.5 kPa" for
                // Pressure.TryParse.
                return Pressure.TryParse(returnValue[0].Replace(",", " "), out result);
            };
            return this.OnExecute(handler, cmd);
        }

        private iResponse<List<Pressure>> InnerGetMultiPressure(string cmd)
        {
            AnalyseReturnValueHandler<List<Pressure>> handler = delegate(string[] returnValue, out List<Pressure> result)
            {
                result = new List<Pressure>();
                // The first line holds several pressures separated by ';', each written as
                // "value,unit".
                string[] parameters = returnValue[0].Split(';');
                if (parameters.Length < 1)
                {
                    return false;
                }
                else
                {
                    foreach (string parameter in parameters)
                    {
                        Pressure pressure = Pressure.Empty;
                        // One unparsable entry fails the whole list, and no partial list is
                        // reported as success.
                        if (!Pressure.TryParse(parameter.Replace(",", " "), out pressure))
                            return false;
                        else
                            result.Add(pressure);
                    }
                    return true;
                }
            };
            return this.OnExecute(handler, cmd);
        }

        private iResponse<Pressure> InnerGetPressurebyUnit(Unit unit, string cmd)
        {
            AnalyseReturnValueHandler<Pressure> handler = delegate(string[] returnValue, out Pressure result)
            {
                double value = 0;
                // The reply is a bare number and the unit comes from the caller. When parsing
                // fails the result is still built, from the value 0, but the handler reports
                // failure.
                bool parsed = iAnalyzer.ICStringToDouble(returnValue[0], out value);
                result = value.ToPressure(unit);
                return parsed;
            };
            return this.OnExecute(handler, cmd);
        }

        private iResponse InnerSetPressure(Pressure p, params string[] cmd)
        {
            AnalyseReturnValueHandler_Check<Pressure> handler = delegate(string[] returnValue, Pressure parameter)
            {
                // After the set command, the device's reply must hold "value,unit" and equal the
                // requested pressure for the set to count as done.
                string[] valueAndUnit = returnValue[0].Split(new char[] { ',' });
                if (valueAndUnit.Length > 1)
                {
                    double value = double.NaN;
                    Unit unit = PressureUnit.unknown;
                    if (iAnalyzer.ICStringToDouble(valueAndUnit[0], out value) && PressureUnit.TryParse(valueAndUnit[1], out unit))
                        return parameter == new Pressure(value, unit);
                }
                return false;
            };
            return this.OnExecute(handler, p, cmd);
        }

        private iResponse<PressureRange> InnerGetPressureRange(string cmd1, string cmd2)
        {
            AnalyseReturnValueHandler<PressureRange> handler = delegate(string[] returnValue, out PressureRange result)
            {
                result = PressureRange.Empty;
                Pressure p1 = Pressure.Empty;
                Pressure p2 = Pressure.Empty;
                // Each command gives one reply line: the first becomes the start of the range and
                // the second its end. The extra argument 2 is passed to OnExecute along with both
                // commands.
                if (!Pressure.TryParse(returnValue[0].Replace(",", " "), out p1) || !Pressure.TryParse(returnValue[1].Replace(",", " "), out p2))
                    return false;
                else
                {
                    result.Create(p1, p2);
                    return true;
                }
            };
            return this.OnExecute(handler, 2, cmd1, cmd2);
        }

        private iResponse InnerSetParameter(string p, params string[] cmd)
        {
            AnalyseReturnValueHandler_Check<string> handler = delegate(string[] returnValue, string parameter)
            {
                // The echoed reply must match the requested text exactly, with case counting, so
                // the set is not confirmed when the device formats the value differently.
                return returnValue[0] == parameter;
            };
            return this.OnExecute(handler, p, cmd);
        }

        private iResponse<OpenCloseState> InnerGetOpenCloseState(string cmd)
        {
            AnalyseReturnValueHandler<OpenCloseState> handler = delegate(string[] returnValue, out OpenCloseState result)
            {
                bool parsed = true;
                result = OpenCloseState.Open;
                // "0" maps to Open and "1" maps to Close. Any other reply fails the parse, and the
                // result is left as Open.
                if (returnValue[0].Equals("0"))
                {
                    result = OpenCloseState.Open;
                }
                else if (returnValue[0].Equals("1"))
                {
                    result = OpenCloseState.Close;
                }
                else
                {
                    parsed = false;
                }
                return parsed;
            };
            return this.OnExecute(handler, cmd);
        }
        #endregion
    }
}
