namespace Light.EXP.DataAccess.Accept
{
    /// <summary>
    /// 货运单明细数据处理接口
    /// </summary>
    public interface CarryBillDetailInterface
    {
    }
}
