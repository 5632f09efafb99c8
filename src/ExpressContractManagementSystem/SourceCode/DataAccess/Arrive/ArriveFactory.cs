/*
 * Creates arrival data-access objects by reflection: each method loads the assembly named in
 * EXPConfiguration.DataAccess and instantiates a handle class from its Arrive namespace, giving a
 * new object on every call.
 */
using System.Reflection;

using Light.EXP.SystemFrameworks;

namespace Light.EXP.DataAccess.Arrive
{
	/// <summary>
	/// 实现针对不同数据库的工厂类
	/// </summary>
	public sealed class ArriveFactory
	{
		#region Constructor

        private ArriveFactory()
		{
		}
		#endregion

        public static DriverReturnInterface CreateDriverReturn()
        {
            string dataAccess = EXPConfiguration.DataAccess;
            string classname = dataAccess + ".Arrive.DriverReturnSQLHandle";
            // For example, a setting of Light.EXP.DataAccess gives
            // Light.EXP.DataAccess.Arrive.DriverReturnSQLHandle, matching the namespace of
            // DriverReturnSQLHandle; if no such type exists, CreateInstance yields null and the
            // cast passes it on.
            return (DriverReturnInterface)Assembly.Load(dataAccess).CreateInstance(classname);
        }

        public static CustomerReturnInterface CreateCustomerReturn()
        {
            string dataAccess = EXPConfiguration.DataAccess;
            string classname = dataAccess + ".Arrive.CustomerReturnSQLHandle";
            return (CustomerReturnInterface)Assembly.Load(dataAccess).CreateInstance(classname);
        }

        public static NewArriveInterface CreateArriveGood()
        {
            string dataAccess = EXPConfiguration.DataAccess;
            string classname = dataAccess + ".Arrive.NewArriveSQLHandle";
            return (NewArriveInterface)Assembly.Load(dataAccess).CreateInstance(classname);
        }
	}
}
