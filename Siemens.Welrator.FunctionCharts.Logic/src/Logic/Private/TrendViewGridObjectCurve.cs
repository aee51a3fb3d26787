using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Utilities;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	using Meta = Siemens.Automation.ObjectFrame.ES_ATTRIBUTES;
    using R = Siemens.Welrator.FunctionCharts.Logic.Resources;

	using Private;

    /// <summary>
    /// Trend View grid object that represents a curve.
    /// </summary>
    internal sealed class TrendViewGridObjectCurve : TrendViewGridObjectBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrendViewGridObjectCurve"/> class.
        /// </summary>
        /// <param name="coreObject">coreObject associated to the grid object.</param>
        /// <param name="policy">policy.</param>
        /// <param name="parentItem">parent of the grid object.</param>
        /// <param name="parentCollection">parent collection.</param>
        /// <param name="domainGridContext">The domain grid context for the collection which will be created for this object (if the object is structured).
        /// This may contain properties or associated objects.</param>
        /// <param name="domainGridFactory">The domain grid factory for the collection which will be created for this object (if the object is structured).</param>
        public TrendViewGridObjectCurve(ICoreObject coreObject, string policy, IDomainGridObject parentItem, DomainGridCollectionCoreObjects parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory)
            : base(coreObject, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
        {
        }

		/// <summary>
		/// Gets the tooltip text of the attribute.
		/// </summary>
		/// <param name="attributeId">The attribute identifier.</param>
		/// <returns>The tooltip text.</returns>
		public override string GetTooltip(string attributeId)
		{
			// The Name tooltip is "name - type". A missing container or value leaves that part
			// empty; for example, with both absent the text is " - ".
			if (attributeId == Meta.ICoreAttributes.Name)
			{
				var name = PropertyContainer?[Meta.ICoreAttributes.Name]?.PropertyValue as string;
				var type = PropertyContainer?[CsAttribs.Type]?.PropertyValue as string;

				return name + " - " + type;
			}

			return string.Empty;
		}

        /// <summary>
        /// Returns the current state of the specified attribute.
        /// </summary>
        /// <param name="attributeId">The identifier of the attribute.</param>
        public override long GetAttributeState(string attributeId)
        {
			long ret = 0;

			// Cycle time and value item type get state 1 when the parent axis is digital.
			// Otherwise they get 0, not the base state.
			if (attributeId == CsAttribs.CycleTime || attributeId == CsAttribs.ValueItemType)
			{
				ICoreObject parent = CoreObject.GetParent();
				if (parent != null && Tools.GetAttributeSet<IAxisAttributes>(parent).Digital)
				{
					ret = 1;
				}
			}
			else
			{
				ret = base.GetAttributeState(attributeId);
			}

            return ret;
        }

        /// <summary>
        /// Gets if the attribute has to be supported based on metamodel. This means
        /// based on the object type and the current version.
        /// </summary>
        /// <param name="attributeId">The identifier of the attribute.</param>
        /// <returns></returns>
		public override bool IsAttributeSupported(string attributeId)
		{
			// The supported list matches the writable list in IsAttributeReadOnly. Keep the two in
			// step when adding attributes.
			switch (attributeId)
			{
			case Meta.ICoreAttributes.Name:
			case CsAttribs.CurveColor:
			case CsAttribs.Emphasis:
			case CsAttribs.PointStyle:
			case CsAttribs.OnlineValue:
			case CsAttribs.ForTest:
				return true;
			case CsAttribs.CycleTime:
			case CsAttribs.ValueItemType:
				return true;
			}

			return false;
		}

        /// <summary>
        /// Determines whether read-only access to the attribute are enabled.
        /// </summary>
        /// <param name="attributeId"></param>
        /// <returns></returns>
		public override bool IsAttributeReadOnly(string attributeId)
		{
			// Every attribute not listed is read-only.
			switch (attributeId)
			{
			case Meta.ICoreAttributes.Name:
			case CsAttribs.CurveColor:
			case CsAttribs.Emphasis:
			case CsAttribs.PointStyle:
			case CsAttribs.OnlineValue:
			case CsAttribs.ForTest:
				return false;
			case CsAttribs.CycleTime:
			case CsAttribs.ValueItemType:
				return false;
			}

			return true;
		}

        /// <summary>
        /// Defines whether the item is structured.
        /// </summary>
        public override bool IsStructured
        {
            // Curves have no child rows.
            get { return false; }
        }

        /// <summary>
        /// Returns the list of allowed values for the specified attribute.
        /// </summary>
        /// <param name="attributeId">The identifier of the attribute.</param>
        public override IList GetSupportedAttributeValues(string attributeId)
        {
            // No attribute offers a list of values.
            return new string[] {}; ;
        }
    }
}
