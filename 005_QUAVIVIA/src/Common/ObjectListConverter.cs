/*
 * Wraps one value in a new one-element object list, the form handed back to the host.
 */
using System.Collections.Generic;

namespace QUAVIVIA.Common
{
    /// <summary>
    /// ホストへ返す値をオブジェクトのリストに包む
    /// </summary>
    static class ObjectListConverter
    {
        public static List<object> ToList(object obj)
        {
            return new List<object>() { obj };
        }
    }
}
