/*
 * Runs stored procedures against the database named by the EXP connection string, returning either
 * all result sets in a DataSet, the procedure's RETURN value, or an open reader. Each method
 * builds its command through CreateCommand, which sets StoredProcedure and attaches the caller's
 * parameters. The first two open and close a connection within the call. The reader form hands its
 * open connection to the reader, so the caller must close the reader to release it.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace Light.EXP.DataAccess.SystemFrame
{
    /// <summary>
    /// 存储过程执行类,连接字符串取自调用程序配置文件中的 connectionStrings["EXP"]
    /// </summary>
    public class SQLHelper
    {
        /// <summary>
        /// 执行存储过程,返回包含全部结果集的 DataSet
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataSet ExecuteDataSet(string procName, SqlParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlDataAdapter adapter = new SqlDataAdapter(CreateCommand(connection, procName, parameters));
                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again, so no Open call is
                // needed here.
                adapter.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 执行存储过程,返回存储过程的返回值(RETURN n)
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string procName, SqlParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                SqlCommand command = CreateCommand(connection, procName, parameters);
                SqlParameter returnValue = command.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
                returnValue.Direction = ParameterDirection.ReturnValue;
                connection.Open();
                command.ExecuteNonQuery();
                return (int)returnValue.Value;
            }
        }

        /// <summary>
        /// 执行存储过程,返回打开的 SqlDataReader,关闭读取器时关闭连接
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public SqlDataReader ExecuteDataReader(string procName, SqlParameter[] parameters)
        {
            SqlConnection connection = new SqlConnection(ConnectionString);
            SqlCommand command = CreateCommand(connection, procName, parameters);
            connection.Open();
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        private static string ConnectionString
        {
            // A missing EXP entry gives null from the indexer, so reading ConnectionString then
            // throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["EXP"].ConnectionString; }
        }

        private static SqlCommand CreateCommand(SqlConnection connection, string procName, SqlParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(procName, connection);
            command.CommandType = CommandType.StoredProcedure;
            // A null array means a procedure called without parameters.
            if (parameters != null)
            {
                // The caller's SqlParameter objects become owned by this command, and a parameter
                // can belong to only one collection, so passing the same array to a second call
                // throws ArgumentException.
                command.Parameters.AddRange(parameters);
            }
            return command;
        }
    }
}
