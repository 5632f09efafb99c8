/*
 * Reads and writes driver return records through stored procedures, one procedure call per method.
 * Each method creates its own SQLHelper, fills a SqlParameter array whose positions the code
 * addresses directly, runs a named procedure, and turns output parameters or the helper's return
 * value into the result. Paged searches report the total count through an output parameter copied
 * into the caller's ref argument, and creation reports the new key the same way. Update, delete
 * and existence checks map the helper's integer result to a bool, and no state is kept between
 * calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Light.EXP.Model.Arrive;
using Light.EXP.DataAccess.SystemFrame;
using Light.EXP.SystemFrameworks;

namespace Light.EXP.DataAccess.Arrive
{
    /// <summary>
    /// 司机应收款回递数据处理类。
    /// </summary>
    public class DriverReturnSQLHandle : DriverReturnInterface
    {
        /// <summary>
        /// 获取司机应收款回递
        /// </summary>
        /// <param name="goodsRevertCode"></param>
        /// <param name="driverName"></param>
        /// <param name="beginReceiveGoodsDate"></param>
        /// <param name="endReceiveGoodsDate"></param>
        /// <returns></returns>
        public DataSet GetDriverReturns(string goodsRevertCode, string driverName, DateTime beginReceiveGoodsDate,
                                               DateTime endReceiveGoodsDate,
                                               int pageIndex, int pageSize, ref long recordCount)
        {
            // Array positions are fixed: the Value assignments below address parameters by index,
            // so adding or reordering an entry means renumbering them, and @recordCount must stay
            // at index 6.
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@goodsRevertCode" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@driverName",SqlDbType.VarChar, 50),
                                                new SqlParameter("@beginReceiveGoodsDate" ,SqlDbType.DateTime),
                                                new SqlParameter("@endReceiveGoodsDate" ,SqlDbType.DateTime),
                                                new SqlParameter("@pageIndex", SqlDbType.Int, 4),
                                                new SqlParameter("@pageSize", SqlDbType.Int, 4),
                                                new SqlParameter("@recordCount", SqlDbType.Int, 4)
                                                };
            parameters[0].Value = goodsRevertCode;
            parameters[1].Value = driverName;
            // Both range dates go through Utility.ParseDateTime before binding, whereas
            // CreateDriverReturn and UpdateDriverReturn bind ReceiveGoodsDate as it is.
            parameters[2].Value = Utility.ParseDateTime(beginReceiveGoodsDate);
            parameters[3].Value = Utility.ParseDateTime(endReceiveGoodsDate);
            parameters[4].Value = pageIndex;
            parameters[5].Value = pageSize;
            // Only @recordCount is marked Output; every other parameter keeps the default Input
            // direction.
            parameters[6].Direction = ParameterDirection.Output;

            DataSet result = helper.ExecuteDataSet("uspGetDriverReturns", parameters);
            // The output value is read back after the procedure runs and parsed from its string
            // form; a DBNull output turns into an empty string, which int.Parse rejects with a
            // FormatException, and the Int output limits the count to int range even though
            // recordCount is a long.
            recordCount = int.Parse(parameters[6].Value.ToString());
            return result;
        }

        /// <summary>
        /// 获取司机应收款回递
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public DriverReturn GetDriverReturn(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlDataReader dataReader = null;
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@PKID" ,SqlDbType.Int, 4)
                                                };
            parameters[0].Value = pkId;
            dataReader = helper.ExecuteDataReader("uspGetDriverReturn", parameters);
            // Created before reading, so a pkId with no matching row gives back an object with its
            // initial values rather than null; fields not assigned below, the key included, keep
            // those initial values.
            DriverReturn driverReturn = new DriverReturn();
            // Only the first row is consumed; any further rows the procedure returns are ignored.
            if (dataReader.Read())
            {
                // A DBNull column becomes an empty string through ToString, so the text fields
                // copied here are not null after a successful read.
                driverReturn.GoodsRevertCode = dataReader["GoodsRevertCode"].ToString();
                driverReturn.DriverName = dataReader["DriverName"].ToString();
                driverReturn.CheckGoodsRecord = dataReader["CheckGoodsRecord"].ToString();
                driverReturn.ReceiveGoodsPerson = dataReader["ReceiveGoodsPerson"].ToString();
                driverReturn.ReceiveGoodsDate = Utility.ToDateTime(dataReader["ReceiveGoodsDate"].ToString());
            }
            // The reader is closed once the single row has been copied, since the returned object
            // holds only copied values.
            dataReader.Close();
            return driverReturn;
        }

        /// <summary>
        /// 增加司机应收款回递
        /// </summary>
        /// <param name="driverReturn"></param>
        /// <returns></returns>
        public int CreateDriverReturn(DriverReturn driverReturn)
        {
            SQLHelper helper = new SQLHelper();
            // @PKID, last at index 5, is the only output and carries back the value the procedure
            // sets for the new record.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@goodsRevertCode" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@driverName" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@checkGoodsRecord" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@receiveGoodsPerson" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@receiveGoodsDate" ,SqlDbType.DateTime),
                                                new SqlParameter("@PKID" ,SqlDbType.Int, 4)
                                                };
            parameters[0].Value = driverReturn.GoodsRevertCode;
            parameters[1].Value = driverReturn.DriverName;
            parameters[2].Value = driverReturn.CheckGoodsRecord;
            parameters[3].Value = driverReturn.ReceiveGoodsPerson;
            parameters[4].Value = driverReturn.ReceiveGoodsDate;
            parameters[5].Direction = ParameterDirection.Output;

            helper.ExecuteNonQuery("uspCreateDriverReturn", parameters);
            // The key is read after ExecuteNonQuery and converted through its string form; if the
            // procedure leaves it DBNull, the empty string makes Convert.ToInt32 throw a
            // FormatException.
            return Convert.ToInt32(parameters[5].Value.ToString());
        }

        /// <summary>
        /// 修改司机应收款回递
        /// </summary>
        /// <param name="driverReturn"></param>
        /// <returns></returns>
        public bool UpdateDriverReturn(DriverReturn driverReturn)
        {
            SQLHelper helper = new SQLHelper();
            // Here @PKID comes first, unlike in the create array, so indexes 0 to 5 map to key,
            // code, driver, check record, receiver and date.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@PKID", SqlDbType.Int, 4),
                                                new SqlParameter("@goodsRevertCode" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@driverName" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@checkGoodsRecord" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@receiveGoodsPerson" ,SqlDbType.VarChar, 50),
                                                new SqlParameter("@receiveGoodsDate" ,SqlDbType.DateTime)
                                                };
            parameters[0].Value = driverReturn.PKId;
            parameters[1].Value = driverReturn.GoodsRevertCode;
            parameters[2].Value = driverReturn.DriverName;
            parameters[3].Value = driverReturn.CheckGoodsRecord;
            parameters[4].Value = driverReturn.ReceiveGoodsPerson;
            parameters[5].Value = driverReturn.ReceiveGoodsDate;

            // Success is reported only when the helper returns exactly 0; any other value,
            // positive or negative, yields false.
            return (helper.ExecuteNonQuery("uspUpdateDriverReturn", parameters) == 0);
        }

        /// <summary>
        /// 删除司机应收款回递
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public bool DeleteDriverReturn(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            // @PKID is declared without a size; Int is a fixed-width type, so none is needed.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@PKID" ,SqlDbType.Int)
                                                };
            parameters[0].Value = pkId;

            // As with update, true means the helper returned 0.
            return (helper.ExecuteNonQuery("uspDeleteDriverReturn", parameters) == 0);
        }

        /// <summary>
        /// 测试记录是否存在
        /// </summary>
        /// <param name="goodsRevertBillCode"></param>
        /// <returns></returns>
        public bool ExistDriverReturn(string goodsRevertBillCode)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@goodsRevertCode" ,SqlDbType.VarChar, 50)
                                                };
            parameters[0].Value = goodsRevertBillCode;

            // The check passes only when the helper's result is exactly 1; 0 or any larger number
            // counts as not existing.
            return (helper.ExecuteNonQuery("uspExistDriverReturn", parameters) == 1);
        }

        /// <summary>
        /// 判断当前送货单号是否已经存在司机回递单中
        /// </summary>
        /// <param name="goodsRevertBillCode"></param>
        /// <returns></returns>
        public bool ExistDriverBillCode(string goodsRevertBillCode)
        {
            SQLHelper helper = new SQLHelper();
            // This procedure takes @goodsRevertBillCode, while ExistDriverReturn sends the same
            // kind of code under @goodsRevertCode to a different procedure.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@goodsRevertBillCode" ,SqlDbType.VarChar, 50)
                                                };
            parameters[0].Value = goodsRevertBillCode;

            // Same exact-1 rule as ExistDriverReturn.
            return (helper.ExecuteNonQuery("uspExistDriverBillCode", parameters) == 1);
        }

        /// <summary>
        /// 根据送货单号获取司机姓名
        /// </summary>
        /// <param name="goodsRevertBillCode"></param>
        /// <returns></returns>
        public DataSet GetDriverName(string goodsRevertBillCode)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@goodsRevertBillCode" ,SqlDbType.VarChar, 50)
                                                };
            parameters[0].Value = goodsRevertBillCode;

            // The DataSet is returned as the procedure produced it; callers must pick the driver
            // name out of its tables themselves.
            DataSet result = helper.ExecuteDataSet("uspGetDriverName", parameters);
            return result;
        }
    }
}
