using System.Linq;
using System;
using System.Collections.Generic;
using Selbera.Domain;
using Selbera.Domain.Mechanics;

namespace Selbera.Comm.Devices
{
  /// <summary>Process variable of a HART transmitter; the number is the one the command carries.</summary>
  public enum HartProcessItem
  {
    PV = 0,
    AO = 1,
    Percent = 2,
    CA = 3,
    all = 4,
  }

  /// <summary>Process values of a HART transmitter.</summary>
  public class HartProcessValue
  {
    public Pressure PV { get; set; }
    public double AO { get; set; }
    public double Percent { get; set; }
    public double CA { get; set; }

    public static HartProcessValue Empty
    {
      get { return new HartProcessValue { PV = new Pressure(double.NaN, Unit.unknown), AO = double.NaN, Percent = double.NaN, CA = double.NaN }; }
    }
  }

  /// <summary>Model of a pressure controller, as its model query reports it.</summary>
  public enum DeviceModel
  {
    Unknown,
    BP,
    LLP,
    MPC820_S,
    MPC820_D,
    MPC820_B,
    MPC836_D,
    MPC836_T,
    MPC822_D,
    MPC822_S,
    MPC822_B,
    MPC770S_D,
    MPC770S_S,
    MPC770S_B,
    MPC770C_B,
    MPC770C_D,
    ONE_MODULE_OF_LIQUID,
    TWO_MODULE_OF_LIQUID,
    ONE_MODULE_OF_GAS,
    ONE_MODULE_OF_HIGH_GAS,
    ONE_MODULE_OF_5M,
    ONE_MODULE_OF_7C,
    TWO_MODULE_OF_60C,
    TWO_MODULE_OF_OTHER,
  }

  /// <summary>
  /// Pressure unit codes of the HART transmitter commands, by controller model (BP: barometric,
  /// LLP: low pressure; others take all).
  /// </summary>
  public static class UnitIDConverter
  {
    public static readonly Dictionary<Unit, int> UnitCodeDictionary = Codes("inH2O", 1, "inHg", 2, "ftH2O", 3, "mmH2O", 4, "mmHg", 5, "psi", 6, "bar", 7, "mbar", 8, "Pa", 11, "kPa", 12, "torr", 13, "atm", 14, "MPa", 237, "hPa", 238);
    /// <summary>Codes of the ConST ":W:OUNIT:" command, as sent.</summary>
    public static readonly Dictionary<Unit, string> UnitStringDictionary = Codes("Pa", 1, "kPa", 2, "MPa", 3, "mbar", 4, "bar", 5, "psi", 6, "mmH2O", 7, "mmHg", 8, "kgf/cm2", 10, "inH2O", 11, "inHg", 12).ToDictionary(c => c.Key, c => c.Value.ToString());
    public static readonly Dictionary<Unit, int> UnitCodeDictionary_BP = Codes("inHg", 2, "mmHg", 5, "psi", 6, "mbar", 8, "kPa", 12, "hPa", 238);
    public static readonly Dictionary<Unit, int> UnitCodeDictionary_LLP = Codes("inH2O", 1, "mmH2O", 4, "mbar", 8, "Pa", 11, "kPa", 12);

    private static Dictionary<Unit, int> Codes(params object[] symbolsAndCodes)
    {
      var codes = new Dictionary<Unit, int>();
      for (int i = 0; i < symbolsAndCodes.Length; i += 2)
      {
        Unit unit;
        if (PressureUnit.TryParse((string)symbolsAndCodes[i], out unit)) codes[unit] = (int)symbolsAndCodes[i + 1];
      }
      return codes;
    }
  }

  internal static unsafe class Win32
  {
    public static void memcpy(void* destination, void* source, int count)
    {
      Buffer.MemoryCopy(source, destination, count, count);
    }
  }
}
