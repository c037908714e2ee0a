// Stand-in for Prism.Core's AddRange on collections.
using System.Collections.Generic;

namespace System.Collections.ObjectModel
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds one item at a time, so an observable collection raises a change for each.
        /// </summary>
        public static void AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
