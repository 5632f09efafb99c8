using System;
using System.Data;
using Light.EXP.Model.Basic;

namespace Light.EXP.DataAccess.Basic
{
    /// <summary>
    /// 出发地维护数据处理接口
    /// </summary>
    public interface LineInforInterface
    {
        /// <summary>获取出发地信息</summary>
        DataSet GetLineInfors(string startStation, string endStation, int pageIndex, int pageSize, ref long recordCount);

        /// <summary>获取出发地</summary>
        LineInfor GetLineInfor(int pkId);

        /// <summary>新建出发地</summary>
        Int32 CreateLineInfor(LineInfor lineInfor);

        /// <summary>更新出发地</summary>
        bool UpdateLineInfor(LineInfor lineInfor);

        /// <summary>删除出发地</summary>
        bool DeleteLineInfor(int pkId);
    }
}
