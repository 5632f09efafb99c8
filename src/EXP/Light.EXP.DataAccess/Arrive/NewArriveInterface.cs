using System;
using System.Data;

namespace Light.EXP.DataAccess.Arrive
{
    /// <summary>
    /// 新到达货物数据处理接口
    /// </summary>
    public interface NewArriveInterface
    {
        /// <summary>查询新到达包含的货物信息</summary>
        DataSet GetNewArrives(string goodsBillCode, string sendGoodsCustomer, string receiveGoodsCustomer, string sendGoodsAddr, string receiveGoodsAddr, DateTime beginSendGoodsDate, DateTime endSendGoodsDate, string state, int pageIndex, int pageSize, ref long recordCount);

        /// <summary>增加到达货物</summary>
        int CreateArriveGood(int goodsBillPKID);

        /// <summary>查询到达城市</summary>
        DataSet GetAcceptCitys();
    }
}
