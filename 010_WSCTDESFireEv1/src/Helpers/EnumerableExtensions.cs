/*
 * Sequence helpers for the byte handling. Chunk cuts a sequence into groups of a fixed size, and
 * the two rotate methods move elements cyclically by a byte-sized shift. Each rotate method first
 * materialises its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WSCT.DESFireEv1.Helpers
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// This is an iterator, so the argument checks run on the first MoveNext, not at the call.
        /// Five items in chunks of 2 give [a, b], [c, d], [e], and empty input gives nothing.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Chunk<T>(this IEnumerable<T> enumerable, int chunkSize)
        {
            if (enumerable == null)
            {
                throw new ArgumentNullException("enumerable");
            }

            if (chunkSize <= 0)
            {
                throw new ArgumentOutOfRangeException("chunkSize");
            }

            // One list is reused for every chunk: each chunk yielded is the same object, and it is
            // cleared when the consumer asks for the next one. Read or copy a chunk before moving
            // on.
            var list = new List<T>();
            var count = 0;

            using (var e = enumerable.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    list.Add(e.Current);
                    count++;
                    if (count == chunkSize)
                    {
                        yield return list;
                        list.Clear();
                        count = 0;
                    }
                }
            }

            // Yields the leftover partial chunk, if there is one.
            if (count > 0)
            {
                yield return list;
            }
        }

        /// <summary>
        /// Materialises the source once so that Skip and Take read the same items. [1,2,3,4] with
        /// shift 1 gives 2,3,4,1, and a shift at or beyond the length leaves the order unchanged.
        /// </summary>
        public static IEnumerable<T> RotateLeft<T>(this IEnumerable<T> source, byte shift)
        {
            source = source.ToArray();
            return source.Skip(shift).Concat(source.Take(shift));
        }

        public static IEnumerable<T> RotateRight<T>(this IEnumerable<T> source, byte shift)
        {
            // [1,2,3,4] with shift 1 skips 3 items to give 4,1,2,3. When the shift is at or above
            // the length, length - shift is zero or negative, so Skip returns everything, Take
            // returns nothing, and the order stays the same.
            source = source.ToArray();
            var length = source.Count();
            return source.Skip(length - shift).Concat(source.Take(length - shift));
        }
    }
}
