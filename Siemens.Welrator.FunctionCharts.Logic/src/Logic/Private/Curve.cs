/*
 * Defines the domain object for a trend curve that watches one expression, along with its builder,
 * its attribute implementations and its relation to the watched expression. Creation goes through
 * Curve.Builder, which inherits the expression checks and linking from WatchReferenceBuilder and
 * only supplies the new Curve instance. The attribute classes map domain attributes onto core
 * attribute sets through CoreAttributeAccess. The style and sample-time checks depend on whether
 * the parent axis is digital, which IsDigital decides. ToString and navigation both resolve the
 * linked object through the watched-expression relation, which reads the micro model's
 * WatchValueData expression relation.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// domain object class for curves
    /// </summary>
    internal sealed class Curve : DomainObject
    {
        public Curve()
        {
        }

        /// <summary>
        /// information for trace only, no product text
        /// </summary>
        public override string ToString()
        {
            // The trace text is the domain type name and the implementation debug tag, followed by
            // the linked watched expression in parentheses after an arrow.
            var linked = GetLinkedObject(DomainObjectIds.Curve.Relations.WatchedExpression);
            return string.Format(@"{0}{1}(-> {2})", DomainType.Name, Implementation.GetDebugTag(), linked);
        }

        public override object GetService(Type serviceType)
        {
            // Each clipboard-target request gets a new TrendWatchClipboardTarget bound to this
            // object's working context, and any other service type falls through to the base
            // lookup.
            if (serviceType == typeof(IClipboardTarget))
            {
                return new TrendWatchClipboardTarget(WorkingContext);
            }
            return base.GetService(serviceType);
        }

        public override bool IsDeleteEnabled()
        {
            // Curves can always be deleted, with no check of the parent or the linked expression.
            return true;
        }

        public override IDomainContext GetNavigatorDestination(object contextObject)
        {
            // Navigation ignores contextObject and always targets the watched expression, wrapped
            // in a context whose other three arguments are null.
            var expression = GetLinkedObject(DomainObjectIds.Curve.Relations.WatchedExpression);
            return new DomainContext(expression, null, null, null);
        }

        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerCurve(this);
        }

        /// <summary>
        /// Reads the axis Kind attribute and compares it with AxisKind.Digital. Callers pass the
        /// curve's parent, so a curve's parent must be an axis object whose Kind attribute casts to
        /// AxisKind.
        /// </summary>
        private static bool IsDigital(DomainObject axis)
        {
            return (AxisKind)axis.GetAttribute(DomainObjectIds.Axis.Attributes.Kind) == AxisKind.Digital;
        }

        /// <summary>
        /// domain builder for curve elements
        /// </summary>
        public sealed class Builder : WatchReferenceBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId)
            {
            }

            protected override DomainObject CreateDomainObject()
            {
                return new Curve();
            }
        }

        /// <summary>
        /// attribute implementation for name attribute of curve
        /// </summary>
        [Implements(1)]
        private sealed class NameAttribute : NameAttributeBase
        {
            protected override string GetPreset(AttributeContext context)
            {
                // The preset name resource depends on the parent axis: a digital axis gives the
                // NameNewDigitalCurve text and any other axis gives the NameNewAnalogCurve text.
                var resKey = IsDigital(context.Object.Parent) ? @"NameNewDigitalCurve" : @"NameNewAnalogCurve";
                return SharedResources.GetString(resKey).ToString();
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICoreAttributes), @"Name");
            }
        }

        /// <summary>
        /// attribute implementation for color attribute of curve
        /// </summary>
        [Implements(75001)]
        private sealed class ColorAttribute : DomainAttribute
        {
            public override object DefaultValue
            {
                get
                {
                    // The default color is the int -16777216, the same type that ValidateValue
                    // stores through SetValue<int>.
                    return 0 - 16777216;
                }
            }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                return SetValue<int>(context, value);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICurveAttributes), @"Color");
            }
        }

        /// <summary>
        /// attribute implementation for emphasis attribute of curve
        /// </summary>
        [Implements(75002)]
        private sealed class EmphasisAttribute : DomainBoolAttribute
        {
            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICurveAttributes), @"Emphasis");
            }
        }

        /// <summary>
        /// attribute implementation for style attribute of curve
        /// </summary>
        [Implements(75003)]
        private sealed class StyleAttribute : DomainAttribute
        {
            public override object DefaultValue
            {
                get
                {
                    return CurveStyle.Line;
                }
            }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                if (IsDigital(context.Object.Parent))
                {
                    // On a digital axis the style is checked against Line with ViolatesNoValue.
                    // When that check fails, the result is ElementHasNoValue and nothing is
                    // stored.
                    if (context.ViolatesNoValue(value, CurveStyle.Line))
                    {
                        return EsResult.ElementHasNoValue;
                    }
                }
                else if (value != null)
                {
                    // On other axes a null value skips this check and goes straight to SetValue. A
                    // non-null value must be Line or Steps, and any other style returns
                    // PropertyValueInvaild carrying both allowed styles.
                    switch ((CurveStyle)value)
                    {
                        case CurveStyle.Line:
                        case CurveStyle.Steps:
                            break;
                        default:
                            return new EsResult(ResultCode.PropertyValueInvaild, CurveStyle.Line, CurveStyle.Steps);
                    }
                }
                return SetValue(context, value);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The style is kept in the core ValueItemType attribute as a byte: CurveStyle is
                // cast to byte on write and back to CurveStyle on read.
                return new CoreAttributeAccess(
                    workingContext,
                    typeof(ICurveAttributes),
                    @"ValueItemType",
                    v => (byte)(CurveStyle)v,
                    v => (CurveStyle)(byte)v);
            }
        }

        /// <summary>
        /// attribute implementation for cycle time attribute of curve
        /// </summary>
        [Implements(75004)]
        private sealed class SampleTimeAttribute : DomainAttribute
        {
            public override object DefaultValue
            {
                get
                {
                    return 0;
                }
            }

            public override IEsResult ValidateValue(AttributeContext context, object value)
            {
                // A curve on a digital axis first goes through the no-value check against 0, which
                // is also the default. Any value that passes is then handed to SetValueInRange
                // with the bounds 0 and 600.
                if (IsDigital(context.Object.Parent) && context.ViolatesNoValue<int>(value, 0))
                {
                    return EsResult.ElementHasNoValue;
                }
                return SetValueInRange<int>(context, value, 0, 600);
            }

            public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                return new CoreAttributeAccess(workingContext, typeof(ICurveAttributes), @"CycleTime");
            }
        }

        /// <summary>
        /// domain relation for the watched expression of this curve
        /// </summary>
        [Implements(70501)]
        private sealed class WatchedExpressionRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // The expression is read through the micro model's WatchValueData expression
                // relation, not through a core relation. The id 70501 is also the id that
                // WatchReferenceBuilder.GetLinkedObject answers from its stored expression.
                return new MicroRelationAccess(MicroModel.WatchValueData.Relations.Expression);
            }
        }
    }
}
