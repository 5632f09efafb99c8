namespace Light.EXP.Model.Basic
{
    /// <summary>
    /// 出发地(线路)实体类
    /// </summary>
    public class LineInfor
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int PKId { get; set; }

        /// <summary>
        /// 起始站
        /// </summary>
        public string StartStation { get; set; }

        /// <summary>
        /// 终点站
        /// </summary>
        public string EndStation { get; set; }

        /// <summary>
        /// 距离
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// 取货时间
        /// </summary>
        public double FetchTime { get; set; }
    }
}
