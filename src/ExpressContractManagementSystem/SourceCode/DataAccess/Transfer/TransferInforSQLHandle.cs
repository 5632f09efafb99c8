/*
 * Stores and queries transfer check records for shipped goods through stored procedures, along
 * with lookups of transfer companies, a bill's transfer station and transferred carry bills. Every
 * method creates its own SQLHelper, fills a SqlParameter array addressed by index, and runs one
 * named procedure. Paged queries return a DataSet and copy an output count into the caller's ref
 * argument, creation returns the key from an output parameter, and update, delete and existence
 * checks turn the helper's integer result into a bool. Reading a single record maps database nulls
 * to empty strings and DateTime.MinValue.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Light.EXP.Model.Transfer;
using Light.EXP.DataAccess.SystemFrame;
using Light.EXP.SystemFrameworks;

namespace Light.EXP.DataAccess.Transfer
{
    /// <summary>
    /// 已发货中转考核实体数据交互层
    /// </summary>
    public class TransferInforSQLHandle : TransferInforInterface
    {
        /// <summary>
        /// 查询已发货中转考核列表
        /// </summary>
        /// <param name="goodsBillCode">送货单号</param>		
        /// <param name="transferStation">异地中转</param>
        /// <param name="beginCheckTime">起始考核时间</param>
        /// <param name="endCheckTime">截至考核时间</param>
        /// <returns></returns>
        public DataSet GetTransferInfors(string goodsBillCode, string transferStation,
                                               DateTime beginCheckTime, DateTime endCheckTime,int pageIndex, int pageSize, ref long recordCount)
        {
            SQLHelper helper = new SQLHelper();
            // String filters are NVarChar here, unlike the VarChar parameters of the arrival
            // handlers; @recordCount sits at index 6 and is the only output.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@goodsBillCode",SqlDbType.NVarChar,50),
                                                new SqlParameter("@transferStation",SqlDbType.NVarChar,50),
                                                new SqlParameter("@beginCheckTime",SqlDbType.DateTime,8),
                                                new SqlParameter("@endCheckTime",SqlDbType.DateTime,8),
                                                new SqlParameter("@pageIndex", SqlDbType.Int, 4),
                                                new SqlParameter("@pageSize", SqlDbType.Int, 4),
                                                new SqlParameter("@recordCount", SqlDbType.Int, 4)
                                                };
            parameters[0].Value = goodsBillCode;
            parameters[1].Value = transferStation;
            // Both check-time bounds go through Utility.ParseDateTime, while create and update
            // bind CheckTime unchanged.
            parameters[2].Value = Utility.ParseDateTime(beginCheckTime);
            parameters[3].Value = Utility.ParseDateTime(endCheckTime);
            parameters[4].Value = pageIndex;
            parameters[5].Value = pageSize;
            parameters[6].Direction = ParameterDirection.Output;

            DataSet result = helper.ExecuteDataSet("uspGetTransferInfors", parameters);
            // Parsed from the output's string form once the procedure has run; a DBNull count
            // becomes an empty string, which int.Parse rejects, and the Int output limits the
            // value to int range although recordCount is a long.
            recordCount = int.Parse(parameters[6].Value.ToString());
            return result;
        }


        /// <summary>
        /// 查询已发货中转考核实体
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public TransferInfor GetTransferInfor(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlDataReader dataReader = null;
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@PKID", SqlDbType.Int, 4)
                                                };
            parameters[0].Value = pkId;
            dataReader = helper.ExecuteDataReader("uspGetTransferInfor", parameters);
            // Created before reading, so an unknown pkId returns an object with its initial values
            // instead of null; PKId is not copied from the row and keeps its initial value.
            TransferInfor transferInfor = new TransferInfor();
            // Only the first row is read; further rows are ignored.
            if (dataReader.Read())
            {
                // Each text column is tested against DBNull and mapped to an empty string, so no
                // string field read here is null; for example, a NULL TransferFee reads as an
                // empty string.
                transferInfor.GoodsBillCode = dataReader["GoodsBillCode"] == DBNull.Value ? "" : dataReader["GoodsBillCode"].ToString();
                transferInfor.TransferStation = dataReader["TransferStation"] == DBNull.Value ? "" : dataReader["TransferStation"].ToString();
                transferInfor.TransferCheck = dataReader["TransferCheck"] == DBNull.Value ? "" : dataReader["TransferCheck"].ToString();
                // CheckTime has no empty-string form, so a NULL column is marked with
                // DateTime.MinValue, and a caller can compare against that value to detect a
                // missing time.
                if (dataReader["CheckTime"] == DBNull.Value)
                {
                    transferInfor.CheckTime = DateTime.MinValue;
                }
                else
                {
                    // The value is turned into text and parsed back by Convert.ToDateTime, both
                    // under the current culture, so the round trip depends on that culture's date
                    // format.
                    transferInfor.CheckTime = Convert.ToDateTime(dataReader["CheckTime"].ToString());
                }
                transferInfor.Description = dataReader["Description"] == DBNull.Value ? "" : dataReader["Description"].ToString();
                transferInfor.TransferCompany = dataReader["TransferCompany"] == DBNull.Value ? "" : dataReader["TransferCompany"].ToString();
                transferInfor.TransferAddr = dataReader["TransferAddr"] == DBNull.Value ? "" : dataReader["TransferAddr"].ToString();
                transferInfor.TransferStationTel = dataReader["TransferStationTel"] == DBNull.Value ? "" : dataReader["TransferStationTel"].ToString();
                transferInfor.TransferFee = dataReader["TransferFee"] == DBNull.Value ? "" : dataReader["TransferFee"].ToString();
                transferInfor.AfterTransferBill = dataReader["AfterTransferBill"] == DBNull.Value ? "" : dataReader["AfterTransferBill"].ToString();
            }
            // The reader is closed once the single row has been copied.
            dataReader.Close();
            return transferInfor;
        }

        /// <summary>
        /// 增加已发货中转考核实体
        /// </summary>
        /// <param name="transferInfor"></param>
        /// <returns></returns>
        public int CreateTransferInfor(TransferInfor transferInfor)
        {
            SQLHelper helper = new SQLHelper();
            // Eleven parameters: ten record fields at indexes 0 to 9 and the @PKID output at index
            // 10; the Value assignments below rely on this order.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@GoodsBillCode", SqlDbType.NVarChar,50),
                                                new SqlParameter("@TransferStation", SqlDbType.NVarChar,50),
                                                new SqlParameter("@TransferCheck", SqlDbType.NVarChar,50),
                                                new SqlParameter("@CheckTime", SqlDbType.DateTime,8),
                                                new SqlParameter("@Description", SqlDbType.NVarChar,50),
                                                new SqlParameter("@TransferCompany",SqlDbType.NVarChar,50),
                                                new SqlParameter("@TransferAddr", SqlDbType.NVarChar,50),
                                                new SqlParameter("@TransferStationTel", SqlDbType.NVarChar,50),
                                                new SqlParameter("@TransferFee", SqlDbType.NVarChar,50),
                                                new SqlParameter("@AfterTransferBill", SqlDbType.NVarChar,50),
                                                new SqlParameter("@PKID", SqlDbType.Int, 4)
                                                };
            parameters[0].Value = transferInfor.GoodsBillCode;
            parameters[1].Value = transferInfor.TransferStation;
            parameters[2].Value = transferInfor.TransferCheck;
            // CheckTime is bound without the ParseDateTime step used by the search method.
            parameters[3].Value = transferInfor.CheckTime;
            parameters[4].Value = transferInfor.Description;
            parameters[5].Value = transferInfor.TransferCompany;
            parameters[6].Value = transferInfor.TransferAddr;
            parameters[7].Value = transferInfor.TransferStationTel;
            parameters[8].Value = transferInfor.TransferFee;
            parameters[9].Value = transferInfor.AfterTransferBill;
            parameters[10].Direction = ParameterDirection.Output;

            helper.ExecuteNonQuery("uspCreateTransferInfor", parameters);
            // The new key is read after execution through its string form; a DBNull @PKID gives an
            // empty string and Convert.ToInt32 throws a FormatException.
            return Convert.ToInt32(parameters[10].Value.ToString());
        }

        /// <summary>
        /// 修改已发货中转考核实体
        /// </summary>
        /// <param name="transferInfor"></param>
        /// <returns></returns>
        public bool UpdateTransferInfor(TransferInfor transferInfor)
        {
            SQLHelper helper = new SQLHelper();
            // Unlike the create array, @PKID is at index 0 here and is an input, which shifts
            // every field one place: index 1 is the bill code and index 10 the after-transfer
            // bill.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@PKID", SqlDbType.Int),
                                                new SqlParameter("@goodsBillCode",SqlDbType.NVarChar,50),
                                                new SqlParameter("@transferStation",SqlDbType.NVarChar,50),
                                                new SqlParameter("@transferCheck",SqlDbType.NVarChar,50),
                                                new SqlParameter("@checkTime",SqlDbType.DateTime,8),
                                                new SqlParameter("@description",SqlDbType.NVarChar,50),
                                                new SqlParameter("@transferCompany",SqlDbType.NVarChar,50),
                                                new SqlParameter("@transferAddr",SqlDbType.NVarChar,50),
                                                new SqlParameter("@transferStationTel",SqlDbType.NVarChar,50),
                                                new SqlParameter("@transferFee",SqlDbType.NVarChar,50),
                                                new SqlParameter("@afterTransferBill",SqlDbType.NVarChar,50)
                                                };
            parameters[0].Value = transferInfor.PKId;
            parameters[1].Value = transferInfor.GoodsBillCode;
            parameters[2].Value = transferInfor.TransferStation;
            parameters[3].Value = transferInfor.TransferCheck;
            parameters[4].Value = transferInfor.CheckTime;
            parameters[5].Value = transferInfor.Description;
            parameters[6].Value = transferInfor.TransferCompany;
            parameters[7].Value = transferInfor.TransferAddr;
            parameters[8].Value = transferInfor.TransferStationTel;
            parameters[9].Value = transferInfor.TransferFee;
            parameters[10].Value = transferInfor.AfterTransferBill;
            
            // True only when the helper returns exactly 0; any other value is reported as failure.
            return (helper.ExecuteNonQuery("uspUpdateTransferInfor", parameters) == 0); 
        }


        /// <summary>
        /// 删除已发货中转考核实体
        /// </summary>
        /// <param name="pkId"></param>
        /// <returns></returns>
        public bool DeleteTransferInfor(int pkId)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@PKID", SqlDbType.Int, 4)
                                                };
            parameters[0].Value = pkId;

            // Same rule as update: a helper result of 0 means success.
            return (helper.ExecuteNonQuery("uspDeleteTransferInfor", parameters) == 0);
        }

        /// <summary>
        /// 查询异地中转公司
        /// </summary>
        /// <returns></returns>
        public DataSet GetTransferCompanys()
        {
            SQLHelper helper = new SQLHelper();

            // No parameters are sent, so null is passed; the DataSet comes back as the procedure
            // produced it.
            DataSet result = helper.ExecuteDataSet("uspGetTransferCompanys", null);
            return result;
        }

        /// <summary>
        /// 根据送货单号查询异地中转站
        /// </summary>
        /// <param name="goodsBillCode"></param>
        /// <returns></returns>
        public string GetTransferStation(string goodsBillCode)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = new SqlParameter[] {
                                                    new SqlParameter("@goodsBillCode",SqlDbType.NVarChar,50)
                                                };
            parameters[0].Value = goodsBillCode;
            DataSet result = helper.ExecuteDataSet("uspGetTransferStation", parameters);
            // Reads only the first column of the first row of the first table; a DBNull there
            // becomes an empty string, and a result with no table or no row throws instead of
            // returning a value.
            return (result.Tables[0].Rows[0][0] == System.DBNull.Value? "":result.Tables[0].Rows[0][0].ToString());
        }

        /// <summary>
        /// 测试送货单号是否已经存在
        /// </summary>
        /// <param name="goodsBillCode"></param>
        /// <returns></returns>
        public bool ExistTransferBillCode(string goodsBillCode)
        {
            SQLHelper helper = new SQLHelper();
            SqlParameter[] parameters = new SqlParameter[] {
                                                    new SqlParameter("@goodsBillCode",SqlDbType.NVarChar,50)
                                                };
            parameters[0].Value = goodsBillCode;
            // Existence is reported only for a helper result of exactly 1; 0 or any higher value
            // counts as absent.
            return (helper.ExecuteNonQuery("uspExistTransferBillCode", parameters) == 1);
        }

        /// <summary>
        /// 搜索城市下的所有对外中转且没有到达7日的包含的运单
        /// </summary>
        /// <param name="city"></param> 
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordCount"></param>
        /// <returns></returns>
        public DataSet GetTransferCarryBills(string city, int pageIndex, int pageSize, ref long recordCount)
        {
            SQLHelper helper = new SQLHelper();
            // Four parameters: the city filter, the two paging values and the @recordCount output
            // at index 3.
            SqlParameter[] parameters = new SqlParameter[] {
                                                new SqlParameter("@city" ,SqlDbType.NVarChar, 50),
                                                new SqlParameter("@pageIndex", SqlDbType.Int, 4),
                                                new SqlParameter("@pageSize", SqlDbType.Int, 4),
                                                new SqlParameter("@recordCount", SqlDbType.Int, 4)
                                                };
            parameters[0].Value = city;
            parameters[1].Value = pageIndex;
            parameters[2].Value = pageSize;
            parameters[3].Direction = ParameterDirection.Output;

            DataSet result = helper.ExecuteDataSet("uspGetTransferCarryBills", parameters);
            // The count is parsed the same way as in GetTransferInfors, with the same
            // FormatException on a DBNull output.
            recordCount = int.Parse(parameters[3].Value.ToString());
            return result;
        }
    }
}
