/*
 * Sends patient, provider and department queries to an HLHT message server and records each
 * outcome in the HLHT service log. The constructor reads the service URL from configuration. Each
 * query method builds an XML payload with escaped values and hands it to ExecuteMethod, which
 * calls the HIPMessageServer service asynchronously through a proxy. The success callback, the
 * failure callback and any exception thrown while starting the call each write one log row through
 * NationalStandardForHLHtDALMSSQL. The Async variants move the whole build-and-send step onto a
 * thread-pool thread, so the caller returns at once.
 */
using System;
using System.Linq;
using System.Security;
using System.Text;
using ZYUtilTools;
using Model;

namespace Common.WebServiceCall
{
    public class WebServiceForHLHT : AbstractBLL
    {
        public WebServiceForHLHT(HISDataObj hisDataObj)
            : base(hisDataObj)
        {
            // The URL is loaded here so it is set before any query method runs.
            LoadWebservie();
        }
        /// <summary>
        /// ARS的Url地址
        /// </summary>
        public string WebUrlForArs { get; set; }


        /// <summary>
        /// 读取Url地址
        /// </summary>
        public void LoadWebservie()
        {
            // The value is read once per instance, so a later configuration change reaches only
            // new instances or a new call to this method.
            WebUrlForArs = ZYARSBLL.ConfigARSForHLHT.GetConfigValueForValue("ARSHuLianHuTongServersConfig", "ARSWcfUrl");
        }

        /// <summary>
        /// 查询患者信息 异步
        /// </summary>
        /// <param name="TypeValue"></param>
        /// <param name="outPatId"></param>
        /// <param name="ReceiverId"></param>
        /// <param name="SenderId"></param>
        public void PatientRegistryFindCandidatesQueryAsync(string TypeValue, string outPatId, string ReceiverId, string SenderId)
        {
            // The lambda only forwards its arguments to the synchronous method so they fit the
            // delegate's BeginInvoke.
            Action<string, string, string, string> action = (pTypeValue, poutPatId, pReceiverId, pSenderId) =>
            {
                PatientRegistryFindCandidatesQuery(pTypeValue, poutPatId, pReceiverId, pSenderId);
            };
            // No completion callback is passed and EndInvoke is not called, so an exception thrown
            // inside the action does not reach this caller.
            action.BeginInvoke(TypeValue, outPatId, ReceiverId, SenderId, null, null);
        }

        public void PatientRegistryFindCandidatesQuery(string TypeValue, string outPatId, string ReceiverId, string SenderId)
        {
            // Values are XML-escaped before they are appended. uId is always sent empty.
            StringBuilder sbXml = new StringBuilder("<data><uId></uId>");
            // SecurityElement.Escape turns the five XML special characters into entities, so A&B
            // is sent as A&amp;B. A null value gives null, which StringBuilder appends as nothing,
            // leaving an empty element.
            sbXml.Append("<userSysId>").Append(SecurityElement.Escape(hisDataObj.UserSysId)).Append("</userSysId>");
            sbXml.Append("<TypeValue>").Append(SecurityElement.Escape(TypeValue)).Append("</TypeValue>");
            sbXml.Append("<outPatId>").Append(SecurityElement.Escape(outPatId)).Append("</outPatId>");
            sbXml.Append("<ReceiverId>").Append(SecurityElement.Escape(ReceiverId)).Append("</ReceiverId>");
            sbXml.Append("<SenderId>").Append(SecurityElement.Escape(SenderId)).Append("</SenderId>");
            sbXml.Append("</data>");
            //ARS调用互联互通
            ExecuteMethod("PatientRegistryFindCandidatesQuery", sbXml.ToString());
        }

        /// <summary>
        /// 查询医护人员信息
        /// </summary>
        /// <param name="SexId"></param>
        /// <param name="BirthDate"></param>
        /// <param name="UserId"></param>
        /// <param name="UserName"></param>
        /// <param name="ReceiverId"></param>
        /// <param name="SenderId"></param>
        public void ProviderDetailsQueryAsync(string SexId, string BirthDate, string UserId, string UserName, string ReceiverId, string SenderId)
        {
            Action<string, string, string, string, string, string> action = (pSexId, pBirthDate, pUserId, pUserName, pReceiverId, pSenderId) =>
            {
                ProviderDetailsQuery(pSexId, pBirthDate, pUserId, pUserName, pReceiverId, pSenderId);
            };
            action.BeginInvoke(SexId, BirthDate, UserId, UserName, ReceiverId, SenderId, null, null);
        }

        /// <summary>
        /// 查询医护人员信息
        /// </summary>
        /// <param name="SexId"></param>
        /// <param name="BirthDate"></param>
        /// <param name="UserId"></param>
        /// <param name="UserName"></param>
        /// <param name="ReceiverId"></param>
        /// <param name="SenderId"></param>
        public void ProviderDetailsQuery(string SexId, string BirthDate, string UserId, string UserName, string ReceiverId, string SenderId)
        {
            // Every payload has the same frame: a data root, an empty uId, the current user's
            // UserSysId, then the query-specific fields and the ReceiverId and SenderId routing
            // values.
            StringBuilder sbXml = new StringBuilder("<data><uId></uId>");
            sbXml.Append("<userSysId>").Append(SecurityElement.Escape(hisDataObj.UserSysId)).Append("</userSysId>");
            // The element names, including Sex and the lower-case birthDate, are what the server
            // receives, so their spelling and case have to stay as written.
            sbXml.Append("<Sex>").Append(SecurityElement.Escape(SexId)).Append("</Sex>");
            sbXml.Append("<birthDate>").Append(SecurityElement.Escape(BirthDate)).Append("</birthDate>");
            sbXml.Append("<UserId>").Append(SecurityElement.Escape(UserId)).Append("</UserId>");
            sbXml.Append("<UserName>").Append(SecurityElement.Escape(UserName)).Append("</UserName>");
            sbXml.Append("<ReceiverId>").Append(SecurityElement.Escape(ReceiverId)).Append("</ReceiverId>");
            sbXml.Append("<SenderId>").Append(SecurityElement.Escape(SenderId)).Append("</SenderId>");
            sbXml.Append("</data>");
            ExecuteMethod("ProviderDetailsQuery", sbXml.ToString());
        }

