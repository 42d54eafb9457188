/*
 * Sends named text commands to a device through the inherited Execute and AnalyseResult, and turns
 * the replies into typed responses. The commands cover HART transmitter process values, the unit
 * and identity fields, zeroing and auto-zero switches, and stored test tasks that are counted,
 * read, deleted and uploaded. Most methods run the same loop: send, append the raw iResult to a
 * buffer, and parse; on failure they sleep RetryTimeSpan and try again until RetryCount extra
 * attempts are used, then return the buffer with the result or the last error. Some methods chain
 * others: process values read the unit through GetPVUnit first, setting the unit reads the device
 * model to pick a code table, and the manufacturer lookup reuses the identity read. Task reads
 * switch the client to ISO-8859-1 and copy the reply bytes into a struct, while uploads serialize
 * a struct, append a sum checksum and send it in 45-byte Base64 chunks.
 */
using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;

using Selbera.Domain;
using Selbera.Comm;
using Selbera.Comm.Core;
using Selbera.Comm.Commander;
using Selbera.Comm.Commander.ConST;
using Selbera.Comm.Data;
using Selbera.Comm.Data.APC;
using Selbera.Domain.Mechanics;
using Selbera.Comm.Data.Common;
using Selbera.Comm.Devices;
using Selbera.Comm.Devices.Interface;


namespace Selbera.Comm.Devices
{

