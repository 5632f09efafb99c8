/*
 * Queries newly arrived goods, records a goods bill as arrived and lists arrival cities, each
 * through one stored procedure call on a fresh SQLHelper. The paged search hands the total match
 * count back through a ref argument. The create call returns the key that the procedure writes to
 * an output parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Light.EXP.DataAccess.SystemFrame;
using Light.EXP.SystemFrameworks;

namespace Light.EXP.DataAccess.Arrive
{
    /// <summary>
    /// Holds no fields; every method builds its own parameters and helper, so
    /// ArriveFactory.CreateArriveGood can hand out a new instance per call.
    /// </summary>
    public class NewArriveSQLHandle : NewArriveInterface
    {
        #region 查询新到达包含的货物信息
        public DataSet GetNewArrives(string goodsBillCode, string sendGoodsCustomer, string receiveGoodsCustomer, string sendGoodsAddr, string receiveGoodsAddr, DateTime beginSendGoodsDate, DateTime endSendGoodsDate, string state, int pageIndex, int pageSize, ref long recordCount)
        {
            SQLHelper helper = new SQLHelper();
            // Eleven parameters in fixed order: eight filters, two paging values and the
            // @recordCount output at index 10, which the Value assignments below address by
            // position.
            SqlParameter[] parameters = new SqlParameter[] {
                                                 new SqlParameter("@goodsBillCode", SqlDbType.VarChar, 50),
                                                new  SqlParameter("@sendGoodsCustomer", SqlDbType.VarChar, 50),
                                                new  SqlParameter("@receiveGoodsCustomer", SqlDbType.VarChar, 50),
                                                new  SqlParameter("@sendGoodsAddr", SqlDbType.VarChar, 50),
                                                new  SqlParameter("@receiveGoodsAddr", SqlDbType.VarChar, 50),
                                                new  SqlParameter("@beginSendGoodsDate",SqlDbType.DateTime),
                                                new  SqlParameter("@endSendGoodsDate",SqlDbType.DateTime),
                                                new  SqlParameter("@state", SqlDbType.VarChar, 50),
                                                new  SqlParameter("@pageIndex",SqlDbType.Int,4),
                                                new  SqlParameter("@pageSize", SqlDbType.Int,4),
                                                new  SqlParameter("@recordCount",SqlDbType.Int,4)
                                               };

            parameters[0].Value = goodsBillCode;
            parameters[1].Value = sendGoodsCustomer;
            parameters[2].Value = receiveGoodsCustomer;
            parameters[3].Value = sendGoodsAddr;
            parameters[4].Value = receiveGoodsAddr;
            // The send-date range is passed through Utility.ParseDateTime before binding.
            parameters[5].Value = Utility.ParseDateTime(beginSendGoodsDate);
            parameters[6].Value = Utility.ParseDateTime(endSendGoodsDate);
            parameters[7].Value = state;
            parameters[8].Value = pageIndex;
            parameters[9].Value = pageSize;
            parameters[10].Direction = ParameterDirection.Output;

            DataSet result = helper.ExecuteDataSet("uspGetNewArrives", parameters);
            // Parsed from the output's string form after the call; a DBNull output becomes an
            // empty string and makes int.Parse throw.
            recordCount = int.Parse(parameters[10].Value.ToString());
            return result;
        }
        #endregion

        #region 增加到达货物
        public int CreateArriveGood(int goodsBillPKID)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = new SqlParameter[] {
                                                   new SqlParameter("@goodsBillPKID", SqlDbType.Int),
                                                   new SqlParameter("@PKID", SqlDbType.Int, 4)
                                                };
            // Only the goods bill key is sent; the procedure supplies the new record's key through
            // @PKID.
            parameters[0].Value = goodsBillPKID;
            parameters[1].Direction = ParameterDirection.Output;

            helper.ExecuteNonQuery("uspCreateArriveGood", parameters);
            // Convert.ToInt32 on the string form throws a FormatException if @PKID comes back
            // DBNull.
            return Convert.ToInt32(parameters[1].Value.ToString());
        }

        #endregion

        #region 查询到达城市
        /// <summary>
        /// 查询到达城市   
        /// </summary>
        /// <returns></returns>
        public DataSet GetAcceptCitys()
        {
            SQLHelper helper = new SQLHelper();

            // A null parameter array is passed, so no parameters are sent to uspGetArriveCitys;
            // the DataSet is returned unchanged.
            DataSet result = helper.ExecuteDataSet("uspGetArriveCitys", null);
            return result;
        }

        #endregion
    }
}
