using System;
using System.Collections.Generic;
using System.Threading;

namespace BrareLia.DataAccess
{
    /// <summary>
    /// Serialises the writes of this process to one database: the lock is held from construction
    /// until Dispose, one lock per connection string. A thread may take it again while it holds it.
    /// </summary>
    public sealed class SQLiteWriteLock : IDisposable
    {
        private static readonly Dictionary<string, object> locks = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private object locker;

        public SQLiteWriteLock(string connectionString)
        {
            lock (locks)
            {
                string key = connectionString ?? string.Empty;
                if (!locks.TryGetValue(key, out locker))
                {
                    locker = new object();
                    locks.Add(key, locker);
                }
            }
            Monitor.Enter(locker);
        }

        public void Dispose()
        {
            if (locker != null)
            {
                Monitor.Exit(locker);
                locker = null;
            }
        }
    }
}
