// 替身（stand-in）：代替外部工具库 ZYUtilTools，只含本项目调用的成员。
using System.Collections.Generic;

namespace ZYUtilTools
{
    /// <summary>
    /// 序号的预留块与待用序号队列。
    /// </summary>
    public class GetSerials
    {
        /// <summary>按类型存放预留块：{起始号, 结束号, 容量}。</summary>
        public Dictionary<string, decimal[]> SerDic { get; set; } = new Dictionary<string, decimal[]>();

        /// <summary>按类型存放待用序号的队列。</summary>
        public Dictionary<string, Queue<decimal>> SerContainer { get; set; } = new Dictionary<string, Queue<decimal>>();

        /// <summary>
        /// 把该类型预留块的起始号到结束号依次放入已有的队列。
        /// </summary>
        public void Add(string type)
        {
            decimal[] block = SerDic[type];
            Queue<decimal> queue = SerContainer[type];
            for (decimal i = block[0]; i <= block[1]; i++)
            {
                queue.Enqueue(i);
            }
        }
    }
}
