namespace Light.EXP.DataAccess.User
{
    /// <summary>
    /// 用户数据处理类
    /// </summary>
    public class UserSQLHandle : UserInterface
    {
    }
}
