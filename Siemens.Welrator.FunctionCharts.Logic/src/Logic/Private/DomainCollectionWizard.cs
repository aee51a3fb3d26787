/*
 * Builds the filter and sorter objects a DomainCollection uses, from a condition tree and a list
 * of sort keys. Initialize creates a short-lived wizard whose constructor walks the condition tree
 * as a visitor, leaving the composed filter in m_Filter, and turns the sort keys into m_Sorter;
 * both are then passed to collection.Initialize. Composite filters and MultiSorter forward Attach,
 * Detach, Include and Exclude to their children, so leaf filters and sorters can subscribe to
 * change events and ask the collection to re-evaluate. GetKind and NoFilter choose the collection
 * kind and fall back to Temporary when no parameters are given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Siemens.Automation.Basics.Collections;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Helpers to setup collection filters and sorters on demand.
  /// </summary>
  internal sealed class DomainCollectionWizard : IConditionVisitor
  {
    /// <summary>
    /// Read only by Visit(Condition), which hands it to SpecialCondition.CreateFilter.
    /// </summary>
    private readonly DomainObject m_Anchor;
    /// <summary>
    /// Every attribute id named in a value condition or sort key is checked against this type
    /// before a filter or sorter is built.
    /// </summary>
    private readonly DomainObjectType m_ContentType;
    /// <summary>
    /// Working register for the visitor: each visit stores the filter it built here, and composite
    /// visits read it after each child before overwriting it, so after the walk it holds the root
    /// of the filter tree.
    /// </summary>
    private DomainCollectionFilter m_Filter;
    /// <summary>
    /// Stays null unless at least one sort key has Asc or Desc order.
    /// </summary>
    private DomainCollectionSorter m_Sorter;

    /// <summary>
    /// Only Initialize calls this, reading m_Filter and m_Sorter right afterwards. Filter and
    /// sorting are handled independently, and a null argument leaves the matching field null.
    /// </summary>
    private DomainCollectionWizard(DomainObject anchor, DomainObjectType contentType, Condition filter, IEnumerable<ObjectSortKey> sorting)
    {
      m_Anchor = anchor;
      m_ContentType = contentType;

      if (filter != null)
      {
        filter.Process(this);
      }

      if (sorting != null)
      {
        ProcessSorting(sorting);
      }
    }

    public sealed class ValueFilter : DomainCollectionFilter
    {
      private readonly int m_Id;
      private readonly Func<object, bool> m_OpFunction;
      private readonly object m_Value;
      private DomainCollection m_Collection;

      public ValueFilter(int id, Comparison op, object value)
      {
        m_Id = id;
        // The delegates read m_Value through this instance when they run, not when they are
        // created, so assigning m_Value on the next line is still in time.
        m_OpFunction = GetOpFunction(op);
        m_Value = value;
      }

      public override bool IsMatch(IDomainObject obj)
      {
        // The attribute is read on every call, so the result follows the object's current value.
        object value = obj.GetAttribute(m_Id);
        return m_OpFunction(value);
      }

      public override void Attach(DomainCollection collection)
      {
        m_Collection = collection;
      }

      public override void Include(IDomainObject obj)
      {
        // Each object in the collection is watched so that a change to the filtered attribute
        // triggers re-evaluation; Exclude has to remove the same handler, or objects that left
        // would keep notifying the collection.
        obj.ObjectChangedEvent += DomainObject_ObjectChangedEvent;
      }

      public override void Exclude(IDomainObject obj)
      {
        obj.ObjectChangedEvent -= DomainObject_ObjectChangedEvent;
      }

      private void DomainObject_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
      {
        // Changes to other attributes cannot alter this filter's result and are ignored.
        if (e.Contains(m_Id))
        {
          m_Collection.OnCollectionChanged(false);
        }
      }

      private Func<object, bool> GetOpFunction(Comparison op)
      {
        switch (op)
        {
          case Comparison.Equal:
            return delegate(object v) { return Object.Equals(v, m_Value); };

          case Comparison.NotEqual:
            return delegate(object v) { return !Object.Equals(v, m_Value); };

          case Comparison.GreaterThan:
            return delegate(object v)
            {
              // A value that is not IComparable, null included, never matches an ordering
              // operator. CompareTo receives the stored value, whose type Visit(ValueCondition)
              // has checked against the attribute type.
              IComparable cmp = v as IComparable;
              return cmp != null && (cmp.CompareTo(m_Value) > 0);
            };

          case Comparison.GreaterThanOrEqual:
            return delegate(object v)
            {
              IComparable cmp = v as IComparable;
              return cmp != null && (cmp.CompareTo(m_Value) >= 0);
            };

          case Comparison.LessThan:
            return delegate(object v)
            {
              IComparable cmp = v as IComparable;
              return cmp != null && (cmp.CompareTo(m_Value) < 0);
            };

          case Comparison.LessThanOrEqual:
            return delegate(object v)
            {
              IComparable cmp = v as IComparable;
              return cmp != null && (cmp.CompareTo(m_Value) <= 0);
            };

          // EqualIgnoreCase is a whole-string comparison that ignores case, not a pattern match. Values that
          // are not strings become null, and two nulls count as equal.
          case Comparison.EqualIgnoreCase:
            return delegate(object v) { return String.Equals(v as string, m_Value as string, StringComparison.OrdinalIgnoreCase); };

          case Comparison.NotEqualIgnoreCase:
            return delegate(object v) { return !String.Equals(v as string, m_Value as string, StringComparison.OrdinalIgnoreCase); };

          case Comparison.All:
            // Bitmask tests that need boxed int values, since the casts unbox. With v = 6 and
            // m_Value = 2, 6 & 2 = 2, so All and Any both match; with m_Value = 3, 6 & 3 = 2, so
            // All fails and Any matches. A null on either side matches neither.
            return delegate(object v) { return (v != null) && (m_Value != null) && (((int)v & (int)m_Value) == (int)m_Value); };

          case Comparison.Any:
            return delegate(object v) { return (v != null) && (m_Value != null) && (((int)v & (int)m_Value) != 0); };

          default:
            // Raised when the filter is constructed, not when it is first applied.
            throw new ArgumentException("Invalid Comparison operator");
        }
      }
    }

    public sealed class IntersectionFilter : DomainCollectionFilter
    {
      private readonly IDomainObjectCollection m_Other;
      private DomainCollection m_Collection;

      public IntersectionFilter(IDomainObjectCollection other)
      {
        m_Other = other;
      }

      public override bool IsMatch(IDomainObject obj)
      {
        // Keeps only objects that the other collection also contains.
        return m_Other.Contains(obj);
      }

      public override void Attach(DomainCollection collection)
      {
        m_Collection = collection;
        // Any change to the other collection can change the intersection, so this collection is
        // told to re-evaluate; Detach removes the handler again.
        m_Other.CollectionChangedEvent += Other_CollectionChangedEvent;
      }

      public override void Detach()
      {
        m_Other.CollectionChangedEvent -= Other_CollectionChangedEvent;
      }

      private void Other_CollectionChangedEvent(object sender, DomainObjectCollectionChangedEventArgs e)
      {
        m_Collection.OnCollectionChanged(false);
      }
    }

    public sealed class TypeFilter : DomainCollectionFilter
    {
      private readonly int m_Id;

      public TypeFilter(int id)
      {
        m_Id = id;
      }

      public override bool IsMatch(IDomainObject obj)
      {
        // The check depends only on the object's type, so this filter subscribes to no events.
        return obj.GetObjectType().IsTypeOf(m_Id);
      }
    }

    /// <summary>
    /// Base for And and Or. It forwards every lifecycle call to both children, so each leaf in a
    /// tree of any depth gets the collection and its per-object subscriptions.
    /// </summary>
    public abstract class BinaryFilter : DomainCollectionFilter
    {
      protected readonly DomainCollectionFilter m_Left;
      protected readonly DomainCollectionFilter m_Right;

      public BinaryFilter(DomainCollectionFilter left, DomainCollectionFilter right)
      {
        m_Left = left;
        m_Right = right;
      }

      public override void Attach(DomainCollection collection)
      {
        m_Left.Attach(collection);
        m_Right.Attach(collection);
      }

      public override void Detach()
      {
        m_Left.Detach();
        m_Right.Detach();
      }

      public override void Include(IDomainObject obj)
      {
        m_Left.Include(obj);
        m_Right.Include(obj);
      }

      public override void Exclude(IDomainObject obj)
      {
        m_Left.Exclude(obj);
        m_Right.Exclude(obj);
      }
    }

    public sealed class AndFilter : BinaryFilter
    {
      public AndFilter(DomainCollectionFilter left, DomainCollectionFilter right) : base(left, right)
      {
      }

      public override bool IsMatch(IDomainObject obj)
      {
        // Right is skipped when left fails, but both children stay subscribed through Include.
        return m_Left.IsMatch(obj) && m_Right.IsMatch(obj);
      }
    }

    public sealed class OrFilter : BinaryFilter
    {
      public OrFilter(DomainCollectionFilter left, DomainCollectionFilter right) : base(left, right)
      {
      }

      public override bool IsMatch(IDomainObject obj)
      {
        return m_Left.IsMatch(obj) || m_Right.IsMatch(obj);
      }
    }

    public sealed class NotFilter : DomainCollectionFilter
    {
      private readonly DomainCollectionFilter m_Filter;

      public NotFilter(DomainCollectionFilter filter)
      {
        m_Filter = filter;
      }

      public override bool IsMatch(IDomainObject obj)
      {
        // Negates the operand's result and forwards the lifecycle calls, so leaves under a Not
        // still subscribe.
        return !m_Filter.IsMatch(obj);
      }

      public override void Attach(DomainCollection collection)
      {
        m_Filter.Attach(collection);
      }

      public override void Detach()
      {
        m_Filter.Detach();
      }

      public override void Include(IDomainObject obj)
      {
        m_Filter.Include(obj);
      }

      public override void Exclude(IDomainObject obj)
      {
        m_Filter.Exclude(obj);
      }
    }

    public sealed class MultiSorter : DomainCollectionSorter
    {
      private readonly DomainCollectionSorter[] m_Sorters;

      public MultiSorter(DomainCollectionSorter[] sorters)
      {
        m_Sorters = sorters;
      }

      public override void Attach(DomainCollection collection)
      {
        foreach (DomainCollectionSorter sorter in m_Sorters)
        {
          sorter.Attach(collection);
        }
      }

      public override void Detach()
      {
        foreach (DomainCollectionSorter sorters in m_Sorters)
        {
          sorters.Detach();
        }
      }

      public override void Include(IDomainObject obj)
      {
        foreach (DomainCollectionSorter sorter in m_Sorters)
        {
          sorter.Include(obj);
        }
      }

      public override void Exclude(IDomainObject obj)
      {
        foreach (DomainCollectionSorter sorter in m_Sorters)
        {
          sorter.Exclude(obj);
        }
      }

      /// <summary>
      /// Sort keys act in order, and later sorters only break ties. With keys Name then Id, two
      /// objects with equal names are ordered by Id; if every sorter returns 0 they count as equal.
      /// </summary>
      public override int Compare(IDomainObject x, IDomainObject y)
      {
        foreach (DomainCollectionSorter sorter in m_Sorters)
        {
          int result = sorter.Compare(x, y);
          if (result != 0)
            return result;
        }

        return 0;
      }
    }

    public class DefaultSorter : DomainCollectionSorter
    {
      protected readonly ObjectSortKey m_Key;
      private DomainCollection m_Collection;

      public DefaultSorter(ObjectSortKey key)
      {
        m_Key = key;
      }

      /// <summary>
      /// If only y's value is comparable, the comparison is run from y's side and negated. For x =
      /// null and y = 5, 5.CompareTo(null) is 1, so the result is -1 and null sorts first in Asc
      /// order. If neither value is comparable, the result is 0.
      /// </summary>
      public override int Compare(IDomainObject x, IDomainObject y)
      {
        object cmpx = x.GetAttribute(m_Key.Id);
        object cmpy = y.GetAttribute(m_Key.Id);

        int result = 0;
        IComparable cmp = cmpx as IComparable;
        if (cmp != null)
        {
          result = cmp.CompareTo(cmpy);
        }
        else
        {
          cmp = cmpy as IComparable;
          if (cmp != null)
          {
            result = -cmp.CompareTo(cmpx);
          }
        }

        // Desc reverses the order by negating the sign.
        return m_Key.Order == ObjectSortOrder.Desc ? -result : result;
      }

      public override void Attach(DomainCollection collection)
      {
        m_Collection = collection;
      }

      public override void Include(IDomainObject obj)
      {
        // A change to the sort attribute of an included object makes the collection re-evaluate so
        // its order stays correct.
        obj.ObjectChangedEvent += DomainObject_ObjectChangedEvent;
      }

      public override void Exclude(IDomainObject obj)
      {
        obj.ObjectChangedEvent -= DomainObject_ObjectChangedEvent;
      }

      private void DomainObject_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
      {
        if (e.Contains(m_Key.Id))
        {
          m_Collection.OnCollectionChanged(false);
        }
      }
    }

    public sealed class NaturalStringSorter : DefaultSorter
    {
      private readonly NaturalOrderStringComparer m_Comparer;

      public NaturalStringSorter(ObjectSortKey key, CultureInfo culture) : base(key)
      {
        m_Comparer = new NaturalOrderStringComparer(culture);
      }

      public override int Compare(IDomainObject x, IDomainObject y)
      {
        object cmpx = x.GetAttribute(m_Key.Id);
        object cmpy = y.GetAttribute(m_Key.Id);

        // The raw attribute values go to the culture-aware comparer, without DefaultSorter's
        // IComparable fallback.
        int result = m_Comparer.Compare(cmpx, cmpy);
        return m_Key.Order == ObjectSortOrder.Desc ? -result : result;
      }
    }

    /// <summary>
    /// Returns the collection kind requested by the parameters. Default kind is temporary.
    /// </summary>
    public static DomainCollectionKind GetKind(DomainCollectionParams collectionParams)
    {
      // Without parameters the collection is Temporary.
      if (collectionParams == null)
      {
        return DomainCollectionKind.Temporary;
      }
      return collectionParams.Kind;
    }
    
    public static DomainCollection Initialize(DomainCollection collection, DomainObject anchor, int contentTypeId, DomainCollectionParams collectionParams)
    {
      // The filter and sorter are built only if parameters exist and at least one of Filter or
      // Sorting is set; otherwise the collection is initialized without them.
      if ((collectionParams != null) && ((collectionParams.Filter != null) || (collectionParams.Sorting != null)))
      {
        DomainObjectType contentType = anchor.Meta.GetObjectType(contentTypeId);
        if (contentType == null)
        {
          // Without a content type, no attribute id in the conditions or keys can be validated.
          throw new NotSupportedException("The specified collection does not support filters or sorting");
        }

        // The constructor does the whole walk, and the results are read from the wizard's fields.
        var wizard = new DomainCollectionWizard(anchor, contentType, collectionParams.Filter, collectionParams.Sorting);

        // Initialize collection
        collection.Initialize(wizard.m_Filter, wizard.m_Sorter);
        return collection;
      }

      // Initialize collection
      collection.Initialize();
      return collection;
    }

    /// <summary>
    /// This method can be called when filter and sort options are null, and will simply return the collection
    /// kind chosen by the programmer. Default kind is temporary.
    /// </summary>
    public static DomainCollectionKind NoFilter(DomainCollectionParams collectionParams)
    {
      if (collectionParams != null)
      {
        // Meant for collections that cannot filter or sort, so any requested filter or sorting is
        // rejected rather than ignored.
        if ((collectionParams.Filter != null) || (collectionParams.Sorting != null))
        {
          throw new NotSupportedException("The specified collection does not support filters or sorting");
        }

        return collectionParams.Kind;
      }
      return DomainCollectionKind.Temporary;
    }

    void IConditionVisitor.Visit(ValueCondition condition)
    {
      // Catches attribute ids the content type does not define before a filter is built.
      DomainAttributeInfo attrInfo = m_ContentType.GetAttribute(condition.Id);
      if (attrInfo == null)
      {
        throw DomainHelper.NewAttributeIdException(m_ContentType, condition.Id);
      }

      // A null value skips the type check, so Equal then matches objects whose attribute is null.
      // A non-null value must fit the attribute type; an int value for a string attribute throws.
      if ((condition.Value != null) && !attrInfo.Type.IsAssignableFrom(condition.Value.GetType()))
      {
        throw new ArgumentException(string.Format("Filter for attribute '{0}.{1}': Type mismatch", m_ContentType.Name, attrInfo.Name));
      }

      m_Filter = new ValueFilter(condition.Id, condition.Op, condition.Value);
    }

    void IConditionVisitor.Visit(CollectionCondition condition)
    {
      m_Filter = new IntersectionFilter(condition.Collection);
    }

    void IConditionVisitor.Visit(TypeCondition condition)
    {
      m_Filter = new TypeFilter(condition.TypeId);
    }

    void IConditionVisitor.Visit(AndCondition condition)
    {
      // The left result must be saved before processing the right side, because that overwrites
      // m_Filter. For A and (B or C), left becomes A's filter, right becomes the Or of B and C,
      // and m_Filter ends as their And.
      condition.Left.Process(this);
      DomainCollectionFilter left = m_Filter;

      condition.Right.Process(this);
      DomainCollectionFilter right = m_Filter;

      m_Filter = new AndFilter(left, right);
    }

    void IConditionVisitor.Visit(OrCondition condition)
    {
      condition.Left.Process(this);
      DomainCollectionFilter left = m_Filter;

      condition.Right.Process(this);
      DomainCollectionFilter right = m_Filter;

      m_Filter = new OrFilter(left, right);
    }

    void IConditionVisitor.Visit(NotCondition condition)
    {
      // The operand's filter is built first and then wrapped.
      condition.Operand.Process(this);
      DomainCollectionFilter operand = m_Filter;

      m_Filter = new NotFilter(operand);
    }

    void IConditionVisitor.Visit(Condition condition)
    {
      // Used for conditions that no more specific overload handles; only SpecialCondition is
      // accepted, and it builds its own filter.
      SpecialCondition special = condition as SpecialCondition;
      if (special == null)
      {
        throw new ArgumentException("Unsupported filter condition: " + condition.GetType().FullName);
      }

      m_Filter = special.CreateFilter(m_Anchor, m_ContentType);
    }

    private void ProcessSorting(IEnumerable<ObjectSortKey> keys)
    {
      DomainCollectionSorter[] m_Sorters = null;
      foreach (ObjectSortKey key in keys)
      {
        switch (key.Order)
        {
          // A None key adds no sorter.
          case ObjectSortOrder.None:
            break;

          case ObjectSortOrder.Asc:
          case ObjectSortOrder.Desc:
            DomainAttributeInfo attribute = m_ContentType.GetAttribute(key.Id);
            if (attribute == null)
            {
              throw DomainHelper.NewAttributeIdException(m_ContentType, key.Id);
            }

            DomainCollectionSorter sorter;
            // The natural sorter is used only when the key carries a culture and the attribute is
            // a string; every other key uses DefaultSorter.
            if (key.Culture != null && attribute.Type == typeof(string))
            {
              // Sort string attributes using natural order sort (i.e. numbers inside strings are handled
              // correctly like "file2.txt" < file15.txt, while using sort order without culture causes the
              // much less intuitive "file15.txt" < "file2.txt")
              sorter = new NaturalStringSorter(key, key.Culture);
            }
            else
            {
              sorter = new DefaultSorter(key);
            }

            // The array stays null until the first Asc or Desc key, which is why only the null
            // check below decides whether m_Sorter is set.
            Tools.AddToArray(ref m_Sorters, sorter);
            break;

          default:
            throw new ArgumentException(string.Format("Invalid ObjectSortOrder '{0}'", key.Order));
        }
      }

      if (m_Sorters != null)
      {
        // One sorter is used directly; several are wrapped in a MultiSorter that keeps the key
        // order.
        m_Sorter = (m_Sorters.Length == 1) ? m_Sorters[0] : new MultiSorter(m_Sorters);
      }
    }
  }
}
