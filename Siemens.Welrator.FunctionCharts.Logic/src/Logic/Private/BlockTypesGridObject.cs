/*
 * Presents a block type domain object as a domain grid row, answering tooltip, state, read-only
 * and icon queries through the IPropertyContainer service fetched once in the constructor. Unlike
 * the instance row, it can be structured: when the object matches type 5 and has objects linked by
 * 5505, GetChildren builds a child collection whose Context is this domain object. Each
 * GetChildren call first clears and drops the previous collection, so a collection returned
 * earlier is emptied once GetChildren is called again.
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
    internal class BlockTypesGridObject : DomainGridObjectBase
    {
        public BlockTypesGridObject(IDomainObject domainObject, string policy, IDomainGridObject parentItem,
            DomainGridCollectionBase parentCollection, IDomainGridObjectCollectionContext domainGridContext,
            DomainGridFactoryBase domainGridFactory)
            : base(domainObject, policy, parentItem, parentCollection, domainGridContext, domainGridFactory)
        {
            if (DomainObject != null)
            {
                PropertyContainer =
                    DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
            }
        }
        #region IDomainGridObject implementation

        public override string GetTooltip(string attributeId)
        {
            var tooltip = string.Empty;

            // Only the name column has a tooltip, taken from the object's FunctionCharts.Comment
            // property; any other id, or a missing container or comment adapter, gives an empty
            // string.
            if (attributeId != "FunctionCharts.Name") return tooltip;
            if (PropertyContainer != null)
            {
                var commentProperty = PropertyContainer["FunctionCharts.Comment"];
                if (commentProperty != null)
                {
                    tooltip = commentProperty.PropertyValue.ToString();
                }
            }
            return tooltip;
        }

        public override string GetCascadedTooltip(string attributeId)
        {
            return string.Empty;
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
            var finalValue = string.Empty;

            // These eight ControlFlow ids report typeof(string) through the empty string's type;
            // any other id returns null.
            if (attributeId == "ControlFlow.ToBeGenerated" ||
                attributeId == "ControlFlow.IsActive" ||
                attributeId == "ControlFlow.Others" ||
                attributeId == "ControlFlow.Number" ||
                attributeId == "ControlFlow.Statement" ||
                attributeId == "ControlFlow.LoadState" ||
                attributeId == "ControlFlow.ProgramType" ||
                attributeId == "ControlFlow.ProgramReadOnly"
                )
            {
                return finalValue.GetType();
            }
            return null;
        }

        public override string GetStringAttribute(string attributeId)
        {
            var strAttribute = string.Empty;


            // Known ids yield an empty string rather than their value; unknown ids yield a marker
            // such as "-->attribute 'Foo' unknown".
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

        public override bool IsAttributeReadOnly(string attributeId)
        {
            // A cell is writable only when the id is one of the five supported ones and the
            // property container holds an adapter under that id; no container, no adapter or an
            // unlisted id all mean read-only.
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
            // The name column gets state 13, and every other id gets 0.
            long state = 0;

            if (attributeId == "FunctionCharts.Name")
            {
                state = 13;
            }
            return state;
        }

        public override object GetAttribute(string attributeId)
        {
            object attribute = null;

            // StatementIcon resolves to the Icon adapter's value when one is present, otherwise to
            // the embedded IconUnknownStatement image; every other id returns null.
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

        public override void SetStringAttribute(string attributeId, string value)
        {
            SuspendEvents();
            ResumeEvents();
        }

        public override bool IsStructured
        {
            get
            {
                // Both conditions must hold, so an object of another type, or one of type 5 with
                // no objects linked under 5505, is shown as not structured.
                return this.DomainObject.GetObjectType().IsTypeOf(5)
                       && DomainObjectTools.HasLinkedObjects(this.DomainObject, 5505);
            }
        }

        public override IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            // The previous child collection is cleared and released before a new one replaces it,
            // so stale rows are not left in the old collection after a repeated expansion.
            if (DomainGridCollection != null)
            {
                DomainGridCollection.Clear();
                DomainGridCollection = null;
            }
            // The new collection uses the parent collection's working context together with this
            // row's stored grid context and factory, not the domainGridContext argument; its
            // Context is then set to this row's domain object.
            DomainGridCollection = new DomainGridCollection(ParentCollection.WorkingContext, policy, DomainGridContext, DomainGridFactory, null);
            DomainGridCollection.Context = this.DomainObject;
            return DomainGridCollection;
        }

        #endregion
    }
}
