/*
 * Part of the HPC device class that drives the instrument with text commands in the SCPI style,
 * covering storage, identity, languages, pressures, valves and the pump. Query methods pair a
 * command string with a handler that receives the reply fields and returns whether parsing
 * succeeded. They then pass both to OnExecute, while set methods send a command through
 * OnExecuteCheckError. ParseToBool and the pressure-type converters are shared by several queries,
 * and SetLanguages reads the current list with GetLanguages before writing it back. The bulk
 * pressure-controller read bypasses OnExecute and runs its own retry loop under ExecuteLock,
 * splitting the reply on semicolons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selbera.Comm.Commander;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.Data;
using Selbera.Comm.Devices.APC2.Data;
using Selbera.Comm.Devices.DataLogger;
using Selbera.Comm.Devices.HPCTask;
using Selbera.Comm.Devices.Moduel;
using Selbera.Comm.Devices.Interface;
using Selbera.Domain;
using Selbera.Domain.Electricity;
using Selbera.Domain.Mechanics;

namespace Selbera.Comm.Devices
{
    /// <summary>
    /// HPCBase and HPCDevice should be implements here,and to see here,can understanding the whole functions HPC
    /// </summary>
    public partial class HPCBase : SCPI_ECHO_BaseDevice, IResettable, IVersionStringReadable, ISerialNumberModifiable, IDevTypeModifiable, IKeyboardLockable, ISystemDateTimeModifiable,
        IBuzzerSettable, IPressureControllerDataReadable_AllData, ISupplyPressureMeasurementReadable, IVacuumPressureMeasurementReadable, IAtmosReadable,
        IPressureControlRangeModifiable, IPressureSetValueModifiable, IPressureControlModeModifiable, IMeasureValueReadable_Switch, IPressureStableStateReadable, IVentPressureModifiable,
        IMeasureItemChangable_mA, IMeasureItemChangable_V, IMeasureItemChangable_Switch, IMeasureValueReadable, I24VStateChangable
    {
        /// <summary>
        /// Get the free size of the SD card
        /// </summary>
        public iResponse<List<string>> GetSDSizeNew()
        {
            string cmd = "MMEMory:DISK:FREE? \"SD Card\"";
            AnalyseReturnValueHandler<List<string>> handler = (string[] returnValue, out List<string> result) =>
                {
                    // Only the first comma-separated field is kept, with single quotes removed and
                    // whitespace trimmed. For example, a reply of "'1024',x" gives a one-item list
                    // holding "1024".
                    string[] values = returnValue[0].Split(',');
                    if (values.Length >= 1)
                    {
                        result = new List<string> { values[0].Replace("'", "").Trim() };
                        return true;
                    }
                    else
                    {
                        result = new List<string>();
                        return false;
                    }
                };
            return OnExecute(handler, cmd);
        }

        /// <summary>
        /// this part just test the Electricity
        /// </summary>
        /// <param name="state">state</param>
        /// <returns></returns>
        public iResponse SetElectricityState(OpenCloseState state)
        {
            //1 Close,  0 Open
            string openState = (state == OpenCloseState.Close) ? "1" : "0";
            // A Close state sends "1" and every other state sends "0", so the command becomes, for
            // example, "DIAGnostic:FEATures:ELECtrical 1".
            var cmd = "DIAGnostic:FEATures:ELECtrical " + openState;
            return OnExecuteCheckError(cmd);
        }


        /// <summary>
        /// Get the state of Electricity
        /// </summary>
        /// <returns>
        /// the state is open or close
        /// </returns>
        public iResponse<OpenCloseState> GetElectricityState()
        {
            var cmd = "DIAGnostic:FEATures:ELECtrical?";
            return InnerGetOpenCloseState(cmd);
        }

        /// <summary> 
        /// get the dp27 Device ProductKey,include HPC NANO P725 P75X,and DPI
        /// I must note this data number HPC -> 811  Nano--810-> 
        /// get the P27device ProductKey
        /// <example>11801-811,11801-810,11801-621,11801-620,11801-730,11801-725,11801-750,11801-751,11801-752,11801-753</example>
        /// </summary> 
        /// <returns></returns>
        public iResponse<P27DeviceType> GetP27DeviceProductKey()
        {
            var cmd = "*IDN?";
            AnalyseReturnValueHandler<P27DeviceType> handler = (string[] returnValue, out P27DeviceType result) =>
            {
                //this is receive the value
                string[] values = returnValue[0].Split(',');
                // The *IDN? reply needs at least three comma-separated fields, and the second one
                // carries the code parsed by SELVENOVersion.
                if (values.Length >= 3)
                {
                    string id = values[1];
                    var v = new SELVENOVersion();
                    if (v.Parse(id))
                    {
                        string rst = v.Version;
                        // If the parsed Version is "750", the result is MK7. A code that parses
                        // but matches none of these branches still returns true with Unknown, so
                        // the call counts as correct.
                        if (rst.Equals("810")) result = P27DeviceType.HPC840;
                        else if (rst.Equals("620")) result = P27DeviceType.HPC620;
                        else if (rst.Equals("725")) result = P27DeviceType.T7XX;
                        else if (rst.Equals("730")) result = P27DeviceType.HPCK;
                        else if (rst.Equals("750")) result = P27DeviceType.MK7;
                        else if (rst.Equals("751")) result = P27DeviceType.MK7A;
                        else if (rst.Equals("752")) result = P27DeviceType.MK7POST;
                        else if (rst.Equals("753")) result = P27DeviceType.MK7G;
                        else result = P27DeviceType.Unknown;
                        return true;
                    }
                }
                // This is reached when the reply has fewer than three fields or the second field
                // does not parse, and the handler then reports failure.
                result = P27DeviceType.Unknown;
                return false;
            };

            return OnExecute(handler, cmd);
        }

        /// <summary>
        /// get the P27 serialNumber
        /// </summary>
        /// <returns>
        /// the SerialNumber
        /// </returns>
        public iResponse<string> GetP27SerialNumber()
        {
            var cmd = "*IDN?";
            AnalyseReturnValueHandler<string> handler = (string[] returnValue, out string result) =>
            {
                // This uses the same *IDN? reply as GetP27DeviceProductKey but takes the third
                // field. For example, "a,b,c,d" yields "c".
                string[] values = returnValue[0].Split(',');
                if (values.Length >= 3)
                {
                    result = values[2];
                    return true;
                }
                else
                {
                    result = string.Empty;
                    return false;
                }
            };
            return OnExecute(handler, cmd);
        }

        /// <summary>
        /// Set the Languages
        /// </summary>
        /// <param name="state"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public iResponse SetLanguages(OpenCloseState state, MachineLanguages810A language)
        {
            List<iResult> list = new List<iResult>();
            // The update is read-modify-write: the current language list is fetched first, so a
            // failed read aborts with Fault2003 and an empty result list before anything is sent.
            iResponse<string> response = GetLanguages();
            if (!response.IsCorrect)
            {
                return new iResponse(list, iErrorCode.Fault2003);
            }
            else
            {
                // Hyphens become underscores so that the device entries can be compared with
                // language.ToString(), since enum member names cannot contain hyphens. For
                // example, "A-B,C" becomes the entries "A_B" and "C".
                string tempStr = response.Result.Replace('-', '_');
                string[] tempStrs = tempStr.Split(',');
                List<string> strs = new List<string>(tempStrs);
                switch (state)
                {
                    // Close adds the language if it is absent and Open removes it if present, so
                    // repeating either call leaves the list unchanged.
                    case OpenCloseState.Close:
                        if (!strs.Contains(language.ToString()))
                        {
                            strs.Add(language.ToString());
                        }
                        break;

                    case OpenCloseState.Open:
                        if (strs.Contains(language.ToString()))
                        {
                            strs.Remove(language.ToString());
                        }
                        break;

                    // Any state other than Open or Close is rejected with Fault4000 without
                    // sending a command.
                    default:
                        return new iResponse(list, iErrorCode.Fault4000);
                }
                tempStrs = strs.ToArray();
                // The list is quoted as one argument, as in DIAGnostic:LANGuage "A-B,C". The
                // Replace on the next line turns underscores back into hyphens for the device.
                string cmd = string.Format("DIAGnostic:LANGuage{0}\"{1}\"", " ", string.Join(",", tempStrs));
                cmd = cmd.Replace("_", "-");
                return OnExecuteCheckError(cmd);


            }

        }

        /// <summary>
        /// Get the PumpData with range info
        /// </summary>
        /// <returns></returns>
        public iResponse<PressureControllerData_AllData> GetP27PressureControllerData_AllData(bool isReadElectic)
        {
            string cmd = "DIAGnostic:MAChine:PRESsure?";
            AnalyseReturnValueHandler<PressureControllerData_AllData> handler = (string[] returnValue, out PressureControllerData_AllData result) =>
                {
                    if (returnValue == null || returnValue.Length == 0)
                    {
                        result = new PressureControllerData_AllData();
                        return false;
                    }
                    // The reply must hold at least 37 semicolon-separated fields. Indexes 1 to 36
                    // are mapped to properties and index 0 is not read.
                    if (returnValue.Length < 37)//37 value in result
                    {
                        result = new PressureControllerData_AllData();
                        return false;
                    }

                    result = new PressureControllerData_AllData();
                    double temp;
                    // Each field is parsed on its own, so a field that fails TryParse leaves its
                    // property at whatever the new PressureControllerData_AllData holds, and the
                    // handler still returns true.
                    if (double.TryParse(returnValue[1], out temp))
                        result.IoUsedRegulationPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[2], out temp))
                        result.IoUsedPrepaPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[3], out temp))
                        result.IoUsedAirPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[4], out temp))
                        result.UsbDisk = new ByteSize(temp, ByteSizeUnit.MByte);
                    if (double.TryParse(returnValue[5], out temp))
                        result.IoUsedUsbDisk = new ByteSize(temp, ByteSizeUnit.MByte);
                    if (double.TryParse(returnValue[6], out temp))
                        result.IoOptOption = new CurrentRange(temp, CurrentRangeUnit.mA);
                    if (double.TryParse(returnValue[7], out temp))
                        result.IoSupplyPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[8], out temp))
                        result.IoCpumpFreq = new Frequency(temp, FrequencyUnit.Hz);
                    if (double.TryParse(returnValue[9], out temp))
                        result.IoDpumpCurrent = new Current(temp, CurrentUnit.A);
                    if (double.TryParse(returnValue[10], out temp))
                        result.IoDpumpFreq = new Frequency(temp, FrequencyUnit.Hz);
                    if (double.TryParse(returnValue[11], out temp))
                        result.AirOutValveDuty = new Frequency(temp, FrequencyUnit.Hz);
                    if (double.TryParse(returnValue[12], out temp))
                        result.IoVacuumPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[13], out temp))
                        result.IoAtmosPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[14], out temp))
                        result.IoSafetyPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[15], out temp))
                        result.IoTemperature = new Value(temp, ValueUnit.Temperature);
                    if (double.TryParse(returnValue[16], out temp))
                        result.IoRegPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[17], out temp))
                        result.IoBleedValveApp = new Voltage(temp, VoltageUnit.V);
                    if (double.TryParse(returnValue[18], out temp))
                        result.IoExhaustValveApp = new Voltage(temp, VoltageUnit.V);
                    if (double.TryParse(returnValue[19], out temp))
                        result.Io24vSensePressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[20], out temp))
                        result.IoPumpExtModulePressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[21], out temp))
                        result.IoWorkingVolt = new Voltage(temp, VoltageUnit.mV);
                    if (double.TryParse(returnValue[22], out temp))
                        result.IoWorkingFreq = new Frequency(temp, FrequencyUnit.mHz);
                    if (double.TryParse(returnValue[23], out temp))
                        result.IoWorkingSourceVolt = new Voltage(temp, VoltageUnit.V);
                    if (double.TryParse(returnValue[24], out temp))
                        result.IoWorkingSourceCurrent = new Current(temp, CurrentUnit.mA);
                    if (double.TryParse(returnValue[25], out temp))
                        result.IoWorkingMeasCurrent = new Current(temp, CurrentUnit.mA);
                    if (double.TryParse(returnValue[26], out temp))
                        result.IoWorkingSourceVoltage = new Voltage(temp, VoltageUnit.V);
                    // Flag fields are numeric, and Convert.ToBoolean on a double is true for any
                    // non-zero value. For example, "1" gives true and "0" gives false.
                    if (double.TryParse(returnValue[27], out temp))
                        result.IoInternal12vState = Convert.ToBoolean(temp);
                    if (double.TryParse(returnValue[28], out temp))
                        result.IoPumpBlock = Convert.ToBoolean(temp);
                    if (double.TryParse(returnValue[29], out temp))
                        result.IoExternal12vState = Convert.ToBoolean(temp);
                    // Convert.ToInt32 rounds the parsed double to the nearest integer, with halves
                    // going to the even neighbour, rather than truncating it.
                    if (double.TryParse(returnValue[30], out temp))
                        result.IoExternalPressureModuleType = Convert.ToInt32(temp);
                    if (double.TryParse(returnValue[31], out temp))
                        result.IoIsExistDpumpExt = Convert.ToBoolean(temp);
                    if (double.TryParse(returnValue[32], out temp))
                        result.IoLeakIsOverflow = Convert.ToBoolean(temp);
                    if (double.TryParse(returnValue[33], out temp))
                        result.IoInternalAtmosPressure = new Pressure(temp, PressureUnit.kPa);
                    if (double.TryParse(returnValue[34], out temp))
                        result.IsUnderTest = Convert.ToBoolean(temp);
                    if (double.TryParse(returnValue[35], out temp))
                        result.Reserved1 = temp;
                    if (double.TryParse(returnValue[36], out temp))
                        result.Reserved2 = temp;
                    return true;
                };

            // This retry loop holds ExecuteLock for its whole run, so no other command using that
            // lock can interleave between attempts.
            lock (this.ExecuteLock)
            {
                List<iResult> resluts = new List<iResult>();
                iErrorCode error = new iErrorCode();
                // The loop makes RetryCount + 1 attempts. For example, a RetryCount of 2 gives
                // three attempts and two sleeps, because there is no sleep after the last attempt.
                for (int j = 0; j <= this.RetryCount; j++)
                {
                    iResult response = this.Execute(this.Policy, cmd);
                    // Every raw result is collected, including failed attempts, and is returned in
                    // the response whether the call succeeds or not.
                    resluts.Add(response);
                    string value;
                    if (this.AnalyseResult(out value, out error, response))
                    {
                        PressureControllerData_AllData result;
                        if (handler(value.Split(';'), out result))
                            return new iResponse<PressureControllerData_AllData>(resluts, result);
                        // A reply that was received but could not be mapped is marked Fault3001,
                        // and the loop moves on to the next attempt.
                        error = iErrorCode.Fault3001;
                    }
                    if (j < this.RetryCount)
                        Thread.Sleep(this.RetryTimeSpan);
                }
                // When every attempt fails, the error from the last attempt is returned with a
                // default result.
                return new iResponse<PressureControllerData_AllData>(resluts, false, error, default(PressureControllerData_AllData));
            }

        }


    

        /// <summary>
        /// Get the boolean from Th result
        /// </summary>
        /// <param name="cmd">cmd to excuse</param>
        /// <returns>the boolean from the result</returns>
        private iResponse<bool> InnerGetBoolean(params string[] cmd)
        {
            // The handler always returns true, so an unrecognised reply produces a correct
            // response holding false rather than a failure.
            AnalyseReturnValueHandler<bool> handler = (string[] returnValue, out bool result) =>
                {
                    result = ParseToBool(returnValue[0]);
                    return true;
                };
            // This query uses its own policy built from fixed values and keeps only the device
            // policy's Eof, instead of using this.Policy directly.
            var policy = new iPolicy(5000, 100, 1, this.Policy.Eof);
            return OnExecute(handler, policy, cmd);
        }

        /// <summary>
        /// To Get the Equipment VPID
        /// </summary>
        /// <returns></returns>
        public iResponse<string> GetEquipmentVPID()
        {
            var cmd = "DIAGnostic:SYSTem:ID? ALL";
            return InnerGetString(cmd);
        }

        /// <summary>
        /// Get the pressure
        /// </summary>
        /// <param name="model">this is the model of Pressure is what it is</param>
        /// <returns></returns>
        public iResponse<Pressure> GetPressure(PressureModel model)
        {
            // The model enum's integer value becomes part of the command. For example, a model
            // whose value is 2 sends "MEASure:SCALar:PRESsure2?".
            var cmd = string.Format("MEASure:SCALar:PRESsure{0}?", (int)model);
            AnalyseReturnValueHandler<Pressure> handler = (string[] returnValue, out Pressure result) =>
                {
                    if (returnValue == null || returnValue.Length == 0)
                    {
                        result = default(Pressure);
                        return false;
                    }
                    // The reply is upper-cased before it is parsed into a Pressure, and a null,
                    // empty or unparseable reply yields a failed response with a default Pressure.
                    string value = returnValue[0].ToUpper();

                    Pressure temp;
                    if (System.ValueUnit.TryParse(value, out temp))
                    {
                        result = temp;
                        return true;
                    }
                    else
                    {
                        result = default(Pressure);
                        return false;
                    }
                };
            return OnExecute(handler, cmd);
        }


        /// <summary>
        /// get the Pressure of HPCK with safe reading
        /// </summary>
        /// <returns></returns>
        public iResponse<Pressure> GetSafePressure(PressureModel model)
        {
            // For the controller module, the connection state of module 1 is checked first. If
            // that query fails or the module is not OnLine, no measurement command is sent.
            if (model == PressureModel.ControllerModule)
            {

                iResponse<OnOFFLineState> moduleConnect = GetModuleConnectState(1);
                if (!moduleConnect.IsCorrect || moduleConnect.Result != OnOFFLineState.OnLine)
                {
                    // This response is built with the parameterless constructor and carries 0 kPa
                    // as its result.
                    return new iResponse<Pressure>() { Result = new Pressure(0, PressureUnit.kPa) };
                }
            }
            var cmd = string.Format("MEASure:SCALar:PRESsure{0}?", (int)model);
            AnalyseReturnValueHandler<Pressure> handler = (string[] returnValue, out Pressure result) =>
            {
                if (returnValue == null || returnValue.Length == 0)
                {
                    result = default(Pressure);
                    return false;
                }
                string value = returnValue[0].ToUpper();

                Pressure temp;
                if (System.ValueUnit.TryParse(value, out temp))
                {
                    result = temp;
                    return true;
                }
                else
                {
                    result = default(Pressure);
                    return false;
                }
            };
            return OnExecute(handler, cmd);
        }


        /// <summary>
        /// To Set the SwitchValve 
        /// </summary>
        /// <param name="v1"></param>
        /// <param name="v2"></param>
        /// <param name="v3"></param>
        /// <param name="v4"></param>
        /// <param name="v5"></param>
        /// <param name="v6"></param>
        /// <returns></returns>
        public iResponse SetSwitchValveState(int v1, int v2, int v3, int v4, int v5, int v6)
        {
            // Any value other than 1 counts as closed. For example, 2 becomes 0.
            v1 = (v1 == 1) ? 1 : 0;
            v2 = (v2 == 1) ? 1 : 0;
            v3 = (v3 == 1) ? 1 : 0;
            v4 = (v4 == 1) ? 1 : 0;
            v5 = (v5 == 1) ? 1 : 0;
            v6 = (v6 == 1) ? 1 : 0;
            // Each valve takes one bit, from v1 in bit 0 to v6 in bit 5. For example, v1, v3 and
            // v6 set to 1 give 1 + 4 + 32 = 37, which is sent as "DIAGnostic:CONTroller:VALVe 37".
            int state = v1 | (v2 << 1) | (v3 << 2) | (v4 << 3) | (v5 << 4) | (v6 << 5);

            var cmd = string.Format(string.Format("DIAGnostic:CONTroller:VALVe {0}", state));

            return OnExecuteCheckError(cmd);
        }

        /// <summary>
        /// Fetch thet HPC Switch state
        /// </summary>
        /// <returns></returns>
        public iResponse<string> GetSwitchValveState()
        {
            var cmd = "DIAGnostic:CONTROLLer:INFomation?";
            AnalyseReturnValueHandler<string> handler = (string[] returnValue, out string result) =>
                {
                    string[] values = returnValue[0].Split(',');
                    // The valve state is the seventh comma-separated field of the controller
                    // information reply. A reply with fewer than seven fields gives an empty
                    // string and a failed parse.
                    if (values.Length >= 7)
                    {
                        result = values[6];
                        return true;
                    }
                    else
                    {
                        result = string.Empty;
                        return false;
                    }
                };


            return OnExecute(handler, cmd);
        }
        /// <summary>
        /// Set the open rate(duty) of the control valve.
        /// </summary>
        /// <param name="state">-1.0  ~ 1.0</param>
        /// <returns></returns>
        public iResponse SetControlValveState(double state)
        {
            var resultErrorList = new List<iResult>();
            // The bounds are inclusive, so -1 and 1 are accepted. Values outside them return
            // Fault3002 without contacting the device.
            if ((state < -1) || (state > 1))
            {
                return new iResponse(resultErrorList, iErrorCode.Fault3002);
            }

            // state is formatted with the invariant culture, so the decimal separator is always
            // a point regardless of the machine's settings.
            var cmd = "DIAGnostic:CONTroller:VALVe:DRATio " + state.ToString(System.Globalization.CultureInfo.InvariantCulture);

            return OnExecuteCheckError(cmd);
        }

        /// <summary>
        /// To set the pump motor state
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public iResponse SetPumpOpenCloseState(OpenCloseState state)
        {
            // Close sends MOTor 1 and every other state sends MOTor 0, which matches the mapping
            // used for the electrical feature.
            string cmd = state != OpenCloseState.Close ? "DIAGnostic:CONTroller:MOTor 0" : "DIAGnostic:CONTroller:MOTor 1";

            return OnExecuteCheckError(cmd);
        }

        /// <summary>
        /// To read the file from the USB
        /// </summary>
        /// <param name="fileName">filepath</param>
        /// <returns></returns>
        public iResponse<string> ReadDatatoUSB(string fileName)
        {
            // The file name is placed inside the quoted path under the Hard Disk root. For
            // example, "a.txt" gives MMEMory:DATA? "\Hard Disk\a.txt".
            string cmd = string.Format("MMEMory:DATA? \"\\Hard Disk\\{0}\"", fileName);
            return InnerGetString(cmd);
        }
        /// <summary>
        /// add the Data to the USB
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileData"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public iResponse AddDatatoUSB(string fileName, string fileData, FileWriteType type)
        {
            string cmd;
            // APPend adds to the file, and any other FileWriteType value, not just truncate,
            // selects TRUNcate. The data is inserted after the comma without quotes.
            if (type == FileWriteType.APPend)
                cmd = string.Format("MMEMory:DATA  \"\\Hard Disk\\{0}\",{1},APPend", fileName, fileData);
            else
                cmd = string.Format("MMEMory:DATA  \"\\Hard Disk\\{0}\",{1},TRUNcate", fileName, fileData);
            return OnExecuteCheckError(cmd);

        }

        /// <summary>
        /// To check the storage card is exist
        /// </summary>
        /// <returns></returns>
        public iResponse<bool> StorageCardState()
        {
            var cmd = "MMEMory:EXISt:DIREctory? \"\\Storage_Card\"";
            AnalyseReturnValueHandler<bool> handler = (string[] returnValue, out bool result) =>
                {
                    // As in InnerGetBoolean, the handler always reports success, so a reply other
                    // than 1 or true reads as the directory not existing.
                    result = ParseToBool(returnValue[0]);
                    return true;
                };
            return OnExecute(handler, cmd);
        }

        /// <summary>
        /// To check the USB is exist
        ///"MMEMory:EXISt:DIREctory? \"\Hard Disk\""
        /// </summary>
        /// <returns></returns>
        public iResponse<bool> USBdriveState()
        {
            var cmd = "MMEMory:EXISt:DIREctory? \"\\Hard Disk\"";
            AnalyseReturnValueHandler<bool> handler = (string[] returnValue, out bool result) =>
                {
                    result = ParseToBool(returnValue[0]);
                    return true;
                };
            return OnExecute(handler, cmd);
        }


        /// <summary>
        /// The match is made after trimming and ignoring case, so " TRUE " and "1" give true. Null,
        /// whitespace, "0", "false" and any other text all give false.
        /// </summary>
        private static bool ParseToBool(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            value = value.Trim().ToLower();
            if ((value == "1") || (value == "true"))
            {
                return true;
            }
            else if ((value == "0") || (value == "false"))
            {
                return false;
            }
            else
                return false;
        }

        /// <summary>
        /// To Delete the file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public iResponse Delfile(string fileName)
        {
            // The name is quoted as given and is not prefixed with a directory, unlike the read
            // and write methods, so the caller must supply the full device path.
            string cmd = string.Format("MMEMory:DELete \"{0}\"", fileName);
            return OnExecuteCheckError(cmd);
        }

        /// <summary>
        /// To check out the module is support Gauge and Absoluate
        /// </summary>
        /// <returns>resuult of the bool class</returns>
        public iResponse<bool> IsSupportGA()
        {
            var cmd = "DIAGnostic:PRESsure:MODE:ENABle?";
            return InnerGetBoolean(cmd);
        }

        /// <summary>
        /// To Get the type of the PressureType
        /// </summary>
        /// <returns>the pressureType</returns>
        public iResponse<PressureType> GetPressureType()
        {
            var cmd = "SENSe:PRESsure:MODE?";
            // The method group is bound to the handler delegate, so the reply is parsed by
            // AnalysePressureType.
            AnalyseReturnValueHandler<PressureType> handler = AnalysePressureType;
            return OnExecute(handler, cmd);
        }
        /// <summary>
        /// Set the type of the PressureType
        /// </summary>
        /// <param name="pressType">pressureType that user wants to set</param>
        /// <returns>the state of the connect</returns>
        public iResponse SetPressureType(PressureType pressType)
        {
            // Unknown maps to an empty string, which would send "SENSe:PRESsure:MODE " with
            // nothing after the space.
            string type = ParsePressureTypeToStr(pressType);
            string cmd = "SENSe:PRESsure:MODE " + type;
            return OnExecuteCheckError(cmd);
        }

        /// <summary>
        /// To convert the Type from the enum to the string
        /// </summary>
        /// <param name="pressTypeEnum">pressureTypeEnum</param>
        /// <returns>result of the pressureType</returns>
        private string ParsePressureTypeToStr(PressureType pressTypeEnum)
        {
            switch (pressTypeEnum)
            {
                case PressureType.GAUGE:
                    return "GAUGE";
                case PressureType.ABSOLUTE:
                    return "ABSOLUTE";
                default:
                    return string.Empty;
            }

        }

        /// <summary>
        /// To convert the type from the type of string to the Enum
        /// </summary>
        /// <param name="pressTypeStr">pressTypeStr that will be convert</param>
        /// <returns>result of the pressureType enum</returns>
        private PressureType ParsePressureTypeToEnum(string pressTypeStr)
        {
            // The match is exact and case-sensitive, so callers must normalise the text first, as
            // AnalysePressureType does.
            switch (pressTypeStr)
            {
                case "GAUGE":
                    return PressureType.GAUGE;
                case "ABSOLUTE":
                    return PressureType.ABSOLUTE;
                default:
                    return PressureType.Unknown;
            }
        }

        /// <summary>
        /// get the type of the device ProductKey
        /// </summary>
        private static int _vid = 11801;
        private static int _pid = 760;

        /// <summary>
        /// To Analyse the version string 
        /// </summary>
        /// <param name="returnValue"></param>
        /// <param name="result"></param>
        private bool AnalyseHpcVersion(string[] returnValue, out iVersion result)
        {
            // The first reply field is converted with iAnalyzer, and result is set even when the
            // prefix check then makes the method return false.
            result = iAnalyzer.SELVENOVersionToiVersion(returnValue[0]);

            if (isHPC(result.Prefix))
                return true;
            else return false;
        }


        /// <summary>
        /// To Analyse the PressureType from the value of result
        /// </summary>
        /// <param name="returnValue">the result of the class</param>
        /// <param name="result">the result of the class</param>
        private bool AnalysePressureType(string[] returnValue, out PressureType result)
        {
            // Result starts as Unknown so that every early return leaves it defined.
            result = PressureType.Unknown;
            if ((returnValue == null) || (returnValue.Length == 0))
            {
                return false;
            }
            // The value is upper-cased and trimmed before matching, so a reply of " gauge" maps to
            // GAUGE.
            string temp = returnValue[0].ToUpper().Trim();
            if (string.IsNullOrWhiteSpace(temp))
            {
                return false;
            }
            // Only a null, empty or blank reply fails. Any other text returns true, with Unknown
            // when it is neither GAUGE nor ABSOLUTE.
            result = ParsePressureTypeToEnum(temp);
            return true;
        }
    }
}
