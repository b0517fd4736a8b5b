/*
 * Checks a user's login token (tss) against a process-wide cache that falls back to the database.
 * CheckSysUser loads the token the first time it sees a user and reloads it when the given token
 * differs. CreateTss asks the data layer for a new token and stores it in the cache, replacing any
 * older one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Model;

using ZYARSDAL;
using ZYARSDAL.COMM;

namespace Common
{
    /// <summary>
    /// 验证SystemUser合法性类
    /// </summary>
    public static class CheckSystemUser
    {

        /// <summary>
        /// The cache is keyed by user id and shared by all requests. The capacity of 500 is only an
        /// initial size.
        /// </summary>
        private static ConcurrentDictionary<string, string> sysUserTsDIc = new ConcurrentDictionary<string, string>(Environment.ProcessorCount, 500);

        public static bool CheckSysUser(string userSysId, string tss)
        {
            string tss_in_dic = "";
            // The first check for a user reads the database and compares the given token with that
            // value.
            if (!sysUserTsDIc.ContainsKey(userSysId))
            {
                tss_in_dic = GetCurrentTssFromDB(userSysId);
            }
            else
            {
                // tss_in_dic is still "" at this point, so any non-empty token triggers a database
                // reload before the cached value is read.
                if (!tss.Equals(tss_in_dic))
                {
                    GetCurrentTssFromDBSecondtime(userSysId);
                }
                tss_in_dic = sysUserTsDIc[userSysId];
            }
            return tss.Equals(tss_in_dic);
        }

        public static string GetCurrentTssFromDB(string userSysId)
        {
            ISystemUserDAL userDAL = ClassBuilder.GetInstance().GetClass<ISystemUserDAL>();
            string tss = userDAL.GetCurrentTss(userSysId);
            try
            {
                // TryAdd leaves an existing entry in place if another request added the user
                // first.
                sysUserTsDIc.TryAdd(userSysId, tss);
            }
            catch
            {

            }
            return tss;
        }
        public static string GetCurrentTssFromDBSecondtime(string userSysId)
        {
            ISystemUserDAL userDAL = ClassBuilder.GetInstance().GetClass<ISystemUserDAL>();
            string tss = userDAL.GetCurrentTss(userSysId);
            try
            {
                // The indexer replaces any cached token with the value now in the database.
                sysUserTsDIc[userSysId] = tss;
            }
            catch
            {
            }
            return tss;
        }

        public static string CreateTss(string userSysId)
        {
            ISystemUserDAL userDAL = ClassBuilder.GetInstance().GetClass<ISystemUserDAL>();
            string tss = userDAL.CreateTSS(userSysId);
            if (!sysUserTsDIc.ContainsKey(userSysId))
            {
                sysUserTsDIc.TryAdd(userSysId, tss);
            }
            else
            {
                sysUserTsDIc[userSysId] = tss;
            }
            return tss;
        }
    }
}
