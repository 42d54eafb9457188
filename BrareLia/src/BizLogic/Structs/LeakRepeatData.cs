using System;

namespace BrareLia.BizLogic.Structs
{
  /// <summary>
  /// Marked serializable so a leak repeat record can be copied or stored as a whole; values are
  /// kept as strings exactly as read.
  /// </summary>
  [Serializable] 
  public class LeakRepeatData
  {
      /// <summary>
      /// リーク開始時間
      /// </summary>
      public DateTime LeakStartTime { get; set; }

      /// <summary>
      /// リーク終了時間
      /// </summary>
      public DateTime LeakEndTime { get; set; }

      /// <summary>
      /// リーク待ち時間
      /// </summary>
      public float WaitTime { get; set; }

      /// <summary>
      /// 変換前値
      /// </summary>
      public string StartValue { get; set; }

      /// <summary>
      /// 変換後値
      /// </summary>
      public string EndValue { get; set; }

      /// <summary>
      /// 前温度
      /// </summary>
      public string StartTemperature { get; set; }

      /// <summary>
      /// 後温度
      /// </summary>
      public string EndTemperature { get; set; }
  }
}
