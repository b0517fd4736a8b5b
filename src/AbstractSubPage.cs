/*
 * Base page for the system. Its constructor checks the caller's IP against a block list and
 * redirects listed addresses. OnInit resolves userSysId and tsCheck from the query string into the
 * user, hospital and department. Those ids feed GetHisDataObj, which every business object created
 * here receives, and ResponseComm, which can write them once into the page as script variables.
 * Subclasses call CheckUserLoginInfo to compare the tsCheck token through CheckSystemUser, and
 * GoToErrorPage redirects when that check fails.
 */
using System;
using System.Linq;
using System.Text;
using System.Web.UI;

using Model;
using ZYUtilTools;
using Common.DataBase;
using System.Web;
using System.Net;

namespace Common
{
    /// <summary>
    /// 页面的接口，被统一放在这里是因为这样不容易出错
    /// </summary>
    public class AbstractSubPage : System.Web.UI.Page
    {
        /// <summary>
        /// Defaults to false. It must be set true before ResponseComm runs, or the script block is
        /// not written.
        /// </summary>
        public bool IsOutPutScript { get; set; }
        /// <summary>
        /// Reads the cloud flag from PubConstant on every access.
        /// </summary>
        protected bool isCound
        {
            get
            {
               return ZYARSDAL.PubConstant.IsCloud;
            }
        }
        /// <summary>
        /// After OnInit this is never null. It is empty when no id was given or no matching user
        /// was found.
        /// </summary>
        public string UserSysId = "";
        public string HospitalId = "";
        public string DeptartmentId = "";
        public string tsCheck = "";
        /// <summary>
        /// Null when no valid userSysId was given. GetUserRole needs it to be set.
        /// </summary>
        protected SystemUser userModel = null;

        /// <summary>
        /// Guard that lets ResponseComm write its script at most once per page instance.
        /// </summary>
        protected bool isResponseComm = false;
        /// <summary>
        /// The block-list check runs during page construction through HttpContext.Current, so a
        /// listed IP is redirected before any page event.
        /// </summary>
        public AbstractSubPage()
        {
            BlackListLimit();
         }
        private HISDataObj _hisDataObj = null;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            UserSysId = Request.QueryString["userSysId"];
            tsCheck = Request.QueryString["tsCheck"];
            // A missing tsCheck becomes "", so later token comparisons and the script block never
            // see null.
            if (tsCheck == null)
            {
                tsCheck = "";
            }
            if (string.IsNullOrEmpty(UserSysId))
            {
                UserSysId = "";
            }
            else
            {
                // GetHisDataObj is used here with only UserSysId filled in. Hospital and
                // department stay empty until the user is loaded.
                ISystemUserBL sysUserBL = new SystemUserBL(GetHisDataObj());

                SystemUser systemUser = sysUserBL.GetSystemUserById(UserSysId);
                // An id with no matching user is treated like no id at all, which leaves hospital
                // and department empty.
                if (systemUser == null)
                {
                    UserSysId = "";
                }
                else
                {
                    HospitalId = systemUser.HospitalId;
                    DeptartmentId = systemUser.DeptId;

                    userModel = systemUser;
                }
            }
        }
        /// <summary>
        /// 获取用户科室实体
        /// </summary>
        /// <returns></returns>
        protected virtual Model.Department GetUserDeptMent()
        {
            Common.DEPT.IDepartmentBL idp = new Common.DEPT.DepartmentBL(GetHisDataObj());
            return idp.GetDepartmentById(this.DeptartmentId);
        }
        /// <summary>
        /// 获取用户角色实体
        /// </summary>
        /// <returns></returns>
        protected virtual Model.Role GetUserRole()
        {
            IRoleBL roleBL = new RoleBL(GetHisDataObj());
            // Throws NullReferenceException when OnInit found no user, because userModel is then
            // null.
            return roleBL.GetRoleById(userModel.RoleId);
        }
        /// <summary>
        /// 获取医院实体
        /// </summary>
        /// <returns></returns>
        protected virtual Model.Hospitals GetHospital()
        {
            HospitalBL hospitalBL = new HospitalBL(GetHisDataObj());
            return hospitalBL.GetHospital(this.HospitalId);
        }

        public string ResponseCommString
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                sb.Append("<script type=\"text/javascript\">");
                sb.Append("var ZYCOMMVALUE_USERSYSID=\"");
                // Each value passes through JavaScriptStringEncode, which escapes quotes and
                // backslashes inside the double-quoted literal.
                sb.Append(HttpUtility.JavaScriptStringEncode(UserSysId));
                sb.Append("\";");


