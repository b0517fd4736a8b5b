/*
 * Writes the first table of a DataSet to the current response as tab-separated text offered as an
 * .xls download. Each list entry has the form "title=column": the part before '=' becomes a header
 * cell, and the part after picks the column read from each row.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Common
{
    /// <summary>
    /// 输出EXCEL的类库
    /// </summary>
    public class OutPutExcel : System.Web.UI.Page
    {
        /// <summary>
        /// list里面格式中＝号前面的是输出到EXCEL的标题；＝号后面的是取的字段名，例如：<br />
        /// 'list.Add("床号" + "=" + "bedid");'<br />
        /// 'list.Add("住院号" + "=" + "inpatientid");'<br />
        /// CreateExcel(ds, list);
        /// </summary>
        /// <param name="ds"></param> 包含数据的DataSet
        /// <param name="list"></param> 传进来的是对输出数据的的描述
        public static void CreateExcel(DataSet ds, ArrayList list)
        {
            HttpResponse resp;
            resp = HttpContext.Current.Response;
            // Encoding.Default is the server's system code page.
            resp.ContentEncoding = System.Text.Encoding.Default;
             
            // The file name is the current local time down to the millisecond, so exports made at
            // different moments get different names.
            resp.AppendHeader("Content-Disposition", "attachment;filename=" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xls");

            String strHeader = "";
            String strBody = "";

            DataTable dt = ds.Tables[0];
            // Select() with no filter returns every row of the table.
            DataRow[] rows = dt.Select();

            //写抬头
            for (int i = 0; i < list.Count; i++)
            {
                if (i == list.Count - 1)
                {
                    // The last title ends the header line with \n; every other title is followed
                    // by a tab.
                    strHeader = strHeader + list[i].ToString().Split('=')[0] + "\n";
                }
                else
                {
                    strHeader = strHeader + list[i].ToString().Split('=')[0] + "\t";
                }

            }
            resp.Write(strHeader);

            //写数据
            foreach (DataRow dr in rows)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // An entry without '=' throws IndexOutOfRangeException, and a column name
                    // missing from the table throws ArgumentException.
                    String filedname = list[i].ToString().Split('=')[1];
                    if (i == list.Count - 1)
                    {
                        // CR and LF are removed from each value so that one cell can't break the
                        // one-line-per-row layout.
                        strBody = strBody + dr[filedname].ToString().Replace("\r", "").Replace("\n", "") + "\n";
                    }
                    else
                    {
                        strBody = strBody + dr[filedname].ToString().Replace("\r", "").Replace("\n", "") + "\t";
                    }
                }
                // Each row is written and then strBody is reset, so the whole body is never held
                // in one string.
                resp.Write(strBody);
                strBody = "";
            }
            // End stops the request after the file, so nothing else is written to the response.
            resp.End();
        }

    }
}
