using System;

namespace Light.EXP.SystemFrameworks
{
    /// <summary>
    /// 通用转换方法
    /// </summary>
    public sealed class Utility
    {
        private Utility()
        {
        }

        /// <summary>
        /// 查询条件中的日期参数值:未设定的日期(DateTime.MinValue)为 DBNull.Value
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static object ParseDateTime(DateTime dateTime)
        {
            return dateTime == DateTime.MinValue ? (object)DBNull.Value : dateTime;
        }

        /// <summary>
        /// 将读取的日期文本转换为日期,空文本为 DateTime.MinValue
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static DateTime ToDateTime(string text)
        {
            return string.IsNullOrEmpty(text) ? DateTime.MinValue : Convert.ToDateTime(text);
        }
    }
}
