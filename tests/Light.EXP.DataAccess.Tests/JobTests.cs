/*
 * Drives each data handle through its whole job as a caller would: create a row under a run-unique
 * key, update it, read it back, search for it, then delete it and check it is gone. Handles are
 * built directly or taken from the factories, whose concrete types the last test pins. Rows that
 * no handle writes, such as goods bills and revert bills, are put in first with Db. After a read
 * by key, Db.PastThePool repeats that read to show the connection goes back to the pool.
 */
using System;
using System.Data;
using Light.EXP.DataAccess.Accept;
using Light.EXP.DataAccess.Arrive;
using Light.EXP.DataAccess.Basic;
using Light.EXP.DataAccess.SystemFrame;
using Light.EXP.DataAccess.Transfer;
using Light.EXP.DataAccess.User;
using Light.EXP.Model.Arrive;
using Light.EXP.Model.Basic;
using Light.EXP.Model.Transfer;
using Xunit;

namespace Light.EXP.DataAccess.Tests
{
    /// <summary>
    /// 每项工作一个测试:经 SqlClient、SQL Server 替身和 MariaDB,如调用者一样使用数据处理类
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void CityScopesAreListedCreatedUpdatedAndDeleted()
        {
            CityScopesSQLHandle handle = new CityScopesSQLHandle();
            // Random.Next excludes its upper bound, so the key lies in 1,000,000 to int.MaxValue -
            // 1, and the listing for it should hold only this test's row.
            int city = new Random().Next(1000000, int.MaxValue);
            int pkId = handle.CreateCityScope(new CityScope { CityPKID = city, RangeCity = "南京" });
            Assert.True(handle.UpdateCityScope(new CityScope { PKId = pkId, CityPKID = city, RangeCity = "苏州" }));
            // Assert.Single fails unless exactly one row matches; the (int) cast below also needs
            // the PKID column to be Int32.
            DataRow scope = (DataRow)Assert.Single(handle.GetCityScopes(city).Tables[0].Rows);
            Assert.Equal((pkId, "苏州"), ((int)scope["PKID"], (string)scope["RangeCity"]));
            Assert.True(handle.DeleteCityScope(pkId));
            Assert.Empty(handle.GetCityScopes(city).Tables[0].Rows);
        }

        [Fact]
        public void LinesAreSearchedReadCreatedUpdatedAndDeleted()
        {
            LineInforSQLHandle handle = new LineInforSQLHandle();
            string start = Db.Unique("上海");
            int pkId = handle.CreateLineInfor(new LineInfor { StartStation = start, EndStation = "北京", Distance = 1200.5, FetchTime = 2.5 });
            LineInfor line = handle.GetLineInfor(pkId);
            // The values of the first read are checked afterwards, so the repeated reads only
            // prove that connections are returned.
            Db.PastThePool(() => handle.GetLineInfor(pkId));
            Assert.Equal((start, "北京", 1200.5, 2.5), (line.StartStation, line.EndStation, line.Distance, line.FetchTime));
            Assert.True(handle.UpdateLineInfor(new LineInfor { PKId = pkId, StartStation = start, EndStation = "天津", Distance = 120, FetchTime = 1 }));
            long count = 0;
            // The end station was changed by the update, so finding the row by it shows the update
            // was saved.
            DataTable found = handle.GetLineInfors(start, "天津", 1, 10, ref count).Tables[0];
            Assert.Equal((1L, pkId), (count, (int)found.Rows[0]["PKID"]));
            Assert.True(handle.DeleteLineInfor(pkId));
            // A missing key still gives an object, with its text fields left null, rather than
            // null itself.
            Assert.Null(handle.GetLineInfor(pkId).StartStation);
        }

