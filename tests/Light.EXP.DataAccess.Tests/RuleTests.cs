/*
 * Each test builds its rows under a run-unique prefix or key, so rows left by other runs never
 * enter the counts or orders it checks. Missing-row cases use int.MaxValue or a fresh code that
 * nothing inserts.
 */
using System;
using System.Data;
using System.Linq;
using Light.EXP.DataAccess.Arrive;
using Light.EXP.DataAccess.Basic;
using Light.EXP.DataAccess.Transfer;
using Light.EXP.Model.Arrive;
using Light.EXP.Model.Basic;
using Light.EXP.Model.Transfer;
using Xunit;

namespace Light.EXP.DataAccess.Tests
{
    /// <summary>
    /// 各项工作依赖的规则:分页、查询条件、更新删除的返回值、存在判断、中转站和 7 日未到
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void SearchPagesCountFromOneAndRecordCountIsAllMatches()
        {
            LineInforSQLHandle handle = new LineInforSQLHandle();
            string start = Db.Unique("P");
            // Five lines share one start and differ in end, so their keys rise in creation order.
            int[] ids = Enumerable.Range(0, 5).Select(i => handle.CreateLineInfor(new LineInfor { StartStation = start, EndStation = "E" + i })).ToArray();
            long count = 0;
            // An empty end station adds no filter; page 2 of size 2 skips the first two matches.
            DataSet page = handle.GetLineInfors(start, "", 2, 2, ref count);
            Assert.Equal(5, count);
            // Page 2 holds the third and fourth rows, so pages count from 1 and rows come in key
            // order; count is 5, every match, not the page size.
            Assert.Equal(new object[] { ids[2], ids[3] }, Db.Column(page, "PKID"));
        }

        [Fact]
        public void EmptyFilterAndUnsetDateLeaveTheSearchOpen()
        {
            DriverReturnInterface handle = ArriveFactory.CreateDriverReturn();
            string driver = Db.Unique("赵");
            DateTime first = new DateTime(2026, 1, 1), second = new DateTime(2026, 2, 1);
            int early = handle.CreateDriverReturn(new DriverReturn { GoodsRevertCode = Db.Unique("A"), DriverName = driver, ReceiveGoodsDate = first });
            int late = handle.CreateDriverReturn(new DriverReturn { GoodsRevertCode = Db.Unique("B"), DriverName = driver, ReceiveGoodsDate = second });
            long count = 0;
            // Empty code and unset dates return both rows, earlier key first.
            Assert.Equal(new object[] { early, late }, Db.Column(handle.GetDriverReturns("", driver, DateTime.MinValue, DateTime.MinValue, 1, 10, ref count), "PKID"));
            // Null code acts like empty; a begin date equal to the later row's date keeps that
            // row, so begin is inclusive.
            Assert.Equal(new object[] { late }, Db.Column(handle.GetDriverReturns(null, driver, second, DateTime.MinValue, 1, 10, ref count), "PKID"));
            // An end date equal to the earlier row's date keeps it, so end is inclusive too.
            Assert.Equal(new object[] { early }, Db.Column(handle.GetDriverReturns("", driver, DateTime.MinValue, first, 1, 10, ref count), "PKID"));
        }

        [Fact]
        public void UpdateAndDeleteOfAMissingRowGiveFalse()
        {
            const int missing = int.MaxValue;
            // Each call must give false, not throw, when the key matches no row.
            Assert.False(new CityScopesSQLHandle().UpdateCityScope(new CityScope { PKId = missing }));
            Assert.False(new CityScopesSQLHandle().DeleteCityScope(missing));
            Assert.False(new LineInforSQLHandle().UpdateLineInfor(new LineInfor { PKId = missing }));
            Assert.False(new LineInforSQLHandle().DeleteLineInfor(missing));
            Assert.False(new CompanyInforSQLHandle().UpdateCompanyInfor(new CompanyInfor { PKId = missing }));
            Assert.False(new CompanyInforSQLHandle().DeleteCompanyInfor(missing));
            Assert.False(ArriveFactory.CreateDriverReturn().UpdateDriverReturn(new DriverReturn { PKId = missing, ReceiveGoodsDate = DateTime.Today }));
            Assert.False(ArriveFactory.CreateDriverReturn().DeleteDriverReturn(missing));
            Assert.False(new TransferInforSQLHandle().UpdateTransferInfor(new TransferInfor { PKId = missing, CheckTime = DateTime.Today }));
            Assert.False(new TransferInforSQLHandle().DeleteTransferInfor(missing));
        }

        [Fact]
        public void ExistChecksAreFalseForUnknownCodes()
        {
            string code = Db.Unique("N");
            Assert.False(ArriveFactory.CreateDriverReturn().ExistDriverReturn(code));
            Assert.False(ArriveFactory.CreateDriverReturn().ExistDriverBillCode(code));
            Assert.False(new TransferInforSQLHandle().ExistTransferBillCode(code));
        }

        [Fact]
        public void ABillWithNoTransferStationGivesEmptyText()
        {
            string code = Db.Unique("T");
            Db.GoodsBill(code, "上海", "北京", DateTime.Today, null);
            // A bill whose station is null gives empty text, not null.
            Assert.Equal("", new TransferInforSQLHandle().GetTransferStation(code));
            // A code with no bill at all also gives empty text.
            Assert.Equal("", new TransferInforSQLHandle().GetTransferStation(Db.Unique("T")));
        }

        [Fact]
        public void OverdueTransfersAreTheCitysTransferredBillsNotArrivedWithinSevenDays()
        {
            string city = Db.Unique("重庆");
            DateTime tenDaysAgo = DateTime.Now.AddDays(-10);
            // All bills but the last leave from the unique city. Sent ten days ago and never
            // arrived: counted.
            int notArrived = Db.GoodsBill(Db.Unique("O"), city, "拉萨", tenDaysAgo, "西宁");
            // Arrives nine days after sending, past seven days: counted.
            int arrivedLate = Db.GoodsBill(Db.Unique("O"), city, "拉萨", tenDaysAgo, "西宁");
            // Arrives three days after sending, within seven days: left out.
            int arrivedInTime = Db.GoodsBill(Db.Unique("O"), city, "拉萨", tenDaysAgo, "西宁");
            // Sent two days ago, so seven days have not passed yet: left out.
            Db.GoodsBill(Db.Unique("O"), city, "拉萨", DateTime.Now.AddDays(-2), "西宁");
            // Empty transfer station, so not a transfer: left out.
            Db.GoodsBill(Db.Unique("O"), city, "拉萨", tenDaysAgo, "");
            // Another sending city: left out.
            Db.GoodsBill(Db.Unique("O"), Db.Unique("昆明"), "拉萨", tenDaysAgo, "西宁");
            // One insert adds both arrivals; the result of Scalar is ignored.
            Db.Scalar("INSERT INTO ArriveGood (GoodsBillPKID, ArriveDate) VALUES (@p0, @p1), (@p2, @p3)",
                      arrivedLate, tenDaysAgo.AddDays(9), arrivedInTime, tenDaysAgo.AddDays(3));
            long count = 0;
            DataSet overdue = new TransferInforSQLHandle().GetTransferCarryBills(city, 1, 10, ref count);
            Assert.Equal(2, count);
            // Exactly the two overdue bills, in key order.
            Assert.Equal(new object[] { notArrived, arrivedLate }, Db.Column(overdue, "PKID"));
        }
    }
}
