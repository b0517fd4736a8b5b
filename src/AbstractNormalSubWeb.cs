/*
 * Page base that adds one step to AbstractSubPage: after the base pre-load stage, it writes the
 * shared user script block.
 */
using System;
using System.Web.UI;

namespace Common
{
    /// <summary>
    /// 该类暂时不使用
    /// </summary>
    public class AbstractNormalSubWeb : AbstractSubPage
    {
        public AbstractNormalSubWeb()
            : base()
        {

        }

        protected override void OnPreLoad(EventArgs e)
        {
            base.OnPreLoad(e);
            ResponseComm();
        }
    }
}
