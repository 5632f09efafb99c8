namespace Light.EXP.DataAccess.Accept
{
    /// <summary>
    /// 货运单明细数据处理类
    /// </summary>
    public class CarryBillDetailSQLHandle : CarryBillDetailInterface
    {
    }
}
