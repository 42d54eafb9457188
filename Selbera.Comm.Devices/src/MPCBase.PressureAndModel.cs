namespace Selbera.Comm.Devices
{
    using System;
    using System.IO.Ports;
    using System.Net;
    using Selbera.Comm.Commander;
    using Selbera.Comm.Data.Common;
    using Selbera.Comm.Core;
    using Selbera.Domain;
    using Selbera.Domain.Mechanics;

    public partial class MPCBase
    {
        public MPCBase(ICommClient commClient) : base(commClient)
        {
        }

        /// <summary>
        /// Builds a serial client from the port settings, then goes through the ICommClient
        /// constructor.
        /// </summary>
        public MPCBase(string portName, int baudRate, int dataBits, StopBits stopBits, Parity parity)
            : this(CommBuilder.CreateCommClient(new SerialCommSettings(portName, baudRate, dataBits, stopBits, parity)))
        {
        }

        /// <summary>
        /// The same for a socket; the third SocketCommSettings argument is passed as true.
        /// </summary>
        public MPCBase(IPAddress address, int port)
            : this(CommBuilder.CreateCommClient(new SocketCommSettings(address, port, true)))
        {
        }

        /// <summary>The measured pressure; the answer is "value,unit".</summary>
        public iResponse<Pressure> GetPressure()
        {
            AnalyseReturnValueHandler<Pressure> handler = delegate(string[] returnValue, out Pressure result)
            {
                // Set first, so every failed parse hands back Pressure.Empty.
                result = Pressure.Empty;
                // An answer such as "101.325,kPa". Fields past the second are ignored, and a unit
                // that is not a pressure unit fails the parse.
                string[] fields = returnValue[0].Split(',');
                double value;
                Unit unit;
                if (fields.Length < 2 || !iAnalyzer.ICStringToDouble(fields[0], out value) || !PressureUnit.TryParse(fields[1], out unit))
                    return false;
                result = new Pressure(value, unit);
                return true;
            };
            return OnExecute(handler, "MEASure:PRESsure?");
        }

        /// <summary>The pressure range; the answer is "lower,upper,unit".</summary>
        public iResponse<PressureRange> GetPressureRange()
        {
            AnalyseReturnValueHandler<PressureRange> handler = delegate(string[] returnValue, out PressureRange result)
            {
                result = PressureRange.Empty;
                // An answer such as "0,700,kPa"; lower and upper are taken in the order sent.
                string[] fields = returnValue[0].Split(',');
                double lower, upper;
                Unit unit;
                if (fields.Length < 3 || !iAnalyzer.ICStringToDouble(fields[0], out lower) || !iAnalyzer.ICStringToDouble(fields[1], out upper)
                    || !PressureUnit.TryParse(fields[2], out unit))
                    return false;
                result = new PressureRange(lower, upper, unit);
                return true;
            };
            return OnExecute(handler, "SENSe:PRESsure:RANGe?");
        }

        /// <summary>The serial number of the *IDN? answer.</summary>
        public iResponse<string> GetSerialNumber()
        {
            return GetCode();
        }

        /// <summary>The model number, one of DeviceModel.</summary>
        public iResponse<DeviceModel> GetDeviceModel()
        {
            AnalyseReturnValueHandler<DeviceModel> handler = delegate(string[] returnValue, out DeviceModel result)
            {
                int model;
                // A number that is not a DeviceModel member fails and gives Unknown, the same as
                // an answer that is not a number.
                bool ok = int.TryParse(returnValue[0].Trim(), out model) && Enum.IsDefined(typeof(DeviceModel), model);
                result = ok ? (DeviceModel)model : DeviceModel.Unknown;
                return ok;
            };
            return OnExecute(handler, "DIAGnostic:MODel?");
        }
    }
}
