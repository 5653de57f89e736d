using System.Collections.Generic;
using System.Linq;

namespace NorteZa.Helpers.Extensions
{
    /// <summary>
    /// Extensions for IEnumerables and subtypes except for 'params type[] text'
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Check weither enumerables is null or empty
        /// </summary>
        /// <typeparam name="T">generic type</typeparam>
        /// <param name="enumerable">enumarables</param>
        /// <returns>bool</returns>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            // A null sequence counts as empty, so callers need no separate null check.
            if (enumerable == null)
                return true;
            /* If this is a list, use the Count property for efficiency. 
                 * The Count property is O(1) while IEnumerable.Count() is O(N). */
            if (enumerable is ICollection<T> collection)
                return collection.Count < 1;
            // Any() stops after the first element, so a lazy sequence is only partly enumerated,
            // but it is still enumerated once.
            return !enumerable.Any();
        }
    }
}
