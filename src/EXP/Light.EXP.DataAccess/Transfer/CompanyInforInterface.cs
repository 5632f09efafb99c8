using System;
using System.Data;
using Light.EXP.Model.Transfer;

namespace Light.EXP.DataAccess.Transfer
{
    /// <summary>
    /// 货运公司基本信息数据处理接口
    /// </summary>
    public interface CompanyInforInterface
    {
        /// <summary>获取货运公司基本信息</summary>
        DataSet GetCompanyInfors(string city, string companyName, int pageIndex, int pageSize, ref long recordCount);

        /// <summary>获取货运公司基本信息</summary>
        CompanyInfor GetCompanyInfor(int pkId);

        /// <summary>新建货运公司基本信息</summary>
        Int32 CreateCompanyInfor(CompanyInfor companyInfor);

        /// <summary>更新货运公司基本信息</summary>
        bool UpdateCompanyInfor(CompanyInfor companyInfor);

        /// <summary>删除货运公司基本信息</summary>
        bool DeleteCompanyInfor(int pkId);

        /// <summary>获取货运公司归属城市信息</summary>
        DataSet GetTransferCitys();
    }
}
