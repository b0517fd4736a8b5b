/*
 * Lists district dictionary entries filtered by inputCode, using the inherited SelectListByPY on
 * the CITY table and mapping each row to a City. Its constructors and Clone overloads let the
 * factory create unbound or transfer-bound instances.
 */
using System.Collections.Generic;
using System.Data;
using Model.DICT;
using ZYUtilTools;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 区县字典数据访问类
    /// </summary>
    public class CityDALMSSQL : DictDALMSSQL, ICityDAL
    {
        public CityDALMSSQL() { }

        public CityDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new CityDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new CityDALMSSQL();
        }

        /// <summary>
        /// 按拼音码前缀查询区县列表
        /// </summary>
        /// <param name="inputCode">拼音码</param>
        /// <returns></returns>
        public IList<City> SelectCityListByPY(string inputCode)
        {
            IList<City> citys = new List<City>();
            foreach (DataRow row in SelectListByPY("CITY", inputCode).Rows)
            {
                // Columns are read by position: the first is the ID and the second is the name, so
                // this depends on the column order that SelectListByPY returns.
                citys.Add(new City { CityId = row[0].ToString(), CityName = row[1].ToString() });
            }
            return citys;
        }
    }
}
