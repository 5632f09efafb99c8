namespace Light.EXP.DataAccess.SystemFrame
{
    /// <summary>
    /// 系统数据处理类
    /// </summary>
    public class SystemSQLHandle : SystemInterface
    {
    }
}
