namespace Light.EXP.DataAccess.Arrive
{
    /// <summary>
    /// 客户回执数据处理类
    /// </summary>
    public class CustomerReturnSQLHandle : CustomerReturnInterface
    {
    }
}
