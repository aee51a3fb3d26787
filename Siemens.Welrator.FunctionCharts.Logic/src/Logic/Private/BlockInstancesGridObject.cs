/*
 * Presents a block instance domain object as a row of a domain grid, answering the grid's queries
 * about tooltips, attribute state, read-only status, supported attributes and the statement icon.
 * The constructor fetches the object's IPropertyContainer service once, and most queries then read
 * property adapters from that container. When the container or the adapter is absent, a query
 * falls back to a fixed answer. The row reports itself as not structured, so it has no child rows,
 * and Dispose clears any child collection still held before the base class disposes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Diagnostics;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class BlockInstancesGridObject : DomainGridObjectBase
    {
        public BlockInstancesGridObject(IDomainObject domainObject, string policy, IDomainGridObject parentItem,
            DomainGridCollectionBase parentCollection, IDomainGridObjectCollectionContext domainGridContext,
            DomainGridFactoryBase domainGridFactory)
            : base(domainObject, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
        {
            // PropertyContainer stays null when there is no domain object or the object offers no
            // IPropertyContainer service; the query methods below check for that and answer with
            // defaults.
            if (DomainObject != null)
            {
                PropertyContainer =
                    DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The clearing sits inside try so that base.Dispose in the finally block still runs if
            // clearing the child collection throws; the field is nulled so a later call skips it.
            try
            {
                if (DomainGridCollection != null)
                {
                    DomainGridCollection.Clear();
                    DomainGridCollection = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #region IDomainGridObject implementation

        public override string GetTooltip(string attributeId)
        {
            // Attributes other than the name and the logical path get an empty tooltip; the name
            // shows the object's comment text, and the path shows a fixed localized string.
            var tooltip = string.Empty;

            switch (attributeId)
            {
                case "FunctionCharts.Name":
                    if (PropertyContainer != null)
                    {
                        var commentProperty = PropertyContainer["FunctionCharts.Comment"];
                        if (commentProperty != null)
                        {
                            tooltip = commentProperty.PropertyValue.ToString();
                        }
                    }

                    break;

                case "FunctionCharts.LogicalPath":
                    tooltip = GridResource.GetString("ToolTipBlockInstancePath").ToString();
                    break;
            }

            return tooltip;
        }

        public override string GetCascadedTooltip(string attributeId)
        {
            return string.Empty;
        }

        public override bool IsAttributeReadOnly(string attributeId)
        {
            // A cell is editable only when its attribute is one of these five and the property
            // container has an adapter under that same id. For example, FunctionCharts.Comment
            // with no comment adapter stays read-only, and any id outside the list is read-only.
            if (attributeId == "FunctionCharts.Name" || attributeId == "Target.OrganizationUnitTypeNumber" ||
                attributeId == "Target.InstanceDB" ||
                attributeId == "FunctionCharts.LogicalPath" ||
                attributeId == "FunctionCharts.Comment")
            {
                if (PropertyContainer == null)
                {
                    return true;
                }
                var propAdapter = PropertyContainer[attributeId];
                if (propAdapter != null)
                {
                    return false;
                }
                return true;
            }
            return true;
        }

        public override long GetAttributeState(string attributeId)
        {
            // Only the name and the logical path get a nonzero state, 12 and 20 respectively; any
            // other id returns 0.
            long state = 0;

            if (attributeId == "FunctionCharts.Name")
            {
                state = 12;
            }
            if (attributeId == "FunctionCharts.LogicalPath")
            {
                state = 20;
            }
            return state;
        }

        public override object GetAttribute(string attributeId)
        {
            object attribute = null;

            // Only StatementIcon is answered here, and other ids give null. The object's own Icon
            // adapter value is preferred; without a container or adapter, the embedded
            // IconUnknownStatement image from the GridResource resources is returned instead.
            if (attributeId == "StatementIcon")
            {
                if (PropertyContainer != null)
                {
                    var iconAdapter = PropertyContainer["Icon"];
                    if (iconAdapter != null)
                    {
                        attribute = iconAdapter.PropertyValue;
                        return attribute;
                    }
                }
                attribute = new ImageResource(System.Reflection.Assembly.GetExecutingAssembly(),
                             "Siemens.Welrator.FunctionCharts.Logic.Common.GridResource", "IconUnknownStatement");
            }

            return attribute;
        }

        public override bool IsAttributeSupported(string attributeId)
        {
            if (attributeId == "FunctionCharts.Name" || attributeId == "Target.OrganizationUnitTypeNumber" ||
                attributeId == "Target.InstanceDB" ||
                attributeId == "FunctionCharts.LogicalPath" ||
                attributeId == "FunctionCharts.Comment")
            {
                return true;
            }
            return false;
        }

        public override IList GetSupportedAttributeValues(string attributeId)
        {
            return new string[] { };
        }

        public override Type GetAttributeType(string attributeId)
        {
            // The empty string serves only to yield typeof(string) for the eight ControlFlow ids;
            // every other id, including the five supported ones, returns null.
            var finalValue = string.Empty;

            switch (attributeId)
            {
                case "ControlFlow.ToBeGenerated":
                case "ControlFlow.IsActive":
                case "ControlFlow.Others":
                case "ControlFlow.Number":
                case "ControlFlow.Statement":
                case "ControlFlow.LoadState":
                case "ControlFlow.ProgramType":
                case "ControlFlow.ProgramReadOnly":
                    {
                        return finalValue.GetType();
                    }
            }
            return null;
        }

        public override string GetStringAttribute(string attributeId)
        {
            var strAttribute = string.Empty;


            // The five supported ids return an empty string, not their value; any other id returns
            // a marker text naming the id, such as "-->attribute 'X' unknown".
            if (attributeId == "FunctionCharts.Name" ||
                attributeId == "Target.OrganizationUnitTypeNumber" ||
                attributeId == "Target.InstanceDB" ||
                attributeId == "FunctionCharts.LogicalPath" ||
                attributeId == "FunctionCharts.Comment"
                )
            {
            }
            else
            {
                strAttribute = "-->attribute '" + attributeId +
                               "' unknown";
            }

            return strAttribute;
        }

        public override void SetStringAttribute(string attributeId, string value)
        {
            SuspendEvents();
            ResumeEvents();
        }

        public override bool IsStructured
        {
            get
            {
                return false;
            }
        }
        #endregion
    }
}
