using System;
using System.Data;
using Light.EXP.Model.Transfer;

namespace Light.EXP.DataAccess.Transfer
{
    /// <summary>
    /// 已发货中转考核数据交互接口
    /// </summary>
    public interface TransferInforInterface
    {
        /// <summary>查询已发货中转考核列表</summary>
        DataSet GetTransferInfors(string goodsBillCode, string transferStation,
                                  DateTime beginCheckTime, DateTime endCheckTime, int pageIndex, int pageSize, ref long recordCount);

        /// <summary>查询已发货中转考核实体</summary>
        TransferInfor GetTransferInfor(int pkId);

        /// <summary>增加已发货中转考核实体</summary>
        int CreateTransferInfor(TransferInfor transferInfor);

        /// <summary>修改已发货中转考核实体</summary>
        bool UpdateTransferInfor(TransferInfor transferInfor);

        /// <summary>删除已发货中转考核实体</summary>
        bool DeleteTransferInfor(int pkId);

        /// <summary>查询异地中转公司</summary>
        DataSet GetTransferCompanys();

        /// <summary>根据送货单号查询异地中转站</summary>
        string GetTransferStation(string goodsBillCode);

        /// <summary>测试送货单号是否已经存在</summary>
        bool ExistTransferBillCode(string goodsBillCode);

        /// <summary>搜索城市下的所有对外中转且没有到达7日的包含的运单</summary>
        DataSet GetTransferCarryBills(string city, int pageIndex, int pageSize, ref long recordCount);
    }
}
