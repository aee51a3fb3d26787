/*
 * Presents an object's place in a linked collection of its parent as a one-based string, and lets
 * it be changed by typing a new number. Reordering goes through the parent, which must implement
 * ISequenceControl; without it the value is read-only and setting fails. Validation and setting
 * share one routine that parses and range-checks the text, then either asks whether reordering is
 * allowed or performs it. While events are enabled, a collection is kept open and watched so that
 * moves raise property changes.
 */
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// This property adapter maps the position within a collection to a property.
	/// </summary>
	internal class PropertyAdapterPosition : PropertyAdapterBase
	{
		protected readonly IDomainObject m_DomainObject;
		protected readonly int m_AggregationId;
		private readonly string m_UndoTextId;

		private IDomainObjectCollection m_Collection;
		/// <summary>
		/// The last index reported to listeners; collection changes are compared against it so that
		/// only real moves notify.
		/// </summary>
		private int m_OldIndex;

		public PropertyAdapterPosition(
			string name,
			IDomainObject domainObject,
			int aggregationId,
			string undoTextId)
			: base(name, typeof(string))
		{
			m_DomainObject = domainObject;
			m_AggregationId = aggregationId;
			m_UndoTextId = undoTextId;
		}

		public override object PropertyOwner => m_DomainObject;

		public override object PropertyValue
		{
			get
			{
				int index = GetIndex();
				// A deleted object, or one not found in the collection, shows a question mark;
				// index 2 shows as "3".
				if (index < 0)
					return "?";

				return (index + 1).ToString(CultureInfo.InvariantCulture);
			}
		}

		public override bool ReadOnly
		{
			get
			{
				ISequenceControl seqControl = GetSequenceControl();
				return seqControl == null || !seqControl.CanChangeSequence(m_AggregationId).IsOK;
			}
		}

		public override void SetValueWithoutCommand(object value)
		{
			IEsResult result = SetValue(false, value);
			if (!result.IsOK)
			{
				throw EsResultHelper.NewSetPropertyException(
					PropertyName,
					value,
					WorkingContext,
					result);
			}
		}

		public override bool ValidateValue(object inputValue,
			ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
		{
			IEsResult result = SetValue(true, inputValue);
			return ApplyValidationResult(result, errorInfo);
		}

		protected override MultiLanguageString GetUndoText(object value)
		{
			return new MultiLanguageString(m_UndoTextId, typeof(PropertyResource));
		}

		protected override void EnableEvent()
		{
			// While events are enabled, index and count are read from this kept collection instead
			// of a temporary one opened on each call.
			m_Collection = GetCollection(DomainCollectionKind.BlockPins);
			m_Collection.CollectionChangedEvent += Collection_CollectionChangedEvent;
			m_OldIndex = GetIndex();
		}

		protected override void DisableEvent()
		{
			m_Collection?.Dispose();
			m_Collection = null;
		}

		private IEsResult SetValue(bool checkOnly, object value)
		{
			ISequenceControl seqControl = GetSequenceControl();
			if (seqControl == null)
				return EsResult.OperationNotSupported;

			int count = GetMax();
			// Example: with 4 items, "2" is accepted as target index 1, while "0", "5" or
			// non-numeric text yield PositionChangeNotPossible with the bounds 1 and 4.
			if (!(value is string strValue) ||
				!int.TryParse(strValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int newIndex) ||
				newIndex < 1 || newIndex > count)
			{
				// wrong value
				return new EsResult(ResultCode.PositionChangeNotPossible, 1.ToString(CultureInfo.InvariantCulture), count.ToString(CultureInfo.InvariantCulture));
			}

			if (!checkOnly)
			{
				// change value
				return seqControl.ChangeSequence(m_AggregationId, new[] { GetIndex() }, newIndex - 1, true);
			}

			return seqControl.CanChangeSequence(m_AggregationId);
		}

		private int GetIndex()
		{
			if (m_DomainObject.IsDeleted)
				return -1;

			if (m_Collection != null)
			{
				return m_Collection.IndexOf(m_DomainObject);
			}
			else
			{
				using (IDomainObjectCollection collection = GetCollection())
				{
					return collection.IndexOf(m_DomainObject);
				}
			}
		}

		private int GetMax()
		{
			if (m_Collection != null)
			{
				return m_Collection.Count;
			}
			else
			{
				using (IDomainObjectCollection collection = GetCollection())
				{
					return collection.Count;
				}
			}
		}

		private ISequenceControl GetSequenceControl()
		{
			return m_DomainObject.GetParent() as ISequenceControl;
		}

		private IDomainObjectCollection GetCollection(DomainCollectionParams collectionParams = null)
		{
			IDomainObject cfcBlock = m_DomainObject.GetParent();
			return cfcBlock.GetLinkedObjects(m_AggregationId, collectionParams);
		}

		private void Collection_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
		{
			if (!m_DomainObject.IsDeleted)
			{
				int newIndex = GetIndex();
				if (newIndex != m_OldIndex)
				{
					m_OldIndex = newIndex;
					OnPropertyChanged(false);
				}
			}
		}
	}
}
