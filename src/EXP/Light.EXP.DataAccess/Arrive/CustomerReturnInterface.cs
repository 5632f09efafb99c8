namespace Light.EXP.DataAccess.Arrive
{
    /// <summary>
    /// 客户回执数据处理接口
    /// </summary>
    public interface CustomerReturnInterface
    {
    }
}
