/*
 * Represents one section of an interface declaration as a fixed, read-only top row of the grid.
 * The row shows only a localized section title under FunctionCharts.Name. Its children come from a
 * new item collection over the whole declaration, limited to this section. All other attributes,
 * edits and tooltips are empty or ignored.
 */
using System;
using System.Collections;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Structured root item for one section of an interface declaration.
    /// </summary>
    internal sealed class InterfaceRootItem : IDomainGridObject, IServiceProvider
    {
        #region Fields

        // readonly
        private readonly IDomainObject m_IOVarDecl;
        /// <summary>
        /// Selects both the localized title and the section the child collection shows.
        /// </summary>
        private readonly SectionType m_Type;
        private readonly string m_Name;

        #endregion

        #region Ctors

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="ioVarDecl">The declaration containing the IO variables.</param>
        /// <param name="type">The section type.</param>
        public InterfaceRootItem(IDomainObject ioVarDecl, SectionType type)
        {
            m_IOVarDecl = ioVarDecl;
            m_Type = type;

            // The section type's name is appended to the resource key, so each section reads its
            // own title entry once, at construction.
            m_Name = new MultiLanguageString("CellText" + m_Type, typeof(Common.GridResource)).ToString();
        }

        #endregion

        #region IDomainGridObject

        /// <summary>
        /// Section rows cannot be removed, in line with IsReadOnly and IsStructureReadOnly being
        /// true.
        /// </summary>
        public void Delete()
        {
        }

        public long ErrorState { get { return 0; } }

        public object GetAttribute(string attributeId)
        {
            return null;
        }

        public long GetAttributeState(string attributeId)
        {
            return 0;
        }

        public Type GetAttributeType(string attributeId)
        {
            return null;
        }

        public IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            // Each call yields a fresh, unfilled collection; its ExecuteQuery loads the section's
            // variables and subscribes to their changes.
            return new InterfaceItemCollection(m_IOVarDecl, m_Type);
        }

        public string GetStringAttribute(string attributeId)
        {
            // Only the Name column has text; the title is fixed after construction.
            return attributeId == "FunctionCharts.Name" ? m_Name : null;
        }

        public IList GetSupportedAttributeValues(string attributeId)
        {
            return null;
        }

        public string GetTooltip(string attributeId)
        {
            return null;
        }

        public string GetCascadedTooltip(string attributeId)
        {
            return null;
        }

        public object Id
        {
            // The section type serves as the identity, so the root rows of different sections stay
            // distinct.
            get { return m_Type; }
        }

        public bool IsAttributeReadOnly(string attributeId)
        {
            return true;
        }

        public bool IsAttributeSupported(string attributeId)
        {
            // Matches GetStringAttribute: Name is the only attribute the root row supports.
            return attributeId == "FunctionCharts.Name";
        }

        public bool IsCategory
        {
            get { return false; }
        }

        public bool IsEmptyRow
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool IsRoot
        {
            get { return false; }
        }

        public bool IsStructureReadOnly
        {
            get { return true; }
        }

        public bool IsStructured
        {
            // Always structured, so the grid offers to expand the row into its section's
            // variables.
            get { return true; }
        }

        public IDomainGridObject ParentItem
        {
            get { return null; }
        }

        public void SetAttribute(string attributeId, object value)
        {
        }

        public void SetAttributeState(string attributeId, long state)
        {
        }

        public void SetStringAttribute(string attributeId, string value)
        {
        }

        public void SetTooltip(string attributeId, string tooltipText)
        {
        }

        #endregion

        #region IServiceProvider

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IStrongCommonObjectIdSupport))
            {
                // Object id support is delegated to the declaration, the same source that
                // InterfaceItem reaches through its parent collection.
                return ((IServiceProvider)m_IOVarDecl).GetService(serviceType);
            }
            return null;
        }

        #endregion
    }
}
