namespace Light.EXP.DataAccess.SystemFrame
{
    /// <summary>
    /// 系统数据处理接口
    /// </summary>
    public interface SystemInterface
    {
    }
}
