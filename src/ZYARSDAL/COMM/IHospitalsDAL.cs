using System.Data;
using Model;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 医院数据访问接口
    /// </summary>
    public interface IHospitalsDAL : IDAL
    {
        /// <summary>
        /// 按拼音码前缀查询医院列表
        /// </summary>
        DataSet SelectHospitalList(string inputCode);

        /// <summary>
        /// 根据医院ID获取医院
        /// </summary>
        Hospitals SelectHospital(string hospitalId);
    }
}
