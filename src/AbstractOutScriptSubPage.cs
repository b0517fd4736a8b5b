/*
 * Page base for outside-facing pages that writes the shared user script block once the base
 * pre-load stage has run.
 */
using System;
using System.Web.UI;

namespace Common
{
    /// <summary>
    /// 权限输出脚本页面
    /// </summary>
    public class AbstractOutScriptSubPage : AbstractOutSubPage
    {
        protected override void OnPreLoad(EventArgs e)
        {
            base.OnPreLoad(e);
            ResponseComm();
        }
    }
}
