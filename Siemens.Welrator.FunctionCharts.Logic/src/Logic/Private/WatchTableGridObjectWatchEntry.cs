using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using R = Siemens.Welrator.FunctionCharts.Logic.Resources;

	using Private;

    /// <summary>
    /// Trend View grid object that represents a watch entry.
    /// </summary>
    internal sealed class WatchTableGridObjectWatchEntry : TrendViewGridObjectBase
    {
        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="WatchTableGridObjectWatchEntry"/> class.
        /// </summary>
        /// <param name="coreObject">The core object.</param>
        /// <param name="policy">The policy.</param>
        /// <param name="parentItem">The parent item.</param>
        /// <param name="parentCollection">The parent collection.</param>
        public WatchTableGridObjectWatchEntry(ICoreObject coreObject, string policy, IDomainGridObject parentItem, DomainGridCollectionCoreObjects parentCollection, IDomainGridObjectCollectionContext domainGridContext, DomainGridFactoryBase domainGridFactory)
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
			// Watch entries show no tooltips.
			return string.Empty;
		}

        /// <summary>
        /// Gets if the attribute has to be supported based on metamodel. This means
        /// based on the object type and the current version.
        /// </summary>
        /// <param name="attributeId">The attribute ID.</param>
        /// <returns></returns>
        public override bool IsAttributeSupported(string attributeId)
        {
			// LogicalPath, Type and SectionType are shown but read-only. The value, unit and
			// comment columns are the editable ones listed in IsAttributeReadOnly.
			switch (attributeId)
			{
				// sortable
				case CsAttribs.LogicalPath:
				case CsAttribs.Type:
				case CsAttribs.SectionType:
				// entries
				case CsAttribs.OfflineValueFirstMember:
				case CsAttribs.OnlineValueIgnoreForTest:
				// unit
				case CsAttribs.UnitFirstMember:
				// comment
				case CsAttribs.Comment:
					return true;
			}

			return false;
		}

        /// <summary>
        /// Determines whether the attribute is read-only.
        /// </summary>
        /// <param name="attributeId">The attribute ID.</param>
        /// <returns></returns>
        public override bool IsAttributeReadOnly(string attributeId)
        {
			// Must match the editable subset of IsAttributeSupported; everything else is
			// read-only.
			switch (attributeId)
			{
				// entries
				case CsAttribs.OfflineValueFirstMember:
				case CsAttribs.OnlineValueIgnoreForTest:
				// unit
				case CsAttribs.UnitFirstMember:
					// comment
				case CsAttribs.Comment:
					return false;
			}

			return true;
        }
        #endregion
        
        #region Methods


        /// <summary>
        /// Defines whether the item is structured.
        /// </summary>
        public override bool IsStructured
        {
            // Watch entries have no child rows.
            get { return false; }
        }

        /// <summary>
        /// Returns the list of allowed values for the specified attribute.
        /// </summary>
        /// <param name="attributeId">The identifier of the attribute.</param>
        public override IList GetSupportedAttributeValues(string attributeId)
        {
            return new string[] {}; ;
        }

        /// <summary>
        /// Determines whether this instance is empty row.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is empty row; otherwise, <c>false</c>.
        /// </value>
        public override bool IsEmptyRow
        {
            // An existing watch entry never counts as the empty row.
            get { return false; }
        }

        #endregion
    }
}
