/*
 * Keeps company records (city, company name, link phone and detail address) in step with the
 * database through SQLHelper and named routines: a paged, filtered list, a single-record read,
 * create, update, delete, and a list of cities that takes no parameters. Each method makes its own
 * helper and parameter array, so nothing is shared between calls. The paged list returns one page
 * as a DataSet and the total count through a ref argument. The single read copies the first row
 * into a CompanyInfor and turns NULL text columns into empty strings. Create returns the key the
 * routine writes to its output parameter, and update and delete report their outcome as a bool.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Light.EXP.Model.Transfer;
using Light.EXP.DataAccess.SystemFrame;

namespace Light.EXP.DataAccess.Transfer
{
    /// <summary>
    /// 货运公司基本信息数据处理类
    /// </summary>
    public class CompanyInforSQLHandle:CompanyInforInterface
    {

        /// <summary>
        /// 获取货运公司基本信息
        /// </summary>
        /// <param name="city"></param>
        /// <param name="companyName"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public DataSet GetCompanyInfors(string city, string companyName, int pageIndex, int pageSize, ref long recordCount)
        {
            SQLHelper helper = new SQLHelper();
            // The array order fixes the indices used below: the two filter strings, then page
            // index and page size, then the output count at index 4.
            SqlParameter[] parameters = {new SqlParameter("@city", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@companyName", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@pageIndex", SqlDbType.Int, 4),
                                             new SqlParameter("@pageSize", SqlDbType.Int, 4),
                                             new SqlParameter("@recordCount", SqlDbType.Int, 4)};
            parameters[0].Value = city;
            parameters[1].Value = companyName;
            parameters[2].Value = pageIndex;
            parameters[3].Value = pageSize;
            parameters[4].Direction = ParameterDirection.Output;
            DataSet ds = helper.ExecuteDataSet("uspGetCompanyInfors", parameters);
            // The count is read after the call, since the routine sets it then. For example, if
            // the routine reports 37 rows, recordCount becomes 37 whatever the page size, and a
            // caller using pageSize 10 can derive 4 pages from it. int.Parse keeps the count
            // within the int range.
            recordCount = int.Parse(parameters[4].Value.ToString());
            return ds;
        }

        /// <summary>
        /// 获取货运公司基本信息
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public CompanyInfor GetCompanyInfor(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlDataReader rdr = null;
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = pkId;
            rdr = helper.ExecuteDataReader("uspGetCompanyInfor", parameters);
            CompanyInfor companyInfor = new CompanyInfor();
            // Only the first row is used; if none comes back, the caller gets a CompanyInfor with
            // constructor values rather than null.
            if (rdr.Read())
            {
                // Each column is checked against DBNull, so a NULL in the database becomes an
                // empty string on the object instead of a DBNull value. PKId is not set from the
                // reader.
                companyInfor.City = rdr["City"] == System.DBNull.Value ? "" : rdr["City"].ToString();
                companyInfor.CompanyName = rdr["CompanyName"] == System.DBNull.Value ? "" : rdr["CompanyName"].ToString();
                companyInfor.LinkPhone = rdr["LinkPhone"] == System.DBNull.Value ? "" : rdr["LinkPhone"].ToString();
                companyInfor.DetailAddress = rdr["DetailAddress"] == System.DBNull.Value ? "" : rdr["DetailAddress"].ToString();
            }
            rdr.Close();
            return companyInfor;
        }

        /// <summary>
        /// 新建货运公司基本信息
        /// </summary>
        /// <param name="companyInfor"></param>
        /// <returns></returns>
        public Int32 CreateCompanyInfor(CompanyInfor companyInfor)
        {
            SQLHelper helper = new SQLHelper();
            // @detailAddress is declared with size 200 and the other text fields with 50; @PKID at
            // index 4 is the output slot for the new key.
            SqlParameter[] parameters = {new SqlParameter("@city", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@companyName", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@linkPhone", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@detailAddress", SqlDbType.NVarChar, 200),
                                             new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = companyInfor.City;
            parameters[1].Value = companyInfor.CompanyName;
            parameters[2].Value = companyInfor.LinkPhone;
            parameters[3].Value = companyInfor.DetailAddress;
            // This parameter is output only: no input value is sent, and the key is read from it
            // once ExecuteNonQuery has returned.
            parameters[4].Direction = ParameterDirection.Output;
            helper.ExecuteNonQuery("uspCreateCompanyInfor", parameters);
            // A missing or non-numeric key makes Convert.ToInt32 throw instead of returning a
            // value.
            return Convert.ToInt32(parameters[4].Value.ToString());
        }


        /// <summary>
        /// 更新货运公司基本信息
        /// </summary>
        /// <param name="companyInfor"></param>
        /// <returns></returns>
        public bool UpdateCompanyInfor(CompanyInfor companyInfor)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int),
                                             new SqlParameter("@city", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@companyName", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@linkPhone", SqlDbType.NVarChar, 50),
                                             new SqlParameter("@detailAddress", SqlDbType.NVarChar, 200)};
            // @PKID comes first in this array, so indices 1 to 4 hold the four text fields, one
            // place later than in CreateCompanyInfor.
            parameters[0].Value = companyInfor.PKId;
            parameters[1].Value = companyInfor.City;
            parameters[2].Value = companyInfor.CompanyName;
            parameters[3].Value = companyInfor.LinkPhone;
            parameters[4].Value = companyInfor.DetailAddress;
            // The result is true only when the helper reports exactly 0, and false for any other
            // value.
            return helper.ExecuteNonQuery("uspUpdateCompanyInfor", parameters) == 0;
        }

        /// <summary>
        /// 删除货运公司基本信息
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public bool DeleteCompanyInfor(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = {new SqlParameter("@PKID", SqlDbType.Int, 4)};
            parameters[0].Value = pkId;
            // Follows the same rule as UpdateCompanyInfor: true only for a helper result of 0.
            return helper.ExecuteNonQuery("uspDeleteCompanyInfor", parameters) == 0;
        }

        /// <summary>
        /// 获取货运公司归属城市信息
        /// </summary>
        /// <returns></returns>
        public DataSet GetTransferCitys()
        {
            SQLHelper helper = new SQLHelper();
            // The routine takes no parameters, so null is passed in place of a parameter array,
            // and the DataSet is returned as the helper gives it.
            DataSet ds = helper.ExecuteDataSet("uspGetTransferCitys", null);
            return ds;
        }
    }
}
