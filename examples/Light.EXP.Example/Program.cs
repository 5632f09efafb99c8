/*
 * Exercises the data-access layer on records it creates: three routes share a clock-stamped start
 * station, are paged two at a time, and the first is read, changed, read again and deleted twice.
 * A driver-return record is then added through ArriveFactory, found by its stamped code and
 * printed with its handler's class name.
 */
using System;
using System.Data;
using Light.EXP.DataAccess.Arrive;
using Light.EXP.DataAccess.Basic;
using Light.EXP.Model.Arrive;
using Light.EXP.Model.Basic;

namespace Light.EXP.Example
{
    /// <summary>
    /// 示例:如调用者一样使用数据访问层,在自己建的记录上新建、分页查询、修改和删除
    /// </summary>
    class Program
    {
        static void Main()
        {
            LineInforSQLHandle lines = new LineInforSQLHandle();
            // The HHmmss suffix separates this run's routes from earlier runs, so the query on
            // start counts only these three unless two runs share a second.
            string start = "上海" + DateTime.Now.ToString("HHmmss");
            int first = lines.CreateLineInfor(new LineInfor { StartStation = start, EndStation = "北京", Distance = 1200, FetchTime = 24 });
            lines.CreateLineInfor(new LineInfor { StartStation = start, EndStation = "广州", Distance = 1500, FetchTime = 36 });
            lines.CreateLineInfor(new LineInfor { StartStation = start, EndStation = "成都", Distance = 2000, FetchTime = 48 });

            long recordCount = 0;
            DataSet page = lines.GetLineInfors(start, "", 1, 2, ref recordCount);
            Console.WriteLine("出发地 " + start + " 的线路共 " + recordCount + " 条,第 1 页(每页 2 条):");
            foreach (DataRow row in page.Tables[0].Rows)
            {
                Console.WriteLine("  " + row["PKID"] + "  " + row["StartStation"] + " -> " + row["EndStation"] + "  " + row["Distance"] + " 公里");
            }

            LineInfor line = lines.GetLineInfor(first);
            // The key is set before the update so UpdateLineInfor is aimed at record first,
            // whatever GetLineInfor filled in.
            line.PKId = first;
            line.Distance = 1210;
            Console.WriteLine("修改线路 " + first + ":" + lines.UpdateLineInfor(line) + ",距离现为 " + lines.GetLineInfor(first).Distance + " 公里");
            // The second delete targets a record already removed, showing what DeleteLineInfor
            // reports in that case.
            Console.WriteLine("删除线路 " + first + ":" + lines.DeleteLineInfor(first) + ",再删一次:" + lines.DeleteLineInfor(first));

            DriverReturnInterface driverReturns = ArriveFactory.CreateDriverReturn();
            string code = "HD" + DateTime.Now.ToString("HHmmss");
            driverReturns.CreateDriverReturn(new DriverReturn { GoodsRevertCode = code, DriverName = "王师傅", CheckGoodsRecord = "完好",
                                                                ReceiveGoodsPerson = "李四", ReceiveGoodsDate = DateTime.Today });
            // recordCount is reused here; DateTime.MinValue for both dates is the unset-date value
            // that Utility.ParseDateTime maps to DBNull.Value.
            DataSet found = driverReturns.GetDriverReturns(code, "", DateTime.MinValue, DateTime.MinValue, 1, 10, ref recordCount);
            // Rows[0] throws IndexOutOfRangeException if the query finds no row for code.
            DataRow driverReturn = found.Tables[0].Rows[0];
            Console.WriteLine("司机回递 " + code + "(由 " + driverReturns.GetType().Name + " 处理):司机 " + driverReturn["DriverName"] +
                              ",收货人 " + driverReturn["ReceiveGoodsPerson"] + ",收货日期 " + ((DateTime)driverReturn["ReceiveGoodsDate"]).ToString("yyyy-MM-dd") +
                              ",已存在:" + driverReturns.ExistDriverReturn(code));
        }
    }
}
