/*
 * Turns the shared dictionary query over the TOWN table into Town objects in ID order, with column
 * 0 as the ID and column 1 as the name. An empty or null input code returns every town.
 */
using System.Collections.Generic;
using System.Data;
using Model.DICT;
using ZYUtilTools;

namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 乡镇字典数据访问类
    /// </summary>
    public class TownDALMSSQL : DictDALMSSQL, ITownDAL
    {
        public TownDALMSSQL() { }

        public TownDALMSSQL(ITransfer transfer) : base(transfer) { }

        public override IDAL Clone(ITransfer transfer)
        {
            return new TownDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new TownDALMSSQL();
        }

        /// <summary>
        /// 按拼音码前缀查询乡镇列表
        /// </summary>
        /// <param name="inputCode">拼音码</param>
        /// <returns></returns>
        public IList<Town> SelectTownListByPY(string inputCode)
        {
            IList<Town> towns = new List<Town>();
            foreach (DataRow row in SelectListByPY("TOWN", inputCode).Rows)
            {
                // Both values are read by position, matching the ID-then-name order of the base
                // query.
                towns.Add(new Town { TownId = row[0].ToString(), TownName = row[1].ToString() });
            }
            return towns;
        }
    }
}
