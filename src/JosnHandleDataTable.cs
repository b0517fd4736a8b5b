/*
 * Turns DataTable rows into JSON text by hand. One overload builds a grid object whose rows hold
 * an id and a cell array; the other builds plain objects keyed by the chosen column names. Cell
 * values go through Convert.ToString and then JavaScriptStringEncode. GetTotalPage gives the page
 * count for paging.
 */
using System;
using System.Web;
using System.Data;


namespace Common
{
    /// <summary>
    /// JosnHandleDataTable 的摘要说明
    /// </summary>
    public class JosnHandleDataTable
    {
        /// <summary>
        /// Output shape is {"rows":[{"id":…,"cell":["v1","v2"]},…]}. A null table gives
        /// {"rows":[]}.
        /// </summary>
        public static String GetJosnString(DataTable _dt, string strID, String[] strField)
        {
            try
            {
                System.Text.StringBuilder sbuff = new System.Text.StringBuilder();
                sbuff.Append("{\"rows\":[");
                if (_dt != null)
                {
                    for (int i = 0; i < _dt.Rows.Count; i++)
                    {
                        // The id text comes from JsonText.Id applied to the strID column. A null
                        // strField leaves each cell array empty.
                        sbuff.Append("{\"id\":" + JsonText.Id(_dt.Rows[i][strID]) + ",\"cell\":[");
                        if (strField != null)
                        {
                            for (int j = 0; j < strField.Length; j++)
                            {
                                if (j != strField.Length - 1)
                                    sbuff.Append("\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_dt.Rows[i][strField[j]])) + "\",");
                                else
                                    sbuff.Append("\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_dt.Rows[i][strField[j]])) + "\"");
                            }
                        }
                        // A comma goes between rows but not after the last one, so the array has
                        // no trailing comma.
                        if (i != _dt.Rows.Count - 1)
                            sbuff.Append("]},");
                        else
                            sbuff.Append("]}");
                    }
                }
                sbuff.Append("]}");
                return sbuff.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 无分页返回Josn
        /// </summary>
        /// <param name="_dt"></param>
        /// <param name="strField"></param>
        /// <returns></returns>
        public static String GetJosnString(DataTable _dt, String[] strField)
        {
            try
            {
                System.Text.StringBuilder sbuff = new System.Text.StringBuilder();
                // Zero rows give "", one row gives a bare object, and two or more give an array,
                // so callers must handle both shapes.
                if (_dt != null)
                {
                    if (_dt.Rows.Count > 1)
                        sbuff.Append("[");

                    for (int i = 0; i < _dt.Rows.Count; i++)
                    {
                        sbuff.Append("{");
                        // A null strField throws NullReferenceException here. Each name serves
                        // both as the key and as the column read.
                        for (int j = 0; j < strField.Length; j++)
                        {
                            if (j != strField.Length - 1)
                                sbuff.Append("\"" + strField[j] + "\":\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_dt.Rows[i][strField[j]])) + "\",");
                            else
                                sbuff.Append("\"" + strField[j] + "\":\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_dt.Rows[i][strField[j]])) + "\"");
                        }
                        if (i != _dt.Rows.Count - 1)
                            sbuff.Append("},");
                        else
                            sbuff.Append("}");
                    }

                    if (_dt.Rows.Count > 1)
                        sbuff.Append("]");
                }
               
                return sbuff.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static int GetTotalPage(int iTotalCount, int iPageSize)
        {
            // Example: 25 records at 10 per page gives 25 % 10 = 5 and 25 / 10 = 2 by integer
            // division, so 3 pages. A zero page size throws DivideByZeroException.
            if (iTotalCount % iPageSize == 0)
            {
                return iTotalCount / iPageSize;
            }
            else
            {
                double iTotalPage = iTotalCount / iPageSize;
                return Convert.ToInt32(Math.Floor(iTotalPage)) + 1;
            }
        }

        public static String AspxLoad(int iPageSize)
        {
            DataTable _dt = new DataTable();
            // An empty table with no rows gives {"rows":[]}.
            return GetJosnString(_dt, "", null);
        }
    }
}
