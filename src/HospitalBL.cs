/*
 * Reads hospital data by delegating to an IHospitalsDAL that is created through ClassBuilder with
 * this instance's transfer.
 */
using System.Data;
using ZYUtilTools;
using ZYARSDAL;
using ZYARSDAL.COMM;

namespace Common
{
    public class HospitalBL : AbstractBLL
    {
        public HospitalBL(HISDataObj hisDataObj) : base(hisDataObj)
        {
        }

        public HospitalBL(ITransfer transfer, HISDataObj hisDataObj) : base(transfer,hisDataObj)
        {
        }

        public DataSet GetHospitalList(string InputCode)
        {
            // Unlike AbstractBLL.GetDALInstance, this path does not give hisDataObj to the DAL
            // object.
            IHospitalsDAL hospitalDAL = ClassBuilder.GetInstance().GetClass<IHospitalsDAL>(transfer);
            return hospitalDAL.SelectHospitalList(InputCode);
        }

        public Model.Hospitals GetHospital(string hospitalId)
        {
            IHospitalsDAL hospitalDAL = ClassBuilder.GetInstance().GetClass<IHospitalsDAL>(transfer);
            return hospitalDAL.SelectHospital(hospitalId);
        }
    }
}
