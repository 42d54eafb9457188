/*
 * Base class for a device data picker. It holds the shared collection state: running flags, baud
 * rate, record IDs, timestamps, the last picked and logged rows, and a row buffer with its lock.
 * It also offers virtual hooks for start, stop, reading, logging and device events, and most of
 * these are empty or return fixed values for a subclass to replace. The members with working logic
 * are these: the three IsRecord checks read hide flags from system settings, the BaudRate setter
 * raises baudrateChanged, and SetInitPickPara resets the measurement state. The DelayTime
 * overloads sleep in short random steps, CallWithTimeout bounds how long an action may run, and
 * AsyncWrite appends a row under BufferLockObject.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using System.Collections.Generic;
using BrareLia.Configuration;
using BrareLia.Model;
using BrareLia.BizLogic;
using BrareLia.DataAccess;
using BrareLia.Module;
using BrareLia.Base;
using Selbera.Comm.Core;
using BrareLia.IOComm;
using Selbera.Comm.Devices;

namespace BrareLia
{
    public class DataPickerBase : IDisposable
    {
        public virtual bool IsRecordTemperature()
        {
            // Recording temperature is the inverse of the IsTemperatureHidden setting: only a
            // value equal to TRUE, in any letter case, hides it, so any other text turns recording
            // on.
            bool bRet = SystemSet.Instance["IsTemperatureHidden"].ToUpper().Equals("TRUE") ? true : false;
            return !bRet;
        }

        public virtual bool IsRecordAtm()
        {
            // Same rule as the temperature check, read from the IsAtmHidden setting.
            bool bRet = SystemSet.Instance["IsAtmHidden"].ToUpper().Equals("TRUE") ? true : false;
            return !bRet;
        }

        public virtual bool IsRecordElectricity()
        {
            // Same rule again, read from the IsElectricityHidden setting.
            bool bRet = SystemSet.Instance["IsElectricityHidden"].ToUpper().Equals("TRUE") ? true : false;
            return !bRet;
        }

        /// <summary>
        /// 判断是否停止
        /// </summary>
        public virtual bool Running { get; set; }

        /// <summary>
        /// 当前线程数据采集状态
        /// </summary>
        public virtual bool IsStop { get; set; }

        /// <summary>
        /// 判断串口是否掉线
        /// </summary>
        public virtual bool IsStopLogOffline { get; set; }

        /// <summary>
        /// 判断日志是否以计量器现有名称进行记录
        /// </summary>
        public virtual bool IsRecordName { get; set; }

        /// <summary>
        /// Starts at 9600. The setter below only raises baudrateChanged on a real change, so
        /// assigning the current rate again leaves the flag untouched.
        /// </summary>
        private int _BaudRate = 9600;
        /// <summary>
        /// 修改波特率
        /// </summary>
        public virtual int BaudRate
        {
            get
            {
                return this._BaudRate;
            }
            set
            {
                if (this._BaudRate == value)
                    return;
                this._BaudRate = value;
                // This class never clears the flag; it stays set until some other code resets it.
                this.baudrateChanged = true;
            }
        }

        /// <summary>
        /// 通讯丢失时次数（HPC/DPC2/TAU）
        /// </summary>
        public virtual int Count { get; set; }

        /// <summary>
        /// 测量计数
        /// </summary>
        public virtual int MeasureID { get; set; }

        public virtual string Marker { get; set; }

        /// <summary>
        /// 记录ID
        /// </summary>
        public virtual string RecordID { get; set; }
        /// <summary>
        /// 记录名称
        /// </summary>
        public virtual string RecordName { get; set; }

        /// <summary>
        /// 开始采集的时间,与开始采集的时间不同，可以根据采集的实时值对时
        /// </summary>
        public virtual DateTime StartDateTime { get; set; }

        /// <summary>
        /// 开始记录的时间
        /// </summary>
        public virtual DateTime StartLogDateTime { get; set; }

        /// <summary>
        /// 上次采集时间
        /// </summary>
        public virtual DateTime LastPickDateTime { get; set; }
        /// <summary>
        /// 上次记录时间
        /// </summary>
        public virtual DateTime LastLogDateTime { get; set; }

        /// <summary>
        /// 检查通道是否连接和记录状态状态的线程
        /// </summary>
        public virtual Thread CheckChannelAndStartedStateThread { get; set; }

        /// <summary>
        /// 读取压力值的线程
        /// </summary>
        public virtual Thread ReadingValueThread { get; set; }

        /// <summary>
        /// 更新界面线程
        /// </summary>
        public virtual Thread UpdateUIThread { get; set; }

        /// <summary>
        /// 数据采集线程
        /// </summary>
        public virtual Thread CollectDataThread { get; set; }

        /// <summary>
        /// 前一次记录的压力值
        /// </summary>
        public virtual BufferPressureData LastLogData { get; set; }

        /// <summary>
        /// 前一次采集的压力值
        /// </summary>
        public virtual BufferPressureData LastPickData { get; set; }

        public virtual bool unitChanged { get; set; } = false;

        public virtual CollectionSetting CollectSetting { get; set; }

        public virtual bool baudrateChanged { get; set; } = false;

        /// <summary>
        /// Lock object used by AsyncWrite. Any reader of BufferPressureRows must take the same
        /// object so it does not race the appends.
        /// </summary>
        public virtual object BufferLockObject { get; set; } = new object();

        public virtual ChartStyle ChartStyle { get; set; }
        = ChartStyle.AutoScale;

        /// <summary>
        /// 计量器的值
        /// </summary>
        public virtual Gauge GaugeInstance { set; get; }


        /// <summary>
        /// 启动方法实例为UI界面
        /// </summary>
        public virtual Module.UcMeterBase MeterControl { get; set; }

        public virtual Dictionary<string, List<int>> DicChartNameAndColor { get; set; }
        = new Dictionary<string, List<int>>();

        /// <summary>
        /// Rows queued by AsyncWrite, guarded by BufferLockObject; starts empty.
        /// </summary>
        public virtual List<BufferPressureData> BufferPressureRows { get; set; }
        = new List<BufferPressureData>();

        public DataPickerBase() { }

        /// <summary>
        /// 启动方法实例为UI界面
        /// </summary>
        /// <param name="ucMeter"></param>
        public DataPickerBase(UcMeterBase ucMeter) { }

        /// <summary>
        /// 设备热插拔
        /// </summary>
        public virtual void usb_OnDeviceChanged(object sender, EventArgs e) { }

        /// <summary>
        /// 串口连接状态
        /// </summary>
        public virtual void machine_CheckSerialPortConnectionEvent(CheckSerialPortConnectionEventArgs args) { }

        /// <summary>
        /// 网络变化事件
        /// </summary>
        public virtual void machine_OnNetDeviceStateChangedEvent(object sender, EventArgs e) { }

        /// <summary>
        /// 读压力值（在线程直线时执行）
        /// </summary>
        public virtual void ReadPressure() { }

        /// <summary>
        /// 测量值（在线程执行时执行压力的读取、精度的确定以及温压湿的获取）
        /// </summary>
        public virtual void ReadMeasure() { }

        /// <summary>
        /// 手动模式下读取测量值（在线程执行时添加根据测点数量与值方法）
        /// </summary>
        public virtual void AdvanceReadMeasure() { }

        /// <summary>
        /// 循环模式下读取测量值（在线程执行时添加根据测点数量与值方法）
        /// </summary>
        public virtual void CycleReadMeasure() { }

        /// <summary>
        /// 更新测点的值
        /// </summary>
        /// <param name="isExist"></param>
        public virtual bool UpdateMeasureValue(bool isExist) { return true; }

        /// <summary>
        /// 暂缓，与间隔的区别
        /// </summary>
        public virtual void PauseOrDelay() { }

        /// <summary>
        /// 对准逻辑（在线程执行时添加根据测点数量与值方法）
        /// </summary>
        public virtual bool AdjustLogic() { return true; }

        /// <summary>
        /// 掉线后再次连接在线（在线程执行时添加根据测点数量与值方法）
        /// </summary>
        public virtual bool OfflineToOnline() { return true; }

        /// <summary>
        /// 重读三个和理论压力（在线程执行时添加根据测点数量与值方法）
        /// </summary>
        public virtual bool ReCollectData() { return true; }

        /// <summary>
        /// 测量时保存（在线程执行时添加根据测点数量与值方法）（非报告保存，报告为自动保存，纸质报告已经没有用处，只有电子报告）
        /// </summary>
        public virtual void SaveMeasureValue() { }

        /// <summary>
        /// 测量时数据点的对准（在线程执行时添加根据测点数量与值方法）
        /// </summary>
        public virtual void DisplayMeasureChar() { }

        /// <summary>
        /// 设备替换
        /// </summary>
        /// <param name="serialNumber">序列码</param>
        public virtual bool ReplaceMeter(string serialNumber) { return true; }

        /// <summary>
        /// 设备处理
        /// </summary>
        public virtual void DeviceChange() { }

        /// <summary>
        /// The default ignores the time and returns an empty row.
        /// </summary>
        public virtual BufferPressureData GetData(DateTime current) { return new BufferPressureData(); }

        /// <summary>
        /// 数据记录
        /// </summary>
        public virtual void Log() { }

        /// <summary>
        /// 启动测量
        /// </summary>
        public virtual void Start() { }

        /// <summary>
        /// 停止测量
        /// </summary>
        public virtual bool Stop() { return true; }

        /// <summary>
        /// 保留测点信息
        /// </summary>
        public virtual void SetInitPickPara()
        {
            // Zeroing MeasureID and clearing both last rows makes the next logging pass start
            // without any earlier reference row.
            MeasureID = 0;
            LastLogData = null;
            LastPickData = null;
        }

        /// <summary>
        /// 安全移除设备线程
        /// </summary>
        public virtual void Dispose() { }

        /// <summary>
        /// 修改波特率
        /// </summary>
        public virtual void ModifyBaudRate() { }

        /// <summary>
        /// The default factor is zero, so anything multiplied by it comes out zero unless a
        /// subclass overrides this.
        /// </summary>
        public virtual decimal GetCustomUnitFactor() { return decimal.Zero; }

        /// <summary>
        /// The default returns a new empty list, not the buffered rows.
        /// </summary>
        public virtual List<BufferPressureData> SyncReadBuffer() { return new List<BufferPressureData>(); }

        virtual public void StorageChannelData(Gauge gauge, List<BufferPressureData> buffer, ref int errorCount) { }

        /// <summary>
        /// 延时
        /// </summary>
        public virtual void DelayTime(bool meterOffline, ref Random rand)
        {
            // Offline waits longest: up to 10 sleeps of 40 to 49 ms each, since Random.Next
            // excludes its upper bound. That totals about 400 to 490 ms.
            if (meterOffline)
            {
                for (int i = 0; i < 10; i++)
                {
                    // Checking Running before each sleep lets a stop request end the wait within
                    // one step.
                    if (!Running) { break; }
                    Thread.Sleep(rand.Next(40, 50));
                }
            }
            else if (!MeterControl.LogFlag)
            {
                // Online but not logging: up to 4 sleeps of 25 to 49 ms, about 100 to 196 ms in
                // all.
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) { break; }
                    Thread.Sleep(rand.Next(25, 50));
                }
            }
            else if (MeterControl.LogFlag && CollectSetting.TotalIntervalSeconds >= 1)
            {
                // Logging with an interval of at least one second: up to 4 sleeps of 20 to 29 ms,
                // about 80 to 116 ms. Logging with a shorter interval matches no branch and
                // returns at once.
                for (int i = 0; i < 4; i++)
                {
                    if (!Running) { break; }
                    Thread.Sleep(rand.Next(20, 30));
                }
            }
        }

        /// <summary>
        /// Sleeps Counts times, each for minvalue up to maxValue minus one ms, and returns as soon
        /// as Running is false. A Counts of zero or less returns at once. Example: Counts 3 with
        /// range 10 to 20 sleeps 30 to 57 ms in total.
        /// </summary>
        public virtual void DelayTime(Random rand, int Counts, int minvalue, int maxValue)
        {
            for (int i = 0; i < Counts; i++)
            {
                if (!Running) { return; }
                Thread.Sleep(rand.Next(minvalue, maxValue));
            }
        }

        /// <summary>
        /// Runs the action on a pool thread. On timeout that thread is aborted. If the action has
        /// not started by then, it is skipped instead.
        /// </summary>
        public virtual void CallWithTimeout(Action action, int timeoutMilliseconds)
        {
            Thread threadToKill = null;
            // The gate makes the timeout decision and the worker's start atomic. Either the worker
            // records its thread before timedOut is set and can then be aborted, or it sees
            // timedOut and returns.
            object gate = new object();
            bool timedOut = false;
            Action wrappedAction = () =>
            {
                lock (gate)
                {
                    if (timedOut) { return; }
                    threadToKill = Thread.CurrentThread;
                }
                action();
            };

            // BeginInvoke runs the wrapper on a thread-pool thread. On a successful wait,
            // EndInvoke rethrows any exception the action threw.
            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                wrappedAction.EndInvoke(result);
            }
            else
            {
                lock (gate)
                {
                    timedOut = true;
                    if (threadToKill != null) { threadToKill.Abort(); }
                }
            }
        }

        public virtual void AsyncWrite(BufferPressureData data)
        {
            // The lock serialises concurrent writers so appends to the shared list do not
            // interleave.
            lock (BufferLockObject)
            {
                BufferPressureRows.Add(data);
            }
        }
    }
}
