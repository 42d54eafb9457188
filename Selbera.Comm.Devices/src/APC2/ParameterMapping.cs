/*
 * Converts between the APC2 pressure and electrical enums and the digit strings, index numbers and
 * letter codes used for them. Index, status and parsing methods never throw and fall back to a
 * fixed default on unknown input. The two control-letter methods instead throw
 * ArgumentOutOfRangeException. Every string comparison is exact and case-sensitive, so input with
 * padding or lower case counts as unknown.
 */
using System;

using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices.APC2.Data;
using Selbera.Comm.Devices.APC2.Task;
using Selbera.Comm.Devices.APC2.Task.Serialization;
using Selbera.Comm.Devices.APC2.Task.Serialization.XFerFunction;
using Selbera.Comm.Devices.APC2.Task.Types;

namespace Selbera.Comm.Devices.APC2
{
   public static class ParameterMapping
   {
       /// <summary>
       /// Maps each pressure model to a fixed index from 0 to 8, the same numbering
       /// String2PressureModel parses, so String2PressureModel("3") gives InterLowPressure and that
       /// maps back to 3. An unlisted value gets 0, so it cannot be told apart from AllPressure.
       /// </summary>
       public static int PressureModel2Index(PressureModel pressureModelType)
       {
           switch (pressureModelType)
           {
               case PressureModel.AllPressure:
                   return 0;
               case PressureModel.ControllerModule:
                   return 1;
               case PressureModel.InterHighPressure:
                   return 2;
               case PressureModel.InterLowPressure:
                   return 3;
               case PressureModel.ExternalAPressure:
                   return 4;
               case PressureModel.ExternalBPressure:
                   return 5;
               case PressureModel.PositivePressure:
                   return 6;
               case PressureModel.NegativePressure:
                   return 7;
               case PressureModel.AtmosPressure:
                   return 8;
               default:
                   return 0;
           }
       }

       public static PressureModel String2PressureModel(string pressureModelIndexString)
       {
           // Only the single digits "0" to "8" match. Values such as " 3", "03", null or "9" all
           // reach the default and come back as AllPressure rather than failing.
           switch (pressureModelIndexString)
           {
               case "0":
                   return PressureModel.AllPressure;
               case "1":
                   return PressureModel.ControllerModule;
               case "2":
                   return PressureModel.InterHighPressure;
               case "3":
                   return PressureModel.InterLowPressure;
               case "4":
                   return PressureModel.ExternalAPressure;
               case "5":
                   return PressureModel.ExternalBPressure;
               case "6":
                   return PressureModel.PositivePressure;
               case "7":
                   return PressureModel.NegativePressure;
               case "8":
                   return PressureModel.AtmosPressure;
               default:
                   return PressureModel.AllPressure;
           }
       }

       /// <summary>
       /// Only the four models that have a control letter are handled. Every other model, including
       /// AllPressure and ControllerModule, skips the switch and reaches the throw below.
       /// </summary>
       public static string PressureModel2ControlModelString(PressureModel pressureModelType)
       {
           switch (pressureModelType)
           {
               case PressureModel.InterHighPressure:
                   return "H"; 
               case PressureModel.InterLowPressure:
                   return "L"; 
               case PressureModel.ExternalAPressure:
                   return "A"; 
               case PressureModel.ExternalBPressure:
                   return "B"; 
           }

          throw new ArgumentOutOfRangeException("pressureModelType", pressureModelType,
                                                 string.Format("Only {0}/{1}/{2}/{3} are allowed.",
                                                               PressureModel.InterHighPressure,
                                                               PressureModel.InterLowPressure,
                                                               PressureModel.ExternalAPressure,
                                                               PressureModel.ExternalBPressure));
       }

       public static PressureModel ControlModelString2PressureModel(string controlModelString)
       {
           // "A-CTRL" and "B-CTRL" are accepted as aliases, so the mapping is not one-to-one:
           // "A-CTRL" gives ExternalAPressure, which PressureModel2ControlModelString turns back
           // into "A". Lower-case letters and null match no case and throw.
           switch (controlModelString)
           {
               case "H":
                   return PressureModel.InterHighPressure; 
               case "L":
                   return PressureModel.InterLowPressure; 
               case "A":
                   return PressureModel.ExternalAPressure;
               case "B":
                   return PressureModel.ExternalBPressure;

               case "A-CTRL":
                   return PressureModel.ExternalAPressure;
               case "B-CTRL":
                   return PressureModel.ExternalBPressure;
           }

          throw new ArgumentOutOfRangeException("controlModelString", controlModelString, "Only H/L/A/B are allowed.");
       }

       /// <summary>
       /// Value gives 0. Display and any other status give 1, so an unknown status is treated like
       /// Display.
       /// </summary>
       public static int CommandUnitStatus2Index(CommandUnitStatus commandUnitStatus)
       {
           switch (commandUnitStatus)
           {
               case CommandUnitStatus.Value:
                   return 0;
               case CommandUnitStatus.Display:
                   return 1;
               default:
                   return 1;
           }
       }

       public static PressureControlMode String2PressureControlMode(string pressureControlModeString)
       {
           // Only the exact upper-case words match. Anything else, including "vent" or null, gives
           // Unknown rather than throwing, so callers must check for Unknown themselves.
           switch(pressureControlModeString)
           {
               case "VENT":
                   return PressureControlMode.Vent;
               case "MEASURE":
                   return PressureControlMode.Measure;
               case "CONTROL":
                   return PressureControlMode.Control;
               case "EXHAUST":
                   return PressureControlMode.Exhaust;
               default:
                   return PressureControlMode.Unknown;
           }
       }

       public static ElectricMeasureFunction String2ElectricMeasureFunction(string electricMeasureFunctionString)
       {
           // The codes start at "1", unlike the pressure codes, which start at "0". "0", an empty
           // string, null or any other value gives NONE.
           switch (electricMeasureFunctionString)
           {
               case "1":
                   return ElectricMeasureFunction.CURR;
               case "2":
                   return ElectricMeasureFunction.VOL;
               case "3":
                   return ElectricMeasureFunction.MVOL;
               case "4":
                   return ElectricMeasureFunction.SW;
               case "5":
                   return ElectricMeasureFunction.HART;
               case "6":
                   return ElectricMeasureFunction.PA;
               default:
                   return ElectricMeasureFunction.NONE;               
           }
       }

       public static ElectricSourceFunction String2ElectricSourceFunction(string electricSourceFunctionString)
       {
           // Only "1" to "3" are recognised, and any other string gives None.
           switch (electricSourceFunctionString)
           {
               case "1":
                   return ElectricSourceFunction.mA;
               case "2":
                   return ElectricSourceFunction.V;
               case "3":
                   return ElectricSourceFunction.V2;
               default:
                   return ElectricSourceFunction.None;
           }
       }
   }
}
