/*
 * Offers three operations on ordered lists. CalculateRearrange checks a multi-index move and
 * yields a CollectionRearrangeInfo. PreviewRearrange uses that info to lazily list the items in
 * their new order. CalculateDifferences maps each x item to its position in y, finds a longest
 * increasing subsequence of those positions as the items kept in relative order, and reports every
 * other x item as removed and every other y item as added. Invalid moves either throw or give info
 * with null lists, destination -1 and NoEffect true.
 */
using Siemens.Automation.ObjectFrame;
using System;
using System.Collections.Generic;

namespace Siemens.Automation.MicroFrame.Util
{
    /// <summary>
    /// Provides utility methods for working with ordered collections.
    /// </summary>
    public static class CollectionTools
    {
        /// <summary>
        /// Calculates <see cref="IMicroObjectCollection.Rearrange"/> info.
        /// </summary>
        public static CollectionRearrangeInfo CalculateRearrange(int collectionCount, IList<int> fromIndices, int toIndex, bool toEffective,
            bool throwOnInvalidIndex)
        {
            Tools.CheckNonNull(fromIndices, nameof(fromIndices));
            // Without toEffective, toIndex counts positions before the moved items are removed, so
            // each source index below it lowers the destination by one. Example: 5 items, from
            // [0,1], toIndex 4 gives destination 2.
            var destinationIndex = toIndex;
            bool orderedSequence = true;
            var prevFromIndex = -1;
            var count = fromIndices.Count;
            var sortedIndices = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                var fromIndex = fromIndices[i];

                if (fromIndex < 0 || fromIndex >= collectionCount)
                {
                    if (throwOnInvalidIndex)
                        throw new ArgumentOutOfRangeException(nameof(fromIndices));

                    return new CollectionRearrangeInfo(null, null, -1, true);
                }

                // sortedIndices stays ascending by inserting at the complement of the BinarySearch
                // result; a found index is a duplicate.
                var pos = sortedIndices.BinarySearch(fromIndex);
                if (pos >= 0)
                {
                    if (throwOnInvalidIndex)
                        throw new ArgumentException($"Index specified more than once", nameof(fromIndices));

                    return new CollectionRearrangeInfo(null, null, -1, true);
                }

                sortedIndices.Insert(~pos, fromIndex);
                if (!toEffective && fromIndex < toIndex)
                    destinationIndex--;
                // True only for consecutive ascending indices in the given order, such as [2,3,4];
                // [3,2] clears it.
                if (i > 0 && fromIndex != prevFromIndex + 1)
                    orderedSequence = false;
                prevFromIndex = fromIndex;
            }

            // The destination is where the moved block starts after removal, so its valid range is
            // 0 to collectionCount minus the number moved.
            if (destinationIndex < 0 || destinationIndex > collectionCount - count)
            {
                if (throwOnInvalidIndex)
                    throw new ArgumentOutOfRangeException(nameof(toIndex));

                return new CollectionRearrangeInfo(null, null, -1, true);
            }

            // Short-circuit keeps fromIndices[0] from being read when it is empty. Example: [2,3]
            // to effective 2 is no effect.
            var noEffect = count < 1 || orderedSequence && fromIndices[0] == destinationIndex;
            return new CollectionRearrangeInfo(fromIndices, sortedIndices, destinationIndex, noEffect);
        }

        /// <summary>
        /// Previews the effect of a <see cref="IMicroObjectCollection.Rearrange"/> operation.
        /// </summary>
        public static IEnumerable<TItem> PreviewRearrange<TItem>(IList<TItem> collection, CollectionRearrangeInfo info)
        {
            Tools.CheckNonNull(collection, nameof(collection));
            Tools.CheckNonNull(info.SourceIndices, nameof(info.SourceIndices));
            Tools.CheckNonNull(info.SortedSourceIndices, nameof(info.SortedSourceIndices));

            // i is the output position, j the next original position, and k the next sorted source
            // index to skip.
            var i = 0;
            var j = 0;
            var k = 0;
            while (i < collection.Count)
            {
                // Emits the moved block in the caller's order. Example: [A,B,C,D,E] with sources
                // [0,1] and destination 2 yields C, D, A, B, E.
                if (i == info.DestinationIndex && info.SourceIndices.Count > 0)
                {
                    for (int n = 0; n < info.SourceIndices.Count; n++)
                        yield return collection[info.SourceIndices[n]];
                    i += info.SourceIndices.Count;
                    continue;
                }

                // Skips original positions that belong to the moved block; the ascending order
                // lets k only advance.
                while (k < info.SortedSourceIndices.Count && j == info.SortedSourceIndices[k])
                {
                    j++;
                    k++;
                }

                yield return collection[j];
                j++;
                i++;
            }
        }

