namespace ZYARSDAL
{
    /// <summary>
    /// 取号（序列）数据访问接口
    /// </summary>
    public interface ICreateSerial : IDAL
    {
        /// <summary>
        /// 取得类型的下一个号（新类型从1开始）
        /// </summary>
        decimal GetNewSerial(string serialType);

        /// <summary>
        /// 取得预约库中类型的下一个号
        /// </summary>
        decimal GetNewSerialForAppoint(string serialType);

        /// <summary>
        /// 预留capacity个号，返回{首号, 末号, 容量}
        /// </summary>
        decimal[] GetNBewSerials(string serialType, decimal capacity);
    }
}
