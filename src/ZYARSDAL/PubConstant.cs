using System;
using System.Configuration;

namespace ZYARSDAL
{
    /// <summary>
    /// 公共常量
    /// </summary>
    public class PubConstant
    {
        /// <summary>
        /// 是否云部署（appSettings "IsCloud" 为 "1" 或 "true"）
        /// </summary>
        public static bool IsCloud
        {
            get
            {
                string value = ConfigurationManager.AppSettings["IsCloud"];
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
