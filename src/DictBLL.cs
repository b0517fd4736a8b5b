/*
 * Business object that answers input-code lookups for towns, cities and provinces by writing an
 * XML list straight to the HTTP response. Each method resolves its data-access class through
 * ClassBuilder with the transfer held by AbstractBLL, then queries by the input code. It builds a
 * complete element holding one option per row, with the id as the value and the name as the text.
 */
using System.Web;
using System.Text;
using System.Collections.Generic;

using Model.DICT;

using ZYARSDAL;
using ZYARSDAL.DICT;
using ZYUtilTools;

namespace Common
{
    public class DictBLL : AbstractBLL
   {
        public DictBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }

        public DictBLL(ITransfer transfer, HISDataObj hisDataObj)
            : base(transfer, hisDataObj)
        {
        }

        /// <summary>
        /// 乡镇搜索框
        /// </summary>
        /// <param name="response"></param>
        /// <param name="InputCode"></param>
        public void GetTown(HttpResponse response, string InputCode)
        {
            // The transfer held by AbstractBLL is handed to the data-access class, so this query
            // runs with the same transfer as the business object.
            ITownDAL dal = ClassBuilder.GetInstance().GetClass<ITownDAL>(transfer);
            IList<Town> towns = dal.SelectTownListByPY(InputCode);
            StringBuilder txtInfo = new StringBuilder();
            // When nothing matches, the reply is still a well-formed document with an empty
            // complete element.
            txtInfo.Append("<?xml version=\"1.0\" ?><complete>");
            for (int i = 0; i < towns.Count; i++)
            {
                txtInfo.Append("<option value=\"");
                txtInfo.Append(towns[i].TownId);
                txtInfo.Append("\">");
                txtInfo.Append(towns[i].TownName);
                txtInfo.Append("</option>");
            }
            txtInfo.Append("</complete>");
            // Clear drops anything already buffered, so the reply holds only this XML. Write
            // doesn't end the response, so the caller decides what follows.
            response.Clear();
            response.Write(txtInfo.ToString());
        }
        /// <summary>
        /// 区县搜索框
        /// </summary>
        /// <param name="response"></param>
        /// <param name="InputCode"></param>
        public void GetCity(HttpResponse response, string InputCode)
        {
            // Same shape as GetTown, using the city id and name.
            ICityDAL dal = ClassBuilder.GetInstance().GetClass<ICityDAL>(transfer);
            IList<City> citys = dal.SelectCityListByPY(InputCode);
            StringBuilder txtInfo = new StringBuilder();
            txtInfo.Append("<?xml version=\"1.0\" ?><complete>");
            for (int i = 0; i < citys.Count; i++)
            {
                txtInfo.Append("<option value=\"");
                txtInfo.Append(citys[i].CityId);
                txtInfo.Append("\">");
                txtInfo.Append(citys[i].CityName);
                txtInfo.Append("</option>");
            }
            txtInfo.Append("</complete>");
            response.Clear();
            response.Write(txtInfo.ToString());
        }
   
        /// <summary>
        /// 省份搜索框
        /// </summary>
        /// <param name="response"></param>
        /// <param name="InputCode"></param>
        public void GetProvince(HttpResponse response, string InputCode)
        {
            // Same shape as GetTown, using the province id and name.
            IProvinceDAL dal = ClassBuilder.GetInstance().GetClass<IProvinceDAL>(transfer);
            IList<Provinces> provinces = dal.SelectProvincesListByPY(InputCode);
            StringBuilder txtInfo = new StringBuilder();
            txtInfo.Append("<?xml version=\"1.0\" ?><complete>");
            for (int i = 0; i < provinces.Count; i++)
            {
                txtInfo.Append("<option value=\"");
                txtInfo.Append(provinces[i].ProvinceId);
                txtInfo.Append("\">");
                txtInfo.Append(provinces[i].ProvinceName);
                txtInfo.Append("</option>");
            }
            txtInfo.Append("</complete>");
            response.Clear();
            response.Write(txtInfo.ToString());
        }
   }
}
