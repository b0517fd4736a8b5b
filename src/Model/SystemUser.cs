namespace Model
{
    /// <summary>
    /// 系统用户实体（用户在某医院、科室下的系统账号）
    /// </summary>
    public class SystemUser : User
    {
        /// <summary>
        /// 系统用户ID
        /// </summary>
        public string SystemUserId { get; set; }

        /// <summary>
        /// 医院ID
        /// </summary>
        public string HospitalId { get; set; }

        /// <summary>
        /// 科室ID
        /// </summary>
        public string DeptId { get; set; }

        /// <summary>
        /// 角色ID
        /// </summary>
        public int RoleId { get; set; }
    }
}
