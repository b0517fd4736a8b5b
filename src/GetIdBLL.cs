/*
 * Hands out new serial numbers as strings through ICreateSerial, with each method obtaining the
 * data-access object differently. GetIdByType uses the factory with this instance's transfer.
 * GetIdByTypeForAppoint constructs CreateSerialMSSQL directly with the transfer. GetCustomerCode
 * uses the factory with no transfer at all.
 */
using ZYUtilTools;
using ZYARSDAL;


namespace Common
{
    public class GetIdBLL : AbstractBLL
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="hisDataObj"></param>
        public GetIdBLL(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
        }
        public GetIdBLL(ITransfer transfer,HISDataObj hisDataObj)
            : base(transfer,hisDataObj)
        {
        }

        /// <summary>
        /// 取得通过类型取得ID
        /// </summary>
        /// <param name="idType">类型（退号类型）</param>
        /// <returns>取得的ID</returns>
        public string GetIdByType(string idType) {
            // The transfer is null when the one-argument constructor was used and nothing set it
            // later.
            ICreateSerial createDAL = ClassBuilder.GetInstance().Factory.GetDALInstance<ICreateSerial>(transfer);
            string newCode = createDAL.GetNewSerial(idType).ToString();
            return   newCode; 
        }

        /// <summary>
        /// 取得通过类型取得ID
        /// </summary>
        /// <param name="idType">类型（退号类型）</param>
        /// <returns>取得的ID</returns>
        public string GetIdByTypeForAppoint(string idType)
        {

            ICreateSerial createDAL = new CreateSerialMSSQL(transfer);
            string newCode = createDAL.GetNewSerialForAppoint(idType).ToString();
            return newCode;
        }

        /// <summary>
        /// 取得客户代号号串
        /// </summary>
        /// <param name="getCustomerCode">帐套名称</param>
        /// <returns></returns>
        public string GetCustomerCode(string getCustomerCode)
        {
            ICreateSerial createDAL = ClassBuilder.GetInstance().Factory.GetDALInstance<ICreateSerial>();
            // A null name is replaced by an empty string before the request.
            string newCode = createDAL.GetNewSerial( getCustomerCode??"").ToString();
            return newCode;
        }
    }
}
