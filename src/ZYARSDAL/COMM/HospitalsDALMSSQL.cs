/*
 * Reads hospitals through the base class's Query. It returns either a DataSet of valid hospitals
 * matched by input-code prefix or one Hospitals entity looked up by ID. Queries join the
 * transfer's transaction when one is open.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Model;
using ZYUtilTools;

namespace ZYARSDAL.COMM
{
    /// <summary>
    /// 医院数据访问类
    /// </summary>
    public class HospitalsDALMSSQL : AbstractDALMSSQL, IHospitalsDAL
    {
        public HospitalsDALMSSQL() { }

        /// <summary>
        /// Binds the instance to a transfer so that its queries join that transfer's transaction.
        /// </summary>
        public HospitalsDALMSSQL(ITransfer transfer) : base(transfer) { }

        /// <summary>
        /// Returns a new instance on the given transfer; the parameterless Clone returns one
        /// without a transfer.
        /// </summary>
        public override IDAL Clone(ITransfer transfer)
        {
            return new HospitalsDALMSSQL(transfer);
        }

        public override object Clone()
        {
            return new HospitalsDALMSSQL();
        }

        /// <summary>
        /// 拼音码以inputCode开头的有效医院
        /// </summary>
        /// <param name="inputCode">拼音码前缀</param>
        /// <returns></returns>
        public DataSet SelectHospitalList(string inputCode)
        {
            // inputCode "ab" binds "ab%". A null or empty inputCode binds "%", which matches every
            // non-null INPUT_CODE.
            return Query("SelectHospitalList", "SELECT HOSPITAL_ID, HOSPITAL_NAME, INPUT_CODE FROM [COMM].[COMM].[HOSPITALS] WITH(NOLOCK) "
                + "WHERE FLAG_INVALID=0 AND INPUT_CODE LIKE @INPUT_CODE ORDER BY INPUT_CODE",
                new SqlParameter("@INPUT_CODE", inputCode + "%"));
        }

        /// <summary>
        /// 根据医院ID获取医院，没有时返回null
        /// </summary>
        /// <param name="hospitalId">医院ID</param>
        /// <returns></returns>
        public Hospitals SelectHospital(string hospitalId)
        {
            // Invalid hospitals are not excluded here; if several rows match, the first one is
            // used.
            DataTable table = Query("SelectHospital", "SELECT HOSPITAL_ID, HOSPITAL_NAME FROM [COMM].[COMM].[HOSPITALS] WITH(NOLOCK) WHERE HOSPITAL_ID=@HOSPITAL_ID",
                new SqlParameter("@HOSPITAL_ID", hospitalId)).Tables[0];
            if (table.Rows.Count == 0)
            {
                return null;
            }
            // Only the ID and the name are mapped.
            Hospitals hospital = new Hospitals();
            hospital.HospitalId = table.Rows[0]["HOSPITAL_ID"].ToString();
            hospital.HospitalName = table.Rows[0]["HOSPITAL_NAME"].ToString();
            return hospital;
        }
    }
}
