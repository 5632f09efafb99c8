/*
 * Reads and maintains line records, each a start station, end station, distance and fetch time, by
 * handing named database routines to SQLHelper. The list read is paged: the caller passes optional
 * station text with a page index and size, gets one page back as a DataSet, and receives the total
 * row count through a ref argument. The single-row read copies the first returned row onto a
 * LineInfor. Create returns the new key from an output parameter, and update and delete return a
 * bool. No state is kept between calls, because each method builds its own helper.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Light.EXP.Model.Basic;
using Light.EXP.DataAccess.SystemFrame;


namespace Light.EXP.DataAccess.Basic
{
    /// <summary>
    /// 出发地维护数据处理类
    /// </summary>
    public class LineInforSQLHandle:LineInforInterface
    {

        /// <summary>
        /// 获取出发地信息
        /// </summary>
        /// <param name="startStation"></param>
        /// <param name="endStation"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public DataSet GetLineInfors(string startStation, string endStation, int pageIndex, int pageSize, ref long recordCount)
        {
            // Parameters are filled by index, so the five assignments below must match this
            // array's order; @recordCount is last and is the only output.
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@startStation", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@endStation", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@pageIndex", SqlDbType.Int, 4),
                                             new SqlParameter("@pageSize", SqlDbType.Int, 4),
                                             new SqlParameter("@recordCount", SqlDbType.Int, 4)};
            parameters[0].Value = startStation;
            parameters[1].Value = endStation;
            parameters[2].Value = pageIndex;
            parameters[3].Value = pageSize;
            parameters[4].Direction = ParameterDirection.Output;
            DataSet ds = helper.ExecuteDataSet("uspGetLineInfors", parameters);
            // The count is read only after ExecuteDataSet returns, because the routine sets it
            // during the call. int.Parse limits it to the int range even though recordCount is a
            // long, and a missing value makes the parse throw.
            recordCount = int.Parse(parameters[4].Value.ToString());
            return ds;
        }

        /// <summary>
        /// 获取出发地
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public LineInfor GetLineInfor(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlDataReader rdr = null;
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = pkId;
            rdr = helper.ExecuteDataReader("uspGetLineInfor", parameters);
            // When no row matches, this new object is still returned with whatever values its
            // constructor gives, not null, so a caller cannot spot a miss by checking for null.
            LineInfor lineInfor = new LineInfor();
            // Only the first row is read; any further rows from uspGetLineInfor are ignored.
            if (rdr.Read())
            {
                lineInfor.StartStation = rdr["startStation"].ToString();
                lineInfor.EndStation = rdr["endStation"].ToString();
                lineInfor.Distance = Convert.ToDouble(rdr["distance"]);
                lineInfor.FetchTime = Convert.ToDouble(rdr["fetchTime"]);
            }
            // Only the four columns above are copied; PKId on the returned object keeps whatever
            // value the constructor gives it.
            rdr.Close();
            return lineInfor;
        }

        /// <summary>
        /// 新建出发地
        /// </summary>
        /// <param name="lineInfor"></param>
        /// <returns></returns>
        public Int32 CreateLineInfor(LineInfor lineInfor)
        {
            SQLHelper helper = new SQLHelper();
            // @Distance and @fetchTime are sent as SQL real, a single-precision type, so double
            // values from LineInfor can lose precision when they are stored.
            SqlParameter[] parameters = {new SqlParameter("@startStation", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@endStation", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@Distance", SqlDbType.Real),
                                             new SqlParameter("@fetchTime", SqlDbType.Real),
                                             new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = lineInfor.StartStation;
            parameters[1].Value = lineInfor.EndStation;
            parameters[2].Value = lineInfor.Distance;
            parameters[3].Value = lineInfor.FetchTime;
            // As in the other create methods, the new key comes back through @PKID, which sits
            // last in this array but first in UpdateLineInfor's.
            parameters[4].Direction = ParameterDirection.Output;
            helper.ExecuteNonQuery("uspCreateLineInfor", parameters);
            // A missing or non-numeric key makes Convert.ToInt32 throw instead of returning a
            // value.
            return Convert.ToInt32(parameters[4].Value.ToString());
        }


        /// <summary>
        /// 更新出发地
        /// </summary>
        /// <param name="lineInfor"></param>
        /// <returns></returns>
        public bool UpdateLineInfor(LineInfor lineInfor)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int),
                                             new SqlParameter("@startStation", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@endStation", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@Distance", SqlDbType.Real),
                                             new SqlParameter("@fetchTime", SqlDbType.Real)};
            // @PKID is at index 0 here, so the four data fields sit at indices 1 to 4, one place
            // later than in CreateLineInfor.
            parameters[0].Value = lineInfor.PKId;
            parameters[1].Value = lineInfor.StartStation;
            parameters[2].Value = lineInfor.EndStation;
            parameters[3].Value = lineInfor.Distance;
            parameters[4].Value = lineInfor.FetchTime;
            // The result is true only when the helper returns exactly 0, and false for any other
            // value.
            return helper.ExecuteNonQuery("uspUpdateLineInfor", parameters) == 0;
        }

        /// <summary>
        /// 删除出发地
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public bool DeleteLineInfor(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = pkId;
            // Follows the same rule as UpdateLineInfor: true only for a helper result of 0.
            return helper.ExecuteNonQuery("uspDeleteLineInfor", parameters) == 0;
        }

    }
}
