/*
 * Takes a snapshot of a chart variable tree and replays it onto recreated objects after its owner
 * has been replaced. The constructor records the variable's name, its source or sink role, its IO
 * assignments and its start value. Unless valueOnly is set, it also records the other individually
 * set attributes, then recurses into the members through BufferMembers. Restoring runs in two
 * passes over one Mapping. CreateMapping pairs each buffered variable with a same-named child of
 * the new parent, and Restore then writes values, assignments and attributes or reports losses
 * into the mapping's AggregateResult. The mapping pass must finish before Restore, because Restore
 * looks up assignment targets in it.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace;

using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

internal sealed class BufferedChartVariable
{
    /// <summary>
    /// The data type, bit-string, enum-text and start-value attributes are left out of the generic
    /// attribute copy in the constructor, because the start value is converted on its own in
    /// Restore.
    /// </summary>
    const int AttrDataType       = 9;
    const int AttrBitStringValue = 10;
    const int AttrStartValue     = 12;
    const int AttrEnumTextValue  = 21;
    const int ChartMemberRef     = 502;
    const int ChartPartRef       = 5501;
    const int IOVariableRef      = 15503;
    const int BlockTypeRef       = 25502;

    /// <summary>
    /// Key into the Mapping that pairs this buffered variable with its restored counterpart.
    /// </summary>
    readonly Expression               m_OriginalVariable;
    readonly string                   m_Name;
    readonly bool                     m_IsSource;
    readonly List<BufferedAssignment> m_Assignments;
    /// <summary>
    /// Set only when the start value is an individual value; null means Restore writes no start
    /// value.
    /// </summary>
    readonly string                   m_Value;
    readonly IecDataType              m_DataType;
    /// <summary>
    /// Null when buffered with valueOnly, and Restore then skips the attribute copy.
    /// </summary>
    readonly List<KeyValuePair<int, object>> m_OtherAttributes;
    /// <summary>
    /// Null when the variable has no linked members.
    /// </summary>
    readonly Collection               m_Members;

    public BufferedChartVariable(IDomainObject obj, bool valueOnly)
    {
      // The cast throws InvalidCastException when obj is not an Expression.
      var variable = (Expression)obj;

      m_OriginalVariable = variable;
      m_Name             = variable.Name;
      // CreateMapping compares this role again, so a same-named replacement with the opposite role
      // is not matched.
      m_IsSource         = ConnectorHelper.IsSource(variable);
      m_Assignments      = new List<BufferedAssignment>();
      this.AddAssignments(variable, m_IsSource);

      // For each linked IO variable, assignments in both directions are buffered, so they are
      // replayed onto the restored variable as well.
      using (var linked = variable.GetLinkedObjects(IOVariableRef))
      {
        foreach (var o in linked)
        {
          this.AddAssignments(o, true);
          this.AddAssignments(o, false);
        }
      }

      // For a value-type variable the start value sits on a member; GetValueHolder returns that
      // holder and its data type.
      var valueHolder = GetValueHolder(variable, out m_DataType);
      AttributeExportInfo valueInfo = valueHolder.GetAttributeExportInfo(AttrStartValue);

      if (valueInfo.Quality == AttributeExportQuality.IndividualValue)
      {
        m_Value = (string)valueInfo.Value;
      }

      if (!valueOnly)
      {
        m_OtherAttributes = new List<KeyValuePair<int, object>>();

        // Walks the implementation's linked attribute chain; each attribute's export info is
        // evaluated against this variable.
        for (DomainAttribute attribute = variable.Implementation.FirstAttribute; attribute != null; attribute = attribute.NextAttribute)
        {
          int id = attribute.Id;

          if (id != AttrDataType &&
              id != AttrBitStringValue &&
              id != AttrEnumTextValue &&
              id != AttrStartValue)
          {
            AttributeExportInfo info = attribute.GetExportInfo(variable);

            if (info.Quality == AttributeExportQuality.IndividualValue)
            {
              m_OtherAttributes.Add(new KeyValuePair<int, object>(id, info.Value));
            }
          }
        }
      }

      // Each member becomes its own BufferedChartVariable and carries the same valueOnly flag down
      // the tree.
      m_Members = BufferMembers(variable, valueOnly);
    }

    public void CreateMapping(IDomainObject restoredParent, Mapping mapping)
    {
      // A null parent, a missing child or a child that is not an Expression gives null, and
      // Restore treats null as a lost variable.
      var source     = restoredParent != null ? restoredParent.LookupChild(null, m_Name) as Expression : null;
      var restoredOo = source;

      if (restoredOo != null)
      {
        if (m_IsSource != ConnectorHelper.IsSource(restoredOo))
        {
          restoredOo = null;
        }
      }

      // Dictionary.Add throws if the same original variable is mapped twice.
      mapping.Add(m_OriginalVariable, restoredOo);

      // When restoredOo is null, the recursion maps every member to null as well, because
      // Collection.Restore and the child lookups do nothing without a parent.
      CreateMapping(restoredOo, m_Members, mapping);
    }

    public void Restore(Mapping mapping, string parentPath)
    {
      // Builds a dotted path for result messages: parent path P and name V give P.V.
      var    path       = parentPath + "." + m_Name;
      Expression restoredOo = mapping.GetValue(m_OriginalVariable);

      if (restoredOo != null)
      {
        if (m_Value != null)
        {
          Expression       valueHolder = GetValueHolder(restoredOo, out IecDataType dataType);
          IList<int> bitStringValue    = (IList<int>)valueHolder.GetAttribute(AttrBitStringValue);
          IList<string> enumTextValue  = (IList<string>) valueHolder.GetAttribute(AttrEnumTextValue);
          // Converts the stored text from the buffered data type to the new holder's data type,
          // using its bit-string and enum-text tables; a null result leaves the start value
          // unchanged.
          var value = ValueFormatter.ConvertValue(m_DataType, m_Value, dataType, bitStringValue, enumTextValue);

          if (value != null)
          {
            ((IDomainObject)valueHolder).SetAttribute(AttrStartValue, value);
          }
        }

        foreach (BufferedAssignment assignment in m_Assignments)
        {
          // The out side of an assignment may itself have been replaced, so its mapped object is
          // used if there is one, and the original expression otherwise.
          Expression target = mapping.GetValue(assignment.OutExpression) ?? assignment.OutExpression;
          ICreationResult result = assignment.Restore(restoredOo, target, HookCallContext.Replace);

          if (result.IsOK)
          {
            // Records the new assignment as the replacement of the original one.
            assignment.OriginalAssignment.Factory.ReplacementTracker.RecordReplacement(assignment.OriginalAssignment, result.Object);
          }
          else if (!EsResult.HasCode(result, ResultCode.TargetObjectDoesNotExist))
          {
            // A missing target is dropped without a message. An incompatible assignment is
            // reported as IncompatibleIOAssignmentRestore, and any other failure as
            // IOAssignmentRestoreLoss, with a navigator to the target.
            var restoreResult = new EsResult(EsResult.HasCode(result, ResultCode.IncompatibleIOAssignment) ? ResultCode.IncompatibleIOAssignmentRestore : ResultCode.IOAssignmentRestoreLoss, target.GetPath(), path);
            restoreResult.LocationNavigator = mapping.Frame.GetLocationNavigator(target);
            mapping.Result.Add(restoreResult);
          }
        }

        if (m_OtherAttributes != null)
        {
          foreach (KeyValuePair<int, object> attribute in m_OtherAttributes)
          {
            ((IDomainObject)restoredOo).SetAttribute(attribute.Key, attribute.Value);
          }
        }
      }
      else
      {
        // When no matching variable exists, each buffered assignment is reported as
        // IOAssignmentRestoreFailed.
        foreach (BufferedAssignment assignment in m_Assignments)
        {
          Expression target = mapping.GetValue(assignment.OutExpression) ?? assignment.OutExpression;
          var result = new EsResult(ResultCode.IOAssignmentRestoreFailed, target.GetPath(), path);
          result.LocationNavigator = mapping.Frame.GetLocationNavigator(target);
          mapping.Result.Add(result);
        }
      }

      // Members are restored in both branches; under an unmatched variable they were mapped to
      // null and report their own failures.
      Restore(m_Members, mapping, path);
    }

    /// <summary>
    /// Returns null instead of an empty collection when parent has no linked members; the static
    /// helpers treat null as nothing to do.
    /// </summary>
    public static Collection BufferMembers(IDomainObject parent, bool valueOnly)
    {
      using var children   = parent.GetLinkedObjects(ChartMemberRef);
      Collection result = null;

      if (children.Count > 0)
      {
        result = new Collection(children.Count, parent);

        foreach (IDomainObject obj in children)
        {
          result.Add(new BufferedChartVariable(obj, valueOnly));
        }
      }

      return result;
    }

    /// <summary>
    /// Entry point for the replacers. It builds one Mapping for the whole tree, finishes the
    /// mapping pass before the restore pass, and returns the collected results. restoredParent must
    /// be non-null, since its working context is read first.
    /// </summary>
    public static AggregateResult RestoreMembers(IDomainObject restoredParent, Collection variables, string parentPath)
    {
      var frame   = FunctionChartsFrame.Load(restoredParent.GetWorkingContext());
      var mapping = new Mapping(frame, new AggregateResult());

      CreateMapping(restoredParent, variables, mapping);
      Restore(variables, mapping, parentPath);
      return mapping.Result;
    }

    static void CreateMapping(IDomainObject restoredParent, Collection variables, Mapping mapping)
    {
      if (variables != null)
      {
        // Instance counts are set on the parent before its members are matched.
        variables.Restore(restoredParent);

        foreach (BufferedChartVariable variable in variables)
        {
          variable.CreateMapping(restoredParent, mapping);
        }
      }
    }

    static void Restore(Collection variables, Mapping mapping, string path)
    {
      if (variables != null)
      {
        foreach (BufferedChartVariable variable in variables)
        {
          variable.Restore(mapping, path);
        }
      }
    }

    /// <summary>
    /// asSource selects which direction of assignments ConnectorHelper returns, and each
    /// BufferedAssignment keeps it.
    /// </summary>
    void AddAssignments(IDomainObject expression, bool asSource)
    {
      using var assignments = ConnectorHelper.GetIOAssignments(expression, asSource);

      foreach (IOAssignment assignment in assignments)
      {
        var bufferedAssignment = new BufferedAssignment(assignment, asSource);
        m_Assignments.Add(bufferedAssignment);
      }
    }

    /// <summary>
    /// For a ValueType variable, the target system's main member is tried first, then the first
    /// linked member. If that is an Expression, its data type replaces the outer one; otherwise the
    /// variable itself holds the value.
    /// </summary>
    static Expression GetValueHolder(Expression expression, out IecDataType dataType)
    {
      dataType = (IecDataType)expression.GetAttribute(AttrDataType);

      if (dataType == IecDataType.ValueType)
      {
        var target = expression.GetTargetSystem();
        var provider = target?.GetMainMemberProvider(expression);
        var obj = provider?.GetMainMember() ??
                  expression.GetFirstLinkedObject(ChartMemberRef);

        if (obj is Expression valueHolder)
        {
          dataType = (IecDataType)valueHolder.GetAttribute(AttrDataType);
          return valueHolder;
        }
      }

      return expression;
    }

    //------------------------------------------------------------------------

    public sealed class Collection : List<BufferedChartVariable>
    {
      /// <summary>
      /// Instance counts are keyed by IO variable name rather than by index, so Restore can resolve
      /// them against the new chart.
      /// </summary>
      readonly List<KeyValuePair<string, int>> m_InstanceCounts;

      /// <summary>
      /// m_InstanceCounts stays null unless parent is an IVariable that returns a non-null count
      /// map; Restore does nothing in that case.
      /// </summary>
      public Collection(int capacity, IDomainObject parent) : base(capacity)
      {
        if (parent is IVariable variable)
        {
          var instanceCounts = variable.GetInstanceCount();

          if (instanceCounts != null)
          {
            m_InstanceCounts = new List<KeyValuePair<string, int>>(instanceCounts.Count);

            using var io = variable.GetIOVariables();

            foreach (KeyValuePair<int, int> instanceCount in instanceCounts)
            {
              // Each count's key is an index into the IO variable list: key 2 with value 4 is
              // stored as the name of io[2] paired with 4.
              m_InstanceCounts.Add(new KeyValuePair<string, int>(io[instanceCount.Key].Name, instanceCount.Value));
            }
          }
        }
      }

      /// <summary>
      /// Follows the variable's block type to its chart and sets each stored count on the IO
      /// variable with the same name; names no longer present are skipped.
      /// </summary>
      public void Restore(IDomainObject parent)
      {
        if (parent is IVariable variable && m_InstanceCounts != null)
        {
          IDomainObject blockType = ((IDomainObject)variable).GetLinkedObject(BlockTypeRef);
          IDomainObject chart = blockType.GetLinkedObject(ChartPartRef);

          foreach (KeyValuePair<string, int> instanceCount in m_InstanceCounts)
          {
            IDomainObject ioVar = chart.LookupChild(null, instanceCount.Key);

            if (ioVar != null)
            {
              variable.SetInstanceCount(ioVar, instanceCount.Value);
            }
          }
        }
      }
    }

    //------------------------------------------------------------------------
    
    public sealed class Mapping : Dictionary<Expression, Expression>
    {
      /// <summary>
      /// Besides the old-to-new pairs, carries the frame used for location navigators and the
      /// result that collects restore messages.
      /// </summary>
      public Mapping(FunctionChartsFrame frame, AggregateResult result)
      {
        this.Frame  = frame;
        this.Result = result;
      }

      public FunctionChartsFrame Frame         { get; }
      public AggregateResult     Result        { get; }
    }
}
