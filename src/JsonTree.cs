/*
 * Builds tree JSON text from pieces that the caller joins in order. GetParentNode opens a node
 * with a children array, GetEndNode writes a leaf, and GetParentEndNode closes the array and the
 * node.
 */
using System;
using System.Web;

namespace Common
{
    /// <summary>
    /// JsonTree 的摘要说明
    /// </summary>
    public class JsonTree
    {
        #region 操作TreeJosn的方法
        public static String GetEndNode(String strURL, String strNodeName, Boolean bLastNode)
        {
            // bLastNode drops the trailing comma for the last sibling in a children array.
            if (bLastNode == true)
                return "{\"url\":\"" + HttpUtility.JavaScriptStringEncode(strURL) + "\",\"text\":\"" + HttpUtility.JavaScriptStringEncode(strNodeName) + "\"}";
            else
                return "{\"url\":\"" + HttpUtility.JavaScriptStringEncode(strURL) + "\",\"text\":\"" + HttpUtility.JavaScriptStringEncode(strNodeName) + "\"},";
        }

        public static String GetParentNode(Boolean bexpand, String strNodeName, Boolean bLastNode)
        {
            // The children array is left open and must be closed by GetParentEndNode. isexpand is
            // written as the string "True" or "False", and the text gets a trailing space.
            if (bLastNode == true)
                return "{ \"text\": \"" + HttpUtility.JavaScriptStringEncode(strNodeName) + " \",\"isexpand\":\"" + bexpand.ToString() + "\", \"children\": [ ";
            else
                return "{ \"text\":  \"" + HttpUtility.JavaScriptStringEncode(strNodeName) + " \",\"isexpand\":\"" + bexpand.ToString() + "\", \"children\": [ ";
        }

        public static String GetParentEndNode(Boolean bLastNode)
        {
            // The same flag rule applies here: the last sibling ends without a comma.
            if (bLastNode == true)
                return "]}";
            else
                return "]},";
        } 
        #endregion
    }
}
