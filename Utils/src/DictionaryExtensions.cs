/*
 * Compares two dictionaries by sorting each by key and matching the pairs in order with default
 * equality, with null treated as empty; the key type needs a default ordering.
 */
using System.Linq;
using System.Collections.Generic;
//
namespace Utils
{
    public static class DictionaryExtensions
    {
        public static bool ContentEquals<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, Dictionary<TKey, TValue> otherDictionary)
        {
            return (otherDictionary ?? new Dictionary<TKey, TValue>())
                .OrderBy(kvp => kvp.Key)
                .SequenceEqual((dictionary ?? new Dictionary<TKey, TValue>())
                    .OrderBy(kvp => kvp.Key));
        }
    }
}
