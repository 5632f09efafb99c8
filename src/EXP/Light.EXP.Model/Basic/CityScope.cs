namespace Light.EXP.Model.Basic
{
    /// <summary>
    /// 城市范围实体类
    /// </summary>
    public class CityScope
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int PKId { get; set; }

        /// <summary>
        /// 所属城市主键
        /// </summary>
        public int CityPKID { get; set; }

        /// <summary>
        /// 范围城市
        /// </summary>
        public string RangeCity { get; set; }
    }
}
