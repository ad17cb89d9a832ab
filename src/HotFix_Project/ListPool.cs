/*
 * Keeps a small per-type stack of spare lists, so callers can borrow with Get and hand back with
 * Back instead of allocating. Each closed type T has its own stack.
 */
using System.Collections.Generic;

namespace HotFix_Project
{
    public static class ListPool<T>
    {
        private static readonly Stack<List<T>> Buffer = new Stack<List<T>>();
        private static readonly int BufferSize = 5; // 缓存数值

        /// <summary>
        /// 获取一个List
        /// </summary>
        public static List<T> Get()
        {
            if (Buffer.Count > 0)
                return Buffer.Pop();
            return new List<T>();
        }

        /// <summary>
        /// 回收List
        /// </summary>
        public static void Back(List<T> target)
        {
            // Once five lists are held, returned lists are simply dropped, neither cleared nor
            // kept.
            if (Buffer.Count < BufferSize)
            {
                target.Clear();
                Buffer.Push(target);
            }
        }
    }
}
