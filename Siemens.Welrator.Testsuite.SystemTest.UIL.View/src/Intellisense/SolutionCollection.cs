namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Intellisense
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.Collections.Generic;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
    using Siemens.Welrator.Testsuite.Common.Services.Utility;

    /// <summary>
    /// Solution for intellisense support
    /// </summary>
    internal static class SolutionCollection
    {
        /// <summary>
        /// One shared instance; its FreeResources does nothing, so it can be assigned and freed
        /// repeatedly.
        /// </summary>
        private static readonly ISolutionCollection s_EmptyCollection = new EmptySolutionCollection();

        /// <summary>
        /// Gets the empty collection.
        /// </summary>
        /// <value>The empty collection.</value>
        public static ISolutionCollection Empty
        {
            get { return s_EmptyCollection; }
        }

        /// <summary>
        /// Converts an enumerable sequence to a solution collection.
        /// </summary>
        /// <param name="solutions">The sequence.</param>
        /// <returns>A solution collection</returns>
        public static ISolutionCollection FromSolutions(IList<ISolution> solutions)
        {
            // The list is wrapped, not copied, so later changes to it show through Count and the
            // indexer. The identity projection returns the stored solutions themselves.
            return new GenericListSolutionCollection<ISolution>(solutions, e => e);
        }

        /// <summary>
        /// Converts an enumerable sequence to a solution collection.
        /// </summary>
        /// <param name="solution">The sequence.</param>
        /// <returns>A solution collection</returns>
        public static ISolutionCollection FromSolutions(params ISolution[] solution)
        {
            // An array always casts to IList<ISolution>; a null array reaches the wrapper
            // constructor and throws ArgumentNullException there.
            return FromSolutions(solution as IList<ISolution>);
        }

        /// <summary>
        /// Converts an enumerable sequence to a solution collection.
        /// </summary>
        /// <typeparam name="TData">The type of the data.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="func">The converting function between TData and ISolution.</param>
        /// <returns>A solution collection</returns>
        public static ISolutionCollection FromDataCollection<TData>(IDataCollection<TData> collection, Func<TData, ISolution> func)
        {
            return new DataCollectionSolutionCollection<TData>(collection, func);
        }

        /// <summary>
        /// Merges all specified solution collections.
        /// </summary>
        /// <param name="collections">The collections.</param>
        /// <returns>An merged solution collection</returns>
        public static ISolutionCollection Merge(params ISolutionCollection[] collections)
        {
            // Same cast as above; a null array makes the merge constructor throw
            // ArgumentNullException from Any.
            return Merge(collections as IList<ISolutionCollection>);
        }

        /// <summary>
        /// Merges all specified solution collections.
        /// </summary>
        /// <param name="collections">The collections.</param>
        /// <returns>An merged solution collection</returns>
        public static ISolutionCollection Merge(IEnumerable<ISolutionCollection> collections)
        {
            return Merge(collections.ConvertToList());            
        }

        /// <summary>
        /// Merges all specified solution collections.
        /// </summary>
        /// <param name="collections">The collections.</param>
        /// <returns>An merged solution collection</returns>
        public static ISolutionCollection Merge(IList<ISolutionCollection> collections)
        {
            // The merge is lazy: nothing is compared until an index is read.
            return new MergeSolutionCollection(collections);
        }

        /// <summary>
        /// A solution collection with no entries.
        /// </summary>
        private sealed class EmptySolutionCollection : ISolutionCollection, IEnumerable<ISolution>
        {
            #region ISolutionCollection Members

            /// <summary>
            /// Gets the number of entries in this collection
            /// </summary>
            public int Count
            {
                get { return 0; }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the collection.
            /// </summary>
            /// <returns>
            /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
            /// </returns>
            public IEnumerator<ISolution> GetEnumerator()
            {
                return System.Linq.Enumerable.Empty<ISolution>().GetEnumerator();
            }

            /// <summary>
            /// Gets the <see cref="ISolution"/> at the specified index.
            /// </summary>
            /// <value>The entry.</value>
            public ISolution this[int index]
            {
                // Every index is out of range for an empty collection.
                get { throw new IndexOutOfRangeException(); }
            }
            #endregion

            #region IEnumerable Members

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
            /// </returns>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            #endregion

            /// <summary>
            /// Releases unused resources.
            /// </summary>
            public void FreeResources()
            {
            }
        }

        /// <summary>
        /// Collection wrapper of generic solutions
        /// </summary>
        /// <typeparam name="T">The type of the solution</typeparam>
        private sealed class GenericListSolutionCollection<T> : ISolutionCollection, IEnumerable<ISolution>
        {
            private readonly IList<T> m_List;
            private readonly Func<T, ISolution> m_Func;

            /// <summary>
            /// Initializes a new instance of the <see cref="GenericListSolutionCollection&lt;T&gt;"/> class.
            /// </summary>
            /// <param name="list">The list.</param>
            /// <param name="func">The function.</param>
            public GenericListSolutionCollection(IList<T> list, Func<T, ISolution> func)
            {
                if (list == null)
                {
                    throw new ArgumentNullException("list");
                }

                if (func == null)
                {
                    throw new ArgumentNullException("func");
                }

                m_List = list;
                m_Func = func;
            }

            #region ISolutionCollection Members

            /// <summary>
            /// Gets the number of entries in this collection
            /// </summary>
            public int Count
            {
                get { return m_List.Count; }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the collection.
            /// </summary>
            /// <returns>
            /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
            /// </returns>
            public IEnumerator<ISolution> GetEnumerator()
            {
                // Projects on each enumeration, so the function runs again on every pass.
                return m_List.Select(m_Func).GetEnumerator();
            }

            /// <summary>
            /// Gets the <see cref="ISolution"/> at the specified index.
            /// </summary>
            /// <value>The ISolution</value>
            public ISolution this[int index]
            {
                get
                {
                    // Checked here so every out-of-range index gives IndexOutOfRangeException,
                    // whatever the wrapped list would throw.
                    if (index < 0 || index >= this.Count)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    // The function runs on every access, so a non-identity function can build a
                    // new solution on each read.
                    return m_Func.Invoke(m_List[index]);
                }
            }
            #endregion

            #region IEnumerable Members

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
            /// </returns>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            #endregion

            /// <summary>
            /// Releases unused resources.
            /// </summary>
            public void FreeResources()
            {
            }
        }

        /// <summary>
        /// Merges all underlying collections.
        /// </summary>
        private class MergeSolutionCollection : ISolutionCollection, IEnumerable<ISolution>
        {
            /// <summary>
            /// Each source must already be in comparer order; the merge only interleaves them,
            /// taking the lowest head entry at each step.
            /// </summary>
            private readonly IList<ISolutionCollection> m_SolutionCollections;
            /// <summary>
            /// For each source, the position of its next unread entry.
            /// </summary>
            private readonly int[] m_Indices;
            /// <summary>
            /// For each source, the head entry at that position, fetched once and kept until it is
            /// consumed.
            /// </summary>
            private readonly ISolution[] m_SolutionCache;
            /// <summary>
            /// Fixed at construction; entries added to or removed from sources afterwards are not
            /// reflected.
            /// </summary>
            private readonly int m_Count;
            /// <summary>
            /// The merged prefix produced so far; it grows only as far as the highest index read.
            /// </summary>
            private readonly IList<ISolution> m_Solutions;

            /// <summary>
            /// Initializes a new instance of the <see cref="MergeSolutionCollection"/> class.
            /// </summary>
            /// <param name="collections">The collections.</param>
            public MergeSolutionCollection(IList<ISolutionCollection> collections)
            {
                // Null entries are rejected up front, because every step reads Count and entries
                // from each source.
                if (collections.Any(collection => collection == null))
                {
                    throw new ArgumentException("Parameter must not contain null values.", "collections");
                }

                m_SolutionCollections = collections;
                m_Indices = new int[collections.Count];
                m_SolutionCache = new ISolution[collections.Count];
                m_Count = collections.Sum(collection => collection.Count);
                m_Solutions = new PEList<ISolution>(m_Count);
            }

            #region ISolutionCollection Members

            /// <summary>
            /// Gets the number of entries in this collection
            /// </summary>
            public int Count
            {
                get { return m_Count; }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the collection.
            /// </summary>
            /// <returns>
            /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
            /// </returns>
            public IEnumerator<ISolution> GetEnumerator()
            {
                // Goes through the indexer, so enumeration extends the same cached prefix.
                for (int i = 0; i < this.Count; i++)
                {
                    yield return this[i];
                }
            }


            /// <summary>
            /// Gets the <see cref="ISolution"/> at the specified index.
            /// </summary>
            /// <value>The solution</value>
            public ISolution this[int index]
            {
                get
                {
                    if (index < 0 || index >= this.Count)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    // Reading an index first merges every entry up to it. For example, with
                    // sources [A, C] and [B], reading index 2 first appends A, B and C, and later
                    // reads of 0 to 2 come from the list.
                    if (index >= m_Solutions.Count)
                    {
                        for (int i = m_Solutions.Count; i <= index; i++)
                        {
                            var solution = this.FindNextSolution();
                            m_Solutions.Add(solution);
                        }
                    }

                    return m_Solutions[index];
                }
            }
            #endregion

            #region IEnumerable Members

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
            /// </returns>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            #endregion

            /// <summary>
            /// Releases unused resources.
            /// </summary>
            public void FreeResources()
            {
                // Sources are freed too. The merged prefix and cursors are reset, so the next read
                // merges from the start while Count keeps its constructed value.
                foreach (var collection in m_SolutionCollections)
                {
                    collection.FreeResources();
                }

                m_Solutions.Clear();

                Array.Clear(m_Indices, 0, m_Indices.Length);
                Array.Clear(m_SolutionCache, 0, m_SolutionCache.Length);
            }

            /// <summary>
            /// Finds the next solution in the sorted underlying solution collections.
            /// </summary>
            /// <returns>The next solution, or null.</returns>
            private ISolution FindNextSolution()
            {
                var comparer = NaturalOrderSolutionComparer.Instance;
                ISolution solutionWithLowestRelativeIndex = null;
                int collectionIndex = -1;

                for (int i = 0; i < m_SolutionCollections.Count; i++)
                {
                    var collection = m_SolutionCollections[i];
                    if (collection == null)
                    {
                        continue;
                    }

                    int index = m_Indices[i];
                    // Exhausted sources take no part in the comparison.
                    if (index >= collection.Count)
                    {
                        continue;
                    }

                    // Each head is read from its source once and cached until it is consumed.
                    var solution = m_SolutionCache[i] ?? (m_SolutionCache[i] = collection[index]);
                    // Only a strictly lower entry replaces the current pick, so on ties the
                    // earlier source wins and source order is kept.
                    if (solutionWithLowestRelativeIndex == null || comparer.Compare(solutionWithLowestRelativeIndex, solution) > 0)
                    {
                        solutionWithLowestRelativeIndex = solution;
                        collectionIndex = i;
                    }
                }

                // When all sources are exhausted there is no next entry, and the indexer stores
                // null for that position.
                if (collectionIndex < 0)
                {
                    return null;
                }
                     
                // Only the source that supplied the winner advances.
                this.IncrementIndices(collectionIndex);
                return solutionWithLowestRelativeIndex;
            }

            /// <summary>
            /// Increments the indices for a given collection.
            /// </summary>
            /// <param name="index">The collection index to be incremented.</param>
            private void IncrementIndices(int index)
            {
                m_Indices[index]++;
                // Dropping the cached head makes the next step read the following entry of that
                // source.
                m_SolutionCache[index] = null;
            }
        }

        /// <summary>
        /// Collection wrapper of <see cref="IDataCollection"/>.
        /// </summary>
        /// <typeparam name="TData">The type of the data contained in the data collection.</typeparam>
        private class DataCollectionSolutionCollection<TData> : ISolutionCollection, IEnumerable<ISolution>
        {
            /// <summary>
            /// Not readonly, because FreeResources sets it to null to mark the wrapper as freed.
            /// </summary>
            private IDataCollection<TData> m_Collection;
            private readonly Func<TData, ISolution> m_Func;

            /// <summary>
            /// Initializes a new instance of the <see cref="DataCollectionSolutionCollection&lt;TData&gt;"/> class.
            /// </summary>
            /// <param name="collection">The collection.</param>
            /// <param name="func">The function.</param>
            public DataCollectionSolutionCollection(IDataCollection<TData> collection, Func<TData, ISolution> func)
            {
                if (collection == null)
                {
                    throw new ArgumentNullException("collection");
                }

                if (func == null)
                {
                    throw new ArgumentNullException("func");
                }

                m_Collection = collection;
                m_Func = func;
            }

            #region ISolutionCollection Members

            /// <summary>
            /// Returns an enumerator that iterates through the collection.
            /// </summary>
            /// <returns>
            /// A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.
            /// </returns>
            public IEnumerator<ISolution> GetEnumerator()
            {
                // After FreeResources, every member throws ObjectDisposedException.
                if (m_Collection == null)
                {
                    throw new ObjectDisposedException(typeof(IBrowsableCollection).FullName);
                }

                return m_Collection.Select(m_Func).GetEnumerator();
            }

            /// <summary>
            /// Gets the number of entries in this collection
            /// </summary>
            public int Count
            {
                get
                {
                    if (m_Collection == null)
                    {
                        throw new ObjectDisposedException(typeof(IDataCollection<TData>).FullName);
                    }

                    return m_Collection.Count;
                }
            }

            /// <summary>
            /// Gets the <see cref="ISolution"/> at the specified index.
            /// </summary>
            /// <value>The entry.</value>
            public ISolution this[int index]
            {
                get
                {
                    if (m_Collection == null)
                    {
                        throw new ObjectDisposedException(typeof(IBrowsableCollection).FullName);
                    }

                    if (index < 0 || index >= this.Count)
                    {
                        throw new IndexOutOfRangeException();
                    }

                    // The function runs on every access, so the same index can yield a new
                    // solution each time.
                    return m_Func.Invoke(m_Collection[index]);
                }
            }
            #endregion

            #region IEnumerable Members

            /// <summary>
            /// Returns an enumerator that iterates through a collection.
            /// </summary>
            /// <returns>
            /// An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.
            /// </returns>
            IEnumerator IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }
            #endregion

            /// <summary>
            /// Releases unused resources.
            /// </summary>
            public void FreeResources()
            {
                // A second call does nothing, because the first call clears the reference.
                if (m_Collection != null)
                {
                    m_Collection.FreeResources();
                    m_Collection = null;
                }
            }
        }
    }
}
