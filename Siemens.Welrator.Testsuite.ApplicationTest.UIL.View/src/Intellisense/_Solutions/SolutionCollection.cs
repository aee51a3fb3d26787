using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Collection;
using Siemens.Welrator.Testsuite.Common.Services.Utility;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions {

	/// <summary>
	/// Factory class for solutions
	/// </summary>
	internal static class SolutionCollection {
		/// <summary>
		/// Stores away the empty solution collection.
		/// </summary>
		private static readonly ISolutionCollection s_EmptyCollection = new EmptySolutionCollection();

		/// <summary>
		/// Gets the empty solution collection.
		/// </summary>
		public static ISolutionCollection Empty => s_EmptyCollection;

		/// <summary>
		/// Creates an <see cref="ISolutionCollection"/> from a list of <see cref="ISolution"/> objects.
		/// </summary>
		/// <param name="solutions">list of solutions</param>
		/// <returns> an interface to query for the list</returns>
		public static ISolutionCollection FromSolutions(IList<ISolution> solutions) {
			// The list is wrapped, not copied, so later changes to it show through. The identity
			// conversion returns each element as it is.
			return new GenericListSolutionCollection<ISolution>(solutions, solution => solution);
		}

		/// <summary>
		/// Creates an <see cref="ISolutionCollection"/> from a list of <see cref="ISolution"/> objects.
		/// </summary>
		/// <param name="solution">list to get wrapped</param>
		/// <returns>an interface to query for the lists</returns>
		public static ISolutionCollection FromSolutions(params ISolution[] solution) {
			// The params array itself is wrapped.
			return FromSolutions((IList<ISolution>)solution);
		}

		/// <summary>
		/// Creates an <see cref="ISolutionCollection"/> from a <see cref="IDataCollection{T}"/>.
		/// </summary>
		/// <typeparam name="TData">element type</typeparam>
		/// <param name="collection">the collection to be wrapped</param>
		/// <param name="func">for converting the TData type to <see cref="ISolution"/></param>
		/// <returns>an interface to query for the lists</returns>
		public static ISolutionCollection FromDataCollection<TData>(IDataCollection<TData> collection, Func<TData, ISolution> func) {
			return new DataCollectionSolutionCollection<TData>(collection, func);
		}

		/// <summary>
		/// Creates an <see cref="ISolutionCollection"/> by merging other <see cref="ISolution"/> 
		/// </summary>
		/// <param name="collections">to merge</param>
		/// <returns>an interface to query for the merged collection</returns>
		public static ISolutionCollection Merge(params ISolutionCollection[] collections) {
			return Merge((IList<ISolutionCollection>)collections);
		}
		/// <summary>
		/// Creates an <see cref="ISolutionCollection"/> by merging other <see cref="ISolution"/> 
		/// </summary>
		/// <param name="collections">to merge enumerable</param>
		/// <returns>an interface to query for the merged collection</returns>
		public static ISolutionCollection Merge(IEnumerable<ISolutionCollection> collections) {
			// The sources become a list because the merge needs a count and index access per
			// source.
			return Merge(CollectionUtility.ConvertToList(collections));
		}

		/// <summary>
		/// Creates an <see cref="ISolutionCollection"/> by merging other <see cref="ISolution"/> 
		/// </summary>
		/// <param name="collections">to merge</param>
		/// <returns>an interface to query for the merged collection</returns>
		public static ISolutionCollection Merge(IList<ISolutionCollection> collections) {
			// The merged order is sorted only if each source is already sorted by
			// NaturalOrderSolutionComparer, since the merge only picks the least head.
			return new MergeSolutionCollection(collections);
		}

		#region Nested type: DataCollectionSolutionCollection

		/// <summary>
		/// Implements the <see cref="ISolutionCollection"/> for <see cref="IDataCollection{TData}"/>.
		/// </summary>
		private class DataCollectionSolutionCollection<TData> : ISolutionCollection {
			private IDataCollection<TData> m_Collection;
			private readonly Func<TData, ISolution> m_Func;

			/// <summary>
			/// Initializes a new instance of the <see cref="DataCollectionSolutionCollection{TData}"/> class.
			/// </summary>
			/// <param name="collection">The collection.</param>
			/// <param name="func">The func to be convert from TData to <see cref="ISolution"/>.</param>
			public DataCollectionSolutionCollection(IDataCollection<TData> collection, Func<TData, ISolution> func) {
				if (collection == null) {
					throw new ArgumentNullException(nameof(collection));
				}

				if (func == null) {
					throw new ArgumentNullException(nameof(func));
				}

				m_Collection = collection;
				m_Func = func;
			}

			#region IEnumerable<ISolution> Members

			public IEnumerator<ISolution> GetEnumerator() {
				if (m_Collection == null) {
					// After FreeResources the wrapped collection is null, and every access throws
					// ObjectDisposedException.
					throw new ObjectDisposedException(typeof(IBrowsableCollection).FullName);
				}

				return m_Collection.Select(m_Func).GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			#endregion

			#region ISolutionCollection Members

			public int Count {
				get {
					if (m_Collection == null) {
						throw new ObjectDisposedException(typeof(IDataCollection<TData>).FullName);
					}

					return m_Collection.Count;
				}
			}

			public ISolution this[int index] {
				get {
					if (m_Collection == null) {
						throw new ObjectDisposedException(typeof(IBrowsableCollection).FullName);
					}

					if (index < 0 || index >= Count) {
						throw new IndexOutOfRangeException();
					}

					// m_Func runs on every index access, so each call converts the element anew.
					return m_Func(m_Collection[index]);
				}
			}

			public void FreeResources() {
				if (m_Collection != null) {
					m_Collection.FreeResources();
					// Freeing twice is harmless because the reference is dropped.
					m_Collection = null;
				}
			}

			#endregion
		}

		#endregion

		#region Nested type: EmptySolutionCollection

		/// <summary>
		/// Implements an empty solution collection
		/// </summary>
		private class EmptySolutionCollection : ISolutionCollection {
			#region IEnumerable<ISolution> Members

			public IEnumerator<ISolution> GetEnumerator() {
				return Enumerable.Empty<ISolution>().GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			#endregion

			#region ISolutionCollection Members

			public int Count => 0;

			/// <summary>
			/// Every index is out of range, because Count is 0.
			/// </summary>
			public ISolution this[int index] => throw new IndexOutOfRangeException();

			public void FreeResources() {
			}

			#endregion
		}

		#endregion

		#region Nested type: GenericListSolutionCollection

		/// <summary>
		/// Implements the <see cref="ISolutionCollection"/> for a list
		/// </summary>
		private class GenericListSolutionCollection<T> : ISolutionCollection {
			private readonly IList<T> m_List;
			private readonly Func<T, ISolution> m_Func;

			/// <summary>
			/// Initializes a new instance of the <see cref="GenericListSolutionCollection{T}"/> class.
			/// </summary>
			/// <param name="list">The list.</param>
			/// <param name="func">The func, to convert T to ISolution</param>
			public GenericListSolutionCollection(IList<T> list, Func<T, ISolution> func) {
				if (list == null) {
					throw new ArgumentNullException(nameof(list));
				}

				if (func == null) {
					throw new ArgumentNullException(nameof(func));
				}

				m_List = list;
				m_Func = func;
			}

			#region IEnumerable<ISolution> Members

			public IEnumerator<ISolution> GetEnumerator() {
				return m_List.Select(m_Func).GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			#endregion

			#region ISolutionCollection Members

			public int Count => m_List.Count;

			public ISolution this[int index] {
				get {
					if (index < 0 || index >= Count) {
						throw new IndexOutOfRangeException();
					}

					return m_Func(m_List[index]);
				}
			}

			public void FreeResources() {
			}

			#endregion
		}

		#endregion

		#region Nested type: MergeSolutionCollection

		/// <summary>
		/// Implements the <see cref="ISolutionCollection"/> for a set of collections
		/// </summary>
		private class MergeSolutionCollection : ISolutionCollection {
			private readonly IList<ISolutionCollection> m_SolutionCollections;
			private readonly int[] m_Indices;
			private readonly ISolution[] m_SolutionCache;
			private readonly int m_Count;
			private readonly IList<ISolution> m_Solutions;

			/// <summary>
			/// Initializes a new instance of the <see cref="MergeSolutionCollection"/> class.
			/// </summary>
			/// <param name="collections">to merge from</param>
			public MergeSolutionCollection(IList<ISolutionCollection> collections) {
				if (collections.Any(collection => collection == null)) {
					throw new ArgumentException("Parameter must not contain null values.", nameof(collections));
				}

				m_SolutionCollections = collections;
				m_Indices = new int[collections.Count];
				m_SolutionCache = new ISolution[collections.Count];
				// Count is fixed here as the sum of the sources' counts, for example 3 keywords
				// plus 5 tags gives 8. Later growth of a source is not seen.
				m_Count = collections.Sum(collection => collection.Count);
				m_Solutions = new PEList<ISolution>(m_Count);
			}

			#region IEnumerable<ISolution> Members

			public IEnumerator<ISolution> GetEnumerator() {
				for (int i = 0; i < Count; i++) {
					yield return this[i];
				}
			}

			#endregion

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			#endregion

			#region ISolutionCollection Members

			public int Count => m_Count;

			public ISolution this[int index] {
				get {
					if (index < 0 || index >= Count) {
						throw new IndexOutOfRangeException();
					}

					// Filled lazily and only by appending: asking for index 5 with 2 entries
					// filled pulls entries 2 to 5, and earlier indices keep their solutions.
					if (index >= m_Solutions.Count) {
						for (int i = m_Solutions.Count; i <= index; i++) {
							// Null is appended once all sources are exhausted, which happens if
							// they hold fewer items than m_Count.
							ISolution item = FindNextSolution();
							m_Solutions.Add(item);
						}
					}

					return m_Solutions[index];
				}
			}

			public void FreeResources() {
				foreach (ISolutionCollection collection in m_SolutionCollections) {
					collection.FreeResources();
				}

				// Resets the merge cursors and head caches, so the next index access restarts the
				// merge at the first head of each source.
				m_Solutions.Clear();
				System.Array.Clear(m_Indices, 0, m_Indices.Length);
				System.Array.Clear(m_SolutionCache, 0, m_SolutionCache.Length);
			}

			#endregion

			/// <summary>
			/// K-way merge: each call scans the current head of every source and takes the least.
			/// Because the comparison is strict, the earlier source wins on equal keys. With heads
			/// "A10" in the first source and "A2" in the second, natural order picks "A2".
			/// </summary>
			private ISolution FindNextSolution() {
				IComparer<ISolution> comparer = NaturalOrderSolutionComparer.Instance;

				ISolution lesser = null;
				int collectionIndex = -1;

				for (int loop = 0; loop < m_SolutionCollections.Count; loop++) {
					ISolutionCollection current = m_SolutionCollections[loop];

					if (current == null) {
						continue;
					}

					int indexIn = m_Indices[loop];
					if (indexIn >= current.Count) {
						continue;
					}

					// Each head is cached, so a source converts an element only once per position
					// instead of on every scan.
					ISolution currentSolution =
						m_SolutionCache[loop] ?? (m_SolutionCache[loop] = current[indexIn]);

					if (lesser == null || comparer.Compare(lesser, currentSolution) > 0) {
						lesser = currentSolution;
						collectionIndex = loop;
					}
				}

				// no more solutions
				if (collectionIndex < 0) {
					return null;
				}

				IncrementIndices(collectionIndex);
				return lesser;
			}

			private void IncrementIndices(int index) {
				// Only the winning source advances, and its cached head is dropped.
				m_Indices[index]++;
				m_SolutionCache[index] = null;
			}
		}

		#endregion
	}
}
