namespace Light.EXP.Model.Transfer
{
    /// <summary>
    /// 货运公司基本信息实体类
    /// </summary>
    public class CompanyInfor
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int PKId { get; set; }

        /// <summary>
        /// 所属城市
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        public string LinkPhone { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>
        public string DetailAddress { get; set; }
    }
}
