namespace Light.EXP.DataAccess.Accept
{
    /// <summary>
    /// 货运单数据处理接口
    /// </summary>
    public interface CarryBillInterface
    {
    }
}
