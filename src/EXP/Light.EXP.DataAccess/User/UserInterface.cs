namespace Light.EXP.DataAccess.User
{
    /// <summary>
    /// 用户数据处理接口
    /// </summary>
    public interface UserInterface
    {
    }
}
