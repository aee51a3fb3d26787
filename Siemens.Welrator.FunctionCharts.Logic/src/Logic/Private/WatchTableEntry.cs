/*
 * Defines a watch table entry, a domain object that references one watched expression, together
 * with its builder and its expression relation. Its service, delete, navigation and trace behavior
 * matches Curve, but it declares no attribute classes of its own. Its builder inherits every
 * parameter check and the expression linking from WatchReferenceBuilder.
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
    /// domain object class for watch table entry
    /// </summary>
    internal sealed class WatchTableEntry : DomainObject
    {
        public WatchTableEntry()
        {
        }

        /// <summary>
        /// information for tracing only, no product text
        /// </summary>
        public override string ToString()
        {
            // The trace text is the type name and the debug tag, followed by the linked watched
            // expression after an arrow.
            var linked = GetLinkedObject(DomainObjectIds.WatchTableEntry.Relations.WatchedExpression);
            return string.Format(@"{0}{1}(-> {2})", DomainType.Name, Implementation.GetDebugTag(), linked);
        }

        public override object GetService(Type serviceType)
        {
            // A new TrendWatchClipboardTarget for the working context is returned on each request,
            // and other service types go to the base lookup.
            if (serviceType == typeof(IClipboardTarget))
            {
                return new TrendWatchClipboardTarget(WorkingContext);
            }
            return base.GetService(serviceType);
        }

        public override bool IsDeleteEnabled()
        {
            return true;
        }

        public override IDomainContext GetNavigatorDestination(object contextObject)
        {
            // Navigation always goes to the watched expression, and contextObject is not used.
            var expression = GetLinkedObject(DomainObjectIds.WatchTableEntry.Relations.WatchedExpression);
            return new DomainContext(expression, null, null, null);
        }

        protected override IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerWatchTableEntry(this);
        }

        /// <summary>
        /// domain builder for the watch table entry element
        /// </summary>
        public sealed class Builder : WatchReferenceBuilder
        {
            public Builder(ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId)
            {
            }

            /// <summary>
            /// Only supplies the new entry. WatchTable.GetChildBuilder creates this builder with
            /// aggregation id 71501.
            /// </summary>
            protected override DomainObject CreateDomainObject()
            {
                return new WatchTableEntry();
            }
        }

        /// <summary>
        /// domain relation for the watched expression of this watch table entry
        /// </summary>
        [Implements(70501)]
        private sealed class WatchedExpressionRelation : DomainRelation
        {
            public override RelationDataAccess CreateDataAccess(IWorkingContext workingContext)
            {
                // Uses the same micro-model expression relation as a curve, under id 70501, which
                // WatchReferenceBuilder.GetLinkedObject also answers from its stored expression.
                return new MicroRelationAccess(MicroModel.WatchValueData.Relations.Expression);
            }
        }
    }
}