  /// <summary>
  /// 压力控制器类 – APC及APC_LP共享
  /// </summary>
  /// <remarks>创建：2010.02.26</remarks>
  public partial class APCBase : ConSTBaseDevice,
                ///<summary>查询设备版本号</summary>
                IVersionReadable,
                ///<summary>查询设备版本号(字符串形式)</summary>
                IVersionStringReadable,
                ///<summary>读设备型式</summary>
                IDevTypeModifiable,
                ///<summary>写设备序列号</summary>
                ISerialNumberModifiable,
                ///<summary>写设备GUID</summary>
                IDevGUIDModifiable,
                ///<summary>写生产日期</summary>
                IManufactureDateModifiable,
                ///<summary>写当前系统日期和时间</summary>
                ISystemDateTimeModifiable,
                ///<summary>连续传送</summary>
                IContinuousUploadable,
                ///<summary>锁定面板</summary>
                IKeyboardLockable,
                ///<summary>重启设备</summary>
                IRestartable,
                ///<summary>读设备测量值及单位</summary>
                IPressureMeasurementReadable,
                ///<summary>读设备测量值及单位（自动消息）</summary>
                IPressureControllerDataReadable_PressureData,
                ///<summary>读设备测量值及单位、系统集中状态</summary>
                IPressureControllerDataReadable_AllData,
                ///<summary>读设备压力量程实际值</summary>
                IPressureRangeReadable,
                ///<summary>读设备压力量程实际值及单位</summary>
                IPressureRangeDetailedInfoReadable,
                ///<summary>读供应压力</summary>
                ISupplyPressureMeasurementReadable,
                ///<summary>读真空压力</summary>
                IVacuumPressureMeasurementReadable,
                ///<summary>读当地大气压</summary>
                IAtmosReadable,
                ///<summary>写设备压力单位</summary>
                IPressureUnitModifiable,
                ///<summary>校准零位</summary>
                IPressureZeroable,
                ///<summary>写设定压力值</summary>
                IPressureSetValueModifiable,
                ///<summary>写压力调节范围</summary>
                IPressureControlRangeModifiable,
                ///<summary>读压力稳态</summary>
                IPressureStableStateReadable,
                ///<summary>写压力调节模式</summary>
                IPressureControlModeModifiable,
                ///<summary>写压表类型</summary>
                IPressureTypeModifiable,
                ///<summary>写排气压力</summary>
                IVentPressureModifiable,
                ///<summary>排气</summary>
                IVentable,
                ///<summary>支持扩展通道</summary>
                IExternalPressureModuleSupportable,
                ///<summary>写测量项类型（mA输入）</summary>
                IMeasureItemChangable_mA,
                ///<summary>写测量项类型（V输入）</summary>
                IMeasureItemChangable_V,
                ///<summary>写测量项类型（开关信号）</summary>
                IMeasureItemChangable_Switch,
                ///<summary>用外供电写信号输出项（mA）</summary>
                ISourceItemChangable_mAByExternalPower,
                ///<summary>用内供电写信号输出项（mA）</summary>
                ISourceItemChangable_mAByInnerPower,
                ///<summary>查询设备测量值</summary>
                IMeasureValueReadable,
                ///<summary>查询设备测量值（mA）</summary>
                IMeasureValueReadable_mA,
                ///<summary>查询设备测量值（V）</summary>
                IMeasureValueReadable_V,
                ///<summary>查询设备测量值（开关）</summary>
                IMeasureValueReadable_Switch,
                ///<summary>设定输出值(mA)</summary>
                ISourceValueModifiable_mA,
                ///<summary>写24V输出随压力变化开关状态</summary>
                I24VStateChangable
  {
    /// <summary>
    /// 读取智能变送器(CDP)测量数据
    /// </summary>
    /// <param name="item">智能变送器(CDP)测量数据项</param>
    /// <returns>智能变送器(CDP)测量数据</returns>
    /// <remarks>创建：2010.10.26</remarks>
    public iResponse<HartProcessValue> GetHartDeviceProcessInfo(HartProcessItem item)
    {
      // The read target is this command name plus ':' and the integer value of item, so one method
      // serves a single item or, for all, one reply that carries four fields.
      const string Kind = "OHARTVARIABLE";
      // buff collects every raw iResult, including those from the unit read, so the returned
      // response shows the whole exchange with the device.
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      var hpv = HartProcessValue.Empty;

      // The unit comes from a separate read, done once before the retry loop and only when PV is
      // part of the request; if that read fails its error is returned at once and no value read is
      // sent. For AO, Percent or CA alone no unit is read.
      if (item == HartProcessItem.PV || item == HartProcessItem.all)
      {
        var unitresult = this.GetPVUnit();
        buff.AddRange(unitresult.Content);
        // The unit is stored with the placeholder value from Empty, and the value parsed later is
        // paired with it by rebuilding the Pressure from hpv.PV.Unit.
        if (unitresult.IsCorrect)
          hpv.PV = new Pressure(hpv.PV.Value, unitresult.Result);
        else
          return new iResponse<HartProcessValue>(buff, unitresult.ErrorCode);
      }

      // Retry loop: i starts at 0 and the loop breaks once i reaches RetryCount, so a RetryCount
      // of 2 gives up to three sends with a RetryTimeSpan pause between them. The other methods
      // here repeat this pattern.
      for (int i = 0; ; i++)
      {
        var result = this.Execute(RWMark.R, Kind + ":" + ((int)item).ToString());
        buff.Add(result);
        if (item != HartProcessItem.all)
        {
          string resultstr;
          // Single-item branch: one field is expected. A reply that passes AnalyseResult but does
          // not convert to a double is treated as Fault3001 and retried.
          if (this.AnalyseResult(out resultstr, out err, result, Kind, 5, 4))
          {
            var temp = Double.NaN;
            if (iAnalyzer.ICStringToDouble(resultstr, out temp))
            {
              // Only the member matching item is filled and the others stay as in Empty; a PV
              // value keeps the unit read above.
              if (item == HartProcessItem.PV)
                hpv.PV = new Pressure(temp, hpv.PV.Unit);
              else if (item == HartProcessItem.AO)
                hpv.AO = temp;
              else if (item == HartProcessItem.Percent)
                hpv.Percent = temp;
              else if (item == HartProcessItem.CA)
                hpv.CA = temp;
              return new iResponse<HartProcessValue>(buff, hpv);
            }
            else
              err = iErrorCode.Fault3001;
          }
        }
        else
        {
          string[] resu = new string[] { };
          // All-items branch: the four fields are taken in the order PV, AO, Percent, CA. All four
          // must convert, or the whole attempt counts as Fault3001.
          if (this.AnalyseResult(out resu, out err, result, Kind, 8, 4, 4))
          {
            double pvvalue = Double.NaN;
            double aovalue = Double.NaN;
            double pencent = Double.NaN;
            double caValue = Double.NaN;

            if (iAnalyzer.ICStringToDouble(resu[0], out pvvalue) &&
                iAnalyzer.ICStringToDouble(resu[1], out aovalue) &&
                iAnalyzer.ICStringToDouble(resu[2], out pencent) &&
                iAnalyzer.ICStringToDouble(resu[3], out caValue))
            {
              hpv.PV = new Pressure(pvvalue, hpv.PV.Unit);
              hpv.AO = aovalue;
              hpv.Percent = pencent;
              hpv.CA = caValue;
              return new iResponse<HartProcessValue>(buff, hpv);
            }
            else
              err = iErrorCode.Fault3001;
          }
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(RetryTimeSpan);
      }
      // After the last attempt, the error from that attempt is returned together with whatever hpv
      // holds, which for PV already includes the unit.
      return new iResponse<HartProcessValue>(buff, err, hpv);
    }
    /// <summary>
    /// 读取智能变送器(CDP)压力测量值单位
    /// </summary>
    /// <returns>智能变送器(CDP)压力测量值单位</returns>
    /// <remarks>创建：2010.10.26</remarks>
    public iResponse<Unit> GetPVUnit()
    {
      const string Kind = "OHARTPARASET";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // Property index 0 of OHARTPARASET is read here, while SetPVUnit writes index 1 of the
        // same command.
        var result = this.Execute(RWMark.R, Kind + ":0");
        buff.Add(result);
        string resu;
        if (this.AnalyseResult(out resu, out err, result, Kind, 10, 5))
        {
          // The reply text must name a unit that PressureUnit recognises; any other text is
          // Fault3001 and is retried rather than returned.
          if (PressureUnit.IsUnit(resu))
            return new iResponse<Unit>(buff, PressureUnit.Parse(resu));
          else
            err = iErrorCode.Fault3001;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      // On failure the result slot holds PressureUnit.unknown, so callers test IsCorrect before
      // using the unit.
      return new iResponse<Unit>(buff, err, PressureUnit.unknown);
    }

    /// <summary>
    /// 写智能变送器(CDP)压力测量值单位
    /// </summary>
    /// <param name="unit">智能变送器(CDP)压力测量值单位</param>
    /// <returns><c>iResponse</c></returns>
    /// <remarks>创建：2010.10.26</remarks>
    public virtual iResponse SetPVUnit(Unit unit)
    {
      const string Kind = "OHARTPARASET";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      // unitCode stays -1 only on paths that return before the write, so the value sent is always
      // a code taken from one of the tables.
      int unitCode = -1;
      // The device model is read before anything is written because BP and LLP models use their
      // own unit-code tables; any other model uses the default table. A failed model read returns
      // its error without writing.
      var xmodelresult = this.GetDeviceModel();
      buff.AddRange(xmodelresult.Content);
      if (xmodelresult.IsCorrect)
      {
        if (xmodelresult.Result == DeviceModel.BP)
        {
          // A unit missing from the chosen table gives Fault4000 without sending a command.
          if (UnitIDConverter.UnitCodeDictionary_BP.ContainsKey(unit))
            unitCode = UnitIDConverter.UnitCodeDictionary_BP[unit];
          else
            return new iResponse<bool>(buff, iErrorCode.Fault4000, false);
        }
        else if (xmodelresult.Result ==  DeviceModel.LLP)
        {
          if (UnitIDConverter.UnitCodeDictionary_LLP.ContainsKey(unit))
            unitCode = UnitIDConverter.UnitCodeDictionary_LLP[unit];
          else
            return new iResponse<bool>(buff, iErrorCode.Fault4000, false);
        }
        else
        {
          if (UnitIDConverter.UnitCodeDictionary.ContainsKey(unit))
            unitCode = UnitIDConverter.UnitCodeDictionary[unit];
          else
            return new iResponse<bool>(buff, iErrorCode.Fault4000, false);
        }
      }
      else
        return new iResponse<bool>(buff, xmodelresult.ErrorCode, false);

      for (int i = 0; ; i++)    // 重试次数循环
      {
        // The code is sent as decimal text, as the value of OHARTPARASET:1. The write counts as
        // done only when the reply contains OK; otherwise the attempt is Fault3002 and is
        // repeated.
        var result = this.Execute(RWMark.W, Kind + ":1", unitCode.ToString());
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }

    /// <summary>
    /// 读取智能变送器(CDP)生产信息
    /// </summary>
    /// <param name="index">选择哪个生产信息（0、序列号；1、制造厂代码；2、设备代码；3、制造商；4、HART设备代码）</param>
    /// <returns>智能变送器(CDP)生产信息</returns>
    public iResponse<string> GetHartDeviceAllInfo(int index)
    {
      const string Kind = "OHARTPARASET";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      int fieldCount = 0;
      // fieldCount is the number of colon-separated fields the device returns for each index. An index
      // outside 0–4 is rejected before anything is sent.
      switch (index)
      {
        case 0:
          fieldCount = 6;
          break;
        case 1:
          fieldCount = 3;
          break;
        case 2:
          fieldCount = 6;
          break;
        case 3:
          fieldCount = 8;
          break;
        case 4:
          fieldCount = 2;
          break;
        default:
          return new iResponse<string>(buff, iErrorCode.Fault4000);
      }
      for (int i = 0; ; i++)    // 重试次数循环
      {
        var result = this.Execute(RWMark.R, Kind + ":" + index.ToString());
        buff.Add(result);
        string[] resu;
        if (this.AnalyseResult(out resu, out err, result, Kind, fieldCount + 4, 4, fieldCount))
        {
          // The parsed fields are joined back with ':' so callers get one string. For example,
          // index 4 has two fields, and fields a and b yield "a:b".
          string resul = resu[0];
          for (int v = 1; v < fieldCount; v++)
          {
            resul = resul + ":" + resu[v];
          }
          return new iResponse<string>(buff, resul);
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse<string>(buff, err);
    }
    /// <summary>
    /// 读取智能变送器(CDP)生产厂商
    /// </summary>
    /// <returns>智能变送器(CDP)生产厂商</returns>
    public iResponse<string> GetHartManufactory()
    {
      // Index 3 is the eight-field record; only its first colon-separated field is returned. On
      // failure, the error and raw replies from the underlying read are passed through.
      iResponse<string> result = this.GetHartDeviceAllInfo(3);
      if (result.IsCorrect)
      {
        string[] resul = result.Result.Split(':');
        return new iResponse<string>(result.Content, resul[0]);
      }
      else
      {
        return new iResponse<string>(result.Content, result.ErrorCode);
      }
    }

    /// <summary>
    /// 设置自动清零状态
    /// </summary>
    /// <param name="isOpen">状态</param>
    /// <returns>执行指令成功与否</returns>
    public iResponse SetAutoClearState(bool isOpen)
    {
      const string Kind = "CAUTOZEROSTAT";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();

      for (int i = 0; ; i++)    // 重试次数循环
      {
        // The flag is sent as 1 for true and 0 for false. As in the other write commands here,
        // only a reply containing OK ends the loop with success.
        var result = this.Execute(RWMark.W, Kind, isOpen ? "1" : "0");
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }

    /// <summary>
    /// 压力校零
    /// </summary>
    /// <returns>执行指令成功与否</returns>
    public iResponse SwitchZero()
    {
      const string Kind = "OCLSSWDATA";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();

      for (int i = 0; ; i++)    // 重试次数循环
      {
        // The command carries no value. Fault3002 marks a reply that parsed but lacked OK.
        var result = this.Execute(RWMark.W, Kind);
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }
    /// <summary>
    /// 电流校零
    /// </summary>
    /// <returns>执行指令成功与否</returns>
    public iResponse CurrentZero()
    {
      const string Kind = "MAZERO";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();

      for (int i = 0; ; i++)    // 重试次数循环
      {
        // Same write-and-check sequence as SwitchZero, with the MAZERO command.
        var result = this.Execute(RWMark.W, Kind);
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }
    /// <summary>
    /// 电压校零
    /// </summary>
    /// <returns>执行指令成功与否</returns>
    public iResponse VoltageZero()
    {
      const string Kind = "VZERO";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();

      for (int i = 0; ; i++)    // 重试次数循环
      {
        // Same sequence again, with VZERO. Each method keeps its own copy of the retry loop, so a
        // change to retry handling must be made in each one.
        var result = this.Execute(RWMark.W, Kind);
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }

    /// <summary>
    /// 获取测试数据
    /// </summary>
    /// <param name="type">要取数据的类型，试验数据或标准数据</param>
    /// <returns>数据个数</returns>
    public iResponse<int> GetTaskCount(TaskType type)
    {
      const string Kind = "OTASKCOUNT";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // The task type is sent as its integer value, and the reply must parse as an Int32 or the
        // attempt is Fault3001.
        var result = this.Execute(RWMark.R, Kind, ((int)type).ToString());
        buff.Add(result);
        string resu;
        if (this.AnalyseResult(out resu, out err, result, Kind, 4, 3))
        {
          int len = -1;
          if (Int32.TryParse(resu, out len))
            return new iResponse<int>(buff, len);
          else
            err = iErrorCode.Fault3001;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse<int>(buff, err);
    }

    /// <summary>
    /// 获取指定类型指定编号的标准点数据
    /// </summary>
    /// <param name="type">要取数据的类型，试验数据或标准数据</param>
    /// <param name="taskIndex">数据编号</param>
    /// <returns>数据对应的TelegramTask类型对象</returns>
    public iResponse<Task> GetTask(TaskType type, int taskIndex)
    {
      const string Kind = "OTASKFILE";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // APC返回的原始数据要保留所有数据由Encoding.GetEncoding("iso-8859-1")实现
        ((IClient)CommInstance).Settings.Encoding = Encoding.GetEncoding("iso-8859-1");
        // This read passes an explicit iPolicy built from the Policy timeouts and try count, and
        // sends the type and index as two decimal values.
        var result = this.Execute(
            new iPolicy(Policy.RequestTimeOut, Policy.ReceiveIdleTimeOut, Policy.TryCount),
            RWMark.R, Kind, ((int)type).ToString(), taskIndex.ToString()
            );
        buff.Add(result);

        // ISO-8859-1 maps each byte 0–255 to one character and back, so re-encoding the reply
        // string restores the original bytes before they are copied into the struct.
        byte[] resultBytes = Encoding.GetEncoding("iso-8859-1").GetBytes(result.GetResultString());
        // The struct starts zeroed, so when the reply is shorter than TelegramTask the remaining
        // bytes stay zero; a longer reply is cut at the struct size by Math.Min.
        TelegramTask resu = new TelegramTask(); ;
        unsafe
        {
          fixed (byte* point = resultBytes)
            Win32.memcpy(&resu, point, Math.Min(resultBytes.Length, sizeof(TelegramTask)));//非托管代码
        }

        Task res = resu.Task;
        // Success is decided by the telegram's own IsValidTelegram check rather than by
        // AnalyseResult, so err is not assigned in this loop and a failure returns the iErrorCode
        // created at the start.
        if (resu.IsValidTelegram)
          return new iResponse<Task>(buff, res);
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse<Task>(buff, err);
    }
    /// <summary>
    /// 删除指定类型的指定序号的测试数据（标准数据）
    /// </summary>
    /// <param name="type">测试数据类型（测试数据或标准数据）</param>
    /// <param name="taskIndex">待删除的编号</param>
    /// <returns>删除测试数据是否成功</returns>
    public iResponse DeleteTask(TaskType type, int taskIndex)
    {
      const string Kind = "ODELTASK";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // Type and index are sent as two decimal values, and completion requires OK in the reply.
        var result = this.Execute(RWMark.W, Kind, ((int)type).ToString(), taskIndex.ToString());
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }
    /// <summary>
    /// 删除所有测试数据（标准数据）
    /// </summary>
    /// <returns>删除测试数据是否成功</returns>
    public iResponse DeleteAllTasks()
    {
      const string Kind = "OTASKFORMAT";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // No type or index is sent, so this command is not limited to one type or entry.
        var result = this.Execute(RWMark.W, Kind);
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }
    /// <summary>
    /// 向下位机添加测试数据或标准数据
    /// </summary>
    /// <param name="newTask">新的测试点或标准数据对象</param>
    /// <returns>添加测试数据是否成功</returns>
    public unsafe iResponse AddTask(NewTaskParameters newTask)
    {
      const string Kind = "OTASK";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();

      // 计算命令长度
      int totalLen = sizeof(NewTaskParameters);

      // 将结构体装换为byte数组
      byte[] buffer = new byte[totalLen];
      unsafe
      {
        // The struct's in-memory bytes, sizeof(NewTaskParameters) of them, are copied as they are,
        // so the device receives the struct's field layout byte for byte.
        fixed (byte* point = buffer)
          Win32.memcpy(point, &newTask, buffer.Length);//非托管代码
      }

      // CRC校验（SumCRC）
      var crc = new CRCEntity(CRCCoding.SumCRC);
      // The sum is cut to 16 bits and then appended high byte first; for a sum of 0x1234, buf ends
      // with 0x12 then 0x34.
      var sum = (ushort)crc.Sum(buffer);

      // buf holds the payload followed by the two checksum bytes.
      byte[] buf = new byte[buffer.Length + 2];	// 数据+crc

      // 复制数据
      Buffer.BlockCopy(buffer, 0, buf, 0, buffer.Length);

      // 复制CRC结果
      buf[buf.Length - 1] = (byte)sum;
      buf[buf.Length - 2] = (byte)(sum >> 8);

      // 将总数据按下位机每包最大（45字节数据）字节截断传输
      int div = (buf.Length - 1) / 45 + 1;
      // div is the ceiling of buf.Length / 45. For example, a 102-byte buf gives (101 / 45) + 1 =
      // 3 chunks of 45, 45 and 12 bytes, numbered 0, 1 and 2 in the command.
      for (int i = 0; i < div; i++)
      {
        int offset = i * 45;
        int size = buf.Length - offset;
        if (size > 45)
          size = 45;
        byte[] sbuf = new byte[size];
        Buffer.BlockCopy(buf, offset, sbuf, 0, size);

        // 将数据转化为Base64编码 
        String temp = Convert.ToBase64String(sbuf);
        // Each chunk travels as OTASK:<chunk number>:<Base64>. A full 45-byte chunk encodes to 60
        // Base64 characters with no padding.
        var propertyvalue = Kind + ":" + i + ":" + temp;  //命令组合

        // GoBackToDesktop is called before every chunk, and its failure stops the upload with its
        // error. Chunks already accepted are not sent again or withdrawn.
        var result1 = GoBackToDesktop();
        buff.AddRange(result1.Content);
        if (!result1.IsCorrect)
          return new iResponse(buff, result1.ErrorCode);

        // j counts failed attempts for this chunk. Success breaks with j at most RetryCount, so j
        // above RetryCount after the loop means all RetryCount + 1 attempts failed, and the upload
        // stops with the last error.
        int j = 0;
        for (; ; )    // 重试次数循环
        {
          var result = this.Execute(RWMark.W, propertyvalue);
          buff.Add(result);
          string resu;
          if (this.AnalyseResult(out resu, out err, result, Kind, 4, 3))
          {
            if (resu.Contains("OK"))
              break;
            else
              err = iErrorCode.Fault3002;
          }
          if (++j > this.RetryCount)
            break;
          Thread.Sleep(RetryTimeSpan);
        }
        if (j > RetryCount)
          return new iResponse(buff, err);
      }
      // Success is returned only after every chunk got an OK reply.
      return new iResponse(buff);
    }
    /// <summary>
    /// 获取测试数据
    /// </summary>
    /// <param name="type">要取数据的类型，试验数据或标准数据</param>
    /// <returns>数据个数</returns>
    public iResponse<int> GetBPTaskCount(BPTaskType type)
    {
      const string Kind = "OTASKCOUNT";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // Same count read as GetTaskCount, with the type taken from BPTaskType.
        var result = this.Execute(RWMark.R, Kind, ((int)type).ToString());
        buff.Add(result);
        string resu;
        if (this.AnalyseResult(out resu, out err, result, Kind, 4, 3))
        {
          int len = -1;
          if (Int32.TryParse(resu, out len))
            return new iResponse<int>(buff, len);
          else
            err = iErrorCode.Fault3001;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse<int>(buff, err);
    }
    /// <summary>
    /// 获取测试数据
    /// </summary>
    /// <param name="type">要取数据的类型，试验数据或标准数据</param>
    /// <param name="tCount">数据个数</param>
    /// <returns>读取成功与否</returns>
    public bool GetBPTaskCountSingle(BPTaskType type,out int tCount)
    {
      const string Kind = "OTASKCOUNT";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // Same OTASKCOUNT read, but the raw replies and error code are dropped. The caller learns
        // success only through the bool, and tCount is -1 on failure.
        var result = this.Execute(RWMark.R, Kind, ((int)type).ToString());
        buff.Add(result);
        string resu;
        if (this.AnalyseResult(out resu, out err, result, Kind, 4, 3))
        {
          int len = -1;
          if (Int32.TryParse(resu, out len))
          {
            tCount = len;
            return true;
          }
          else
            err = iErrorCode.Fault3001;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      tCount = -1;
      return false;
    }

    /// <summary>
    /// 获取指定类型指定编号的标准点数据
    /// </summary>
    /// <param name="type">要取数据的类型，试验数据或标准数据</param>
    /// <param name="taskIndex">数据编号</param>
    /// <returns>数据对应的TelegramTask类型对象</returns>
    public iResponse<BPTask> GetBPTask(BPTaskType type, int taskIndex)
    {
      const string Kind = "OTASKFILE";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // APC返回的原始数据要保留所有数据由Encoding.GetEncoding("iso-8859-1")实现
        ((IClient)CommInstance).Settings.Encoding = Encoding.GetEncoding("iso-8859-1");
        // Same byte-exact read as GetTask, but the reply is copied into TelegramBPTask and judged
        // by that struct's IsValidTelegram.
        var result = this.Execute(
            new iPolicy(Policy.RequestTimeOut, Policy.ReceiveIdleTimeOut, Policy.TryCount),
            RWMark.R, Kind, ((int)type).ToString(), taskIndex.ToString()
            );
        buff.Add(result);

        byte[] resultBytes = Encoding.GetEncoding("iso-8859-1").GetBytes(result.GetResultString());
        TelegramBPTask resu = new TelegramBPTask(); ;
        unsafe
        {
          fixed (byte* point = resultBytes)
            Win32.memcpy(&resu, point, Math.Min(resultBytes.Length, sizeof(TelegramBPTask)));//非托管代码
        }

        BPTask res = resu.BPTask;
        if (resu.IsValidTelegram)
          return new iResponse<BPTask>(buff, res);
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse<BPTask>(buff, err);
    }
    /// <summary>
    /// 删除指定类型的指定序号的测试数据（标准数据）
    /// </summary>
    /// <param name="type">测试数据类型（测试数据或标准数据）</param>
    /// <param name="taskIndex">待删除的编号</param>
    /// <returns>删除测试数据是否成功</returns>
    public iResponse DeleteBPTask(BPTaskType type, int taskIndex)
    {
      const string Kind = "ODELTASK";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();
      for (int i = 0; ; i++)    // 重试次数循环
      {
        // Same as DeleteTask, with the type taken from BPTaskType.
        var result = this.Execute(RWMark.W, Kind, ((int)type ).ToString(), taskIndex.ToString());
        buff.Add(result);
        string ret;
        if (this.AnalyseResult(out ret, out err, result, Kind, 4, 3))
        {
          if (ret.Contains("OK"))
            return new iResponse(buff);
          else
            err = iErrorCode.Fault3002;
        }
        if (i >= this.RetryCount)
          break;
        Thread.Sleep(this.RetryTimeSpan);
      }
      return new iResponse(buff, err);
    }
    /// <summary>
    /// 向下位机添加测试数据或标准数据
    /// </summary>
    /// <param name="newTask">新的测试点或标准数据对象</param>
    /// <returns>添加测试数据是否成功</returns>
    public unsafe iResponse AddBPTask(NewTaskParameters newTask)
    {
      // Serializes and uploads exactly as AddTask does, also from a NewTaskParameters struct: same
      // checksum, 45-byte Base64 chunks, desktop call before each chunk and per-chunk retries.
      const string Kind = "OTASK";
      var buff = new List<iResult>();
      iErrorCode err = new iErrorCode();

      // 计算命令长度
      int totalLen = sizeof(NewTaskParameters);

      // 将结构体装换为byte数组
      byte[] buffer = new byte[totalLen];
      unsafe
      {
        fixed (byte* point = buffer)
          Win32.memcpy(point, &newTask, buffer.Length);//非托管代码
      }

      // CRC校验（SumCRC）
      var crc = new CRCEntity(CRCCoding.SumCRC);
      var sum = (ushort)crc.Sum(buffer);

      byte[] buf = new byte[buffer.Length + 2];	// 数据+crc

      // 复制数据
      Buffer.BlockCopy(buffer, 0, buf, 0, buffer.Length);

      // 复制CRC结果
      buf[buf.Length - 1] = (byte)sum;
      buf[buf.Length - 2] = (byte)(sum >> 8);

      // 将总数据按下位机每包最大（45字节数据）字节截断传输
      int div = (buf.Length - 1) / 45 + 1;
      // Chunk count example: an 82-byte buf gives (81 / 45) + 1 = 2 chunks, of 45 and 37 bytes.
      for (int i = 0; i < div; i++)
      {
        int offset = i * 45;
        int size = buf.Length - offset;
        if (size > 45)
          size = 45;
        byte[] sbuf = new byte[size];
        Buffer.BlockCopy(buf, offset, sbuf, 0, size);

        // 将数据转化为Base64编码 
        String temp = Convert.ToBase64String(sbuf);
        var propertyvalue = Kind + ":" + i + ":" + temp;  //命令组合

        var result1 = GoBackToDesktop();
        buff.AddRange(result1.Content);
        if (!result1.IsCorrect)
          return new iResponse(buff, result1.ErrorCode);

        int j = 0;
        for (; ; )    // 重试次数循环
        {
          var result = this.Execute(RWMark.W, propertyvalue);
          buff.Add(result);
          string resu;
          if (this.AnalyseResult(out resu, out err, result, Kind, 4, 3))
          {
            if (resu.Contains("OK"))
              break;
            else
              err = iErrorCode.Fault3002;
          }
          if (++j > this.RetryCount)
            break;
          Thread.Sleep(RetryTimeSpan);
        }
        // j exceeds RetryCount only when every attempt for this chunk failed; earlier chunks stay
        // sent.
        if (j > RetryCount)
          return new iResponse(buff, err);
      }
      return new iResponse(buff);
    }
  }
}