        /// <summary>
        /// Calculates the differences between two ordered lists.
        /// </summary>
        public static IList<CollectionDifference<TItem>> CalculateDifferences<TItem>(IList<TItem> x, IList<TItem> y)
        {
            Tools.CheckNonNull(x, "x");
            Tools.CheckNonNull(y, "y");

            var xc = x.Count;
            var yc = y.Count;
            // Items are keys compared by their own Equals. For duplicate items in y the last index
            // wins, and x items absent from y map to -1.
            var yMap = new Dictionary<object, int>(yc);
            for (int i = 0; i < yc; i++)
                yMap[y[i]] = i;
            var xToYMap = new int[xc];
            for (int i = 0; i < xc; i++)
            {
                if (!yMap.TryGetValue(x[i], out xToYMap[i]))
                    xToYMap[i] = -1;
            }

            // Returns the subsequence length; lisPos is the x position of its last element, and
            // prevLISPos links each element to its predecessor.
            var lisEndPos = CalcLIS(xToYMap, out var lisPos, out var prevLISPos);

            // Capacity is the exact count: xc minus kept removals plus yc minus kept additions.
            var differences = new List<CollectionDifference<TItem>>(xc + yc - 2 * lisEndPos);

            var lastLisPos = xc;
            var lastYPos = -1;
            // Walks the chain backward, emitting removals for x positions between kept ones in
            // descending order. It reverses the links in prevLISPos so the add pass can go
            // forward.
            while (lisPos >= 0)
            {
                RemoveItem(differences, x, lisPos, ref lastLisPos);
                var tmp = prevLISPos[lisPos];
                prevLISPos[lisPos] = lastYPos;
                lastYPos = lisPos;
                lisPos = tmp;
            }

            // Removes what lies before the first kept item and leaves lastLisPos at -1 for the add
            // pass.
            RemoveItem(differences, x, -1, ref lastLisPos);

            // Despite its name, lastXPos holds a y position; y items strictly between kept ones
            // are added in ascending order. Example: x [A,B,C], y [B,C,D] gives remove A at 0,
            // then add D at 2.
            while (lastYPos >= 0)
            {
                var lastXPos = xToYMap[lastYPos];
                AddItem(differences, y, lastXPos, ref lastLisPos);
                lastYPos = prevLISPos[lastYPos];
            }

            AddItem(differences, y, yc, ref lastLisPos);

            return differences;
        }

        private static void RemoveItem<TItem>(List<CollectionDifference<TItem>> differences, IList<TItem> x, int lisPos, ref int lastLisPos)
        {
            while (--lastLisPos > lisPos)
            {
                var diff = new CollectionDifference<TItem>(x[lastLisPos], lastLisPos, -1);
                differences.Add(diff);
            }
        }

        private static void AddItem<TItem>(List<CollectionDifference<TItem>> differences, IList<TItem> y, int lisPos, ref int lastLisPos)
        {
            while (++lastLisPos < lisPos)
            {
                var diff = new CollectionDifference<TItem>(y[lastLisPos], -1, lastLisPos);
                differences.Add(diff);
            }
        }

        /// <summary>
        /// Patience method. endPos[i] holds the x position whose y value is the smallest tail of
        /// any increasing run of length i+1. Entries of -1 are skipped, and equal values replace a
        /// tail instead of extending it, so the run is strictly increasing.
        /// </summary>
        private static int CalcLIS(int[] seq, out int lisEndPos, out int[] prevPos)
        {
            var size = 0;
            var endPos = new int[seq.Length];
            prevPos = new int[seq.Length];
            for (int pos = 0; pos < seq.Length; pos++)
            {
                var item = seq[pos];
                if (item >= 0)
                {
                    int i;
                    if (size == 0 || seq[endPos[size - 1]] < item)
                    {
                        i = size;
                        size++;
                    }
                    else
                    {
                        i = BinarySearch(seq, endPos, size, item);
                    }

                    endPos[i] = pos;
                    prevPos[pos] = (i > 0) ? endPos[i - 1] : -1; // If not, -1
                }
            }

            lisEndPos = (size > 0) ? endPos[size - 1] : -1;
            return size;
        }

        /// <summary>
        /// Lower bound: the first of the first length tails that is not less than item.
        /// </summary>
        private static int BinarySearch(int[] seq, int[] endPos, int length, int item)
        {
            var lo = 0;
            var hi = length;
            while (lo < hi)
            {
                var mid = lo + ((hi - lo) >> 1);
                if (seq[endPos[mid]] < item)
                    lo = mid + 1;
                else
                    hi = mid;
            }
            return lo;
        }
    }

    /// <summary>
    /// The value type returned by <see cref="CollectionTools.CalculateRearrange"/>.
    /// </summary>
    public readonly struct CollectionRearrangeInfo
    {
        private readonly IList<int> m_SourceIndices;
        private readonly IList<int> m_SortedSourceIndices;
        private readonly int m_DestinationIndex;
        private readonly bool m_NoEffect;

        internal CollectionRearrangeInfo(IList<int> sourceIndices, IList<int> sortedSourceIndices, int destinationIndex, bool noEffect)
        {
            m_SourceIndices = sourceIndices;
            m_SortedSourceIndices = sortedSourceIndices;
            m_DestinationIndex = destinationIndex;
            m_NoEffect = noEffect;
        }

        /// <summary>
        /// Gets the destination index.
        /// </summary>
        public int DestinationIndex
        {
            get { return m_DestinationIndex; }
        }

        /// <summary>
        /// Gets the source indices.
        /// </summary>
        public IList<int> SourceIndices
        {
            get { return m_SourceIndices; }
        }

        /// <summary>
        /// Gets the sorted source indices.
        /// </summary>
        public IList<int> SortedSourceIndices
        {
            get { return m_SortedSourceIndices; }
        }

        /// <summary>
        /// Gets a value indicating if the operation would have no effect.
        /// </summary>
        public bool NoEffect
        {
            get { return m_NoEffect; }
        }
    }
}
