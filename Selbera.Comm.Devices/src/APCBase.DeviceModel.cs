using System;
using System.Collections.Generic;
using Selbera.Comm.Commander;
using Selbera.Comm.Commander.ConST;
using Selbera.Comm.Core;

namespace Selbera.Comm.Devices
{
  public partial class APCBase
  {
    public APCBase(ICommClient commClient, int address) : base(commClient, address)
    {
    }

    /// <summary>Reads the model number (OXMODEL).</summary>
    public iResponse<DeviceModel> GetDeviceModel()
    {
      const string Kind = "OXMODEL";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      // There are RetryCount + 1 tries with a sleep between them and none after the last;
      // RetryCount 2 gives 3 tries and 2 sleeps.
      for (int i = 0; ; i++)
      {
        var result = this.Execute(RWMark.R, Kind);
        // Every raw result, including failed tries, is returned with the response.
        buff.Add(result);
        string resu;
        if (this.AnalyseResult(out resu, out err, result, Kind, 4, 3))
        {
          int model;
          // The answer must parse to a defined DeviceModel value; otherwise the try fails with
          // Fault3001 and is repeated.
          if (Int32.TryParse(resu, out model) && Enum.IsDefined(typeof(DeviceModel), model))
            return new iResponse<DeviceModel>(buff, (DeviceModel)model);
          err = iErrorCode.Fault3001;
        }
        if (i >= this.RetryCount)
          break;
        System.Threading.Thread.Sleep(this.RetryTimeSpan);
      }
      // The error reported is the one from the last try.
      return new iResponse<DeviceModel>(buff, err);
    }

    /// <summary>Returns the instrument to its desktop (ODESKTOP).</summary>
    public iResponse GoBackToDesktop()
    {
      return OnExecuteCheckError("ODESKTOP");
    }
  }
}
