// Stands in for CustomDbProfiler of the MiniProfiler.Integrations package (not served): the
// profiler handed to ProfiledDbConnection. It keeps the text of the latest commands run, which
// the data helpers read back when a statement fails.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using StackExchange.Profiling.Data;

namespace MiniProfiler.Integrations
{
    public class CustomDbProfiler : IDbProfiler
    {
        public static CustomDbProfiler Current { get; } = new CustomDbProfiler();

        public ProfilerContext ProfilerContext { get; } = new ProfilerContext();

        public bool IsActive { get { return true; } }

        public void ExecuteStart(IDbCommand profiledDbCommand, SqlExecuteType executeType)
        {
            ProfilerContext.Add(profiledDbCommand.CommandText);
        }

        public void ExecuteFinish(IDbCommand profiledDbCommand, SqlExecuteType executeType, DbDataReader reader) { }

        public void ReaderFinish(IDataReader reader) { }

        public void OnError(IDbCommand profiledDbCommand, SqlExecuteType executeType, Exception exception)
        {
            ProfilerContext.Add("Error: " + exception.Message);
        }
    }

    /// <summary>
    /// The last 100 command texts and errors, oldest first.
    /// </summary>
    public class ProfilerContext
    {
        private readonly Queue<string> commands = new Queue<string>();

        internal void Add(string text)
        {
            lock (commands)
            {
                commands.Enqueue(text);
                if (commands.Count > 100) commands.Dequeue();
            }
        }

        public string GetCommands()
        {
            lock (commands)
            {
                return string.Join(Environment.NewLine, commands);
            }
        }
    }
}
