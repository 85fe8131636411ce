/*
 * Lazy iterators that chain WPF Blocks into one sequence, so a header, a body sequence and a
 * footer can be joined as header.Append(body).Append(footer) before being handed to a document.
 */
using System.Collections.Generic;
using System.Windows.Documents;

namespace Pelronix.Tests.Reports.Wpf
{
    internal static class BlockExtensions
    {
        public static IEnumerable<Block> AsEnumerable(this Block block)
        {
            yield return block;
        }

        public static IEnumerable<Block> Append(this Block first, Block second)
        {
            yield return first;
            yield return second;
        }

        /// <summary>
        /// Deferred like the others: tail is not enumerated until the result is, so a null tail
        /// throws only at that point.
        /// </summary>
        public static IEnumerable<Block> Append(this Block head, IEnumerable<Block> tail)
        {     
            yield return head;            
            foreach (var tailItem in tail)
                yield return tailItem;
        }

        public static IEnumerable<Block> Append(this IEnumerable<Block> sequence, Block value)
        {
            foreach (var item in sequence)
                yield return item;
            yield return value;
        }
    }
}