        [Fact]
        public void CompaniesAreSearchedReadCreatedUpdatedAndDeleted()
        {
            CompanyInforSQLHandle handle = new CompanyInforSQLHandle();
            string city = Db.Unique("杭州");
            int pkId = handle.CreateCompanyInfor(new CompanyInfor { City = city, CompanyName = "顺达物流", LinkPhone = "0571-1234", DetailAddress = "文一路 1 号" });
            Assert.True(handle.UpdateCompanyInfor(new CompanyInfor { PKId = pkId, City = city, CompanyName = "顺达快运", LinkPhone = "0571-5678", DetailAddress = "文一路 2 号" }));
            CompanyInfor company = handle.GetCompanyInfor(pkId);
            Db.PastThePool(() => handle.GetCompanyInfor(pkId));
            Assert.Equal((city, "顺达快运", "0571-5678", "文一路 2 号"), (company.City, company.CompanyName, company.LinkPhone, company.DetailAddress));
            long count = 0;
            // Searches by a fragment of the updated name, so the name filter must match part of a
            // name.
            DataTable found = handle.GetCompanyInfors(city, "快运", 1, 10, ref count).Tables[0];
            Assert.Equal((1L, pkId), (count, (int)found.Rows[0]["PKID"]));
            // The unique city of the new company must appear in the City column.
            Assert.Contains(city, Db.Column(handle.GetTransferCitys(), "City"));
            Assert.True(handle.DeleteCompanyInfor(pkId));
            Assert.Null(handle.GetCompanyInfor(pkId).CompanyName);
        }

        [Fact]
        public void DriverReturnsWorkThroughTheFactory()
        {
            DriverReturnInterface handle = ArriveFactory.CreateDriverReturn();
            string code = Db.Unique("HZ");
            // The revert bill is inserted directly because no handle writes it; GetDriverName is
            // expected to find the driver through this row.
            Db.Scalar("INSERT INTO GoodsRevertBill (GoodsRevertBillCode, DriverName) VALUES (@p0, '王师傅')", code);
            DateTime received = new DateTime(2026, 3, 1, 9, 30, 0);
            DriverReturn driverReturn = new DriverReturn { GoodsRevertCode = code, DriverName = "王师傅", CheckGoodsRecord = "完好", ReceiveGoodsPerson = "李四", ReceiveGoodsDate = received };
            // The returned key is stored so the update and read that follow target this row.
            driverReturn.PKId = handle.CreateDriverReturn(driverReturn);
            driverReturn.CheckGoodsRecord = "破损";
            Assert.True(handle.UpdateDriverReturn(driverReturn));
            DriverReturn read = handle.GetDriverReturn(driverReturn.PKId);
            Db.PastThePool(() => handle.GetDriverReturn(driverReturn.PKId));
            Assert.Equal((code, "王师傅", "破损", "李四", received), (read.GoodsRevertCode, read.DriverName, read.CheckGoodsRecord, read.ReceiveGoodsPerson, read.ReceiveGoodsDate));
            long count = 0;
            // Begin and end are the same instant, so both date bounds must be inclusive; the
            // driver is matched by part of the name.
            DataTable found = handle.GetDriverReturns(code, "王", received, received, 1, 10, ref count).Tables[0];
            Assert.Equal((1L, driverReturn.PKId), (count, (int)found.Rows[0]["PKID"]));
            Assert.True(handle.ExistDriverReturn(code));
            Assert.True(handle.ExistDriverBillCode(code));
            Assert.Equal("王师傅", handle.GetDriverName(code).Tables[0].Rows[0]["DriverName"]);
            Assert.True(handle.DeleteDriverReturn(driverReturn.PKId));
            // After the delete the code no longer counts as having a return, though the revert
            // bill row stays.
            Assert.False(handle.ExistDriverReturn(code));
        }

        [Fact]
        public void NewArrivalsAreSearchedAndRegisteredThroughTheFactory()
        {
            NewArriveInterface handle = ArriveFactory.CreateArriveGood();
            string code = Db.Unique("YD");
            string city = Db.Unique("广州");
            // The bill uses the fixed customers and state that the search below filters on.
            int bill = Db.GoodsBill(code, "上海", city, DateTime.Today.AddDays(-1), "");
            long count = 0;
            // DateTime.MinValue marks an unset date, so the send-date range puts no limit on the
            // search.
            DataTable found = handle.GetNewArrives(code, "张", "李", "上海", city, DateTime.MinValue, DateTime.MinValue, "未到", 1, 10, ref count).Tables[0];
            Assert.Equal((1L, bill), (count, (int)found.Rows[0]["PKID"]));
            int arrival = handle.CreateArriveGood(bill);
            // CreateArriveGood returns the key of the new arrival row, checked by reading its bill
            // key straight from the database.
            Assert.Equal(bill, Convert.ToInt32(Db.Scalar("SELECT GoodsBillPKID FROM ArriveGood WHERE PKID = @p0", arrival)));
            Assert.Contains(city, Db.Column(handle.GetAcceptCitys(), "ReceiveGoodsAddr"));
        }

