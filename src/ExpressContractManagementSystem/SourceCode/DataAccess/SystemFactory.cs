/*
 * Creates the system-frame data-access object by loading the assembly named in
 * EXPConfiguration.DataAccess and instantiating its SystemFrame.SystemSQLHandle class, returning a
 * new instance per call as SystemInterface.
 */
using System.Reflection;

using Light.EXP.SystemFrameworks;

namespace Light.EXP.DataAccess.SystemFrame
{
    #region 实现针对不同数据库的工厂类
	/// <summary>
	/// 实现针对不同数据库的工厂类
	/// </summary>
	public sealed class SystemFactory
	{
		#region Constructor
        private SystemFactory()
		{
		}
		#endregion

        public static SystemInterface Create()
        {
            string dataAccess = EXPConfiguration.DataAccess;
            string class_name = dataAccess + ".SystemFrame.SystemSQLHandle";

            return (SystemInterface)Assembly.Load(dataAccess).CreateInstance(class_name);
        }

	}

    #endregion
}
