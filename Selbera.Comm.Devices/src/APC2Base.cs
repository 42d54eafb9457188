/*
 * Wraps a device's SCPI-style text commands in typed C# calls through the shared `vi` session.
 * Most public methods build one command string and pass it to vi.Query, vi.Operate or
 * vi.CheckOperateTaskSuccess together with one of the class's delay settings. Where a reply is
 * expected, an inline parser delegate turns it into a typed value and returns whether parsing
 * worked, reading only returnValue[0]. The areas covered are identity and status, pressure and
 * electrical controller readings, valve and pump commands, stored tasks and their reports,
 * maintenance timestamps, device files and an event history. That history is cached in the static
 * DeviceEventHistoryHelper, and task headers are fed into the same helper. The file read and write
 * methods change the session timeout, and the write also changes its observers, before resetting
 * them when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Selbera.Comm.Core;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.APC2;
using Selbera.Comm.Devices.APC2.Data;
using Selbera.Comm.Devices.Data;
using Selbera.Comm.Devices.APC2.Task;
using Selbera.Comm.Devices.APC2.Task.Serialization;
using Selbera.Domain;
using Selbera.Domain.DataProcessing;
using Selbera.Domain.Mechanics;

namespace Selbera.Comm.Devices
{
	public partial class APC2Base : SCPI_ECHO_BaseDevice
	{
        
        #region  APC 2.0相关方法

		#region  设备信息
		/// <summary>
		/// Sends ":OUT:MOD:MES?" and casts the integer reply straight to DeviceType, so any number
		/// becomes an enum value even without a named member. An empty reply sets a fixed
		/// DeviceType member and reports failure. A non-numeric reply makes Convert.ToInt32 throw
		/// inside the parser.
		/// </summary>
		public DeviceType GetDeviceType()
		{
			DeviceType output;
			// This query passes the bool true where most methods pass a delay field; what that
			// argument changes is decided inside vi.Query.
			this.vi.Query<DeviceType>(":OUT:MOD:MES?", true, new AnalyseReturnValueHandler<DeviceType>((string[] returnValue, out DeviceType result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = (DeviceType)System.Convert.ToInt32(returnValue[0]);
					return true;
				}
				result = DeviceType.APC2;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Returns the whole *IDN? reply as one unsplit string. A null or empty reply yields
		/// string.Empty with the failure flag.
		/// </summary>
		public string GetDeviceName()
		{
			string output;
			this.vi.Query<string>("*IDN?", true, new AnalyseReturnValueHandler<string>((string[] returnValue, out string result) =>
			{
				string text = returnValue[0];
				if (!string.IsNullOrEmpty(text))
				{
					result = text;
					return true;
				}
				result = string.Empty;
				return false;
			}), out output);
			return output;
		}

		public double GetDeviceFaimise()
		{
			double output;
			this.vi.Query<double>("*IDN?", true, new AnalyseReturnValueHandler<double>((string[] returnValue, out double result) =>
			{
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length > 2)
				{
					result = Selbera.Domain.DataProcessing.DataConverter.ToDouble(array[2], double.NaN);
					return true;
				}
				result = double.NaN;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Parses the reply as an int. An empty reply gives 0 with failure, and a non-numeric reply
		/// makes Convert.ToInt32 throw.
		/// </summary>
		public int GetDeviceLEDNumer()
		{
			int output;
			this.vi.Query<int>(":OUT:ADT:LED?", true, new AnalyseReturnValueHandler<int>((string[] returnValue, out int result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = System.Convert.ToInt32(returnValue[0]);
					return true;
				}
				result = 0;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// The bool returned by ICStringToDouble is not checked, so any non-empty reply counts as
		/// success with whatever value the converter left in result.
		/// </summary>
		public double GetControlValueUpperLimit()
		{
			double output;
			this.vi.Query<double>("SYSTem:SMI:PRES:CONTrol:MAX?", this.delayForQuery, new AnalyseReturnValueHandler<double>((string[] returnValue, out double result) =>
			{
				if (returnValue[0].Length > 0)
				{
					Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(returnValue[0], out result);
					return true;
				}
				result = 0.0;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Sends the same query text as GetControlValueUpperLimit but treats the reply as a flag.
		/// Only an exact "1" gives true. Any other non-empty reply gives false and still counts as
		/// a successful parse.
		/// </summary>
		public bool GetIsKLStatu()
		{
			bool output;
			this.vi.Query<bool>("SYSTem:SMI:PRES:CONTrol:MAX?", this.delayForQuery, new AnalyseReturnValueHandler<bool>((string[] returnValue, out bool result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = returnValue[0].Equals("1");
					return true;
				}
				result = false;
				return false;
			}), out output);
			return output;
		}
		#endregion

		#region  用户信息
		/// <summary>
		/// The reply is returned as is. A null or empty reply gives string.Empty and a failed
		/// parse.
		/// </summary>
		public string GetUser()
		{
			string output;
			this.vi.Query<string>("SYSTem:SMI:USER?", false, new AnalyseReturnValueHandler<string>((string[] returnValue, out string result) =>
			{
				string text = returnValue[0];
				if (!string.IsNullOrEmpty(text))
				{
					result = text;
					return true;
				}
				result = string.Empty;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Appends the user name unquoted to the command. Success requires the device to echo
		/// exactly that text as its first reply value. The returned string comes from
		/// CheckOperateTaskSuccess's out parameter.
		/// </summary>
		public string ChangeUser(string user)
		{
			string result;
			this.vi.CheckOperateTaskSuccess<string>("SYSTem:SMI:USER " + user, this.delayForSet, new AnalyseReturnValueHandler_Check<string>((string[] returnValue, string parameter) => returnValue[0] == parameter), user, out result);
			return result;
		}

		/// <summary>
		/// Works like ChangeUser: the password goes unquoted into the command, and success needs an
		/// exact echo of it.
		/// </summary>
		public string ChangePassword(string password)
		{
			string result;
			this.vi.CheckOperateTaskSuccess<string>("SYSTem:SMI:PASS " + password, this.delayForSet, new AnalyseReturnValueHandler_Check<string>((string[] returnValue, string parameter) => returnValue[0] == parameter), password, out result);
			return result;
		}
		#endregion
        #region  电源开关相关方法

		/// <summary>
		/// Maps "1", "ON" and "RUNNING" to Open, and "0", "OFF" and "EXITED" to Close. The words
		/// match in any case because of ToUpper, while the digits must match exactly. Anything else
		/// gives Unknow and a failed parse.
		/// </summary>
		public OpenCloseState GetPowerEng()
		{
			OpenCloseState output;
			this.vi.Query<OpenCloseState>("SYSTem:SMI:POW?", this.delayForQuery, new AnalyseReturnValueHandler<OpenCloseState>((string[] returnValue, out OpenCloseState result) =>
			{
				if (returnValue[0].Equals("1") || returnValue[0].ToUpper().Equals("ON") || returnValue[0].ToUpper().Equals("RUNNING"))
				{
					result = OpenCloseState.Open;
					return true;
				}
				if (returnValue[0].Equals("0") || returnValue[0].ToUpper().Equals("OFF") || returnValue[0].ToUpper().Equals("EXITED"))
				{
					result = OpenCloseState.Close;
					return true;
				}
				result = OpenCloseState.Unknow;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Sends the exit command without reading any state back; the result is only what
		/// vi.Operate reports.
		/// </summary>
		public bool ExitUnit()
		{
			return this.vi.Operate("SYSTem:SMI:POWEr:EXIT");
		}

		/// <summary>
		/// Only an exact "0" or "1" is accepted. Whitespace or any other text yields UnKnow and a
		/// failed parse.
		/// </summary>
		public OnOFFLineState GetOnlineState()
		{
			OnOFFLineState output;
			this.vi.Query<OnOFFLineState>("SYSTem:ONLine?", this.delayForQuery, new AnalyseReturnValueHandler<OnOFFLineState>((string[] returnValue, out OnOFFLineState result) =>
			{
				if (returnValue[0].Equals("0"))
				{
					result = OnOFFLineState.Offline;
					return true;
				}
				if (returnValue[0].Equals("1"))
				{
					result = OnOFFLineState.Online;
					return true;
				}
				result = OnOFFLineState.UnKnow;
				return false;
			}), out output);
			return output;
		}
		#endregion

		#region  Check
		/// <summary>
		/// "1" maps to OK and "0" to Fault. Any other reply, including an empty one, gives UnKnown
		/// and a failed parse.
		/// </summary>
		public CheckState GetCheckState()
		{
			CheckState output;
			this.vi.Query<CheckState>("SYSTem:SMI:CHEC?", this.delayForQuery, new AnalyseReturnValueHandler<CheckState>((string[] returnValue, out CheckState result) =>
			{
				result = CheckState.UnKnown;
				if (returnValue[0].Equals("1"))
				{
					result = CheckState.OK;
					return true;
				}
				if (returnValue[0].Equals("0"))
				{
					result = CheckState.Fault;
					return true;
				}
				result = CheckState.UnKnown;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Sends "1" or "0" and succeeds only when the device echoes the same character. This
		/// overload of CheckOperateTaskSuccess returns its bool directly and has no out value.
		/// </summary>
		public bool SetCheckState(bool isCcheck)
		{
			string selectValue = isCcheck ? "1" : "0";
			return this.vi.CheckOperateTaskSuccess<string>("SYSTem:SMI:CHEC " + selectValue, this.delayForSet, new AnalyseReturnValueHandler_Check<string>((string[] returnValue, string parameter) => returnValue[0] == parameter), selectValue);
		}
		#endregion
        #region  基础设备压力控制器(隐藏)

		/// <summary>
		/// Expects a reply of the form "value,unitCode". For example, "101.3,5" gives
		/// Pressure(101.3, unit) when PressureUnit.TryParse knows code 5. Fields after the second
		/// are ignored. Fewer than two fields, an unparsable value or code, or an unknown code each
		/// give default(Pressure) and a failed parse.
		/// </summary>
		public Pressure GetControlPressureCurrent()
		{
			Pressure result;
			this.vi.Query<Pressure>("SYS:SMI:PRE:CUR?", this.delayForQuery, new AnalyseReturnValueHandler<Pressure>((string[] returnValue, out Pressure pressure) =>
			{
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length > 1)
				{
					double value = double.NaN;
					Selbera.Domain.Unit unit = Selbera.Domain.Mechanics.PressureUnit.unknown;
					int unitCode = 0;
					if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[0].Trim(), out value) && int.TryParse(array[1].Trim(), out unitCode))
					{
						if (Selbera.Domain.Mechanics.PressureUnit.TryParse(unitCode, out unit))
						{
							pressure = new Pressure(value, unit);
							return true;
						}
					}
				}
				pressure = default(Pressure);
				return false;
			}), out result);
			return result;
		}

		/// <summary>
		/// Reads the set point with the same "value,unitCode" parsing as GetControlPressureCurrent.
		/// </summary>
		public Pressure GetControlPressureSet()
		{
			Pressure result;
			this.vi.Query<Pressure>("SYS:SMI:PRE:SET?", this.delayForQuery, new AnalyseReturnValueHandler<Pressure>((string[] returnValue, out Pressure pressure) =>
			{
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length > 1)
				{
					double value = double.NaN;
					Selbera.Domain.Unit unit = Selbera.Domain.Mechanics.PressureUnit.unknown;
					int unitCode = 0;
					if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[0].Trim(), out value) && int.TryParse(array[1].Trim(), out unitCode))
					{
						if (Selbera.Domain.Mechanics.PressureUnit.TryParse(unitCode, out unit))
						{
							pressure = new Pressure(value, unit);
							return true;
						}
					}
				}
				pressure = default(Pressure);
				return false;
			}), out result);
			return result;
		}

		/// <summary>
		/// Reads the limit with the same "value,unitCode" parsing and failure rules as the two
		/// methods above.
		/// </summary>
		public Pressure GetControlPressureLimit()
		{
			Pressure result;
			this.vi.Query<Pressure>("SYS:SMI:PRE:LIM?", this.delayForQuery, new AnalyseReturnValueHandler<Pressure>((string[] returnValue, out Pressure pressure) =>
			{
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length > 1)
				{
					double value = double.NaN;
					Selbera.Domain.Unit unit = Selbera.Domain.Mechanics.PressureUnit.unknown;
					int unitCode = 0;
					if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[0].Trim(), out value) && int.TryParse(array[1].Trim(), out unitCode))
					{
						if (Selbera.Domain.Mechanics.PressureUnit.TryParse(unitCode, out unit))
						{
							pressure = new Pressure(value, unit);
							return true;
						}
					}
				}
				pressure = default(Pressure);
				return false;
			}), out result);
			return result;
		}

		/// <summary>
		/// Splits the reply on ':' and returns the fourth piece; for example, "A:B:C:D" gives "D".
		/// A reply with fewer than three colons makes the indexer throw IndexOutOfRangeException
		/// inside the parser. An empty fourth piece gives string.Empty and failure.
		/// </summary>
		public string GetControlMode()
		{
			string output;
			this.vi.Query<string>("SYSTem:SMI:PRES:CONTrol?", this.delayForQuery, new AnalyseReturnValueHandler<string>((string[] returnValue, out string result) =>
			{
				string text = returnValue[0].Split(new char[]
				{
					':'
				})[3];
				if (text.Length > 0)
				{
					result = text;
					return true;
				}
				result = string.Empty;
				return false;
			}), out output);
			return output;
		}
		#endregion
        #region  控制器型号与PM模块相关方法

		/// <summary>
		/// Reads the model limits of either the power module (IsPower) or the pressure path. The
		/// reply needs at least four fields: model name, enabled flag, lower and upper limit.
		/// Unknown model names fall back to MelvoNor_7M. A disabled model is valid only when the
		/// limits read "-OL" and "+OL", and it gets NaN limits. A flag that does not parse as a
		/// bool returns the empty setting with false.
		/// </summary>
		public ModelLimitSetting GetModelLimit(bool IsPower = false)
		{
			ModelLimitSetting result;
			this.vi.Query<ModelLimitSetting>(IsPower ? "SYSTem:SMI:IPM:LIMit?" : "SYSTem:SMI:PRES:LIMit?", this.delayForQuery, new AnalyseReturnValueHandler<ModelLimitSetting>((string[] returnValue, out ModelLimitSetting setting) =>
			{
				// Each field is trimmed before use, so spaces after the commas do not affect
				// matching or number parsing.
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				setting = new ModelLimitSetting();
				// With fewer than four fields the parser falls through to return false, leaving
				// the default-constructed setting created just above.
				if (array.Length >= 4)
				{
					DeviceModelEnum modelFunc;
					string modelName = array[0].Trim();
					if (modelName != null)
					{
						// Name matching is exact and case-sensitive against the trimmed first
						// field. Any name not listed maps to the same fallback member as the final
						// else branch.
						if (modelName == "MelvoNor-7M")
						{
							modelFunc = DeviceModelEnum.MelvoNor_7M;
						}
						else if (modelName == "MelvoNor-2.5M")
						{
							modelFunc = DeviceModelEnum.MelvoNor_2_5M;
						}
						else if (modelName == "MelvoNor-4M")
						{
							modelFunc = DeviceModelEnum.MelvoNor_4M;
						}
						else if (modelName == "MelvoNor-6M")
						{
							modelFunc = DeviceModelEnum.MelvoNor_6M;
						}
						else if (modelName == "MelvoNor-LLP")
						{
							modelFunc = DeviceModelEnum.MelvoNor_LLP;
						}
						else if (modelName == "MelvoNor-UP")
						{
							modelFunc = DeviceModelEnum.MelvoNor_U;
						}
						else if (modelName == "MelvoNor-D")
						{
							modelFunc = DeviceModelEnum.MelvoNor_D;
						}
						else if (modelName == "MelvoNor-BP")
						{
							modelFunc = DeviceModelEnum.MelvoNor_BP;
						}
						else if (modelName == "ADT761A-BP")
						{
							modelFunc = DeviceModelEnum.ADT761A_BP;
						}
						else if (modelName == "ADT761A-1K")
						{
							modelFunc = DeviceModelEnum.ADT761A_1K;
						}
						else if (modelName == "ADT761A-D")
						{
							modelFunc = DeviceModelEnum.ADT761A_D;
						}
						else if (modelName == "ADT761A-500")
						{
							modelFunc = DeviceModelEnum.ADT761A_500;
						}
						else if (modelName == "ADT761A-LLP")
						{
							modelFunc = DeviceModelEnum.ADT761A_LLP;
						}
						else
						{
							modelFunc = DeviceModelEnum.MelvoNor_7M;
						}
					}
					else
					{
						modelFunc = DeviceModelEnum.MelvoNor_7M;
					}
					bool isLimitExist;
					// bool.TryParse accepts only "True" or "False" in any case, so a flag sent as
					// "1" or "0" fails here. The method then returns false with the empty setting.
					if (bool.TryParse(array[1].Trim(), out isLimitExist))
					{
						if (isLimitExist)
						{
							double lowerLimit = double.NaN;
							double upperLimit = double.NaN;
							// Both limits must convert. If either does not, the setting still
							// carries the model, the flag and whatever the converter produced, but
							// the parse reports failure.
							if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[2].Trim(), out lowerLimit) && Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[3].Trim(), out upperLimit))
							{
								setting = new ModelLimitSetting(modelFunc, isLimitExist, lowerLimit, upperLimit);
								return true;
							}
							setting = new ModelLimitSetting(modelFunc, isLimitExist, lowerLimit, upperLimit);
							return false;
						}
						else
						{
							// Contains is used, so any text holding "-OL" and "+OL" counts as
							// valid. Both outcomes store NaN limits and differ only in the
							// returned flag.
							if (array[2].Trim().Contains("-OL") && array[3].Trim().Contains("+OL"))
							{
								setting = new ModelLimitSetting(modelFunc, isLimitExist, double.NaN, double.NaN);
								return true;
							}
							setting = new ModelLimitSetting(modelFunc, isLimitExist, double.NaN, double.NaN);
							return false;
						}
					}
				}
				return false;
			}), out result);
			return result;
		}
		#endregion
        #region  基础设备压力控制器(公共方法)

		/// <summary>
		/// The command text comes from type.GetContent(). The reply is parsed as "value,unitCode",
		/// with all three checks in one condition, so any failure yields default(Pressure).
		/// </summary>
		public Pressure GetPressureControllerPressure(PressureType type)
		{
			Pressure result;
			this.vi.Query<Pressure>(type.GetContent(), this.delayForQuery, new AnalyseReturnValueHandler<Pressure>((string[] returnValue, out Pressure pressure) =>
			{
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length > 1)
				{
					double value = double.NaN;
					Selbera.Domain.Unit unit = Selbera.Domain.Mechanics.PressureUnit.unknown;
					int unitCode = 0;
					if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[0].Trim(), out value) && int.TryParse(array[1].Trim(), out unitCode) && Selbera.Domain.Mechanics.PressureUnit.TryParse(unitCode, out unit))
					{
						pressure = new Pressure(value, unit);
						return true;
					}
				}
				pressure = default(Pressure);
				return false;
			}), out result);
			return result;
		}

		/// <summary>
		/// string.Format writes the double with the current culture and the unit as its
		/// ValueNumber. For example, 2.5 with a unit whose ValueNumber is 3 sends "CONF:PRES 2.5,
		/// 3". The reply is not checked beyond vi.Operate's result.
		/// </summary>
		public bool SetPressure(double pressure, PressureUnit unit)
		{
			string commandText = string.Format("CONF:PRES {0}, {1}", pressure, unit.ValueNumber);
			return this.vi.Operate(commandText);
		}

		

		/// <summary>
		/// Searches the state text for the four valve labels from PumpTestItem and cuts fixed-width
		/// values after each one. On values take 14 characters and Off values take 7, starting two
		/// characters past the end of the label. For example, a 12-character label found at index 0
		/// reads characters 14 to 27. A missing label leaves that state null. If the text ends
		/// before the fixed width, Substring throws ArgumentOutOfRangeException.
		/// </summary>
		public static PumpTestState PumpTestState(string state)
		{
			PumpTestState result = new PumpTestState(state);
			int outletOnIndex = state.IndexOf(PumpTestItem.OutletValveOn);
			int inletOnIndex = state.IndexOf(PumpTestItem.InletValveOn);
			int outletOffIndex = state.IndexOf(PumpTestItem.OutletValveOff);
			int inletOffIndex = state.IndexOf(PumpTestItem.InletValveOff);
			result.OutletValveOnState = ((outletOnIndex > -1) ? new State(PumpTestItem.OutletValveOn, state.Substring(outletOnIndex + PumpTestItem.OutletValveOn.Length + 2, 14)) : null);
			result.InletValveOnState = ((inletOnIndex > -1) ? new State(PumpTestItem.InletValveOn, state.Substring(inletOnIndex + PumpTestItem.InletValveOn.Length + 2, 14)) : null);
			result.OutletValveOffState = ((outletOffIndex > -1) ? new State(PumpTestItem.OutletValveOff, state.Substring(outletOffIndex + PumpTestItem.OutletValveOff.Length + 2, 7)) : null);
			result.InletValveOffState = ((inletOffIndex > -1) ? new State(PumpTestItem.InletValveOff, state.Substring(inletOffIndex + PumpTestItem.InletValveOff.Length + 2, 7)) : null);
			return result;
		}

		public PumpTestState PumpTest(double threshold, int time)
		{
			// The time is formatted with "d", so it is sent as a plain integer. The threshold uses
			// default double formatting.
			string commandText = string.Format("OUTP:PTST {0},{1:d}", threshold, time);
			PumpTestState output;
			// Uses delayForTest rather than delayForQuery. Success is decided by the result flag
			// of the PumpTestState built from the reply. The threshold is passed as the check
			// parameter.
			this.vi.CheckOperateTaskSuccessWitInfo<PumpTestState>(commandText, this.delayForTest, new AnalyseReturnValueHandler<PumpTestState>((string[] returnValue, out PumpTestState result) =>
			{
				result = new PumpTestState(returnValue[0]);
				return result.result;
			}), threshold, out output);
			return output;
		}

		/// <summary>
		/// Sends the abort command for the pump test and returns only what vi.Operate reports.
		/// </summary>
		public bool AbortPumpTest()
		{
			return this.vi.Operate("OUTP:PTST:ABOR");
		}

		/// <summary>
		/// Parses a reply of the form "a,b/c" into a three-element array [a, b, c]; for example,
		/// "1.5,2/3" gives [1.5, 2, 3]. Exactly two comma fields are required. Elements that are
		/// not filled stay 0.
		/// </summary>
		public double[] GetOutletRateBorrowed()
		{
			double[] output;
			this.vi.Query<double[]>("OUTP:PRAT?", this.delayForQuery, new AnalyseReturnValueHandler<double[]>((string[] returnValue, out double[] result) =>
			{
				result = new double[3];
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length == 2)
				{
					double value;
					if (double.TryParse(array[0], out value))
					{
						result[0] = value;
						string[] array2 = array[1].Split(new char[]
						{
							'/'
						});
						if (array2.Length == 2)
						{
							if (double.TryParse(array2[0], out value))
							{
								result[1] = value;
								if (double.TryParse(array2[1], out value))
								{
									result[2] = value;
									return true;
								}
								return false;
							}
							return false;
						}
						// When the second field does not split into exactly two parts on '/', only
						// result[0] is set and the parse still reports success.
						return true;
					}
					return false;
				}
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Each valve method from here to VontOff sends one fixed open or close command. None reads
		/// the valve back; the voltage getters further down are separate queries.
		/// </summary>
		public bool OutletOn()
		{
			return this.vi.Operate("OUTP:VALV:OUT:OPEN");
		}

		public bool OutletOff()
		{
			return this.vi.Operate("OUTP:VALV:OUT:CLOS");
		}

		public bool InletOn()
		{
			return this.vi.Operate("OUTP:VALV:INL:OPEN");
		}

		public bool InletOff()
		{
			return this.vi.Operate("OUTP:VALV:INL:CLOS");
		}

		public bool BleedOn()
		{
			return this.vi.Operate("OUTP:VALV:BLE:OPEN");
		}

		public bool BleedOff()
		{
			return this.vi.Operate("OUTP:VALV:BLE:CLOS");
		}

		public bool VentOn()
		{
			return this.vi.Operate("OUTP:VALV:VEN:OPEN");
		}

		public bool VontOff()
		{
			return this.vi.Operate("OUTP:VALV:VEN:CLOS");
		}

		/// <summary>
		/// The reply has semicolon-separated sections. Section 0 is "value,unitCode" for the
		/// current pressure. Section 1 holds the target value. Section 2 is the stable flag and
		/// section 3 the mode word. Section 4 is "function,value,unitCode" for the electrical
		/// reading, and an optional section 5 holds switch action pressures. Fewer than five
		/// sections fail at once. Any exception in between is caught and returns a default result
		/// with failure.
		/// </summary>
		public PressureControllerData_AllData GetAllPressureData(int panelDecimalDigits = 6)
		{
			PressureControllerData_AllData all = default(PressureControllerData_AllData);
			this.vi.Query<PressureControllerData_AllData>("SYSTem:SMI:DATA?", false, new AnalyseReturnValueHandler<PressureControllerData_AllData>((string[] returnValue, out PressureControllerData_AllData result) =>
			{
				result = default(PressureControllerData_AllData);
				List<string> list = returnValue[0].Split(new char[]
				{
					';'
				}).ToList<string>();
				if (list.Count < 5)
				{
					return false;
				}
				bool parsed;
				try
				{
					string[] array = list[0].Split(new char[]
					{
						','
					});
					int unitCode;
					// The unit code from section 0 must parse, or nothing else is read. The result
					// then stays default and the parse fails.
					if (!int.TryParse(array[1], out unitCode))
					{
						parsed = false;
					}
					else
					{
						double value;
						// A value that does not convert leaves CurrentPressure at its default, and
						// parsing still continues.
						if (Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(array[0], out value))
						{
							result.CurrentPressure = new Pressure(value, Selbera.Domain.Mechanics.PressureUnit.Parse(unitCode));
						}
						string[] array2 = list[1].Split(new char[]
						{
							','
						});
						if (Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(array2[0], out value))
						{
							// The target pressure reuses the unit code from section 0, so only the
							// first field of section 1 is read.
							result.TargetPressure = new Pressure(value, Selbera.Domain.Mechanics.PressureUnit.Parse(unitCode));
						}
						// Only "1" counts as Completed; every other value, including an empty one,
						// is treated as Running.
						result.StableState = ((list[2] == "1") ? PressureStableState.Completed : PressureStableState.Running);
						string modeText = list[3];
						if (modeText.Equals("CONTROL"))
						{
							result.ControlMode = PressureControlMode.Control;
						}
						else if (modeText.Equals("VENT"))
						{
							result.ControlMode = PressureControlMode.Venting;
						}
						else if (modeText.Equals("MEASURE"))
						{
							// Mode words must match exactly and are case-sensitive. An
							// unrecognised word gives UnKnow but does not fail the parse.
							result.ControlMode = PressureControlMode.Meausure;
						}
						else if (modeText.Equals("EXHAUST"))
						{
							result.ControlMode = PressureControlMode.Exhaust;
						}
						else
						{
							result.ControlMode = PressureControlMode.UnKnow;
						}
						string[] array3 = list[4].Split(new char[]
						{
							','
						});
						// Convert.ToInt32 throws on a non-numeric function code; the catch below
						// turns that into a default result and failure.
						ElectricMeasureFunction electricMeasureFunction = (ElectricMeasureFunction)Convert.ToInt32(array3[0]);
						if (electricMeasureFunction == ElectricMeasureFunction.CURR || electricMeasureFunction == ElectricMeasureFunction.MVOL || electricMeasureFunction == ElectricMeasureFunction.VOL)
						{
							// unitCode is reused here for the electrical unit code. The electrical
							// value is stored only when both the unit code and the value parse.
							if (int.TryParse(array3[2], out unitCode))
							{
								result.ElectricalUnit = Selbera.Domain.Unit.Parse(unitCode).Display;
								if (Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(array3[1], out value))
								{
									result.ElectricalValue = value;
								}
							}
						}
						else
						{
							result.ElectricalUnit = string.Empty;
							result.ElectricalValue = double.NaN;
						}
						// Switch data is read only for the SW function and only when exactly six
						// sections arrived. In that case the second field of section 4 is the
						// current switch state.
						if (electricMeasureFunction == ElectricMeasureFunction.SW && list.Count == 6)
						{
							SwitchValue switchValue = new SwitchValue();
							switchValue.CurrentStatus = ((array3[1] == "1") ? OpenCloseState.Open : OpenCloseState.Close);
							string[] array4 = list[5].Split(new char[]
							{
								' '
							});
							// Section 5 is a space-separated list of value and unit pairs. Fewer
							// than four tokens set only the second action, from the first pair,
							// with the current state. Otherwise the first action gets the opposite
							// state and the first pair, and the second action gets the current
							// state and the second pair. For example, "1.0 5 2.0 5" with the
							// switch Open gives Close at 1.0 and Open at 2.0.
							if (array4.Length < 4)
							{
								switchValue.SecondActionValue = new SwitchActionValue
								{
									SwitchStatus = switchValue.CurrentStatus,
									ActionPressure = new Pressure(Convert.ToDouble(array4[0]), Selbera.Domain.Mechanics.PressureUnit.Parse(array4[1]))
								};
							}
							else
							{
								switchValue.FitstActionValue = new SwitchActionValue
								{
									SwitchStatus = ((switchValue.CurrentStatus == OpenCloseState.Open) ? OpenCloseState.Close : OpenCloseState.Open),
									ActionPressure = new Pressure(Convert.ToDouble(array4[0]), Selbera.Domain.Mechanics.PressureUnit.Parse(array4[1]))
								};
								switchValue.SecondActionValue = new SwitchActionValue
								{
									SwitchStatus = switchValue.CurrentStatus,
									ActionPressure = new Pressure(Convert.ToDouble(array4[2]), Selbera.Domain.Mechanics.PressureUnit.Parse(array4[3]))
								};
							}
							result.SwitchValue = switchValue;
						}
						// The busy and error flags are cleared only on this fully parsed path.
						result.IsBusy = false;
						result.IsError = false;
						parsed = true;
					}
				}
				catch
				{
					result = default(PressureControllerData_AllData);
					parsed = false;
				}
				return parsed;
			}), out all);
			// PanelDecimalDigits is applied after the query whether or not parsing succeeded, so
			// even a default result carries it.
			all.PanelDecimalDigits = panelDecimalDigits;
			return all;
		}
        #endregion
        #region  隐藏  基础设备电源控制器

		/// <summary>
		/// Reads the same section layout as GetAllPressureData from the module data query. Here the
		/// parser writes into the captured local `all` and copies it to result, and the later `out
		/// all` writes to that same local.
		/// </summary>
		public PressureControllerData_AllData GetElecPowerAllData(int panelDecimalDigits = 6)
		{
			PressureControllerData_AllData all = default(PressureControllerData_AllData);
			this.vi.Query<PressureControllerData_AllData>("SYSTem:SMI:IPM:DATA?", false, new AnalyseReturnValueHandler<PressureControllerData_AllData>((string[] returnValue, out PressureControllerData_AllData result) =>
			{
				// result starts as the current `all`, so the early return for fewer than five
				// sections hands back whatever `all` held before the query.
				result = all;
				List<string> list = returnValue[0].Split(new char[]
				{
					';'
				}).ToList<string>();
				if (list.Count < 5)
				{
					return false;
				}
				bool parsed;
				try
				{
					string[] array = list[0].Split(new char[]
					{
						','
					});
					int unitCode;
					if (!int.TryParse(array[1], out unitCode))
					{
						parsed = false;
					}
					else
					{
						double value;
						if (Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(array[0], out value))
						{
							all.CurrentPressure = new Pressure(value, Selbera.Domain.Mechanics.PressureUnit.Parse(unitCode));
						}
						string[] array2 = list[1].Split(new char[]
						{
							','
						});
						if (Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(array2[0], out value))
						{
							all.TargetPressure = new Pressure(value, Selbera.Domain.Mechanics.PressureUnit.Parse(unitCode));
						}
						all.StableState = ((list[2] == "1") ? PressureStableState.Completed : PressureStableState.Running);
						string modeText = list[3];
						if (modeText.Equals("CONTROL"))
						{
							all.ControlMode = PressureControlMode.Control;
						}
						else if (modeText.Equals("VENT"))
						{
							all.ControlMode = PressureControlMode.Venting;
						}
						else if (modeText.Equals("MEASURE"))
						{
							all.ControlMode = PressureControlMode.Meausure;
						}
						else if (modeText.Equals("EXHAUST"))
						{
							all.ControlMode = PressureControlMode.Exhaust;
						}
						else
						{
							all.ControlMode = PressureControlMode.UnKnow;
						}
						string[] array3 = list[4].Split(new char[]
						{
							','
						});
						ElectricMeasureFunction electricMeasureFunction = (ElectricMeasureFunction)Convert.ToInt32(array3[0]);
						if (electricMeasureFunction == ElectricMeasureFunction.CURR || electricMeasureFunction == ElectricMeasureFunction.MVOL || electricMeasureFunction == ElectricMeasureFunction.VOL)
						{
							if (int.TryParse(array3[2], out unitCode))
							{
								// The electrical unit is stored with ToString(), where
								// GetAllPressureData uses Display.
								all.ElectricalUnit = Selbera.Domain.Unit.Parse(unitCode).ToString();
								if (Selbera.Comm.Data.Common.iAnalyzer.ICStringToDouble(array3[1], out value))
								{
									all.ElectricalValue = value;
								}
							}
						}
						else
						{
							all.ElectricalUnit = string.Empty;
							all.ElectricalValue = double.NaN;
						}
						if (electricMeasureFunction == ElectricMeasureFunction.SW && list.Count == 6)
						{
							SwitchValue switchValue = default(SwitchValue);
							switchValue.CurrentStatus = ((array3[1] == "1") ? OpenCloseState.Open : OpenCloseState.Close);
							string[] array4 = list[5].Split(new char[]
							{
								' '
							});
							// Here both actions are read only when section 5 has exactly four
							// tokens. Any other count reads only the first pair into the second
							// action.
							if (array4.Length != 4)
							{
								switchValue.SecondActionValue = new SwitchActionValue
								{
									SwitchStatus = switchValue.CurrentStatus,
									ActionPressure = new Pressure(Convert.ToDouble(array4[0]), Selbera.Domain.Mechanics.PressureUnit.Parse(array4[1]))
								};
							}
							else
							{
								switchValue.FitstActionValue = new SwitchActionValue
								{
									SwitchStatus = ((switchValue.CurrentStatus == OpenCloseState.Open) ? OpenCloseState.Close : OpenCloseState.Open),
									ActionPressure = new Pressure(Convert.ToDouble(array4[0]), Selbera.Domain.Mechanics.PressureUnit.Parse(array4[1]))
								};
								switchValue.SecondActionValue = new SwitchActionValue
								{
									SwitchStatus = switchValue.CurrentStatus,
									ActionPressure = new Pressure(Convert.ToDouble(array4[2]), Selbera.Domain.Mechanics.PressureUnit.Parse(array4[3]))
								};
							}
							all.SwitchValue = switchValue;
						}
						all.IsBusy = false;
						all.IsError = false;
						result = all;
						parsed = true;
					}
				}
				catch
				{
					// On an exception the partly filled `all` is returned rather than a default
					// value, so fields set before the failure remain.
					result = all;
					parsed = false;
				}
				return parsed;
			}), out all);
			all.PanelDecimalDigits = panelDecimalDigits;
			return all;
		}

		/// <summary>
		/// Expects at least 15 comma fields, in this order: name, version, serial, numeric device
		/// type, IP text, two filter flags, power state, online state, power type word, then a head
		/// value and unit code, a cell value and unit code, and limit text. Fewer than 15 fields
		/// return null. A failed numeric field returns the partly filled info with false.
		/// </summary>
		public ElectricControllerInfo GetElecControllerInfo()
		{
			ElectricControllerInfo output;
			this.vi.Query<ElectricControllerInfo>("SYSTem:SMI:IPM:INFO?", true, new AnalyseReturnValueHandler<ElectricControllerInfo>((string[] returnValue, out ElectricControllerInfo result) =>
			{
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length >= 15)
				{
					ElectricControllerInfo electricControllerInfo = new ElectricControllerInfo();
					electricControllerInfo.PMModule = new InterPressureModule();
					electricControllerInfo.Name = array[0].Trim();
					electricControllerInfo.Version = array[1].Trim();
					electricControllerInfo.SerialNumber = array[2].Trim();
					int deviceTypeCode;
					if (!int.TryParse(array[3].Trim(), out deviceTypeCode))
					{
						result = electricControllerInfo;
						return false;
					}
					electricControllerInfo.DeviceType = (DeviceType)deviceTypeCode;
					electricControllerInfo.IPAddress = array[4].Trim();
					// Each flag accepts "1" or its word in any case. Any other text maps to Close,
					// or to Offline for the online state.
					electricControllerInfo.USBFilterStatus = ((array[5].Trim().Equals("1") || array[5].Trim().ToUpper().Equals("ON")) ? OpenCloseState.Open : OpenCloseState.Close);
					electricControllerInfo.SMIFilterStatus = ((array[6].Trim().Equals("1") || array[6].Trim().ToUpper().Equals("ON")) ? OpenCloseState.Open : OpenCloseState.Close);
					electricControllerInfo.PowerState = ((array[7].Trim().Equals("1") || array[7].Trim().ToUpper().Equals("RUNNING")) ? OpenCloseState.Open : OpenCloseState.Close);
					electricControllerInfo.OnOffLineState = ((array[8].Trim().Equals("1") || array[8].Trim().ToUpper().Equals("REMOTE")) ? OnOFFLineState.Online : OnOFFLineState.Offline);
					string powerTypeText;
					if ((powerTypeText = array[9].Trim()) != null)
					{
						// The power type word is matched case-sensitively; an unknown word gives
						// Unknow without failing.
						if (powerTypeText.Equals("Voltage"))
						{
							electricControllerInfo.PowerType = PowerType.Voltage;
						}
						else if (powerTypeText.Equals("Current"))
						{
							electricControllerInfo.PowerType = PowerType.Current;
						}
						else if (powerTypeText.Equals("Pressure"))
						{
							electricControllerInfo.PowerType = PowerType.Pressure;
						}
						else
						{
							electricControllerInfo.PowerType = PowerType.Unknow;
						}
					}
					else
					{
						electricControllerInfo.PowerType = PowerType.Unknow;
					}
					double value;
					if (!Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[10].Trim(), out value))
					{
						result = electricControllerInfo;
						return false;
					}
					// The unit code is read with Convert.ToInt32, which throws on non-numeric text
					// instead of returning false.
					electricControllerInfo.PowerHeadValue = new Pressure(value, Selbera.Domain.Mechanics.PressureUnit.Parse(Convert.ToInt32(array[11].Trim())));
					if (!Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array[12].Trim(), out value))
					{
						result = electricControllerInfo;
						return false;
					}
					electricControllerInfo.PowerCellValue = new Pressure(value, Selbera.Domain.Mechanics.PressureUnit.Parse(Convert.ToInt32(array[13].Trim())));
					string[] array2;
					// "NA" is replaced by one "0.00000" entry, so a zero limit is added in its
					// place.
					if (!(array[14].Trim() == "NA"))
					{
						array2 = array[14].Trim().Split(new char[]
						{
							','
						});
					}
					else
					{
						array2 = new string[]
						{
							"0.00000"
						};
					}
					// Each limit entry becomes a pressure in Pa. Text that does not convert
					// becomes Pressure.Empty and is still added, so the item count matches the
					// entry count.
					for (int i = 0; i < array2.Length; i++)
					{
						Pressure item;
						if (Selbera.Domain.DataProcessing.DataConverter.ICStringToDouble(array2[i], out value))
						{
							item = new Pressure(value, Selbera.Domain.Mechanics.PressureUnit.Pa);
						}
						else
						{
							item = Pressure.Empty;
						}
						electricControllerInfo.AddLimitItem(item);
					}
					result = electricControllerInfo;
					return true;
				}
				result = null;
				return false;
			}), out output);
			return output;
		}

		public double GetPowerSetMaxValue()
		{
			double output;
			this.vi.Query<double>("SYSTem:SMI:IPM:SET:MAX?", true, new AnalyseReturnValueHandler<double>((string[] returnValue, out double result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = Selbera.Domain.DataProcessing.DataConverter.ToDouble(returnValue[0], 0.0);
					return true;
				}
				result = 0.0;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Appends the integer to the range command and returns only vi.Operate's result.
		/// </summary>
		public bool Range(int maxRange)
		{
			return this.vi.Operate("SYSTem:SMI:IPM:SET:RANGe " + maxRange);
		}

		/// <summary>
		/// The double goes through default ToString, which uses the current culture's decimal
		/// separator.
		/// </summary>
		public bool SetElecPowerPVElecValue(double dValue)
		{
			return this.vi.Operate("SYSTem:SMI:IPM:CONTrol:MODE:PV " + dValue);
		}

		/// <summary>
		/// Switches the module to the VPV control mode with a fixed keyword.
		/// </summary>
		public bool SetVPVCAEControlMode()
		{
			return this.vi.Operate("SYSTem:SMI:IPM:CONTrol:MODE VPV");
		}

		/// <summary>
		/// Switches the module to the CPV control mode with a fixed keyword.
		/// </summary>
		public bool SetCPVPCAEControlMode()
		{
			return this.vi.Operate("SYSTem:SMI:IPM:CONTrol:MODE CPV");
		}
		#endregion
        #region  基础设备PM配置模块 (用户配置页面中查看GetInterModuleInfo函数，设置模块功能页面SetInterFunction,SetInterFunctionSN)

		/// <summary>
		/// Requires exactly seven comma fields. Any other count returns an empty
		/// InterPressureModuleInfo object with false, never null. Fields 3 and 6 must be integers,
		/// and a failure there returns the fields filled so far.
		/// </summary>
		public InterPressureModuleInfo GetInterModuleInfo()
		{
			InterPressureModuleInfo output;
			this.vi.Query<InterPressureModuleInfo>("SYSTem:SMI:IPM:MODUle:INF?", true, new AnalyseReturnValueHandler<InterPressureModuleInfo>((string[] returnValue, out InterPressureModuleInfo result) =>
			{
				InterPressureModuleInfo interPressureModuleInfo = new InterPressureModuleInfo();
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length == 7)
				{
					interPressureModuleInfo.Name = array[0].Trim();
					interPressureModuleInfo.Version = array[1].Trim();
					interPressureModuleInfo.SerialNumber = array[2].Trim();
					int num;
					if (!int.TryParse(array[3].Trim(), out num))
					{
						result = interPressureModuleInfo;
						return false;
					}
					interPressureModuleInfo.DeviceType = (DeviceType)num;
					interPressureModuleInfo.IPAddress = array[4].Trim();
					// Field 5 counts as Open for "1" or "RUNNING" in any case; anything else is
					// Close.
					interPressureModuleInfo.ControlState = ((array[5].Trim().Equals("1") || array[5].Trim().ToUpper().Equals("RUNNING")) ? OpenCloseState.Open : OpenCloseState.Close);
					if (!int.TryParse(array[6].Trim(), out num))
					{
						result = interPressureModuleInfo;
						return false;
					}
					interPressureModuleInfo.InterFunctionNumber = num;
					result = interPressureModuleInfo;
					return true;
				}
				result = interPressureModuleInfo;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Sends the function number as a plain integer; the reply is not checked beyond
		/// vi.Operate.
		/// </summary>
		public bool SetInterFunction(int funtionNumber)
		{
			return this.vi.Operate("SYSTem:SMI:IPM:MODUle:CONNect " + funtionNumber);
		}

		/// <summary>
		/// Sends the serial number as a plain integer.
		/// </summary>
		public bool SetInterFunctionSN(int funtionSN)
		{
			return this.vi.Operate("SYSTem:SMI:IPM:MODUle:CONF:SN " + funtionSN);
		}
		#endregion

		#region  Hart通讯过程变量
		public bool GetHartOutputVariables(HartProcessItem option, out double result)
		{
			// The enum's integer value becomes the command argument; for example, a member with
			// value 2 sends ":INST:PV 2".
			string scpi = string.Format(":INST:PV {0}", (int)option);
			bool success = false;
			// The check passes for any non-empty reply. success reports whether a value was
			// obtained, and checkResult is what the method returns.
			bool checkResult = this.vi.CheckOperateTaskSuccess<double>(scpi, this.delayForQuery, new AnalyseReturnValueHandler_Check<double>((string[] returnValue, double parameter) => returnValue[0].Length > 0), out result, out success);
			if (success)
			{
				// On success the value is multiplied by 1000; for example, 0.0125 becomes 12.5. On
				// failure result is forced to 0.
				result = result * 1000.0;
			}
			else
			{
				result = 0.0;
			}
			return checkResult;
		}

		/// <summary>
		/// Only checks that the reply is non-empty. On failure the out value is replaced with a new
		/// ValueAndUnit. The return value is checkResult either way, so it can differ from success.
		/// </summary>
		public bool GetHartOutputVariables_First(out ValueAndUnit value)
		{
			string scpi = ":INST:PRAM:UNIT?";
			bool success = false;
			bool result;
			bool checkResult = this.vi.CheckOperateTaskSuccess<ValueAndUnit>(scpi, this.delayForQuery, new AnalyseReturnValueHandler_Check<ValueAndUnit>((string[] returnValue, ValueAndUnit parameter) => returnValue[0].Length > 0), out value, out success);
			if (success)
			{
				result = checkResult;
			}
			else
			{
				value = new ValueAndUnit();
				result = checkResult;
			}
			return result;
		}

		/// <summary>
		/// Same flow as GetHartOutputVariables_First, sending the second variable's unit query.
		/// </summary>
		public bool GetHartOutputVariables_Second(out ValueAndUnit value)
		{
			string scpi = ":INST:SARM:UNIT?";
			bool success = false;
			bool result;
			bool checkResult = this.vi.CheckOperateTaskSuccess<ValueAndUnit>(scpi, this.delayForQuery, new AnalyseReturnValueHandler_Check<ValueAndUnit>((string[] returnValue, ValueAndUnit parameter) => returnValue[0].Length > 0), out value, out success);
			if (success)
			{
				result = checkResult;
			}
			else
			{
				value = new ValueAndUnit();
				result = checkResult;
			}
			return result;
		}

		/// <summary>
		/// Same flow as GetHartOutputVariables_First, sending the third variable's unit query.
		/// </summary>
		public bool GetHartOutputVariables_Tierd(out ValueAndUnit value)
		{
			string scpi = ":INST:TRAV:UNIT?";
			bool success = false;
			bool result;
			bool checkResult = this.vi.CheckOperateTaskSuccess<ValueAndUnit>(scpi, this.delayForQuery, new AnalyseReturnValueHandler_Check<ValueAndUnit>((string[] returnValue, ValueAndUnit parameter) => returnValue[0].Length > 0), out value, out success);
			if (success)
			{
				result = checkResult;
			}
			else
			{
				value = new ValueAndUnit();
				result = checkResult;
			}
			return result;
		}

		/// <summary>
		/// Same flow as GetHartOutputVariables_First, sending the fourth variable's unit query.
		/// </summary>
		public bool GetHartOutputVariables_Forth(out ValueAndUnit value)
		{
			string scpi = ":INST:FVAR:UNIT?";
			bool success = false;
			bool result;
			bool checkResult = this.vi.CheckOperateTaskSuccess<ValueAndUnit>(scpi, this.delayForQuery, new AnalyseReturnValueHandler_Check<ValueAndUnit>((string[] returnValue, ValueAndUnit parameter) => returnValue[0].Length > 0), out value, out success);
			if (success)
			{
				result = checkResult;
			}
			else
			{
				value = new ValueAndUnit();
				result = checkResult;
			}
			return result;
		}
		#endregion

		#region  负压泵测试相关动作
		/// <summary>
		/// Splits the reply on '-', drops empty pieces and parses each remaining piece with
		/// PAMassage.ParseInfo.
		/// </summary>
		public List<PAMassage> GetPumpState()
		{
			List<PAMassage> state = new List<PAMassage>();
			this.vi.Query<List<PAMassage>>(":PRAT?", this.delayForQuery, new AnalyseReturnValueHandler<List<PAMassage>>((string[] returnValue, out List<PAMassage> result) =>
			{
				List<string> source = returnValue[0].Split(new char[]
				{
					'-'
				}).ToList<string>();
				state = (from t in source
				where t.Length > 0
				select PAMassage.ParseInfo(t)).ToList<PAMassage>();
				// Fewer than three messages mark the parse as failed, but the partial list is
				// still handed back.
				if (state.Count < 3)
				{
					result = state;
					return false;
				}
				result = state;
				return true;
			}), out state);
			return state;
		}
		#endregion

		#region  出口阀状态值
		public double GetValueOutValve()
		{
			double output;
			this.vi.Query<double>(":OUTP:VALV:OUT:VOLTage?", this.delayForQuery, new AnalyseReturnValueHandler<double>((string[] returnValue, out double result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = System.Convert.ToDouble(returnValue[0]);
					return true;
				}
				result = 0.0;
				return false;
			}), out output);
			return output;
		}

		public double GetValueInValve()
		{
			double output;
			this.vi.Query<double>(":OUTP:VALV:INL:VOLTage?", this.delayForQuery, new AnalyseReturnValueHandler<double>((string[] returnValue, out double result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = System.Convert.ToDouble(returnValue[0]);
					return true;
				}
				result = 0.0;
				return false;
			}), out output);
			return output;
		}

		public double GetValueBleedVlave()
		{
			double output;
			this.vi.Query<double>(":OUTP:VALV:BLE:VOLTage?", this.delayForQuery, new AnalyseReturnValueHandler<double>((string[] returnValue, out double result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = System.Convert.ToDouble(returnValue[0]);
					return true;
				}
				result = 0.0;
				return false;
			}), out output);
			return output;
		}

		public double GetValueVentVlave()
		{
			double output;
			this.vi.Query<double>(":OUTP:VALV:VEN:VOLTage?", this.delayForQuery, new AnalyseReturnValueHandler<double>((string[] returnValue, out double result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = System.Convert.ToDouble(returnValue[0]);
					return true;
				}
				result = 0.0;
				return false;
			}), out output);
			return output;
		}
		#endregion

		#region  试漏相关方法

		/// <summary>
		/// Sends the leak-test abort command; only vi.Operate's result is returned.
		/// </summary>
		public bool StopLeak()
		{
			return this.vi.Operate(":OUTP:LEAK:ABORT");
		}

		#endregion

		#region  admin相关方法
		public bool SetStartLogo(int index)
		{
			bool result;
			// Success requires the device to echo the index as decimal text. The bool comes back
			// through the out parameter.
			this.vi.CheckOperateTaskSuccess<int>("SYSTem:SMI:ADM:STAR " + index, this.delayForSet, new AnalyseReturnValueHandler_Check<int>((string[] returnValue, int parameter) => returnValue[0] == parameter.ToString()), index, out result);
			return result;
		}

		/// <summary>
		/// Expects the date and time separated by a comma. The date part is split on '/' as year,
		/// month and day, and the time part on ':' as hour, minute and second. Malformed parts make
		/// Convert or the DateTime constructor throw. An empty reply gives a fixed fallback
		/// DateTime with failure.
		/// </summary>
		public DateTime GetDataAndTime()
		{
			DateTime output;
			this.vi.Query<DateTime>(":SYSTem:SMI:ADM:drt?", true, new AnalyseReturnValueHandler<DateTime>((string[] returnValue, out DateTime result) =>
			{
				if (returnValue[0].Length > 0)
				{
					string[] array = returnValue[0].Split(new char[]
					{
						','
					});
					string[] array2 = array[0].Split(new char[]
					{
						'/'
					});
					string[] array3 = array[1].Split(new char[]
					{
						':'
					});
					result = new DateTime(System.Convert.ToInt32(array2[0]), System.Convert.ToInt32(array2[1]), System.Convert.ToInt32(array2[2]), System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]));
					return true;
				}
				result = new DateTime(2000, 1, 1);
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Same parsing as GetDataAndTime, except that date and time are separated by a space
		/// instead of a comma.
		/// </summary>
		public DateTime GetCalibrationDataAndTime()
		{
			DateTime output;
			this.vi.Query<DateTime>("SYSTem:SMI:ADM:DRT?", this.delayForQuery, new AnalyseReturnValueHandler<DateTime>((string[] returnValue, out DateTime result) =>
			{
				if (returnValue[0].Length > 0)
				{
					string[] array = returnValue[0].Split(new char[]
					{
						' '
					});
					string[] array2 = array[0].Split(new char[]
					{
						'/'
					});
					string[] array3 = array[1].Split(new char[]
					{
						':'
					});
					result = new DateTime(System.Convert.ToInt32(array2[0]), System.Convert.ToInt32(array2[1]), System.Convert.ToInt32(array2[2]), System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]));
					return true;
				}
				result = new DateTime(2000, 1, 1);
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// This is a property getter, yet every read makes a device round trip with the same
		/// space-separated date parsing.
		/// </summary>
		public DateTime GetOutRangeAndCOLRMaintainDateTime
		{
			get
			{
				DateTime output;
				this.vi.Query<DateTime>("SYSTem:SMI:ADM:MAIN?", this.delayForQuery, new AnalyseReturnValueHandler<DateTime>((string[] returnValue, out DateTime result) =>
				{
					if (returnValue[0].Length > 0)
					{
						string[] array = returnValue[0].Split(new char[]
						{
							' '
						});
						string[] array2 = array[0].Split(new char[]
						{
							'/'
						});
						string[] array3 = array[1].Split(new char[]
						{
							':'
						});
						result = new DateTime(System.Convert.ToInt32(array2[0]), System.Convert.ToInt32(array2[1]), System.Convert.ToInt32(array2[2]), System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]));
						return true;
					}
					result = new DateTime(2000, 1, 1);
					return false;
				}), out output);
				return output;
			}
		}

		/// <summary>
		/// Same space-separated date and time parsing and fallback as GetCalibrationDataAndTime.
		/// </summary>
		public DateTime GetPrepareDateTime()
		{
			DateTime output;
			this.vi.Query<DateTime>("SYSTem:SMI:ADM:PRPR?", this.delayForQuery, new AnalyseReturnValueHandler<DateTime>((string[] returnValue, out DateTime result) =>
			{
				if (returnValue[0].Length > 0)
				{
					string[] array = returnValue[0].Split(new char[]
					{
						' '
					});
					string[] array2 = array[0].Split(new char[]
					{
						'/'
					});
					string[] array3 = array[1].Split(new char[]
					{
						':'
					});
					result = new DateTime(System.Convert.ToInt32(array2[0]), System.Convert.ToInt32(array2[1]), System.Convert.ToInt32(array2[2]), System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]));
					return true;
				}
				result = new DateTime(2000, 1, 1);
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Same space-separated date and time parsing and fallback as GetCalibrationDataAndTime.
		/// </summary>
		public DateTime GetOnlineDateTime()
		{
			DateTime output;
			this.vi.Query<DateTime>("SYSTem:SMI:ADM:ONTM?", this.delayForQuery, new AnalyseReturnValueHandler<DateTime>((string[] returnValue, out DateTime result) =>
			{
				if (returnValue[0].Length > 0)
				{
					string[] array = returnValue[0].Split(new char[]
					{
						' '
					});
					string[] array2 = array[0].Split(new char[]
					{
						'/'
					});
					string[] array3 = array[1].Split(new char[]
					{
						':'
					});
					result = new DateTime(System.Convert.ToInt32(array2[0]), System.Convert.ToInt32(array2[1]), System.Convert.ToInt32(array2[2]), System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]));
					return true;
				}
				result = new DateTime(2000, 1, 1);
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Same space-separated date and time parsing and fallback as GetCalibrationDataAndTime.
		/// </summary>
		public DateTime GetHartTransferRateDateTime()
		{
			DateTime output;
			this.vi.Query<DateTime>("SYSTem:SMI:ADM:RSTIME?", this.delayForQuery, new AnalyseReturnValueHandler<DateTime>((string[] returnValue, out DateTime result) =>
			{
				if (returnValue[0].Length > 0)
				{
					string[] array = returnValue[0].Split(new char[]
					{
						' '
					});
					string[] array2 = array[0].Split(new char[]
					{
						'/'
					});
					string[] array3 = array[1].Split(new char[]
					{
						':'
					});
					result = new DateTime(System.Convert.ToInt32(array2[0]), System.Convert.ToInt32(array2[1]), System.Convert.ToInt32(array2[2]), System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]));
					return true;
				}
				result = new DateTime(2000, 1, 1);
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Needs at least eight comma fields, each a space-separated date and time. Fewer than
		/// eight fields return null with failure.
		/// </summary>
		public SystemCalbrationTimeInfo GetMaintenanceDateTime()
		{
			SystemCalbrationTimeInfo output;
			this.vi.Query<SystemCalbrationTimeInfo>("SYStem:SMI:ADM:ALLT?", true, new AnalyseReturnValueHandler<SystemCalbrationTimeInfo>((string[] returnValue, out SystemCalbrationTimeInfo result) =>
			{
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				if (array.Length >= 8)
				{
					SystemCalbrationTimeInfo systemCalbrationTimeInfo = new SystemCalbrationTimeInfo();
					string[] array2 = array[0].Split(new char[]
					{
						' '
					});
					string[] array3 = array2[0].Split(new char[]
					{
						'/'
					});
					string[] array4 = array2[1].Split(new char[]
					{
						':'
					});
					systemCalbrationTimeInfo.ZeroCalibrationDateTime = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					array2 = array[1].Split(new char[]
					{
						' '
					});
					array3 = array2[0].Split(new char[]
					{
						'/'
					});
					array4 = array2[1].Split(new char[]
					{
						':'
					});
					systemCalbrationTimeInfo.OffsetCalibrationDateTime = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					array2 = array[2].Split(new char[]
					{
						' '
					});
					array3 = array2[0].Split(new char[]
					{
						'/'
					});
					array4 = array2[1].Split(new char[]
					{
						':'
					});
					systemCalbrationTimeInfo.HartOutPutACalibrationDateTime = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					array2 = array[3].Split(new char[]
					{
						' '
					});
					array3 = array2[0].Split(new char[]
					{
						'/'
					});
					array4 = array2[1].Split(new char[]
					{
						':'
					});
					systemCalbrationTimeInfo.HartOutPutBCalibrationDateTime = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					array2 = array[4].Split(new char[]
					{
						' '
					});
					array3 = array2[0].Split(new char[]
					{
						'/'
					});
					array4 = array2[1].Split(new char[]
					{
						':'
					});
					systemCalbrationTimeInfo.MaintainDateTime = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					// Fields 0 to 4 fill fixed slots. Fields from 5 up to the second-to-last go
					// into SecondTimes, and the last field is always the pump test time. With 8
					// fields, fields 5 and 6 are second times; with 9 fields, fields 5 to 7 are.
					for (int i = 5; i < array.Length - 1; i++)
					{
						array2 = array[i].Split(new char[]
						{
							' '
						});
						array3 = array2[0].Split(new char[]
						{
							'/'
						});
						array4 = array2[1].Split(new char[]
						{
							':'
						});
						systemCalbrationTimeInfo.SecondTimes.Add(new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2])));
					}
					array2 = array[array.Length - 1].Split(new char[]
					{
						' '
					});
					array3 = array2[0].Split(new char[]
					{
						'/'
					});
					array4 = array2[1].Split(new char[]
					{
						':'
					});
					systemCalbrationTimeInfo.PumpTestDateTime = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					result = systemCalbrationTimeInfo;
					return true;
				}
				result = null;
				return false;
			}), out output);
			return output;
		}

		/// <summary>
		/// Records are separated by ';'. A record with three or more comma fields becomes "[date
		/// time]  third, second", with the two fields swapped. A two-field record becomes "date
		/// time   second". Single-field records, such as an empty trailing segment, are skipped.
		/// The parse always reports success.
		/// </summary>
		public List<string> GetHardwareCommitHistory()
		{
			List<string> output;
			this.vi.Query<List<string>>(":SYSTem:SMI:ADM:HIST?", true, new AnalyseReturnValueHandler<List<string>>((string[] returnValue, out List<string> result) =>
			{
				List<string> list = returnValue[0].Split(new char[]
				{
					';'
				}).ToList<string>();
				List<string> list2 = new List<string>();
				foreach (string current in list)
				{
					string[] array = current.Split(new char[]
					{
						','
					});
					if (array.Length >= 3)
					{
						string[] array2 = array[0].Split(new char[]
						{
							' '
						});
						string[] array3 = array2[0].Split(new char[]
						{
							'/'
						});
						string[] array4 = array2[1].Split(new char[]
						{
							':'
						});
						DateTime value = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
						// {0:d} and {1:t} print the short date and short time in the current
						// culture.
						string text = string.Format("{0:d} {1:t}", value, value);
						list2.Add(string.Format("[{0}]  {1}, {2}", text, array[2].Trim(), array[1].Trim()));
					}
					else if (array.Length == 2)
					{
						string[] array2 = array[0].Split(new char[]
						{
							' '
						});
						string[] array3 = array2[0].Split(new char[]
						{
							'/'
						});
						string[] array4 = array2[1].Split(new char[]
						{
							':'
						});
						DateTime value2 = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
						string text2 = string.Format("{0:d}   {1:t}", value2, value2);
						list2.Add(string.Format("{0}   {1}", text2, array[1].Trim()));
					}
				}
				result = list2;
				return true;
			}), out output);
			return output;
		}
		#endregion

		#region  配置应答值设置

		public bool SetRespFormat(bool isEcho, bool isUnit, bool isCheck, bool isError)
		{
			// Flags are sent as 1 or 0 in the order echo, unit, check, error; for example, (true,
			// false, true, false) sends "OUTP:RESP:FORM 1,0,1,0".
			string commandText = string.Format("OUTP:RESP:FORM {0},{1},{2},{3}", new object[]
			{
				isEcho ? 1 : 0,
				isUnit ? 1 : 0,
				isCheck ? 1 : 0,
				isError ? 1 : 0
			});
			return this.vi.Operate(commandText);
		}
		#endregion

		#region  SCPI 文件系统相关方法
		/// <summary>
		/// Lists the memory directory and keeps names ending in ".DIT". The EndsWith check is
		/// case-sensitive, and the device order is kept. An empty reply returns null.
		/// </summary>
		public string[] GetDitFileNames()
		{
			string[] output;
			this.vi.Query<string[]>(":MEM:DIR?", true, new AnalyseReturnValueHandler<string[]>((string[] returnValue, out string[] result) =>
			{
				string text = returnValue[0];
				if (string.IsNullOrEmpty(text))
				{
					result = null;
					return false;
				}
				result = (from t in text.Split(new char[]
				{
					','
				})
				where t.EndsWith(".DIT")
				select t).ToArray<string>();
				return true;
			}), out output);
			return output;
		}

		/// <summary>
		/// Uses the same directory listing but keeps names ending in lowercase ".pdf" and sorts
		/// them with the default string ordering.
		/// </summary>
		public string[] GetPdfFileNames()
		{
			string[] output;
			this.vi.Query<string[]>(":MEM:DIR?", true, new AnalyseReturnValueHandler<string[]>((string[] returnValue, out string[] result) =>
			{
				string text = returnValue[0];
				if (string.IsNullOrEmpty(text))
				{
					result = null;
					return false;
				}
				result = (from t in text.Split(new char[]
				{
					','
				})
				where t.EndsWith(".pdf")
				orderby t
				select t).ToArray<string>();
				return true;
			}), out output);
			return output;
		}
		#endregion

		#region  仪器型号所支持功能查询
		/// <summary>
		/// Only an exact "1" means supported. Other non-empty replies give false but count as a
		/// successful parse.
		/// </summary>
		public bool GetSupportTDP()
		{
			bool output;
			this.vi.Query<bool>(":INST:HARTTDP?", true, new AnalyseReturnValueHandler<bool>((string[] returnValue, out bool result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = returnValue[0].Equals("1");
					return true;
				}
				result = false;
				return false;
			}), out output);
			return output;
		}
		#endregion

		#region  任务管理
		public int NewTask(string taskName, string depName, Selbera.Domain.Mechanics.PressureUnit unit)
		{
			// Both names are wrapped in double quotes and the unit is sent as its ValueNumber; for
			// example, ("T1", "D1", unit 2) sends TASK:NEW "T1","D1",2.
			string commandText = string.Format("TASK:NEW \"{0}\",\"{1}\",{2}", taskName, depName, unit.ValueNumber);
			int output;
			// Uses delayForNew. The reply is the new task number as an int, and -1 is returned for
			// an empty reply.
			this.vi.Query<int>(commandText, this.delayForNew, new AnalyseReturnValueHandler<int>((string[] returnValue, out int result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = System.Convert.ToInt32(returnValue[0]);
					return true;
				}
				result = -1;
				return false;
			}), out output);
			return output;
		}

		public int Delete(int taskIndex, int groupIndex)
		{
			string commandText = string.Format("TASK:DEL {0},{1}", taskIndex, groupIndex);
			int result;
			// The expected value passed to the check is -2, so success needs the reply to read
			// "-2". The int returned comes from the out parameter.
			this.vi.CheckOperateTaskSuccess<int>(commandText, this.delayForQuery, new AnalyseReturnValueHandler_Check<int>((string[] returnValue, int parameter) => returnValue[0] == parameter.ToString()), -2, out result);
			return result;
		}

		public List<DITTaskHeader> GetTaskHeaders()
		{
            string commandText = ":TASK:HEAD?";
            List<DITTaskHeader> output;
            this.vi.Query<List<DITTaskHeader>>(commandText, this.delayForQuery, new AnalyseReturnValueHandler<List<DITTaskHeader>>((string[] returnValue, out List<DITTaskHeader> result) =>
            {
                if (returnValue[0].Length > 0)
                {
                    // Records are separated by ';', and each record holds comma fields.
                    string[] array = returnValue[0].Split(new char[]
					{
						';'
					});
                    string[] array2 = array;
                    // Every raw record, including empty ones, is added to the shared
                    // _DitTasksAndDep store before any decoding.
                    for (int i = 0; i < array2.Length; i++)
                    {
                        string item = array2[i];
                        DeviceEventHistoryHelper._DitTasksAndDep.AddValue(item);
                    }
                    List<DITTaskHeader> list = new List<DITTaskHeader>();
                    DITTaskHeaderSerialization serialization = new DITTaskHeaderSerialization();
                    array2 = array;
                    for (int i = 0; i < array2.Length; i++)
                    {
                        string text = array2[i];
                        if (text.Length != 0)
                        {
                            string[] array3 = text.Split(new char[]
							{
								','
							});
                            // Only the first three comma fields of a non-empty record are decoded.
                            // A record with fewer fields makes the indexer throw.
                            list.Add(serialization.Decoding(array3[0], array3[1], array3[2]));
                        }
                    }
                    result = list;
                    return true;
                }
                result = null;
                return false;
            }), out output);
            return output;
		}

        /// <summary>
        /// Sends ":TASK:COUN?" with a leading colon; GetTaskCount below sends the same query
        /// without it.
        /// </summary>
        public int GetTasksCount()
        {
            int output;
            this.vi.Query<int>(":TASK:COUN?", this.delayForQuery, new AnalyseReturnValueHandler<int>((string[] returnValue, out int result) =>
            {
                if (returnValue[0].Length > 0)
                {
                    result = System.Convert.ToInt32(returnValue[0]);
                    return true;
                }
                result = 0;
                return false;
            }), out output);
            return output;
        }

        public List<DITTaskHeader> GetTasksInfomation()
        {
            int index = 0;
            List<DITTaskHeader> output;
            this.vi.Query<List<DITTaskHeader>>(":TASK:ALL?", this.delayForQuery, new AnalyseReturnValueHandler<List<DITTaskHeader>>((string[] returnValue, out List<DITTaskHeader> result) =>
            {
                bool parsed;
                if (returnValue[0].Length <= 0)
                {
                    result = null;
                    parsed = false;
                }
                else
                {
                    DITTaskHeader item = null;
                    List<DITTaskHeader> list = new List<DITTaskHeader>();
                    // Records here are separated by newlines rather than ';'. Fields 2, 3 and 4 of
                    // each line are decoded, so each line needs at least five fields.
                    string[] source = returnValue[0].Split(new char[]
					{
						'\n'
					});
                    DITTaskHeaderSerialization serialization = new DITTaskHeaderSerialization();
                    string[] array = source.ToArray<string>();
                    for (int i = 0; i < array.Length; i++)
                    {
                        string text = array[i];
                        if (text.Length != 0)
                        {
                            string[] array2 = text.Split(new char[]
							{
								','
							});
                            item = serialization.Decoding(array2[2], array2[3], array2[4]);
                            index++;
                            // Unlike GetTaskHeaders, this adds the decoded header object to
                            // _DitTasksAndDep, not the raw text.
                            DeviceEventHistoryHelper._DitTasksAndDep.AddValue(item);
                            list.Add(item);
                        }
                    }
                    result = list;
                    parsed = true;
                }
                return parsed;
            }), out output);
            return output;
        }

		/// <summary>
		/// Parses the task count as an int. Empty gives 0 with failure, and non-numeric text
		/// throws.
		/// </summary>
		public int GetTaskCount()
		{
			int output;
			this.vi.Query<int>("TASK:COUN?", this.delayForQuery, new AnalyseReturnValueHandler<int>((string[] returnValue, out int result) =>
			{
				if (returnValue[0].Length > 0)
				{
					result = System.Convert.ToInt32(returnValue[0]);
					return true;
				}
				result = 0;
				return false;
			}), out output);
			return output;
		}

		public List<DeviceIdentiferModel> GetAllTaskheaders()
		{
			string commandText = "TASK:HEAD?";
			List<DeviceIdentiferModel> output;
			this.vi.Query<List<DeviceIdentiferModel>>(commandText, this.delayForQuery, new AnalyseReturnValueHandler<List<DeviceIdentiferModel>>((string[] returnValue, out List<DeviceIdentiferModel> result) =>
			{
				if (String.IsNullOrEmpty(returnValue[0]))
				{
					result = null;
					return false;
				}
				List<DeviceIdentiferModel> list = new List<DeviceIdentiferModel>();
				// The reply is one flat comma list read in groups of four fields.
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				DITIDSerialization serialization = new DITIDSerialization();
				int i = 0;
				// The loop runs while a full group of four remains; for example, 10 fields give
				// groups at 0 and 4, and fields 8 and 9 are ignored.
				while (i < array.Length - 3)
				{
					DeviceIdentiferModel item = serialization.Decoding(array[i], array[i + 1], array[i + 2], array[i + 3]);
					i += 4;
					list.Add(item);
				}
				result = list;
				return true;
			}), out output);
			return output;
		}

		public bool SetTaskAddress(int which, int instrument, byte address)
		{
			// The byte address is formatted as a decimal number and sent after the task and
			// instrument indexes.
			string commandText = string.Format("TASK:ADDR {0}, {1}, {2}", which, instrument, address);
			return this.vi.Operate(commandText);
		}

		public bool SetTaskCalEnable(int which, int instrument, int calState)
		{
			// Sends the calibration-enable state as an integer after the task and instrument
			// indexes.
			string commandText = string.Format("TASK:CAL:ENAB {0}, {1}, {2}", which, instrument, calState);
			return this.vi.Operate(commandText);
		}

		public int StartMEA(int taskId)
		{
			string commandText = string.Format(":TASK:MEAS:IMME {0}", taskId);
			int result;
			// Uses delayForTest. Success needs the device to echo the task ID as decimal text.
			this.vi.CheckOperateTaskSuccess<int>(commandText, this.delayForTest, new AnalyseReturnValueHandler_Check<int>((string[] returnValue, int parameter) => returnValue[0].Equals(parameter.ToString())), taskId, out result);
			return result;
		}

		public PressureStableState GetLastTaskStableResult(int taskId)
		{
			string commandText = string.Format(":TASK:MEAS:STAB:STR? {0}", taskId);
			PressureStableState output;
			this.vi.Query<PressureStableState>(commandText, this.delayForTest, new AnalyseReturnValueHandler<PressureStableState>((string[] returnValue, out PressureStableState result) =>
			{
				if (returnValue[0].Length > 0)
				{
					// "1" maps to Completed and any other non-empty reply to Running. Only an
					// empty reply gives Error and a failed parse.
					result = (returnValue[0].Equals("1") ? PressureStableState.Completed : PressureStableState.Running);
					return true;
				}
				result = PressureStableState.Error;
				return false;
			}), out output);
			return output;
		}

		public DITGroup GetTaskCalibrationresults(int taskID, int groupIndex)
		{
			string commandText = string.Format(":TASK:HEAD? {0},{1}", taskID, groupIndex);
			DITGroup cals;
			this.vi.Query<DITGroup>(commandText, this.delayForTest, new AnalyseReturnValueHandler<DITGroup>((string[] returnValue, out DITGroup result) =>
			{
				string text = returnValue[0];
				cals = null;
				if (text.Length > 0)
				{
					string[] array = text.Split(new char[]
					{
						','
					});
					// The first two fields build the group, and the rest are read as calibration
					// triples.
					cals = new DITGroup(array[0], array[1]);
					int fieldIndex = 2;
					// Triples start at field 2 and are read while three fields remain; for
					// example, 8 fields give triples at 2 and 5, and with 9 fields the last field
					// is left over.
					while (fieldIndex < array.Length - 2)
					{
						DITCalibration item = new DITCalibration(array[fieldIndex], array[fieldIndex + 1], array[fieldIndex + 2]);
						fieldIndex += 3;
						cals.Calibrations.Add(item);
					}
					result = cals;
					return true;
				}
				result = cals;
				return false;
			}), out cals);
			return cals;
		}

		public DITGroup GetMeasureResult(int taskId, int calIndex)
		{
			string commandText = string.Format(":TASK:MEAS? {0},{1}", taskId, calIndex);
			DITGroup temp;
			this.vi.Query<DITGroup>(commandText, this.delayForTest, new AnalyseReturnValueHandler<DITGroup>((string[] returnValue, out DITGroup result) =>
			{
				string text = returnValue[0];
				temp = null;
				if (text.Length > 0)
				{
					string[] array = text.Split(new char[]
					{
						','
					});
					temp = new DITGroup(array[0], array[1]);
					// Field 1 is also parsed as the group's Control value. If it is not a number,
					// the group is returned without its calibrations and the parse fails.
					if (!double.TryParse(array[1], out temp.Control))
					{
						result = temp;
						return false;
					}
					int fieldIndex = 2;
					while (fieldIndex < array.Length - 2)
					{
						DITCalibration item = new DITCalibration(array[fieldIndex], array[fieldIndex + 1], array[fieldIndex + 2]);
						fieldIndex += 3;
						temp.Calibrations.Add(item);
					}
					result = temp;
					return true;
				}
				result = temp;
				return false;
			}), out temp);
			return temp;
		}

		public List<States> GetTaskinstrumentstates()
		{
			string commandText = ":TASK:STAB:STST?";
			List<States> output;
			this.vi.Query<List<States>>(commandText, this.delayForQuery, new AnalyseReturnValueHandler<List<States>>((string[] returnValue, out List<States> result) =>
			{
				if (returnValue[0].Length == 0)
				{
					result = null;
					return false;
				}
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				// OPEN and CLOSE add no entry; they only set the valve state attached to later
				// step entries. The state starts as Unknow.
				OpenCloseState valveState = OpenCloseState.Unknow;
				int i = 0;
				List<States> list = new List<States>();
				while (i < array.Length)
				{
					if (array[i].Equals("VEN"))
					{
						// Each step token adds one entry with the most recent valve state; for
						// example, "OPEN,VEN,CLOSE,CNT" gives (Vent, Open) and (Control, Close).
						States item = new States(APC2.TaskState.Vent, valveState);
						list.Add(item);
						i++;
					}
					else
					{
						if (array[i].Equals("CNT"))
						{
							States item2 = new States(APC2.TaskState.Control, valveState);
							list.Add(item2);
							i++;
						}
						else
						{
							if (array[i].Equals("OPEN"))
							{
								valveState = OpenCloseState.Open;
								i++;
							}
							else
							{
								if (array[i].Equals("CLOSE"))
								{
									valveState = OpenCloseState.Close;
									i++;
								}
								else
								{
									if (array[i].Equals("WAI"))
									{
										States item3 = new States(APC2.TaskState.Wait, valveState);
										list.Add(item3);
										i++;
									}
									else
									{
										if (array[i].Equals("FIL"))
										{
											States item4 = new States(APC2.TaskState.Filter, valveState);
											list.Add(item4);
											i++;
										}
										else
										{
											if (array[i].Equals("STA"))
											{
												States item5 = new States(APC2.TaskState.Stable, valveState);
												list.Add(item5);
												i++;
											}
											else
											{
												// Any unrecognised token is recorded as a Stable
												// step rather than skipped.
												States item6 = new States(APC2.TaskState.Stable, valveState);
												list.Add(item6);
												i++;
											}
										}
									}
								}
							}
						}
					}
				}
				result = list;
				return true;
			}), out output);
			return output;
		}

		public string GetErrorHistoryOfLastTask()
		{
			string output;
			// The query always asks with the fixed argument 10. The reply must contain at least
			// one comma and is returned raw, without splitting.
			this.vi.Query<string>(":TASK:MEAS:ERR? 10", this.delayForTest, new AnalyseReturnValueHandler<string>((string[] returnValue, out string result) =>
			{
				if (returnValue[0].Length > 0 && Regex.Split(returnValue[0], ",").Length >= 2)
				{
					result = returnValue[0];
					return true;
				}
				result = string.Empty;
				return false;
			}), out output);
			return output;
		}

		public bool SetTaskTargetPresure(int taskID, double pressure, Selbera.Domain.Mechanics.PressureUnit currentUnit)
		{
			// The pressure is always written with six decimals; for example, 1.5 becomes
			// "1.500000", using the current culture's separator.
			string commandText = string.Format(":TASK:ENH:PRES {0},{1},{2}", taskID, pressure.ToString("0.000000"), currentUnit.ValueNumber);
			return this.vi.Operate(commandText);
		}

		/// <summary>
		/// Sends the import command with the task ID and returns only vi.Operate's result.
		/// </summary>
		public bool ImportTask(int taskId)
		{
			string commandText = string.Format("TASK:IMP {0}", taskId);
			return this.vi.Operate(commandText);
		}

		/// <summary>
		/// Sends 1 or 0 for the automatic report flag.
		/// </summary>
		public bool SetIsAutoExport(bool isAutoExportPDF)
		{
			string commandText = string.Format("TASK:REPO {0}", isAutoExportPDF ? 1 : 0);
			return this.vi.Operate(commandText);
		}

		/// <summary>
		/// Sends the abort command for the given task ID.
		/// </summary>
		public bool AbortTask(int taskId)
		{
			string commandText = string.Format("TASK:ABOR {0}", taskId);
			return this.vi.Operate(commandText);
		}

		public DITResultInfo TaskReport(int taskID)
		{
			string commandText = string.Format("TASK:REPO? {0}", taskID);
			DITResultInfo output;
			this.vi.Query<DITResultInfo>(commandText, this.delayForTest, new AnalyseReturnValueHandler<DITResultInfo>((string[] returnValue, out DITResultInfo result) =>
			{
				// Requires at least 27 comma fields. Fields 0 and 1 are start and finish as "date
				// time". Fields 2 to 8 are text, and field 9 is the mode word. Fields 10 to 24 are
				// alternating numbers and unit codes, plus the pass flag and counts. Field 25 is
				// text and field 26 the valve type.
				string[] array = returnValue[0].Split(new char[]
				{
					','
				});
				// Fewer than 27 fields return null. After that point, each failed numeric field
				// returns the info filled so far with false.
				if (array.Length >= 27)
				{
					DITResultInfo dITResultInfo = new DITResultInfo();
					string[] array2 = array[0].Split(new char[]
					{
						' '
					});
					string[] array3 = array2[0].Split(new char[]
					{
						'/'
					});
					string[] array4 = array2[1].Split(new char[]
					{
						':'
					});
					dITResultInfo.Start = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					array2 = array[1].Split(new char[]
					{
						' '
					});
					array3 = array2[0].Split(new char[]
					{
						'/'
					});
					array4 = array2[1].Split(new char[]
					{
						':'
					});
					dITResultInfo.Finish = new DateTime(System.Convert.ToInt32(array3[0]), System.Convert.ToInt32(array3[1]), System.Convert.ToInt32(array3[2]), System.Convert.ToInt32(array4[0]), System.Convert.ToInt32(array4[1]), System.Convert.ToInt32(array4[2]));
					dITResultInfo.MESInfo = array[2].Trim();
					dITResultInfo.SerialNumberLST = array[3].Trim();
					dITResultInfo.ModelLST = array[4].Trim();
					dITResultInfo.DeviceName = array[5].Trim();
					dITResultInfo.DepartmentInfo = array[6].Trim();
					dITResultInfo.CAlibrationTaskName = array[7].Trim();
					dITResultInfo.UserName = array[8].Trim();
					// The report spells the control mode as "CALIBRATION", whereas the data query
					// spells it "CONTROL"; both map to PressureControlMode.Control.
					if (array[9].Equals("CALIBRATION"))
					{
						dITResultInfo.Mode = PressureControlMode.Control;
					}
					else if (array[9].Equals("VENT"))
					{
						dITResultInfo.Mode = PressureControlMode.Venting;
					}
					else if (array[9].Equals("MEASURE"))
					{
						dITResultInfo.Mode = PressureControlMode.Meausure;
					}
					else if (array[9].Equals("EXHAUST"))
					{
						dITResultInfo.Mode = PressureControlMode.Exhaust;
					}
					else
					{
						dITResultInfo.Mode = PressureControlMode.UnKnow;
					}
					int num;
					if (!int.TryParse(array[10].Trim(), out num))
					{
						result = dITResultInfo;
						return false;
					}
					dITResultInfo.StartUnit = Selbera.Domain.Unit.Parse(num);
					// The double fields are parsed straight into DITResultInfo's fields with the
					// current culture.
					if (!double.TryParse(array[11].Trim(), out dITResultInfo.VTarge))
					{
						result = dITResultInfo;
						return false;
					}
					if (!int.TryParse(array[12].Trim(), out num))
					{
						result = dITResultInfo;
						return false;
					}
					dITResultInfo.VUnit = Selbera.Domain.Unit.Parse(num);
					if (!double.TryParse(array[13].Trim(), out dITResultInfo.VSet))
					{
						result = dITResultInfo;
						return false;
					}
					if (!double.TryParse(array[14].Trim(), out dITResultInfo.TargePresure))
					{
						result = dITResultInfo;
						return false;
					}
					if (!int.TryParse(array[15].Trim(), out num))
					{
						result = dITResultInfo;
						return false;
					}
					dITResultInfo.TargetUnit = Selbera.Domain.Unit.Parse(num);
					if (!double.TryParse(array[16].Trim(), out dITResultInfo.BarometricPresure))
					{
						result = dITResultInfo;
						return false;
					}
					if (!int.TryParse(array[17].Trim(), out num))
					{
						result = dITResultInfo;
						return false;
					}
					dITResultInfo.BarometricUnit = Selbera.Domain.Unit.Parse(num);
					// A field 18 that is not a number returns false straight away, before the pass
					// flag and the fields after it are read.
					if (!int.TryParse(array[18].Trim(), out num))
					{
						result = dITResultInfo;
						return false;
					}
					// IsAllPass is true only when field 18 is exactly "1"; any other integer gives
					// false.
					dITResultInfo.IsAllPass = String.Equals(array[18].Trim(), "1");
					if (!double.TryParse(array[19].Trim(), out dITResultInfo.CurrPresure))
					{
						result = dITResultInfo;
						return false;
					}
					if (!int.TryParse(array[20].Trim(), out num))
					{
						result = dITResultInfo;
						return false;
					}
					dITResultInfo.CurrUnit = Selbera.Domain.Unit.Parse(num);
					if (!int.TryParse(array[21].Trim(), out dITResultInfo.TotalCount))
					{
						result = dITResultInfo;
						return false;
					}
					if (!int.TryParse(array[22].Trim(), out dITResultInfo.PassCount))
					{
						result = dITResultInfo;
						return false;
					}
					if (!int.TryParse(array[23].Trim(), out dITResultInfo.FailCount))
					{
						result = dITResultInfo;
						return false;
					}
					if (!int.TryParse(array[24].Trim(), out dITResultInfo.ErrorCount))
					{
						result = dITResultInfo;
						return false;
					}
					dITResultInfo.UnitConventName = array[25].Trim();
					// "0" selects NormalClose; any other text selects NormalOpen.
					dITResultInfo.OutletValveType = (array[26].Trim().Equals("0") ? OPType.NormalClose : OPType.NormalOpen);
					dITResultInfo.HeaderItems = new List<DITRsultInfoHeader>();
					// Header items are records of five consecutive fields, starting at field 27.
					// The i += 4 inside the loop plus the loop's own i++ move forward five fields
					// per record. A record is read only while all five of its fields are present.
					for (int i = 27; i < array.Length - 4; i++)
					{
						DITRsultInfoHeader item = new DITRsultInfoHeader(array[i], array[i + 1], array[i + 2], array[i + 3], array[i + 4]);
						i += 4;
						dITResultInfo.HeaderItems.Add(item);
					}
					result = dITResultInfo;
					return true;
				}
				result = null;
				return false;
			}), out output);
			return output;
		}

		public bool Delete(int index)
		{
			// Always sends group index 0 and returns vi.Operate's result. The two-argument Delete
			// instead checks the reply.
			string commandText = string.Format("TASK:DEL {0},0", index);
			return this.vi.Operate(commandText);
		}

		public bool ExportTask(int taskIndex, string fileName)
		{
			// Drops the last four characters of the file name and adds " .PDF" after a space; for
			// example, "report.pdf" becomes "report .PDF". A name shorter than four characters
			// makes Remove throw.
			string commandText = string.Format("TASK:EXP {0}, {1} .PDF", taskIndex, fileName.Remove(fileName.Length - 4));
			return this.vi.Operate(commandText);
		}

		/// <summary>
		/// The second command argument selects which valve to read. A "1" reply is Open, any other
		/// non-empty reply is Close, and only an empty reply gives Unknow. QueryValueStr returns
		/// the parsed value directly.
		/// </summary>
		private OpenCloseState _getTaskValveState( int taskID,int status)
        {
            string commandText = string.Format(":TASK:VALV? {0},{1}", taskID, status);
            return this.vi.QueryValueStr<OpenCloseState>(commandText, this.delayForTest, new AnalyseReturnValueHandlerEx<OpenCloseState>((string value, out OpenCloseState result) =>
            {
                if (value.Length > 0)
                {
                    if (value.Equals("1"))
                    {
                        result = OpenCloseState.Open;
                        return true;
                    }
                    result = OpenCloseState.Close;
                    return true;
                }
                result = OpenCloseState.Unknow;
                return false;
            }));
        }

        /// <summary>
        /// The public wrappers below map selector 0 to this method, 1 to the inlet valve, 2 to the
        /// vent valve and 3 to the bleed valve.
        /// </summary>
        public OpenCloseState GetTaskValveState(int taskID)
        {
            return this._getTaskValveState(taskID, 0);
        }
        public OpenCloseState GetTaskInletValveState(int taskID)
        {
            return this._getTaskValveState(taskID, 1);
        }
        public OpenCloseState GetTaskVentValveState(int taskID)
        {
            return this._getTaskValveState(taskID, 2);
        }
        public OpenCloseState GetTaskBleedValveState(int taskID)
        {
            return this._getTaskValveState(taskID, 3);
        }
        #endregion

        #region  配置管理
		public ScreenSize GetScreenSize()
		{
			ScreenSize output;
			// Codes "1", "2" and "3" map to the three listed sizes. Any other reply, including an
			// empty one, gives UnKnow and a failed parse.
			this.vi.Query<ScreenSize>(":DISP:SIZE?", true, new AnalyseReturnValueHandler<ScreenSize>((string[] returnValue, out ScreenSize result) =>
			{
				if (returnValue[0].Length > 0)
				{
					if (returnValue[0].Equals("1"))
					{
						result = Selbera.Comm.Devices.APC2.Data.ScreenSize.Szie800X480;
						return true;
					}
					if (returnValue[0].Equals("2"))
					{
						result = Selbera.Comm.Devices.APC2.Data.ScreenSize.Szie800X600;
						return true;
					}
					if (returnValue[0].Equals("3"))
					{
						result = Selbera.Comm.Devices.APC2.Data.ScreenSize.Szie1024X600;
						return true;
					}
				}
				result = Selbera.Comm.Devices.APC2.Data.ScreenSize.UnKnow;
				return false;
			}), out output);
			return output;
		}

        #region Read / Write file subs
        public bool ReadFile(string fileName_)
        {
            // The timeout is raised to 10000 for the transfer and set to 5000 at the end, whatever
            // it was before.
            this.vi.SetTimeOut(10000);
            this.vi.SendScpi("::MEM:FIL:MES " + fileName_ + "\n");
            // Waits through vi.Delay after naming the file, then sleeps the thread after the read
            // request. This gives the device about two seconds before the status check.
            this.vi.Delay(1100);
            this.vi.SendScpi("::MEM:READ?\n");
            Thread.Sleep(1000);
            // Success is judged only by the status reply containing "+0,No error".
            bool result = this.vi.Query("::MEM:FIL:MES?\n").Contains("+0,No error");
            this.vi.SetTimeOut(5000);
            return result;
        }

        public bool WriteFileReq(string fileName_)
        {
            // Succeeds when the reply matches the regex: a month/day/two-digit-year stamp with a
            // time of hours, minutes and seconds, or the alternative branch. The DateTime
            // parameter is not read by the check lambda, and its out value is discarded.
            return this.vi.CheckOperateTaskSuccessWitInfo<DateTime>(":MEM:WRIT:REQ " + fileName_, this.delayForSet, new AnalyseReturnValueHandler_Check<DateTime>((string[] returnValue, DateTime parameter) => Regex.IsMatch(returnValue[0], "^([1|3|5|7|8]|10|12)/([1-9]|[12]\\d|30|31)/(\\d){2} ([0-5]\\d):([0-5]\\d):([0-5]\\d)|^(([2468][048]|[13579][26]|000)-02-29)$")), new DateTime(), out _);
        }

        public bool WriteFile(string fileName_)
        {
            // The observer settings are saved before SetObsOff so that SetObsOnWithClear can
            // restore them after the write.
            int obsQ = this.vi.obsQOn;
            int obsEsr = this.vi.obsEsrOn;
            this.vi.SetObsOff();
            this.vi.SetTimeOut(2000);
            // The timeout is set to 2000 and then to 10000. The value returned by this second call
            // is the one restored at the end.
            int timeout = this.vi.SetTimeOut(10000);
            this.vi.SendScpi(":MEM:WRIT " + fileName_ + "\n");
            string str;

            int tries = 0;
            // Polls the status up to 100 times, 50 ms apart, and stops early once the reply
            // contains "+0,No error".
            do
            {
               
                this.vi.SendScpi("MEM:MES?\n");
                str = this.vi.Query("++read eoi");
                if (str.Contains("+0,No error"))
                    break;
                ++tries;
                this.vi.Delay(50);
            }
            while (tries < 100);

            this.vi.SetTimeOut(timeout);
            this.vi.SetObsOnWithClear(obsQ, obsEsr);
            // The final reply decides the result, so running out of polls returns false.
            return str.Contains("+0,No error");
        }

        public bool DeleteFile(string fileName_)
        {
            // Sends the delete command with the file name appended unquoted.
            return this.vi.Operate(":MEM:DEL " + fileName_);
        }
        #endregion

        public ResultValue<string[]> GetEventHistory(bool isClear, bool checkSuccess)
		{
			// When the cache is non-empty and checkSuccess is true, the cached history is returned
			// split on newlines, and the device is not queried.
			if (!string.IsNullOrEmpty(DeviceEventHistoryHelper.DeviceEventHistory) && checkSuccess)
			{
                ResultValue<string[]> result = new ResultValue<string[]>(OperateState.Success, "操作成功", DeviceEventHistoryHelper.DeviceEventHistory.Split(new char[]
				{
					'\n'
				}));
				if (isClear)
				{
					this.ClearEventHistory();
				}
				return result;
			}

            ResultValue<string[]> output;
			// The device query runs inside waitForResultCaller.Wait, which supplies the given
			// Error state and message when the communication resource cannot be held.
			if (
				this.waitForResultCaller.Wait<ResultValue<string[]>>(new WaitForResultCallerHandler<ResultValue<string[]>>((out ResultValue<string[]> result) =>
				{
					ResultValue<string[]> resultValue = this.vi.QueryValue<string[]>(":SYSTEM:SMI:HIST?", this.delayForSet, new AnalyseReturnValueHandler<string[]>((string[] returnValue, out string[] result2) =>
					{
						string[] array = returnValue[0].Split(new char[]
						{
							'\n'
						});
						// Split always returns at least one element, so any reply, even an empty
						// one, passes this check.
						if (array.Length != 0)
						{
							result2 = array;
							return true;
						}
						result2 = null;
						return false;
					}));
					if (resultValue.State == OperateState.Success)
					{
						// Only the first element of the parsed array is stored in the cache, and
						// that element is split on newlines again for the result.
						DeviceEventHistoryHelper.DeviceEventHistory = resultValue.Value[0];
						result = new ResultValue<string[]>(OperateState.Success, "操作成功", DeviceEventHistoryHelper.DeviceEventHistory.Split(new char[]
						{
							'\n'
						}));
						return true;
					}
					// A failed query yields a Fail result with a null value, and the cache is left
					// unchanged.
					result = new ResultValue<string[]>(OperateState.Fail, "通信相应失败", null);
					return false;
				}), out output, OperateState.Error, "未能持有通信资源"))
			{
				if (isClear)
				{
					this.ClearEventHistory();
				}
				// Turns the fetched lines into error codes, using the MelvoNor_7M model and the
				// task IDs, group indexes and instruments currently held by
				// DeviceIdentiferManager. It uses the lines returned above, so the optional clear
				// does not affect them.
				DeviceEventHistoryHelper.ChangeStringsToErrerCodes(output.Value, DeviceModelEnum.MelvoNor_7M, DeviceIdentiferManager.TaskIDs.ToArray<int>(), DeviceIdentiferManager.TaskGroupIndexes.ToArray<int>(), DeviceIdentiferManager.Instruments.ToArray<int>(), 0);
				return output;
			}
            // This path is reached when Wait returns false; it returns a fresh Error result
            // instead of Wait's output.
            return new ResultValue<string[]>(OperateState.Error, "未能持有通信资源", null);
		}

		/// <summary>
		/// Sends the clear command while holding the communication resource. The cached history is
		/// dropped only on the branch where Wait returns true.
		/// </summary>
		public bool ClearEventHistory()
		{
			if (this.waitForResultCaller.Wait<bool>(() => this.vi.Operate(":SYSTEM:SMI:HIST:CLEAR"), false))
			{
				DeviceEventHistoryHelper.DeviceEventHistory = null;
				return true;
			}
			return false;
		}
		#endregion
        public bool QueryWithStates(string queryCommandContent, out string queryResult, bool waitSTB, bool waitOpc, bool waitOpcEchoFalg, DevIDQueryTimeSection timeSectionName, IntPtr conectMsgWnd = default(IntPtr))
        {
            // An empty or null command returns false at once, with an empty result and no device
            // traffic.
            if (string.IsNullOrEmpty(queryCommandContent))
            {
                queryResult = string.Empty;
                return false;
            }

            int localStatus = 0;
            int remoteStatus = 0;

            // With a window handle, the current local and remote connection statuses are saved.
            // Status 3 is set for the duration of the query, and the saved values are written back
            // afterwards.
            if (conectMsgWnd != IntPtr.Zero)
            {
                LABDataHelper.GetConectInfo(conectMsgWnd, out localStatus, out remoteStatus);
                LABDataHelper.ChangeConnect(conectMsgWnd, 3, this.vi.Name, 0);
            }
            // The delay comes from IdQueryDelay for the given time section. The three wait flags
            // are passed through to vi.Query unchanged.
            bool result = this.vi.Query(queryCommandContent, out queryResult, IdQueryDelay.Get(timeSectionName), true, waitSTB, waitOpc, waitOpcEchoFalg);
            // A reply of a single space is treated as failure even when vi.Query reported success.
            if (queryResult.Equals(" "))
            {
                result = false;
            }
            if (conectMsgWnd != IntPtr.Zero)
            {
                LABDataHelper.ChangeConnect(conectMsgWnd, localStatus, this.vi.Name, remoteStatus);
            }
            return result;
        }
        #endregion
    }
}
