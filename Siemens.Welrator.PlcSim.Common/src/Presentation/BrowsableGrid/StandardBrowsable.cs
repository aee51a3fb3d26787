using SieImage = Siemens.Automation.Basics.ImageResource;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;


namespace Siemens.Welrator.PlcSim.Common.Presentation.BrowsableGrid
{
    /// <summary>
    /// Helper class for implementing generic browsable classes.
    /// </summary>
    public class StandardBrowsable : IBrowsable, IBrowsableTypeInfo
    {
        /// <summary>
        /// Name of the attribute to be used as name/caption of this browsable.
        /// </summary>
        private readonly string NameOfNameAttribute;

        /// <summary>
        /// The icon associated with this browsable instance.
        /// </summary>
        private readonly SieImage Icon;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardBrowsable" /> class.
        /// </summary>
        /// <param name="nameOfNameAttribute">Name of the attribute to be used as name/caption of this browsable.</param>
        /// <param name="icon">The icon associated with this browsable instance.</param>
        public StandardBrowsable(string nameOfNameAttribute, SieImage icon = null)
        {
            // Stored as given. BrowsableGridRow passes "RowId" as the name attribute.
            NameOfNameAttribute = nameOfNameAttribute;
            Icon = icon;
        }

        /// <summary>
        /// Gets the associated browsable type.
        /// </summary>
        public IBrowsableTypeInfo GetBrowsableType()
        {
            // Each instance is its own type info, so type-level data such as the icon can differ
            // per instance.
            return this;
        }

        /// <summary>
        /// Gets a related collection for this browsable.
        /// </summary>
        public virtual IBrowsableCollection GetRelatedObjects(string[] relationNames, IBrowsingFilter filter, IBrowsingSorter sorter, string[] preloadAttributes, BrowsableCollectionBehavior collectionBehavior)
        {
            // No relations by default. BrowsableGridRow.Children turns this null into an empty
            // sequence.
            return null;
        }

        /// <summary>
        /// Gets the fully qualified name of the browsable type.
        /// </summary>
        public string TypeName { get { return GetType().FullName; } }

        /// <summary>
        /// Gets an array of base type infos for this browsable type.
        /// </summary>
        public virtual IBrowsableTypeInfo[] GetBaseTypes()
        {
            // A new empty array on each call; no base types are reported.
            return new IBrowsableTypeInfo[0];
        }

        /// <summary>
        /// Gets the name of the browsable's attribute that can be used as name/caption.
        /// </summary>
        public string GetNameOfNameAttribute() => NameOfNameAttribute;

        /// <summary>
        /// Gets the localized name of the type (in singular or plural).
        /// </summary>
        public MultiLanguageString GetLocalizedTypeName(bool plural) => new MultiLanguageString(GetType().FullName);

        /// <summary>
        /// Gets the localized name of the specified attribute.
        /// </summary>
        public MultiLanguageString GetLocalizedAttributeName(string attributeName) => new MultiLanguageString(attributeName);

        /// <summary>
        /// Gets an instance of <see cref="SieImage"/> that identifies this type.
        /// </summary>
        public virtual SieImage GetIcon() => Icon;

        /// <summary>
        /// Gets a value indicating whether this object is a link.
        /// </summary>
        public virtual bool IsLink => false;

        /// <summary>
        /// Gets a value indicating whether this instance represents a deleted object.
        /// </summary>
        public virtual bool IsDeleted => false;

        /// <summary>
        /// Gets a value indicating whether multi relation queries are supported.
        /// </summary>
        public virtual bool SupportsMultiRelationQuery => false;
    }
}
