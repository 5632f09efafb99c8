/*
 * Reads the DataAccess entry of the running program's appSettings through a static property; a
 * missing key gives null, and the private constructor blocks instances.
 */
using System.Configuration;

namespace Light.EXP.SystemFrameworks
{
    /// <summary>
    /// 系统配置,读取调用程序配置文件中的设置
    /// </summary>
    public sealed class EXPConfiguration
    {
        private EXPConfiguration()
        {
        }

        /// <summary>
        /// 数据访问层程序集名称(appSettings 中的 DataAccess)
        /// </summary>
        public static string DataAccess
        {
            get { return ConfigurationManager.AppSettings["DataAccess"]; }
        }
    }
}
