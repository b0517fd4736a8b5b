/*
 * Base for handlers bound to a page: it holds the HISDataObj taken from the page or passed in
 * directly, plus a cloud flag read from PubConstant.IsCloud.
 */
using System;

using ZYUtilTools;

namespace Common
{
    public class AbstractBound
    {
        protected HISDataObj hisDataObj = null;

        protected bool isCound = false;

        public AbstractBound(HISDataObj hisDataObj)
        {
            this.hisDataObj = hisDataObj;
        }

        public AbstractBound(AbstractSubPage page)
        {
            // Failures here are swallowed, leaving hisDataObj null; isCound falls back to false
            // when IsCloud cannot be read.
            try
            {
                hisDataObj = page.GetHisDataObj();
            }
            catch { }

            try
            {
                isCound = ZYARSDAL. PubConstant.IsCloud;
            }
            catch (Exception)
            {
                isCound = false;
            }
        }
    }
}
