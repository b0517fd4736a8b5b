/*
 * Read-card configuration page base that writes the shared user script block after the base
 * pre-load stage.
 */
using System;
using System.Web.UI;

namespace Common
{
    /// <summary>
    ///  实现特殊要求的读卡配置情况
    /// </summary>
    public class AbstractReadCardSpecialSubPage : AbstractReadCardSpecialPage
    {

        protected override void OnPreLoad(EventArgs e)
        {
            base.OnPreLoad(e);
            ResponseComm();
        }
    }
}
