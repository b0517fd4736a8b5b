/*
 * Generic version of the DataTable JSON helpers that reads values from objects of type T by
 * reflection. The paged method writes page, total and records before the rows. The unpaged one
 * returns a bare object for one item and an array for several.
 */
using System;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Common
{
    /// <summary>
    /// JsonHandle 的摘要说明
    /// </summary>
    public class JsonHandle<T>
    {
        public static String GetJosnString(int iTotalCount, int iPageIndex, int iPageSize, IList<T> _objList, string strID, String[] strField)
        {
            try
            {
                // total is the page count from GetTotalPage. For example, iPageIndex 2 with 25
                // records at 10 per page starts {"page":2,"total":3,"records":25,"rows":[.
                int totalPage = JsonHandle<T>.GetTotalPage(iTotalCount, iPageSize);
                StringBuilder builder = new StringBuilder();
                builder.Append("{\"page\":" + iPageIndex + ",\"total\":" + totalPage + ",\"records\":" + iTotalCount + ",\"rows\":[");


                if (_objList != null)
                {
                    for (int i = 0; i < _objList.Count; i++)
                    {
                        // Properties are looked up by name on the runtime type. A name with no
                        // matching public property makes GetProperty return null, and the GetValue
                        // call then throws NullReferenceException.
                        builder.Append("{\"id\":" + JsonText.Id(_objList[i].GetType().GetProperty(strID).GetValue(_objList[i], null)) + ",\"cell\":[");
                        
                        if (strField != null)
                        {
                            for (int j = 0; j < strField.Length; j++)
                            {
                                // Convert.ToString turns a null property value into "", and the
                                // result is then escaped for a double-quoted string.
                                if (j != strField.Length - 1)
                                    builder.Append("\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_objList[i].GetType().GetProperty(strField[j]).GetValue(_objList[i], null))) + "\",");
                                else
                                    builder.Append("\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_objList[i].GetType().GetProperty(strField[j]).GetValue(_objList[i], null))) + "\"");
                            }
                        }
                        // The separator goes between rows only, so the last row has no trailing
                        // comma.
                        if (i != _objList.Count - 1)
                            builder.Append("]}" + ",");
                        else
                            builder.Append("]}");
                    }
                }
                builder.Append("]}");
                return builder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 无分页返回Josn
        /// </summary>
        /// <param name="_objList"></param>
        /// <param name="strField"></param>
        /// <returns></returns>
        public static String GetJsonString(IList<T> _objList, String[] strField)
        {
            try
            {
                StringBuilder builder = new StringBuilder();

                if (_objList != null)
                {
                    // An empty list gives "", one item a bare object, and two or more an array.
                    if (_objList.Count > 1)
                        builder.Append("[");

                   

                    for (int i = 0; i < _objList.Count; i++)
                    {
                        builder.Append("{");
                       // A null strField writes {} for each item.
                       if (strField != null)
                       {
                           for (int j = 0; j < strField.Length; j++)
                           {
                               if (j != strField.Length - 1)
                                   builder.Append("\"" + strField[j] + "\":\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_objList[i].GetType().GetProperty(strField[j]).GetValue(_objList[i], null))) + "\",");
                               else
                                   builder.Append("\"" + strField[j] + "\":\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(_objList[i].GetType().GetProperty(strField[j]).GetValue(_objList[i], null))) + "\"");
                           }
                       }
                        if (i != _objList.Count - 1)
                            builder.Append("},");
                        else
                            builder.Append("}");
                    }

                  

                    if (_objList.Count > 1)
                        builder.Append("]");
                }
               
                return builder.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static int GetTotalPage(int iTotalCount, int iPageSize)
        {
            // Rounds the page count up for non-negative counts. A zero page size throws
            // DivideByZeroException.
            if (iTotalCount % iPageSize == 0)
            {
                return iTotalCount / iPageSize;
            }
            else
            {
                // Integer division has already truncated, so Math.Floor leaves the value
                // unchanged; the +1 counts the partial last page.
                double iTotalPage = iTotalCount / iPageSize;
                return Convert.ToInt32(Math.Floor(iTotalPage)) + 1;
            }
        }
    }
}
