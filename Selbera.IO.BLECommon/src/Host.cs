using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selbera.Comm.Core;
using Selbera.Comm.Core.Data;

namespace Selbera.IO.BLECommon
{
    /// <summary>
    /// A BLE central on the host (a dongle or the system radio) that scans for and connects to
    /// stations.
    /// </summary>
    public interface IHostBLEDevice
    {
        IList<BLEStation> GetScanedStations();

        ICommClient ConnectAndOpenDefaultCharacteristic(BLEStation station, BLECommSettings settings);
    }

    public static class AsyncToSyncHelper
    {
        /// <summary>
        /// Runs an asynchronous call and waits for it; default(TResult) when it has not finished
        /// within millisecondsTimeout (it is left running) or it failed.
        /// </summary>
        public static TResult AsyncToSync<T1, T2, T3, T4, TResult>(Func<T1, T2, T3, T4, Task<TResult>> func, T1 arg1, T2 arg2, T3 arg3, T4 arg4, int millisecondsTimeout)
        {
            Task<TResult> task = Task.Run(() => func(arg1, arg2, arg3, arg4));
            try
            {
                return task.Wait(millisecondsTimeout) ? task.Result : default(TResult);
            }
            catch (AggregateException)
            {
                return default(TResult);
            }
        }
    }
}
