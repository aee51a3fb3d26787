/*
 * Adapts one display item to a catalog entry. Display values are read from the item by numeric
 * property id on every access, while the target name and fallback icons come from the shared
 * TargetMeta. As a clipboard and drag source the entry offers copying only. It serializes itself
 * as a generic formattable whose data is the target name and the item id joined by a colon.
 * TryResolveClipboardData reverses this and accepts the data only when its target name equals the
 * one found through the given service provider. Sub-items are exposed as a new
 * CatalogItemCollection.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using FunctionCharts.Editor.Interfaces;

    using Siemens.Automation.CommonServices;
    using Siemens.Automation.CommonServices.ClipboardService;

    using Siemens.Automation.Basics;

    using Interfaces;

    using Common;


    /// <summary>
    /// GenericCatalog library implementation of ICatalogEntry for IDisplayItem.
    /// </summary>
    internal sealed class CatalogItemEntry : ICatalogEntry, System.IServiceProvider, IClipboardSource
    {
        #region fields and constructor

        /// <summary>
        /// Source of the id, properties, sub-items and change events. Nothing is cached, so every
        /// read reflects the item's current state.
        /// </summary>
        private readonly IDisplayItem m_Item;
        private readonly TargetMeta m_TargetMeta;
        private System.EventHandler<System.EventArgs> m_EntryChanged;

        public CatalogItemEntry(IDisplayItem item, TargetMeta targetMeta)
        {
            m_Item = item;
            m_TargetMeta = targetMeta;
        }

        #endregion

        #region interface methods

        /// <summary>
        /// Get drag and drop data of catalog entries as string.
        /// </summary>
        /// <param name="clipboardObject">Object from clipboard.</param>
        /// <param name="contextObject">Need TargetMeta to extract ID.</param>
        /// <returns>The catalog entry ID, or null.</returns>
        public static string TryResolveClipboardData(object clipboardObject, System.IServiceProvider contextObject)
        {
            // Rejects anything that is not a generic formattable tagged with this class's full
            // type name, or that carries no data.
            var obj = clipboardObject as GenericClipboardFormattable;
            if (obj != null && obj.Type == typeof(CatalogItemEntry).FullName && obj.Data != null)
            {
                // Splits at the first colon only, so an id that contains colons stays intact:
                // "T1:a:b" gives "T1" and "a:b". Data without any colon yields a single part and
                // is rejected below.
                var s = obj.Data.Split(new char[] { ':' }, 2);
                var targetMeta = Tools.GetService<ITargetMeta>(contextObject);
                // The prefix must equal the current target's name. Data from another target, or a
                // context without an ITargetMeta service, returns null.
                if (s.Length == 2 && targetMeta != null && s[0] == targetMeta.Name)
                {
                    return s[1];
                }
            }

            return null;
        }

        /// <summary>
        /// Answers only for IClipboardSource, returning this entry; any other service type gives
        /// null.
        /// </summary>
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
            get { return m_Item.Id; }
        }

        public string TargetName
        {
            get { return m_TargetMeta.Name; }
        }

        public MultiLanguageString Name
        {
            get
            {
                return Tools.ConvertToMLS(m_Item.GetPropertyValue(801));
            }
        }

        public string ToolTipText
        {
            get
            {
                return Tools.ConvertToString(m_Item.GetPropertyValue(802));
            }
        }

        public string HelpReference
        {
            get
            {
                // A missing property gives null instead of throwing; any other value is turned
                // into text with ToString.
                return m_Item.GetPropertyValue(805)?.ToString();
            }
        }

        public string HelpId
        {
            get
            {
                return m_Item.GetPropertyValue(806)?.ToString();
            }
        }

        public ImageResource Icon
        {
            get
            {
                // An explicit image property wins. A fallback is looked up only when that property
                // is absent or is not an ImageResource.
                var imageResource = m_Item.GetPropertyValue(804) as ImageResource;
                if (imageResource == null)
                {
                    // fall back to the folder or type icon
                    var typeId = m_Item.TypeId;
                    // Type id 0 takes the fixed folder icon id, and any other type id asks
                    // TargetMeta for its icon id. A null answer leaves the icon null.
                    string iconId = typeId == 0 ?
                        "IconCatalogFolder" :
                        TargetMeta.GetTypeIconId(typeId);
                    if (iconId != null)
                    {
                        imageResource = m_TargetMeta.GetImageResource(iconId);
                    }
                }
                return imageResource;
            }
        }

        public string IconName
        {
            get
            {
                return m_Item.GetPropertyValue(809) as string;
            }
        }

        /// <summary>
        /// Occurs when catalog entry has changed.
        /// </summary>
        public event System.EventHandler<System.EventArgs> EntryChangedEvent
        {
            add
            {
                // The item's change event is hooked only when EventHelper.AddListener returns
                // true, and it is unhooked under the matching RemoveListener result. This keeps
                // the item subscription paired with this entry's own listeners.
                if (EventHelper.AddListener(ref m_EntryChanged, value))
                {
                    m_Item.ObjectChangedEvent += this.Item_ObjectChangedEvent;
                }
            }
            remove
            {
                if (EventHelper.RemoveListener(ref m_EntryChanged, value))
                {
                    m_Item.ObjectChangedEvent -= this.Item_ObjectChangedEvent;
                }
            }
        }

        /// <summary>
        /// A null sub-item collection maps to null, not to an empty collection. Otherwise the
        /// sub-items are wrapped with the same TargetMeta.
        /// </summary>
        public ICollection<ICatalogEntry> GetSubEntries()
        {
            var subItems = m_Item.GetSubItems();
            if (subItems == null)
            {
                return null;
            }
            return new CatalogItemCollection(subItems, m_TargetMeta);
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

        /// <summary>
        /// Dragging publishes the same data as copying and always reports a copy effect, in line
        /// with cutting being unavailable.
        /// </summary>
        DragDropEffects IClipboardSource.DoBeginDrag(IFormatterCache formatterCache)
        {
            ProvideClipboardData(formatterCache);
            return DragDropEffects.Copy;
        }

        void IClipboardSource.ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            // byRef is ignored; the data is always the target-qualified id.
            ProvideClipboardData(formatterCache);
        }

        void IClipboardSource.ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            //not cutable
        }
        #endregion

        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            // Builds "TargetName:Id", the format that TryResolveClipboardData parses back, so the
            // two must change together. For target "T1" and id "42" the data is "T1:42". The role
            // passed is DoBeginDrag even for plain copies.
            var obj = new GenericClipboardFormattable(typeof(CatalogItemEntry).FullName, TargetName + ":" + Id);
            CopyHelper.ProvideClipboardData(formatterCache, obj, ClipboardObjectRoles.DoBeginDrag);
        }

        #region private methods

        /// <summary>
        /// Handle change events of the object.
        /// </summary>
        private void Item_ObjectChangedEvent(object sender, System.EventArgs e)
        {
            if (m_EntryChanged != null)
            {
                // Re-raised with this entry as sender and empty args; the item's original args are
                // dropped.
                m_EntryChanged(this, System.EventArgs.Empty);
            }
        }

        #endregion
    }
}
