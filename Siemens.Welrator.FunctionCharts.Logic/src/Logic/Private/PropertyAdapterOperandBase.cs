/*
 * Base for string property adapters that edit an expression's operand through its assignment to a
 * partner expression. The shown value is the path of the partner expression on the other side of
 * the assignment. A string that is set or validated becomes an operand descriptor or a logical
 * path, depending on the effective operand type, and goes to the expression's Assign or CanAssign.
 * Derived classes supply the assignment through GetAssignment and may replace the picker and
 * auto-completion factories. While events are enabled, the partner's path adapter is cached in
 * m_Path and its changes are forwarded as property changes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal abstract class PropertyAdapterOperandBase : PropertyAdapterBase
  {
    private readonly IExpression m_Expression;
    /// <summary>
    /// Tells which side of the assignment this expression is on; the partner is fetched from the
    /// opposite side.
    /// </summary>
    private readonly bool m_ExpressionIsSource;
    private readonly IDomainObject m_ContextObject;
    private readonly string m_DefaultOperandType;
    private readonly string m_UndoTextId;
    /// <summary>
    /// Cached path adapter, set only while events are enabled; GetPath returns it instead of a
    /// fresh lookup while listeners exist.
    /// </summary>
    private IPropertyAdapter m_Path;

    protected abstract IDomainObject GetAssignment();

    public PropertyAdapterOperandBase(string name, IExpression expression, bool expressionIsSource, IDomainObject contextObject, string defaultOperandType, string undoTextId)
      : base(name, typeof(string))
    {
      m_Expression = expression;
      m_ExpressionIsSource = expressionIsSource;
      m_ContextObject = contextObject;
      m_DefaultOperandType = defaultOperandType;
      m_UndoTextId = undoTextId;
    }

    /// <summary>
    /// Picker context and auto-completion provider are built anew on each request and are null for
    /// a deleted expression; other service types go to the base.
    /// </summary>
    public override object GetService(Type serviceType)
    {
      if (serviceType == typeof(IObjectPickerContext))
      {
        return GetObjectPickerContext();
      }

      if (serviceType == typeof(IAutoCompletionSolutionProvider))
      {
        return GetAutoCompletionSolutionProvider();
      }

      return base.GetService(serviceType);
    }

    public override object PropertyOwner => m_Expression;

    public override object PropertyValue
    {
      get
      {
        // No partner expression, for example no assignment, shows as an empty string.
        IPropertyAdapter path = GetPath(true);
        if (path == null)
        {
          return string.Empty;
        }

        return path.PropertyValue;
      }
    }

    public override void SetValueWithoutCommand(object value)
    {
      // Runs the real assignment; a failed result becomes an exception, because this path has no
      // error info to report into.
      IEsResult esResult = SetValue(false, value, null);
      if (!esResult.IsOK)
      {
        throw EsResultHelper.NewSetPropertyException(PropertyName, value, WorkingContext, esResult);
      }
    }

    public override bool Browsable => true;

    public override bool ReadOnly
    {
      get
      {
        string text = GetEffectiveOperandType();
        // Read-only when the expression could not take an assignment at all. CanAssign is asked
        // with a nameless operand descriptor of the effective type, or with null when that type is
        // null.
        return !((IEsResult)m_Expression.CanAssign(text != null ? new OperandDescriptor(null, text) : null, GetAssignment())).IsOK;
      }
    }

    public override object TypeEditor
    {
      get
      {
        // The picker editor is offered only while a picker context can be built; otherwise the
        // base editor is used.
        if (GetObjectPickerContext() != null)
        {
          return new ObjectPickerUITypeEditor();
        }

        return base.TypeEditor;
      }
    }

    /// <summary>
    /// Validate the value before it is set.
    /// </summary>
    public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
    {
      var path = GetPath(true);
      if (path != null && Equals(path.PropertyValue, inputValue))
      {
        // The path of the connected entity ('GetPath') would be the same as the new input value.
        // We must not change the connection.
        ApplyValidationResult(null, errorInfo);
        var assignment = GetAssignment();
        var pvv = path.GetService<IPropertyValidateValue>();
        if (pvv != null)
        {
          // The assignment is passed as the validation instance only while it exists and is not
          // deleted; otherwise the path adapter validates against a null instance.
          var context = new TypeDescriptorContext(assignment != null && !assignment.IsDeleted ? assignment : null);
          return pvv.ValidateValue(inputValue, context, cultureInfo, errorInfo);
        }
        return true;
      }
      else
      {
        // The actual input value is no path of the connected entity.
        // Check the assignment without setting it (internal 'SetValue').
        var esResult = SetValue(true, inputValue, null);
        return ApplyValidationResult(esResult, errorInfo);
      }
    }

    protected override MultiLanguageString GetUndoText(object value)
    {
      // The undo text is filled with the browsable name of the new value.
      return new MultiLanguageString(m_UndoTextId, typeof(PropertyResource), BrowsableHelper.GetName(value));
    }

    protected override void EnableEvent()
    {
      // Looks the path up afresh (false), since the cache is about to be set. With no partner
      // nothing is subscribed and m_Path stays null.
      m_Path = GetPath(false);
      if (m_Path != null)
      {
        m_Path.PropertyChanged += PathOrStatus_ChangedEvent;
      }
    }

    protected override void DisableEvent()
    {
      if (m_Path != null)
      {
        m_Path.PropertyChanged -= PathOrStatus_ChangedEvent;
        // Clearing the cache makes GetPath fall back to a live lookup.
        m_Path = null;
      }
    }

    /// <summary>
    /// Called only after a successful real Assign, with the object that the result reports; the
    /// default just raises a change notification.
    /// </summary>
    protected virtual void OnValueSet(IDomainObject newAssignment)
    {
      OnPropertyChanged(false);
    }

    protected virtual IObjectPickerContext CreateObjectPickerContext(string operandType)
    {
      // With an operand type, the picker comes from the target system's picker extension, or null
      // when none is registered. Without one, a chart-expression picker is built from the target
      // meta data, or null when that service is missing.
      if (operandType != null)
      {
        var service = m_Expression.GetService<TargetSystem>();
        var service2 = service.GetService<Editor.Customization.IObjectPickerExtension>();
        if (service2 == null)
        {
          return null;
        }

        return service2.GetOperandPickerContext(m_Expression.GetRepresentative(), m_Expression, GetAssignment());
      }

      var service3 = m_Expression.GetService<ITargetMeta>();
      if (service3 == null)
      {
        return null;
      }

      return new ChartExpressionPickerContext(m_Expression, GetAssignment(), service3);
    }

    protected virtual IAutoCompletionSolutionProvider CreateAutoCompletionSolutionProvider(string operandType)
    {
      if (operandType != null)
      {
        var service = m_Expression.GetService<TargetSystem>();
        var service2 = service.GetService<Editor.Customization.IObjectPickerExtension>();
        if (service2 == null)
        {
          return null;
        }

        return service2.GetAutoCompletionSolutionProvider(m_Expression.GetRepresentative(), m_Expression, GetAssignment());
      }

      // GetAssignment is passed as a delegate, so the provider reads the current assignment each
      // time it asks rather than the value at creation.
      return new AutoCompletionSolutionProvider(m_Expression, m_Expression.GetRepresentative(), GetAssignment);
    }

    protected IExpression Expression => m_Expression;

    private IDomainObject GetPartnerExpression()
    {
      var assignment = GetAssignment();
      if (assignment == null)
      {
        return null;
      }

      // Passes the negated source flag so that the call asks for the other end of the assignment.
      return assignment.GetAssignedExpression(!m_ExpressionIsSource);
    }

    private IPropertyAdapter GetPath(bool useStoredPath)
    {
      // The cache is used only when the caller allows it and listeners exist; otherwise the
      // partner's path adapter is looked up against the context object.
      if (useStoredPath && m_PropertyChanged.HasListeners)
      {
        return m_Path;
      }

      var partnerExpression = GetPartnerExpression();
      if (partnerExpression == null)
      {
        return null;
      }

      return partnerExpression.GetPathAdapter(m_ContextObject);
    }

    private IObjectPickerContext GetObjectPickerContext()
    {
      if (m_Expression.IsDeleted)
      {
        return null;
      }

      return CreateObjectPickerContext(GetEffectiveOperandType());
    }

    private IAutoCompletionSolutionProvider GetAutoCompletionSolutionProvider()
    {
      if (m_Expression.IsDeleted)
      {
        return null;
      }

      return CreateAutoCompletionSolutionProvider(GetEffectiveOperandType());
    }

    private string GetEffectiveOperandType()
    {
      IDomainObject partnerExpression = GetPartnerExpression();
      // No partner yields the default type given at construction.
      if (partnerExpression == null)
      {
        return m_DefaultOperandType;
      }

      // A partner of object type 21 yields its FunctionCharts.OperandType property, or "*" when
      // that property is missing or not a string. Any other partner yields null, which selects
      // logical paths and the chart-expression picker.
      if (partnerExpression.GetObjectType().Id == 21)
      {
        IPropertyContainer propertyContainer = partnerExpression.GetService<IPropertyContainer>();
        string text = propertyContainer?["FunctionCharts.OperandType"]?.PropertyValue as string;
        return text ?? "*";
      }

      return null;
    }

    private IEsResult SetValue(bool checkOnly, object inputValue, IOAssignmentParams assignmentParams)
    {
      if (inputValue is string text)
      {
        // An empty string reports OK without calling the expression, so nothing is checked or
        // assigned.
        if (text.Length == 0)
        {
          return EsResult.OK;
        }

        // Text containing control characters is refused as an invalid symbol name before it
        // reaches the expression.
        if (DomainHelper.ContainsControlChars(text, true))
        {
          return new EsResult(ResultCode.E_INVALID_SYMBOL_NAME);
        }

        string operandType = GetEffectiveOperandType();
        // For example, with effective type "*" the text becomes an OperandDescriptor; with null it
        // becomes a LogicalPath resolved against the context object. Non-string values go to the
        // expression unchanged.
        if (operandType != null)
        {
          inputValue = new OperandDescriptor(text, operandType);
        }
        else
        {
          inputValue = new LogicalPath(text, m_ContextObject);
        }
      }

      var assignment = GetAssignment();
      var esResult = (checkOnly ? m_Expression.CanAssign(inputValue, assignment, assignmentParams) : m_Expression.Assign(inputValue, assignment, assignmentParams));
      // OnValueSet runs only after a successful real assignment, never during a check.
      if (!checkOnly && esResult.IsOK)
      {
        OnValueSet(esResult.Object);
      }

      return esResult;
    }

    private void PathOrStatus_ChangedEvent(object sender, EventArgs e)
    {
      OnPropertyChanged(true);
    }
  }
}
