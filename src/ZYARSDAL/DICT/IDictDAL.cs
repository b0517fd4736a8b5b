namespace ZYARSDAL.DICT
{
    /// <summary>
    /// 字典数据访问接口
    /// </summary>
    public interface IDictDAL : IDAL
    {
    }
}
