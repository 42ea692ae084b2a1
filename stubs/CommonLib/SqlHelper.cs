// Stand-in for the program's CommonLib.SqlHelper: it runs the SQL on PostgreSQL (the database
// stand-in, see stubs/db.sh) through Npgsql, where the program runs it on SQL Server.
using System;
using System.Data;
using System.Data.SqlClient;
using Npgsql;

namespace CommonLib
{
    public static class SqlHelper
    {
        /// <summary>
        /// 连接字符串，取自环境变量 CONTROLLIB_DB，默认为本机的 controllib 库
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                return Environment.GetEnvironmentVariable("CONTROLLIB_DB")
                    ?? "Host=localhost;Username=controllib;Password=controllib;Database=controllib";
            }
        }

        /// <summary>
        /// 执行查询，返回的读取器关闭时一并关闭连接
        /// </summary>
        public static IDataReader ExecuteReader(CommandType commandType, string commandText, SqlParameter[] parameters)
        {
            NpgsqlConnection conn = new NpgsqlConnection(ConnectionString);
            try
            {
                conn.Open();
                NpgsqlCommand cmd = CreateCommand(conn, commandType, commandText, parameters);
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                conn.Dispose();
                throw;
            }
        }

        /// <summary>
        /// 执行查询，返回数据集
        /// </summary>
        public static DataSet ExecuteDataSet(string commandText)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(CreateCommand(conn, CommandType.Text, commandText, null)))
            {
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection conn, CommandType commandType, string commandText, SqlParameter[] parameters)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(commandText, conn);
            cmd.CommandType = commandType;
            if (parameters != null)
            {
                foreach (SqlParameter p in parameters)
                {
                    cmd.Parameters.AddWithValue(p.ParameterName.TrimStart('@'), p.Value ?? DBNull.Value);
                }
            }
            return cmd;
        }
    }
}
