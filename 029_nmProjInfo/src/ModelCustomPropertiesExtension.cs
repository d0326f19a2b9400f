/*
 * Merges and replaces dictionaries of model custom properties keyed by string. Merge overwrites or
 * adds entries and keeps the same value objects. CloneFrom empties the target and fills it with
 * CreateCopy results, so the two dictionaries share no values.
 */
using System.Collections.Generic;

namespace nmProjInfo
{
    public static class ModelCustomPropertiesExtension
    {
        /// <summary>
        /// Слить словари, переписать в старый
        /// </summary>
        public static void Merge(this Dictionary<string, nmModelInfo.CustomProperty> oldCustomProperties,
            Dictionary<string, nmModelInfo.CustomProperty> newCustomProperties)
        {
            // Keys already present get the new value, and missing keys are added. Keys found only
            // in the old dictionary stay. Example: old {a,b} merged with {b,c} gives {a,b,c}, with
            // b taken from the new dictionary.
            foreach (var pair in newCustomProperties)
            {
                if (oldCustomProperties.ContainsKey(pair.Key))
                {
                    oldCustomProperties[pair.Key] = pair.Value;
                }
                else {
                    oldCustomProperties.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Заменить содержимое старого словаря копиями элементов нового
        /// </summary>
        public static Dictionary<string, nmModelInfo.CustomProperty> CloneFrom(this Dictionary<string, nmModelInfo.CustomProperty> oldCustomProperties,
            Dictionary<string, nmModelInfo.CustomProperty> newCustomProperties)
        {
            oldCustomProperties.Clear();
            foreach (var pair in newCustomProperties)
            {
                oldCustomProperties.Add(pair.Key, pair.Value.CreateCopy());
            }
            // Returns the same instance it filled, so the call can be chained.
            return oldCustomProperties;
        }
    }
}
