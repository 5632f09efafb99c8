using System;

namespace Light.EXP.Model.Arrive
{
    /// <summary>
    /// 司机应收款回递实体类
    /// </summary>
    public class DriverReturn
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int PKId { get; set; }

        /// <summary>
        /// 回执单号
        /// </summary>
        public string GoodsRevertCode { get; set; }

        /// <summary>
        /// 司机姓名
        /// </summary>
        public string DriverName { get; set; }

        /// <summary>
        /// 验货记录
        /// </summary>
        public string CheckGoodsRecord { get; set; }

        /// <summary>
        /// 收货人
        /// </summary>
        public string ReceiveGoodsPerson { get; set; }

        /// <summary>
        /// 收货日期
        /// </summary>
        public DateTime ReceiveGoodsDate { get; set; }
    }
}