                sb.Append("var ZYCOMMVALUE_DEPTID=\"");
                sb.Append(HttpUtility.JavaScriptStringEncode(DeptartmentId));
                sb.Append("\";");

                sb.Append("var ZYCOMMVALUE_HOSPITALID=\"");
                sb.Append(HttpUtility.JavaScriptStringEncode(HospitalId));
                sb.Append("\";");

                sb.Append("var ZYCOMMVALUE_TSCHECK=\"");
                sb.Append(HttpUtility.JavaScriptStringEncode(tsCheck));
                sb.Append("\";");

                sb.Append("</script>");

                return sb.ToString();
            }
        }

        protected virtual void ResponseComm()
        {
            if (isResponseComm == true)
            {
            }
            else
            {
                // The flag is set even when IsOutPutScript is false, so a later call after turning
                // output on writes nothing.
                isResponseComm = true;
                if (IsOutPutScript)
                {
                    Response.Write(ResponseCommString);
                }
            }
        }

        /// <summary>
        /// 提供给子类的方法，每次new的时候记得要把userSysId也填上,
        /// 千万要注意不要修改返回的HISDataObj的用户的属性，这样回破坏程序
        /// </summary>
        /// <returns></returns>
        public virtual HISDataObj GetHisDataObj()
        {
            // One data object per page is created lazily and reused. Its ids are rewritten from
            // the page fields on every call, so any change a caller makes to them lasts only until
            // the next call.
            if (_hisDataObj == null)
            {
                _hisDataObj = new HISDataObj(DataBaseInfo.GetDataBaseNow());
            }

            _hisDataObj.DeptId = this.DeptartmentId;
            _hisDataObj.HospitalId = this.HospitalId;
            _hisDataObj.UserSysId = this.UserSysId;
            _hisDataObj.WorkStationId = GetWorkStationId();

            return _hisDataObj;
        }

        /// <summary>
        /// 检查页面参数中的用户登录凭片是否正确
        /// 当改造成云的时候，凭据验证户发生改变
        /// </summary>
        protected void CheckUserLoginInfo()
        {
            // Relies on OnInit having filled UserSysId and tsCheck. An empty id is passed on as it
            // is.
            if (!CheckSystemUser.CheckSysUser(UserSysId, tsCheck))
            {
                GoToErrorPage("验证身份失败!", "");
            }


        }
        /// <summary>
        /// 出错处理
        /// </summary>
        /// <param name="ErrorString"></param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        protected void GoToErrorPage(String ErrorString, String parameter)
        {
            // Response.Redirect ends the current response by default, so code after this call
            // doesn't run.
            Response.Redirect("/WebComm/Default.aspx?err=" + ErrorString);
        }


        /// <summary>
        /// 获得工作站标识
        /// </summary>
        /// <returns></returns>
        public int GetWorkStationId()
        {
            String str = Request.QueryString["workstationId"];
            // A missing or empty workstationId gives -1. A non-numeric value makes int.Parse throw
            // FormatException.
            if (string.IsNullOrEmpty(str))
            {
                return -1;
            }
            else
            {
                return int.Parse(str);
            }
        }



        public void BlackListLimit()
        {
            // Uses HttpContext.Current because this runs from the constructor, before the page's
            // own request events.
            HttpRequest Request = HttpContext.Current.Request;
            HttpResponse Response1 = HttpContext.Current.Response;
            string HostName = Dns.GetHostName();
            String Hostip = Request.UserHostAddress;
            string UserHostAddress = Request.UserHostAddress.ToString().Trim();
            string HostIP = "";
            try
            {
            }
            catch (Exception ex)
            {
                HostIP = HostName;
            }
            ZYARSDAL.ARS_CONFIG.ArsConfigDALMSSQL arsCDal = new ZYARSDAL.ARS_CONFIG.ArsConfigDALMSSQL();
            // All block-list rows are read each time a page is constructed.
            System.Data.DataSet ds = arsCDal.GetAllBlackListLimit();
            IsBlack = false;
            ///黑名单做限制
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    // Only rows with LIMIT_TYPE "1" are compared, and only by exact string
                    // equality with the client address.
                    if (dr["LIMIT_TYPE"].ToString() == "1" && dr["LIMIT_ITEM"].ToString() == Hostip)
                    {
                        ///IP是黑名单
                        IsBlack = true;
                        break;
                    }
                }

            }
            if (IsBlack)
            {
                // A listed address is sent to the error page with an empty err value.
                Response1.Redirect("/ZYARS/ErrWeb.aspx?err=");
                return;
            }
        }
        /// <summary>
        /// Set by BlackListLimit; it is true only when a matching IP row was found.
        /// </summary>
        public bool IsBlack = false;
    }
}
