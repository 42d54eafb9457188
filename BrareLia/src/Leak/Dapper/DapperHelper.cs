/*
 * Wraps Dapper calls against a SQLite database whose file path comes from GlobalParameters, and
 * every connection is wrapped for MiniProfiler so its commands are recorded. Each static method
 * gets a fresh connection from GetConnection, runs one query or command, and disposes the
 * connection before returning. ExecuteReader is the exception: it hands an open reader to the
 * caller. Query and Execute catch every exception and return null or 0, while the other
 * single-call methods let exceptions reach the caller. The two ExecuteTransaction overloads run a
 * batch in one transaction that is either committed whole or rolled back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using Dapper;
using MiniProfiler.Integrations;
using StackExchange.Profiling.Data;
using BrareLia.Base;
using System.Diagnostics;

namespace BrareLia.Leak.Dapper
{
    /// <summary>
    /// T is only the type Dapper maps rows into. Execute, ExecuteReader, ExecuteScalar and
    /// ExecuteTransaction ignore it, so callers may close the class over any type for those.
    /// </summary>
    public class DapperHelper<T>
    {
        //数据库连接字符串
        private readonly static string connectionString = "data source=" + GlobalParameters.DatabaseFilePath;

        /// <summary>
        /// 创建数据库连接
        /// </summary>
        /// <returns></returns>
        public static DbConnection GetConnection()
        {
            // The connection is not opened here. Dapper opens a closed connection for the call and
            // closes it again, and only ExecuteTransaction opens it explicitly.
            var connection = new SQLiteConnection(connectionString);

            // Wrapping with ProfiledDbConnection routes every command through
            // CustomDbProfiler.Current, which is where the catch blocks read the command text
            // from.
            return new ProfiledDbConnection(connection, CustomDbProfiler.Current);
        }

        /// <summary>
        /// 查询泛型集合
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static List<T> Query(string sql, object param = null)
        {
            // On any exception this returns null rather than a list. A null result means failure,
            // while an empty list means the query matched no rows.
            try
            {
                using (DbConnection conn = GetConnection())
                {
                    // ToList produces the List<T> the signature promises, and all rows are read
                    // before the using block disposes the connection.
                    return conn.Query<T>(sql, param).ToList();
                }
            }
            catch (Exception)
            {
                string A = CustomDbProfiler.Current.ProfilerContext.GetCommands();
                return null;
            }
        }

        /// <summary>
        /// 单条查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static T QueryFirst(string sql, object param = null)
        {
            // There is no catch here: First throws when the query returns no rows, and that
            // exception reaches the caller.
            using (DbConnection conn = GetConnection())
            {
                return conn.Query<T>(sql, param).ToList().First();
            }
        }

        /// <summary>
        /// 单条查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static T QueryFirstOrDefault(string sql, object param = null)
        {
            using (DbConnection conn = GetConnection())
            {
                // With no rows this returns default(T), which is null for classes and 0 for int.
                return conn.Query<T>(sql, param).ToList().FirstOrDefault();
            }
        }

        /// <summary>
        /// 单条查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static T QuerySingle(string sql, object param = null)
        {
            using (DbConnection conn = GetConnection())
            {
                // Single throws both on zero rows and on more than one row.
                return conn.Query<T>(sql, param).ToList().Single();
            }
        }

        /// <summary>
        /// 单条查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static T QuerySingleOrDefault(string sql, object param = null)
        {
            using (DbConnection conn = GetConnection())
            {
                // This returns default(T) on zero rows but still throws when more than one row
                // comes back.
                return conn.Query<T>(sql, param).ToList().SingleOrDefault();
            }
        }

        /// <summary>
        /// 查询，返回受影响行数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static int Execute(string sql, object param)
        {
            // This returns the affected-row count. On any exception it logs and returns 0, so 0
            // can mean either that no row matched or that the command failed. LeakDBHelper relies
            // on this when it compares summed counts.
            try
            {
                using (DbConnection conn = GetConnection())
                {
                    return conn.Execute(sql, param);
                }
            }
            catch (Exception e)
            {
                LogWrapper.Debug(e.ToString());
                string A = CustomDbProfiler.Current.ProfilerContext.GetCommands();
                return 0;
            }
        }

        /// <summary>
        /// 查询，使用DataReader返回一个受影响行数 （注：与Execute方法的区别是，这里返回IDataReader对象，可以用while(dr.Read()==true)来循环输出！）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static IDataReader ExecuteReader(string sql, object param)
        {
            // There is no using block, because the returned reader reads through this connection
            // and disposing the connection first would leave the reader unusable.
            DbConnection conn = GetConnection();
            return conn.ExecuteReader(sql, param);
        }

        /// <summary>
        /// 查询，ExecuteScalar和ExecuteScalar<T>不仅仅是用于执行Sum、Max、Min、Avg、count。(注：ExecuteScalar<T>好坏：ExecuteScalar<T>明显要比ExecuteScalar快，此处指的是Dapper框架)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static object ExecuteScalar(string sql, object param)
        {
            using (DbConnection conn = GetConnection())
            {
                // Returns the first column of the first row as an untyped object.
                return conn.ExecuteScalar(sql, param);
            }
        }

        /// <summary>
        /// 查询，ExecuteScalar和ExecuteScalar<T>不仅仅是用于执行Sum、Max、Min、Avg、count。(注：ExecuteScalar<T>好坏：ExecuteScalar<T>明显要比ExecuteScalar快，此处指的是Dapper框架)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static T ExecuteScalarForT(string sql, object param)
        {
            using (DbConnection conn = GetConnection())
            {
                // Same as ExecuteScalar, but Dapper converts the value to T.
                return conn.ExecuteScalar<T>(sql, param);
            }
        }

        /// <summary>
        /// 执行存储过程（注意：单参数传入是不需要写object[]，如下。)
        ///List<string>  list=(List<string>)DapperHelper.ExecutePro<string>("usp_counter",new { inRelatedSiteId=1});
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="proc">存储过程名</param>
        /// <param name="parm"></param>
        /// <returns></returns>
        public static List<T> ExecutePro(string proc, object param)
        {
            using (DbConnection conn = GetConnection())
            {
                // The proc text is sent as a procedure name because of
                // CommandType.StoredProcedure. The results are buffered and mapped to T like
                // Query.
                List<T> list = conn.Query<T>(proc, param,null, true, null,CommandType.StoredProcedure).ToList();
                return list;
            }
        }

        /// <summary>
        /// 执行带事务提交的查询(可扩展为list循环)
        /// </summary>
        /// <param name="sqlarr">添加、修改、删除语句数组</param>
        /// <returns>0异常或没有行受影响，大于0为受影响行数</returns>
        public static int ExecuteTransaction(string[] sqlarr)
        {
            using (DbConnection conn = GetConnection())
            {
                // BeginTransaction needs an open connection, so the connection is opened
                // explicitly here instead of being left to Dapper.
                conn.Open();
                using (DbTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        int r = 0;
                        foreach (var item in sqlarr)
                        {
                            // Each statement runs without parameters inside the same transaction,
                            // and r sums their counts. For example, statements affecting 1, 2 and
                            // 0 rows return 3.
                            r += conn.Execute(item, null, tran);
                        }
                        tran.Commit();
                        return r;
                    }
                    catch (Exception e)
                    {
                        LogWrapper.Debug(e.ToString());
                        // The first failure rolls back every statement already run in this call,
                        // so the database is left as it was before the call, and 0 is returned.
                        tran.Rollback();
                        return 0;
                    }
                }
            }
        }

        /// <summary>
        /// 执行带事务提交的查询(可扩展为list循环)
        /// </summary>
        /// <param name="dic">key带参数的sql语句，value参数的类型</param>
        /// <returns>0异常或没有行受影响，大于0为受影响行数</returns>
        public static int ExecuteTransaction(Dictionary<string, object> dic)
        {
            using (DbConnection conn = GetConnection())
            {
                conn.Open();
                using (DbTransaction tran = conn.BeginTransaction())
                {
                    try
                    {
                        int r = 0;
                        foreach (var item in dic)
                        {
                            // Keys are the SQL text and values are its parameter object, so one
                            // SQL text can run at most once per call.
                            r += conn.Execute(item.Key, item.Value, tran);
                        }
                        tran.Commit();
                        return r;
                    }
                    catch (Exception e)
                    {
                        LogWrapper.Debug(e.ToString());
                        tran.Rollback();
                        return 0;
                    }
                }
            }
        }
    }
}
