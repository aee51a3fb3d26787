/*
 * Implements the IO assignment's attribute handlers: negation, location and size of the connector
 * on each side, the two partition ids and the substitute value. Each handler binds a domain
 * attribute id to a micro-model attribute through MicroAttributeAccess, and DataHelper converters
 * pack Point and Size values into ulongs for storage. Handlers derived from IOAssignmentAttribute
 * may touch the environment of one side before a set is committed. ValidateValue then checks or
 * normalizes the incoming value and stores it through SetValue. Connector handlers silently drop a
 * value for a connector that is not present, which keeps the rule that UpdateConnectors relies on.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
internal abstract partial class IOAssignment
{
    /// <summary>
    /// Base for attributes whose changes require the environment on one side to be touched first.
    /// Init mode skips the touch, since creation touches in PrePersist.
    /// </summary>
    private abstract class IOAssignmentAttribute : DomainAttribute
    {
        /// <summary>
        /// Chooses which side Touch resolves: true selects the source chart or source expression,
        /// false selects the sink chart or sink expression. The Source* connector handlers here
        /// return false and the Sink* ones return true.
        /// </summary>
        protected abstract bool SourceEnvironment { get; }

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult CommitValue(AttributeContext context, object value)
        {
            // Only Set mode touches. A failed touch returns its result, and base.CommitValue is
            // not reached, so the value is not written.
            if (context.Mode == AttributeMode.Set)
            {
                // No target system data is passed here. Touch does nothing when the chosen side
                // has the same representative as the assignment's parent, or when it has no
                // representative.
                Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = IOAssignment.Touch(context.Object, SourceEnvironment, null);
                if (!esResult.IsOK)
                {
                    return esResult;
                }
            }

            return base.CommitValue(context, value);
        }

        /// <summary>
        /// Outside init, a value for a connector that does not exist, i.e. a null location or size,
        /// is accepted but not stored. This keeps HasConnector consistent.
        /// </summary>
        protected bool IgnoreConnectorValue(AttributeContext context)
        {
            // In Init mode every value is stored, because UpdateConnectors has not yet decided
            // which connectors exist.
            if (context.Mode != AttributeMode.Init)
            {
                // Reads the value currently stored for this attribute. If it is null, there is no
                // connector on that side. For example, a set of SourceLocation on an assignment
                // without a source connector returns OK and leaves the attribute null.
                return DataAccess.ReadValue(context.Object) == null;
            }

            return false;
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30001)]
    private sealed class NegationAttribute : IOAssignmentAttribute
    {
        protected override bool SourceEnvironment => false;

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
        {
            // The sink's ability to be negated is consulted only when this check fires. Otherwise
            // the value goes straight to SetValue.
            if (context.ViolatesNoValue<bool>(value, false))
            {
                // During creation the Builder answers this relation from its pending sink
                // endpoint, so the check also works before links exist.
                DomainObject linkedObject = context.Object.GetLinkedObject(Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.IOAssignment.Relations.SinkExpression);
                if (!CanNegate(linkedObject))
                {
                    return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
                }
            }

            return SetValue<bool>(context, value);
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.Negation);
        }

        /// <summary>
        /// A null sink is accepted. Unknown sink types refuse negation. Types 27 and 23 need a
        /// Direct section and either target feature bit 0x10000 or a PrimitiveBoolean data type.
        /// </summary>
        private static bool CanNegate(DomainObject sink)
        {
            // With no sink, nothing can be checked, so negation is allowed.
            if (sink != null)
            {
                switch (sink.DomainType.Id)
                {
                    default:
                        return false;
                    case 27:
                    case 23:
                        {
                            // Attribute 11 of the sink is read as its SectionType. Any section
                            // other than Direct refuses negation.
                            if ((Siemens.Welrator.FunctionCharts.Logic.Interfaces.SectionType)sink.GetAttribute(11) != Siemens.Welrator.FunctionCharts.Logic.Interfaces.SectionType.Direct)
                            {
                                return false;
                            }

                            TargetMeta targetMeta = sink.GetTargetMeta();
                            // Either condition is enough to pass. A target whose Features include
                            // bit 0x10000 passes for any data type. Without that bit, or without
                            // target meta, only a sink whose attribute 9 is PrimitiveBoolean
                            // passes. For example, Features 0x10000 with an integer type passes,
                            // while Features 0 with an integer type fails.
                            if ((targetMeta == null || ((long)targetMeta.Features & 0x10000) == 0L) && (Siemens.Welrator.FunctionCharts.Logic.Interfaces.IecDataType)sink.GetAttribute(9) != Siemens.Welrator.FunctionCharts.Logic.Interfaces.IecDataType.PrimitiveBoolean)
                            {
                                return false;
                            }

                            break;
                        }
                }
            }

            return true;
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30002)]
    private sealed class SourceLocationAttribute : IOAssignmentAttribute
    {
        /// <summary>
        /// A null default means a new assignment starts with no connector on this side until
        /// UpdateConnectors sets one.
        /// </summary>
        public override object DefaultValue => null;

        protected override bool SourceEnvironment => false;

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
        {
            if (IgnoreConnectorValue(context))
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;
            }

            // A null value is stored as (-1, -1) rather than removed, so the connector remains
            // present.
            return SetValue<Point>(context, value ?? ((object)new Point(-1, -1)));
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            // PointToULong and ULongToPoint convert between the domain Point and the stored ulong
            // in each direction.
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SourceLocation, DataHelper.PointToULong, DataHelper.ULongToPoint);
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30003)]
    private sealed class SourceSizeAttribute : IOAssignmentAttribute
    {
        public override object DefaultValue => null;

        protected override bool SourceEnvironment => false;

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
        {
            if (IgnoreConnectorValue(context))
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;
            }

            // As with location, a null size becomes (-1, -1), so a connector that exists keeps a
            // non-null size.
            return SetValue<Size>(context, value ?? ((object)new Size(-1, -1)));
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SourceSize, DataHelper.SizeToULong, DataHelper.ULongToSize);
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30004)]
    private sealed class SinkLocationAttribute : IOAssignmentAttribute
    {
        public override object DefaultValue => null;

        /// <summary>
        /// The sink connector handlers touch the source-side environment, the reverse of the source
        /// connector handlers.
        /// </summary>
        protected override bool SourceEnvironment => true;

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
        {
            if (IgnoreConnectorValue(context))
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;
            }

            return SetValue<Point>(context, value ?? ((object)new Point(-1, -1)));
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SinkLocation, DataHelper.PointToULong, DataHelper.ULongToPoint);
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30005)]
    private sealed class SinkSizeAttribute : IOAssignmentAttribute
    {
        public override object DefaultValue => null;

        protected override bool SourceEnvironment => true;

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
        {
            if (IgnoreConnectorValue(context))
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.OK;
            }

            return SetValue<Size>(context, value ?? ((object)new Size(-1, -1)));
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SinkSize, DataHelper.SizeToULong, DataHelper.ULongToSize);
        }
    }

    /// <summary>
    /// Derived by UpdateConnectors from endpoint positions. For that reason it is exported with no
    /// quality demand.
    /// </summary>
    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30006)]
    private sealed class SourcePartitionIdAttribute : DomainAttribute
    {
        public override object DefaultValue => null;

        /// <summary>
        /// Both partition ids are recomputed by UpdateConnectors from endpoint positions, so the
        /// export marks them as Redundant.
        /// </summary>
        public override Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo GetExportInfo(DomainObject obj)
        {
            return new Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo(Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportQuality.Redundant, null);
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SourcePartitionId);
        }
    }

    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30007)]
    private sealed class SinkPartitionIdAttribute : DomainAttribute
    {
        public override object DefaultValue => null;

        public override Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo GetExportInfo(DomainObject obj)
        {
            return new Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportInfo(Siemens.Welrator.FunctionCharts.Logic.DataExchange.AttributeExportQuality.Redundant, null);
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SinkPartitionId);
        }
    }

    /// <summary>
    /// Substitute value checked against the source expression's type. An empty string clears it.
    /// </summary>
    [Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta.Implements(30008)]
    private sealed class SubstituteValueAttribute : IOAssignmentAttribute
    {
        protected override bool SourceEnvironment => false;

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult ValidateValue(AttributeContext context, object value)
        {
            // A state check on an assignment whose parent is not an Environment reports
            // ElementHasNoValue, so only cross-target assignments offer a substitute value.
            if (context.IsStateCheck(value) && !IsCrossTarget(context.Object))
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
            }

            string stringValue = (string)value;
            // Both null and "" clear the stored value, and no normalization is run.
            if (string.IsNullOrEmpty(stringValue))
            {
                return SetValue(context, null);
            }

            // The value is validated against the source expression. During init, the Builder
            // supplies this link from its pending endpoints.
            DomainObject linkedObject = context.Object.GetLinkedObject(Siemens.Welrator.FunctionCharts.Logic.Interfaces.DomainObjectIds.IOAssignment.Relations.SourceExpression);
            // On success, stringValue holds the normalized text, and that text is what gets
            // stored, not the caller's input.
            Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = NormalizeValue(linkedObject, ref stringValue);
            if (esResult.IsOK)
            {
                return SetValue(context, stringValue);
            }

            // During init in a non-cross-target assignment, an invalid value is dropped instead of
            // failing the creation. Cross-target assignments report the error.
            if (context.Mode == AttributeMode.Init && !IsCrossTarget(context.Object))
            {
                return SetValue(context, null);
            }

            return esResult;
        }

        /// <summary>
        /// Only variable members and IO variables have values. A Connector type is replaced by its
        /// main member's type before the parameterizable check and normalization.
        /// </summary>
        private static Siemens.Welrator.ES.ErrorHandling.IEsResult NormalizeValue(DomainObject sourceExpression, ref string stringValue)
        {
            // Any other kind of source, including a null one, reports ElementHasNoValue.
            if (!(sourceExpression is VariableMember) && !(sourceExpression is IOVariable))
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
            }

            Siemens.Welrator.ES.Interfaces.IDomainObject valueObject = sourceExpression;
            Siemens.Welrator.FunctionCharts.Logic.Interfaces.IecDataType iecDataType = (Siemens.Welrator.FunctionCharts.Logic.Interfaces.IecDataType)sourceExpression.GetAttribute(9);
            if (iecDataType == Siemens.Welrator.FunctionCharts.Logic.Interfaces.IecDataType.Connector)
            {
                // GetMainMember replaces both the object and the data type. Dimensions and array
                // bounds are then read from the main member rather than from the connector itself.
                valueObject = ConnectorHelper.GetMainMember(valueObject, out iecDataType);
            }

            // A data type that is not parameterizable cannot hold a substitute value, even when
            // the source is a variable.
            if (!TypeDef.Lookup(iecDataType).IsParameterizable)
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.ElementHasNoValue;
            }

            // Attribute 10 supplies the variable dimensions and attribute 21 the array bounds.
            // Both are passed to normalization so that array values can be checked against their
            // shape.
            IList<int> varDimensions = (IList<int>)valueObject.GetAttribute(10);
            IList<string> arrayBounds = (IList<string>)valueObject.GetAttribute(21);
            // Preformatting may rewrite stringValue in place. A null result counts as success
            // here, like OK.
            Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = ValueFormatter.PreformatValue(iecDataType, valueObject, ref stringValue);
            if (!Siemens.Welrator.FunctionCharts.Logic.Common.EsResultHelper.IsNullOrOK(esResult))
            {
                return esResult;
            }

            // The type's normalizer writes its result back into stringValue through the out
            // parameter, and its result becomes the validation result.
            return TypeDef.Lookup(iecDataType).NormalizeValue(stringValue, varDimensions, arrayBounds, out stringValue);
        }

        /// <summary>
        /// An assignment is cross-target when its parent is an Environment.
        /// </summary>
        private static bool IsCrossTarget(DomainObject assignment)
        {
            // Both ValidateValue branches use this test: cross-target assignments report errors,
            // and others drop invalid init values.
            return assignment.Parent is Environment;
        }

        public override AttributeDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(Siemens.Welrator.FunctionCharts.MicroModel.IOAssignmentData.Attributes.SubstituteValue);
        }
    }
}
}
