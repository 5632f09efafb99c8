using System;
using System.Data;
using Light.EXP.Model.Basic;

namespace Light.EXP.DataAccess.Basic
{
    /// <summary>
    /// 城市范围维护数据处理接口
    /// </summary>
    public interface CityScopesInterface
    {
        /// <summary>获取城市范围维护信息</summary>
        DataSet GetCityScopes(int cityPKID);

        /// <summary>新建城市范围</summary>
        Int32 CreateCityScope(CityScope cityScope);

        /// <summary>更新城市范围</summary>
        bool UpdateCityScope(CityScope cityScope);

        /// <summary>删除城市范围</summary>
        bool DeleteCityScope(int pkId);
    }
}
