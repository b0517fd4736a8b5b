/*
 * Page base that adds nothing to AbstractSubPage beyond a parameterless constructor.
 */
using System.Web.UI;


namespace Common
{
    /// <summary>
    /// 该类暂时不使用
    /// </summary>
    public class AbstractReSubWeb : AbstractSubPage 
    {
        public AbstractReSubWeb()
            : base() 
        {

        }
    }
}
