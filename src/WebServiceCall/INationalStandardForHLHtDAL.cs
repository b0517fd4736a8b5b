using System;
using ZYARSDAL;
using System.Data;

namespace Common.WebServiceCall
{
    /// <summary>
    /// Its implementations are created through Clone with a transfer, so each copy can be bound to
    /// its own connection.
    /// </summary>
    public interface INationalStandardForHLHtDAL : IDAL,ICloneable
	{
        /// <summary>
        /// 获得国际标准对照数据
        /// </summary>
        /// <returns></returns>
        DataSet GetNationalStandardData();

        /// <summary>
        /// HLHT动态库调用成功的时候，添加调用日志
        /// </summary>
        /// <param name="inparam">传入的参数</param>
        /// <param name="outinparam">传出的参数</param>
        /// <param name="issuccess">动态库是否调用成功</param>
        /// <param name="memo">出错信息</param>
        /// <returns></returns>
        bool InsertHlHtLog(string inparam, string outinparam, int issuccess,string memo);
	}
}
