// SetDetailValue for a table of id sets, in the form that nmProjInfoCls (transfer maps) calls it;
// nmShared.DictionaryExtension has it only for lists.
using System.Collections.Generic;

namespace nmProjInfo
{
    public static class nmDictionarySetExtension
    {
        public static void SetDetailValue<TKey, TValue>(this Dictionary<TKey, HashSet<TValue>> table, TKey key, TValue val)
        {
            HashSet<TValue> set;
            if (!table.TryGetValue(key, out set))
                table.Add(key, set = new HashSet<TValue>());
            set.Add(val);
        }
    }
}
