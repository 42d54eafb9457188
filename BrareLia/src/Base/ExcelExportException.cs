using System;

namespace BrareLia.Base {
     /// <summary>
     /// Excel导出异常
     /// </summary>
     public class ExcelExportException : Exception {
          /// <summary>
          /// This is a plain marker type. Only the message is passed on to the base exception.
          /// </summary>
          public ExcelExportException(string msg):base(msg) {
          }

          public override string ToString() {
               // Returns the default text, so the message and stack trace appear when the
               // exception is turned into text.
               return base.ToString();
          }
     }
}
