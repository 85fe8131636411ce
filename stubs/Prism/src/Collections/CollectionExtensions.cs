// Stands in for Prism's System.Collections.ObjectModel.CollectionExtensions (Prism is not served here): only the members this program calls.
using System.Collections.Generic;

namespace System.Collections.ObjectModel
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items to the end of the collection, one by one.
        /// </summary>
        public static Collection<T> AddRange<T>(this Collection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
                collection.Add(item);

            return collection;
        }
    }
}