        /// <summary>
        /// 查询科室信息
        /// </summary>
        /// <param name="DeptId"></param>
        /// <param name="DeptName"></param>
        /// <param name="ReceiverId"></param>
        /// <param name="SenderId"></param>
        public void OrganizationDetailQueryAsync(string DeptId, string DeptName, string ReceiverId, string SenderId)
        {
            Action<string, string, string, string> action = (pDeptId, pDeptName, pReceiverId, pSenderId) =>
            {
                OrganizationDetailQuery(pDeptId, pDeptName, pReceiverId, pSenderId);
            };
            action.BeginInvoke(DeptId, DeptName, ReceiverId, SenderId, null, null);
        }

        /// <summary>
        /// 查询科室信息
        /// </summary>
        /// <param name="DeptId"></param>
        /// <param name="DeptName"></param>
        /// <param name="ReceiverId"></param>
        /// <param name="SenderId"></param>
        public void OrganizationDetailQuery(string DeptId, string DeptName, string ReceiverId, string SenderId)
        {
            StringBuilder sbXml = new StringBuilder("<data><uId></uId>");
            sbXml.Append("<userSysId>").Append(SecurityElement.Escape(hisDataObj.UserSysId)).Append("</userSysId>");
            // The department values are sent under queryDeptId and queryDeptName, not under their
            // parameter names.
            sbXml.Append("<queryDeptId>").Append(SecurityElement.Escape(DeptId)).Append("</queryDeptId>");
            sbXml.Append("<queryDeptName>").Append(SecurityElement.Escape(DeptName)).Append("</queryDeptName>");
            sbXml.Append("<ReceiverId>").Append(SecurityElement.Escape(ReceiverId)).Append("</ReceiverId>");
            sbXml.Append("<SenderId>").Append(SecurityElement.Escape(SenderId)).Append("</SenderId>");
            sbXml.Append("</data>");
            ExecuteMethod("OrganizationDetailQuery", sbXml.ToString());
        }

        /// <summary>
        /// 调用WebSerivices
        /// </summary>
        /// <param name="pMethodName"></param>
        /// <param name="xmlstr"></param>
        private void ExecuteMethod(String pMethodName, string xmlstr)
        {
            // An exception thrown while building the proxy or starting the call is logged as a
            // failed call, like one reported by the error callback.
            try
            {
                // A new proxy is built for every call from the configured URL and the
                // HIPMessageServer service name.
                TPSVService.WebServiceProxy client = new TPSVService.WebServiceProxy(WebUrlForArs, "HIPMessageServer");
                #region 参数设置
                // The first argument is the remote method name and the second is the XML payload;
                // this pair is also what gets logged on failure.
                Object[] args = { pMethodName, xmlstr };                 // 调用外部服务的传入参数:
                #endregion
                // The call returns before the server answers, and the outcome arrives through one
                // of the two callbacks.
                client.ExecuteQueryAsync("HIPMessageServer", args, (re, par) =>
                {
                    Returnobj(re, par);
                }
                , (ex, par) =>
                {
                    ReturnErrorobj(ex, par);
                });//设置为调用成功的回调方法 和 调用失败的回调方法
            }
            catch (Exception ex)
            {
                // The pair is rebuilt in the same order so this log row has the same format as the
                // ones the callbacks write.
                ReturnErrorobj(ex, new Object[] { pMethodName, xmlstr });
            }
        }

        /// <summary>
        /// 调用服务失败时执行
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="par"></param>
        private void ReturnErrorobj(Exception ex, object[] par)
        {
            // A new DAL with no transfer is created for every log write, so the insert is not tied
            // to any caller's transaction.
            INationalStandardForHLHtDAL dalNationalDict = new NationalStandardForHLHtDALMSSQL(null);
            // The logged request is the joined argument array; for example, a method name M and
            // payload P give M,P. The sent parameter is empty, the flag is 0, and the memo holds
            // the exception message. The insert's result is ignored.
            dalNationalDict.InsertHlHtLog(string.Join(",", par), "", 0, ex.Message);
        }

        /// <summary>
        /// 调用服务成功时执行
        /// </summary>
        /// <param name="re"></param>
        /// <param name="par"></param>
        public void Returnobj(Object re, Object[] par)
        {
            INationalStandardForHLHtDAL dalNationalDict = new NationalStandardForHLHtDALMSSQL(null);
            // On success, the server's reply text is stored in the sent-parameter column with flag
            // 1 and an empty memo.
            dalNationalDict.InsertHlHtLog(string.Join(",", par), re.ToString(), 1, "");
        }
    }
}
