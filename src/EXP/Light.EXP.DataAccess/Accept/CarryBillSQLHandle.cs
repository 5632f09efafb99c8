namespace Light.EXP.DataAccess.Accept
{
    /// <summary>
    /// 货运单数据处理类
    /// </summary>
    public class CarryBillSQLHandle : CarryBillInterface
    {
    }
}
