using System;
using System.Linq;
using System.ComponentModel;
using System.Globalization;

using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    ///     container for an enable chart assignment.
    /// </summary>
    internal sealed class PropertyAdapterEnableChart : PropertyAdapterOperandBase
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="en"></param>
        /// <param name="contextObject"></param>
        /// <param name="undoTextId"></param>
        public PropertyAdapterEnableChart(string name, IExpression en, IDomainObject contextObject, string undoTextId)
            : base(name, en, false, contextObject, null, undoTextId)
        {
        }

        /// <summary>
        ///     Gets PropertyOwner
        /// </summary>
        public override object PropertyOwner
        {
            get { return Expression; }
        }

        /// <summary>
        ///     Gets PropertyValue
        /// </summary>
        public override object PropertyValue
        {
            // With no linked operand the boolean constant name is shown, and an empty string if it
            // is missing. Otherwise the base supplies the linked operand's name.
            get
            {
                // is there a linked operand
                if (Expression.GetLinkedObjectCount(DomainObjectIds.Expression.Relations.IOAssignmentsAsSink) == 0)
                {
                    // no: return constant name
                    return Expression.GetAttribute(DomainObjectIds.Expression.Attributes.Value) ?? string.Empty;
                }
                else
                {
                    // yes: return name of linked operand
                    return base.PropertyValue;
                }
            }
        }

        /// <summary>
        ///     Implements <code>PropertyBase</code>
        /// </summary>
        public override void SetValueWithoutCommand(object value)
        {
            // A null result means the input is not a non-empty string. Such input is left to the
            // base operand handling.
            IEsResult res = TrySetValue(false, value);
            if (res == null)
            {
                base.SetValueWithoutCommand(value);
            }
            else if (!res.IsOK)
            {
                // A parsed boolean that could not be assigned raises the set-property exception
                // carrying the failed result.
                throw EsResultHelper.NewSetPropertyException(PropertyName, value, WorkingContext, res);
            }
            else
            {
                // The constant has already been written directly, so the base setter is skipped
                // and only a change notification is raised.
                OnPropertyChanged(false);
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the value of the property can be changed.
        /// </summary>
        public override bool ReadOnly
        {
            // if there is a linked operand, then the value is read-only;
            // but when the operand is deleted, then the name becomes editable
            get
            {
                // Read-only only when both hold: the constant name reports itself as redirected,
                // and the base also reports read-only.
                return
                    Expression.ValidateValue(DomainObjectIds.Expression.Attributes.Value, null).Flags.HasFlag(ResultFlags.JustFlag) &&
                    base.ReadOnly;
            }
        }

        /// <summary>
        ///     Validates whether the new value is valid.
        /// </summary>
        /// <param name="inputValue">
        ///     The new value.
        /// </param>
        /// <param name="typeContext">
        ///     ITypeDescriptorContext instance that provides the information about the caller's context for the data binding.
        /// </param>
        /// <param name="cultureInfo">
        ///     A culture that is used by the data binding
        /// </param>
        /// <param name="errorInfo">
        ///     The error that was catched during the validation process.
        /// </param>
        /// <returns>
        ///     Returns true, if the value is valid;
        ///     otherwise, returns false.
        /// </returns>
        public override bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            // Same split as the setter. Boolean constants are checked with checkOnly, so nothing
            // is changed, and any other input goes to base validation.
            IEsResult res = TrySetValue(true, inputValue);
            if(res == null)
            {
                return base.ValidateValue(inputValue, typeContext, cultureInfo, errorInfo);
            }
            return ApplyValidationResult(res, errorInfo);
        }

        /// <summary>
        ///     Enables event handling.
        /// </summary>
        protected override void EnableEvent()
        {
            // Subscribed before and unsubscribed after the base handlers, so this listener spans
            // the whole base subscription.
            Expression.ObjectChangedEvent += Expression_ObjectChangedEvent;
            base.EnableEvent();
        }

        /// <summary>
        ///     Disables event handling.
        /// </summary>
        protected override void DisableEvent()
        {
            base.DisableEvent();
            Expression.ObjectChangedEvent -= Expression_ObjectChangedEvent;
        }

        /// <summary>
        ///     Gets the assigned operand, if any.
        /// </summary>
        /// <returns>Returns the assigned operand, if any; otherwise null.</returns>
        protected override IDomainObject GetAssignment()
        {
            return Expression.GetFirstLinkedObject(DomainObjectIds.Expression.Relations.IOAssignmentsAsSink);
        }

        /// <summary>
        ///     Returns an instance of IAutoCompletionSolutionProvider.
        /// </summary>
        /// <returns>An instance of IAutoCompletionSolutionProvider.</returns>
        protected override IAutoCompletionSolutionProvider CreateAutoCompletionSolutionProvider(string operandType)
        {
            return new AutoCompletionSolutionProvider(Expression, Expression.GetRepresentative(), GetAssignment,
                list =>
                {
                    // enable chart only accepts boolean constants
                    var bools = TypeDef.Lookup(IecDataType.eBOOL);
                    // Formatted by the BOOL type, so the offered texts are exactly what
                    // TrySetValue parses back; false is listed before true.
                    list.Add(new AutoCompletionSolution(bools.FormatValue(false), false));
                    list.Add(new AutoCompletionSolution(bools.FormatValue(true), false));
                });
        }

        /// <summary>
        ///     Assigns a boolean constant to the expression, or only checks whether it can be assigned.
        /// </summary>
        private IEsResult TrySetValue(bool checkOnly, object inputValue)
        {
            string txt = inputValue as string;
            if(!string.IsNullOrEmpty(txt))
            {
                TypeDef typedef = TypeDef.Lookup(IecDataType.eBOOL);
                object tmp;
                // When parsing yields no result at all, the method falls through and returns null,
                // the same as for non-boolean text.
                IEsResult result = typedef.ParseValue(txt, null, null, false, out tmp);
                if(result != null)
                {
                    if(!result.IsOK)
                    {
                        return result;
                    }

                    IDomainObject io = GetAssignment();
                    if(checkOnly)
                    {
                        // has no io : check whether the expression can be assigned a const name
                        if(io == null)
                        {
                            // Without a linked operand only the constant name is validated. With
                            // one, it must be deletable, because assigning a constant replaces it.
                            return Expression.ValidateValue(DomainObjectIds.Expression.Attributes.Value, txt);
                        }

                        // has io: check whether the io can be deleted
                        return io.CanDelete();
                    }

                    if(io != null)
                    {
                        // The linked operand is deleted before the constant is written. If
                        // deletion fails, the constant is left unchanged and that failure is
                        // returned.
                        result = io.Delete();
                        if(!result.IsOK)
                        {
                            return result;
                        }
                    }
                    return Expression.SetAttribute(DomainObjectIds.Expression.Attributes.Value, txt);
                }
            }
            return null;
        }

        /// <summary>
        ///     Raised when the underlying DomainObject has been changed.
        /// </summary>
        private void Expression_ObjectChangedEvent(object sender, DomainObjectChangedEventArgs e)
        {
            // Both a constant name change and an operand reference count change affect
            // PropertyValue and ReadOnly.
            if(e.Contains(DomainObjectIds.Expression.Attributes.Value) || e.Contains(DomainObjectIds.Expression.Relations.IOAssignmentsAsSink))
            {
                if(m_PropertyChanged.HasListeners)
                {
                    // increase chance that binding is refreshed
                    base.DisableEvent();
                    base.EnableEvent();
                    OnPropertyChanged(true);
                }
            }
        }
    }
}
