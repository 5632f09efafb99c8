using System;
using System.Data;
using Light.EXP.Model.Arrive;

namespace Light.EXP.DataAccess.Arrive
{
    /// <summary>
    /// 司机应收款回递数据处理接口
    /// </summary>
    public interface DriverReturnInterface
    {
        /// <summary>获取司机应收款回递</summary>
        DataSet GetDriverReturns(string goodsRevertCode, string driverName, DateTime beginReceiveGoodsDate,
                                 DateTime endReceiveGoodsDate, int pageIndex, int pageSize, ref long recordCount);

        /// <summary>获取司机应收款回递</summary>
        DriverReturn GetDriverReturn(int pkId);

        /// <summary>增加司机应收款回递</summary>
        int CreateDriverReturn(DriverReturn driverReturn);

        /// <summary>修改司机应收款回递</summary>
        bool UpdateDriverReturn(DriverReturn driverReturn);

        /// <summary>删除司机应收款回递</summary>
        bool DeleteDriverReturn(int pkId);

        /// <summary>测试记录是否存在</summary>
        bool ExistDriverReturn(string goodsRevertBillCode);

        /// <summary>判断当前送货单号是否已经存在司机回递单中</summary>
        bool ExistDriverBillCode(string goodsRevertBillCode);

        /// <summary>根据送货单号获取司机姓名</summary>
        DataSet GetDriverName(string goodsRevertBillCode);
    }
}
