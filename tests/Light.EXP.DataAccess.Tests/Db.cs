/*
 * Test-data helpers: write rows straight into the MariaDB database, build run-unique text keys,
 * call a delegate once past the EXP connection pool size, and pull one column out of a result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using MySqlConnector;

namespace Light.EXP.DataAccess.Tests
{
    /// <summary>
    /// 测试数据:直接写入替身后面的 MariaDB(本库以外的部分写的货运单、回执单和到货记录)
    /// </summary>
    static class Db
    {
        public static string Unique(string prefix)
        {
            // Format N gives 32 hex digits with no hyphens; the first 8 keep a key short yet
            // distinct per run.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static object Scalar(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["MariaDB"].ConnectionString))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    // Values bind by position, the first as @p0, the next as @p1, so the SQL must
                    // use those names.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                return command.ExecuteScalar();
            }
        }

        public static int GoodsBill(string code, string sendAddr, string receiveAddr, DateTime sendDate, string transferStation)
        {
            // Customers and state are fixed values; LAST_INSERT_ID gives the new key, converted to
            // the int the handles use.
            return Convert.ToInt32(Scalar("INSERT INTO GoodsBill (GoodsBillCode, SendGoodsCustomer, ReceiveGoodsCustomer, SendGoodsAddr, " +
                                          "ReceiveGoodsAddr, SendGoodsDate, State, TransferStation) " +
                                          "VALUES (@p0, '张三', '李四', @p1, @p2, @p3, '未到', @p4); SELECT LAST_INSERT_ID()",
                                          code, sendAddr, receiveAddr, sendDate, transferStation));
        }

        /// <summary>
        /// 比连接池的上限多调用一次:调用若不归还连接,最后一次取不到连接而失败
        /// </summary>
        public static void PastThePool(Action call)
        {
            int maxPoolSize = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["EXP"].ConnectionString).MaxPoolSize;
            // The loop runs maxPoolSize + 1 times, e.g. 101 calls for a pool of 100.
            for (int i = 0; i <= maxPoolSize; i++)
            {
                call();
            }
        }

        public static List<object> Column(DataSet ds, string name)
        {
            // Values stay boxed, so comparing them with int arrays needs an Int32 column.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(row => row[name]).ToList();
        }
    }
}
