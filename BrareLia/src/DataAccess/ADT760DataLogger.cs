/*
 * Exposes a lazily created single instance of ADT760DataLogger behind a lock. Besides that
 * instance it holds only a static string list and the lock object, and it has no other members.
 */
using System.Collections.Generic;
using BrareLia.DataAccess.BrareLiaDataSetTableAdapters;
using System.Data.SQLite;

namespace BrareLia.DataAccess
{
    public class ADT760DataLogger
    {
        static List<string> ExistChannelNames = new List<string>();

        static readonly object locker = new object();

        private static ADT760DataLogger instance;
        /// <summary>
        /// The Instance property is static, so it can be reached without an existing
        /// instance.
        /// </summary>
        public static ADT760DataLogger Instance
        {
            get
            {
                // Because the null check runs inside the lock, concurrent first callers end up
                // with one shared instance.
                lock (locker)
                {
                    if (instance == null)
                    {
                        instance = new ADT760DataLogger();
                    }
                }
                return instance;
            }
        }
        private ADT760DataLogger() { }

    }
}
