/*
 * Adapts an organization unit to a catalog entry. Its display values are read once in the
 * constructor from the unit's property container and then returned unchanged. The unit's name
 * serves as the Id, and the target name is looked up from the unit's target meta on each access.
 * The entry has no sub-entries and raises no change events. As a clipboard source it offers copy
 * and drag, and both hand the unit itself to CopyHelper.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Siemens.Automation.Basics;


    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.ClipboardService;

    using FunctionCharts.Editor.Interfaces;

    using Common;


    /// <summary>
    /// GenericCatalog library implementation of ICatalogEntry for OrganizationUnits.
    /// </summary>
    internal sealed class CatalogUnitEntry : ICatalogEntry, IServiceProvider, IClipboardSource
    {
        #region fields and constructor

        /// <summary>
        /// The wrapped unit: its Name is the Id, and it is the object handed to CopyHelper for copy
        /// and drag.
        /// </summary>
        private readonly OrganizationUnit m_Unit;
        private readonly MultiLanguageString m_Name;
        private readonly string m_ToolTipText;
        private readonly string m_HelpId;
        private readonly ImageResource m_Icon;

        public CatalogUnitEntry(OrganizationUnit unit)
        {
            m_Unit = unit;

            // cache some properties
            var propertyContainer = Tools.GetPropertyContainer(m_Unit);
            // Prefers the chart-specific name property and falls back to the unit's own Name only
            // when that property value is null.
            m_Name = Tools.ConvertToMLS(Tools.GetPropertyValue(propertyContainer, "FunctionCharts.Name") ?? m_Unit.Name);
            m_ToolTipText = Tools.ConvertToString(Tools.GetPropertyValue(propertyContainer, "FunctionCharts.Comment"));
            // This one value feeds both HelpReference and HelpId.
            m_HelpId = Tools.ConvertToString(Tools.GetPropertyValue(propertyContainer, "FunctionCharts.SpecificHelp"));
            // Stays null when the Icon property is missing or is not an ImageResource; no fallback
            // icon is looked up.
            m_Icon = Tools.GetPropertyValue(propertyContainer, "Icon") as ImageResource;
        }

        public object GetService(System.Type serviceType)
        {
            if (serviceType == typeof(IClipboardSource))
            {
                return this;
            }
            return null;
        }

        #endregion

        #region ICatalogEntry Members

        public string Id
        {
            get { return m_Unit.Name; }
        }

        public string TargetName
        {
            get
            {
                // Without target meta the name is an empty string rather than null.
                var targetMeta = m_Unit.GetTargetMeta();
                if (targetMeta == null)
                {
                    return String.Empty;
                }

                return targetMeta.Name;
            }
        }

        public MultiLanguageString Name
        {
            get { return m_Name; }
        }

        public string ToolTipText
        {
            get { return m_ToolTipText; }
        }

        public string HelpReference
        {
            get { return m_HelpId; }
        }

        public string HelpId
        {
            get { return m_HelpId; }
        }

        public ImageResource Icon
        {
            get { return m_Icon; }
        }

        public string IconName
        {
            get { return null; }
        }

        /// <summary>
		/// Occurs when catalog entry has changed.
		/// </summary>
        public event System.EventHandler<System.EventArgs> EntryChangedEvent
        {
            // Both accessors ignore the handler, so subscribing has no effect and the event is
            // never raised.
            add
            {
                //no change events for OrganizationUnits
            }
            remove
            {
                //no change events for OrganizationUnits
            }
        }

        /// <summary>
        /// Null marks a leaf, so callers must handle null rather than an empty collection.
        /// </summary>
        public ICollection<ICatalogEntry> GetSubEntries()
        {
            //OrganizationUnits have no sub items
            return null;
        }

        #endregion

        #region IClipboardSource Members

        bool IClipboardSource.CanCopy
        {
            get { return true; }
        }

        bool IClipboardSource.CanCut
        {
            get { return false; }
        }

        DragDropEffects IClipboardSource.DoBeginDrag(IFormatterCache formatterCache)
        {
            // Dragging always passes byRef as true, whereas copying forwards the caller's byRef
            // value.
            CopyHelper.ProvideClipboardData(m_Unit, formatterCache, CopyHelper.Method.DoBeginDrag, true);
            return DragDropEffects.Copy;
        }

        void IClipboardSource.ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            CopyHelper.ProvideClipboardData(m_Unit, formatterCache, CopyHelper.Method.ProvideCopyData, byRef);
        }

        void IClipboardSource.ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            //not cutable
        }
        #endregion
    }
}
