namespace Model
{
    /// <summary>
    /// 医院实体
    /// </summary>
    public class Hospitals
    {
        /// <summary>
        /// 医院ID
        /// </summary>
        public string HospitalId { get; set; }

        /// <summary>
        /// 医院名称
        /// </summary>
        public string HospitalName { get; set; }
    }
}
