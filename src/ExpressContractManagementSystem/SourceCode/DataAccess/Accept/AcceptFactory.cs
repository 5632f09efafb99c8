/*
 * Builds carry-bill data-access objects at run time: each method reads the assembly name from
 * EXPConfiguration.DataAccess, loads that assembly and creates a new instance of the class named
 * by that name plus a fixed Accept suffix, returned through its interface.
 */
using System.Reflection;

using Light.EXP.SystemFrameworks;

namespace Light.EXP.DataAccess.Accept
{
	/// <summary>
	/// 实现针对不同数据库的工厂类
	/// </summary>
	public sealed class AcceptFactory
	{
		#region Constructor

		private AcceptFactory()
		{
		}
		#endregion

        public static CarryBillInterface CreateCarryBill()
        {
            string dataAccess = EXPConfiguration.DataAccess;
            string classname = dataAccess + ".Accept.CarryBillSQLHandle";
            return (CarryBillInterface)Assembly.Load(dataAccess).CreateInstance(classname);
        }

        public static CarryBillDetailInterface CreateCarryBillDetail()
        {
            string dataAccess = EXPConfiguration.DataAccess;
            string classname = dataAccess + ".Accept.CarryBillDetailSQLHandle";
            return (CarryBillDetailInterface)Assembly.Load(dataAccess).CreateInstance(classname);
        }
	}
}
