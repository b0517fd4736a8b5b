/*
 * Turns the shared dictionary query over the PROVINCE table into Provinces objects, reading column
 * 0 as the ID and column 1 as the name. Rows arrive in ID order, and an empty or null input code
 * lists every province.
 */
using System.Collections.Generic;
using System.Data;
using Model.DICT;
using ZYUtilTools;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 省份字典数据访问类
    /// </summary>
    public class ProvinceDALMSSQL : DictDALMSSQL, IProvinceDAL
    {
        public ProvinceDALMSSQL() { }

        public ProvinceDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new ProvinceDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new ProvinceDALMSSQL();
        }

        /// <summary>
        /// 按拼音码前缀查询省份列表
        /// </summary>
        /// <param name="inputCode">拼音码</param>
        /// <returns></returns>
        public IList<Provinces> SelectProvincesListByPY(string inputCode)
        {
            IList<Provinces> provinces = new List<Provinces>();
            foreach (DataRow row in SelectListByPY("PROVINCE", inputCode).Rows)
            {
                // Column positions follow the SELECT order built by the base class: the ID first,
                // then the name.
                provinces.Add(new Provinces { ProvinceId = row[0].ToString(), ProvinceName = row[1].ToString() });
            }
            return provinces;
        }
    }
}
