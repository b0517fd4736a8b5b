namespace Model
{
    /// <summary>
    /// 科室实体
    /// </summary>
    public class Department
    {
        /// <summary>
        /// 科室ID
        /// </summary>
        public string DeptId { get; set; }

        /// <summary>
        /// 科室编号
        /// </summary>
        public string DeptCode { get; set; }

        /// <summary>
        /// 科室名称
        /// </summary>
        public string DeptName { get; set; }
    }
}
