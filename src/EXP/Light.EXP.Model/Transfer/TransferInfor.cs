using System;

namespace Light.EXP.Model.Transfer
{
    /// <summary>
    /// 已发货中转考核实体类
    /// </summary>
    public class TransferInfor
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int PKId { get; set; }

        /// <summary>
        /// 送货单号
        /// </summary>
        public string GoodsBillCode { get; set; }

        /// <summary>
        /// 异地中转站
        /// </summary>
        public string TransferStation { get; set; }

        /// <summary>
        /// 中转考核
        /// </summary>
        public string TransferCheck { get; set; }

        /// <summary>
        /// 考核时间
        /// </summary>
        public DateTime CheckTime { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 中转公司
        /// </summary>
        public string TransferCompany { get; set; }

        /// <summary>
        /// 中转地址
        /// </summary>
        public string TransferAddr { get; set; }

        /// <summary>
        /// 中转站电话
        /// </summary>
        public string TransferStationTel { get; set; }

        /// <summary>
        /// 中转费
        /// </summary>
        public string TransferFee { get; set; }

        /// <summary>
        /// 中转后单号
        /// </summary>
        public string AfterTransferBill { get; set; }
    }
}
