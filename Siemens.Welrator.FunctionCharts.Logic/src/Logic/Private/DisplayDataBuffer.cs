/*
 * Stores editor display data (location and size) in two levels: first by the representative of a
 * context domain object, then by a caller-supplied key. Store creates missing levels on demand,
 * while Retrieve never creates anything. Both return a fresh, unstored DisplayData when the
 * context has no representative or nothing is found. Clear removes one context's entries and drops
 * the outer dictionary once it is empty.
 */
using System.Collections.Generic;
using System.Drawing;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class DisplayDataBuffer
    {
        public sealed class DisplayData
        {
            /// <summary>
            /// -1 marks a value as not set; PositionHelper.IsAuto treats any negative coordinate or
            /// dimension as automatic.
            /// </summary>
            public Point Location { get; set; } = new Point(-1, -1);
            public Size Size { get; set; } = new Size(-1, -1);
        }

		public DisplayDataBuffer()
		{ }

        #region Public methods

        public DisplayData Retrieve(IDomainObject contextObject, object key)
		{
			return FindEntry(contextObject, key, false);
		}

		public DisplayData Store(IDomainObject contextObject, object key)
		{
			return FindEntry(contextObject, key, true);
		}

		public void Clear(IDomainObject contextObject)
		{
			object contextKey = GetContextKey(contextObject);
			if (contextKey != null)
			{
				// Setting the outer dictionary back to null after the last context is removed
				// returns the buffer to its initial empty state.
				if (m_Data != null && m_Data.Remove(contextKey) && m_Data.Count == 0)
				{
					m_Data = null;
				}
			}
		}

		#endregion

		#region Private methods

		private DisplayData FindEntry(IDomainObject contextObject, object key, bool store)
		{
			object contextKey = GetContextKey(contextObject);
			if (contextKey == null)
            {
				// A context without a representative cannot be keyed, so even a Store call gets an
				// object that is not kept.
				return new DisplayData();
            }

			if (m_Data == null & store)
			{
				m_Data = new Dictionary<object, Dictionary<object, DisplayData>>();
			}

			Dictionary<object, DisplayData> contextData = m_Data.GetValue(contextKey);
			if (contextData == null & store)
			{
				contextData = new Dictionary<object, DisplayData>();
				m_Data[contextKey] = contextData;
			}

			DisplayData tuSortData = contextData.GetValue(key);
			if (tuSortData == null & store)
			{
				tuSortData = new DisplayData();
				contextData[key] = tuSortData;
			}

			// On a retrieval miss the new DisplayData is not stored, so changes made to it are
			// lost.
			return tuSortData ?? new DisplayData();
		}

		private static object GetContextKey(IDomainObject contextObject)
        {
            // Entries are keyed by the representative, so domain objects sharing a representative
            // share one set of entries.
            return contextObject?.GetRepresentative();
        }

		#endregion

		#region Private fields

		private Dictionary<object, Dictionary<object, DisplayData>> m_Data = null;

		#endregion
	}
}
