/*
 * Creates the user data-access object by loading the assembly named in EXPConfiguration.DataAccess
 * and instantiating its User.UserSQLHandle class as a new UserInterface on each call.
 */
using System.Reflection;

using Light.EXP.SystemFrameworks;

namespace Light.EXP.DataAccess.User
{
	/// <summary>
	/// 实现针对不同数据库的工厂类
	/// </summary>
	public sealed class UserFactory
	{
		#region Constructor

		private UserFactory()
		{
		}
		#endregion

        public static UserInterface Create()
        {
            string dataAccess = EXPConfiguration.DataAccess;
            string class_name = dataAccess + ".User.UserSQLHandle";

            return (UserInterface)Assembly.Load(dataAccess).CreateInstance(class_name);
        }

	}
}