        [Fact]
        public void TransferChecksAreSearchedReadCreatedUpdatedAndDeleted()
        {
            TransferInforSQLHandle handle = new TransferInforSQLHandle();
            string code = Db.Unique("ZZ");
            string city = Db.Unique("成都");
            // Sent ten days ago from a unique city with a transfer station and never arrived, this
            // bill is overdue, which the carry-bill check below needs.
            Db.GoodsBill(code, city, "拉萨", DateTime.Now.AddDays(-10), "西宁");
            // The company is created so that GetTransferCompanys can be checked to list its key.
            int company = new CompanyInforSQLHandle().CreateCompanyInfor(new CompanyInfor { City = "西宁", CompanyName = "青海物流", LinkPhone = "0971-1", DetailAddress = "西宁市" });
            DateTime checkTime = new DateTime(2026, 5, 1, 8, 0, 0);
            TransferInfor transferInfor = new TransferInfor { GoodsBillCode = code, TransferStation = "西宁", TransferCheck = "合格", CheckTime = checkTime, Description = "按时",
                                                              TransferCompany = "青海物流", TransferAddr = "西宁市", TransferStationTel = "0971-1", TransferFee = "300", AfterTransferBill = "QH1" };
            transferInfor.PKId = handle.CreateTransferInfor(transferInfor);
            transferInfor.TransferFee = "350";
            Assert.True(handle.UpdateTransferInfor(transferInfor));
            TransferInfor read = handle.GetTransferInfor(transferInfor.PKId);
            Db.PastThePool(() => handle.GetTransferInfor(transferInfor.PKId));
            Assert.Equal((code, "西宁", "合格", checkTime, "按时", "青海物流", "西宁市", "0971-1", "350", "QH1"),
                         (read.GoodsBillCode, read.TransferStation, read.TransferCheck, read.CheckTime, read.Description,
                          read.TransferCompany, read.TransferAddr, read.TransferStationTel, read.TransferFee, read.AfterTransferBill));
            long count = 0;
            // Begin and end both equal the check time, so both bounds are inclusive.
            DataTable found = handle.GetTransferInfors(code, "西宁", checkTime, checkTime, 1, 10, ref count).Tables[0];
            Assert.Equal((1L, transferInfor.PKId), (count, (int)found.Rows[0]["PKID"]));
            Assert.Contains(company, Db.Column(handle.GetTransferCompanys(), "PKID"));
            Assert.Equal("西宁", handle.GetTransferStation(code));
            Assert.True(handle.ExistTransferBillCode(code));
            // The earlier count is reused as the ref value; exactly one overdue bill exists for
            // the unique city.
            Assert.Equal(code, Assert.Single(Db.Column(handle.GetTransferCarryBills(city, 1, 10, ref count), "GoodsBillCode")));
            Assert.True(handle.DeleteTransferInfor(transferInfor.PKId));
            // The goods bill still exists, so false here shows the check looks at transfer
            // records, not goods bills.
            Assert.False(handle.ExistTransferBillCode(code));
        }

        [Fact]
        public void FactoriesCreateTheHandlesOfTheConfiguredAssembly()
        {
            // Assert.IsType needs the exact type, so a subclass returned by a factory would fail.
            Assert.IsType<CarryBillSQLHandle>(AcceptFactory.CreateCarryBill());
            Assert.IsType<CarryBillDetailSQLHandle>(AcceptFactory.CreateCarryBillDetail());
            Assert.IsType<DriverReturnSQLHandle>(ArriveFactory.CreateDriverReturn());
            Assert.IsType<CustomerReturnSQLHandle>(ArriveFactory.CreateCustomerReturn());
            Assert.IsType<NewArriveSQLHandle>(ArriveFactory.CreateArriveGood());
            Assert.IsType<SystemSQLHandle>(SystemFactory.Create());
            Assert.IsType<UserSQLHandle>(UserFactory.Create());
        }
    }
}
