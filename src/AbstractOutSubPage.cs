/*
 * Page base for pages served outside the main site. It keeps its own cached data object and
 * refreshes it with the page's user, department, hospital and workstation each time one is
 * requested.
 */
using System;
using System.Web.UI;

using ZYUtilTools;

namespace Common
{
    /// <summary>
    /// 提供给外界的页面，不是/ZYMIS/页里面的页面
    /// </summary>
    public class AbstractOutSubPage : AbstractSubPage
    {
        public AbstractOutSubPage()
            : base()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        private HISDataObj _hisDataObj = null;
        /// <summary>
        /// The base OnInit calls GetHisDataObj virtually, so this override is the one used there.
        /// Each call overwrites the ids on the same cached instance.
        /// </summary>
        public override HISDataObj GetHisDataObj()
        {
            if (_hisDataObj == null)
            {
                _hisDataObj = new HISDataObj(DataBase.DataBaseInfo.GetDataBaseNow());
            }

            _hisDataObj.DeptId = this.DeptartmentId;
            _hisDataObj.HospitalId = this.HospitalId;
            _hisDataObj.UserSysId = this.UserSysId;
            _hisDataObj.WorkStationId = GetWorkStationId();

            return _hisDataObj;
        }
    }
}
