/*
 * Reads and maintains city scope rows by handing named database routines and parameter arrays to
 * SQLHelper: one read that returns a DataSet for a city key, plus create, update and delete of
 * single rows. The class holds no fields, so each call builds its own helper and parameters and
 * nothing carries over between calls. Create reads the new key back from an output parameter,
 * while update and delete turn the helper's result into a bool.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Light.EXP.Model.Basic;
using Light.EXP.DataAccess.SystemFrame;


namespace Light.EXP.DataAccess.Basic
{
    /// <summary>
    /// 城市范围维护数据处理类
    /// </summary>
    public class CityScopesSQLHandle : CityScopesInterface
    {
        /// <summary>
        /// 获取城市范围维护信息
        /// </summary>
        /// <param name="cityPKID"></param>
        /// <returns></returns>
        public DataSet GetCityScopes(int cityPKID)
        {
            // A fresh helper is made per call, and the DataSet is returned exactly as
            // uspGetCityScopes yields it for this city key, with no filtering here.
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@cityPKID", SqlDbType.Int, 4)};
            parameters[0].Value = cityPKID;
            DataSet ds = helper.ExecuteDataSet("uspGetCityScopes", parameters);
            return ds;
        }

        /// <summary>
        /// 新建城市范围
        /// </summary>
        /// <param name="cityScope"></param>
        /// <returns></returns>
        public Int32 CreateCityScope(CityScope cityScope)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = { new SqlParameter("@cityPKID", SqlDbType.Int, 4),
                                          new SqlParameter("@rangeCity", SqlDbType.NVarChar, 50),
                                          new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = cityScope.CityPKID;
            parameters[1].Value = cityScope.RangeCity;
            // @PKID is output only, so no value is set on it; the routine fills it with the new
            // row's key, which is read back below once the call has returned.
            parameters[2].Direction = ParameterDirection.Output;
            helper.ExecuteNonQuery("uspCreateCityScope", parameters);
            // The key is converted through its text form, so a missing or non-numeric output value
            // makes Convert.ToInt32 throw instead of returning a key.
            return Convert.ToInt32(parameters[2].Value.ToString());
        }


        /// <summary>
        /// 更新城市范围
        /// </summary>
        /// <param name="cityScope"></param>
        /// <returns></returns>
        public bool UpdateCityScope(CityScope cityScope)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int),
                                             new SqlParameter("@cityPKID", SqlDbType.Int, 4),
                                             new SqlParameter("@rangeCity", SqlDbType.NVarChar, 50)};
            // Values are assigned by array index, so these indices must follow the array's order:
            // here @PKID is at index 0, unlike in CreateCityScope where it is last.
            parameters[0].Value = cityScope.PKId;
            parameters[1].Value = cityScope.CityPKID;
            parameters[2].Value = cityScope.RangeCity;
            // The result is true only when the helper returns exactly 0; any other value, such as
            // 1 or -1, gives false.
            return helper.ExecuteNonQuery("uspUpdateCityScope", parameters) == 0;
        }

        /// <summary>
        /// 删除城市范围
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public bool DeleteCityScope(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = pkId;
            // Follows the same rule as UpdateCityScope: true only for a helper result of 0.
            return helper.ExecuteNonQuery("uspDeleteCityScope", parameters) == 0;
        }
    }
}
