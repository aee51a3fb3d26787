namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Extensions;
    using Siemens.Welrator.Hwcn;
    using Siemens.Welrator.Lang;
    using Siemens.Welrator.Lang.ProgUnit.DOLExternal;
    using Siemens.Welrator.Lang.ProgUnit.DOLInternal;
    using Siemens.Welrator.PlcLanguages;
    using Siemens.Welrator.PlcLanguages.BlockLogic;
    using Siemens.Welrator.PlcLanguages.SplTagService;
    using Siemens.Welrator.PlcLanguages.Utilities.Toolbox.Extensions;
    using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
    using Siemens.Automation.DomainServices;

    /// <summary>
    /// Class representing a SPL tag table.
    /// </summary>
    internal class SplTagTableObject : ITiaObject
    {
        #region Private Constants

        /// <summary>
        /// TagService documentation key.
        /// </summary>
        private const string SplTagService = "Siemens.Welrator.PlcLanguages.SplTagService";

        #endregion

        #region Private Fields

        /// <summary>
        /// m_TagTableCoreAttributes object.
        /// </summary>
        private ICoreAttributes m_TagTableCoreAttributes;

        /// <summary>
        /// object selector.
        /// </summary>
        private string m_ObjectSelector;

        /// <summary>
        /// m_TagTableCoreObject object.
        /// </summary>
        private ICoreObject m_TagTableCoreObject;

        /// <summary>
        /// TagService object.
        /// </summary>
        private ISplTagService m_TagService;

        /// <summary>
        /// a dictionary holds all the attribute methods.
        /// </summary>
        private Dictionary<string, Func<ITiaObjectAttribute>> m_attributeFunctions = new Dictionary<string, Func<ITiaObjectAttribute>>();

        /// <summary>
        /// a dictionary holds the boolean attribute properties.
        /// </summary>
        private readonly Dictionary<string, Func<bool>> m_AttributeProperties = new Dictionary<string, Func<bool>>();

        /// <summary>
        /// m_PlcCoreObject object.
        /// </summary>
        private ICoreObject m_PlcObject;

        /// <summary>
        /// SplPlcObject object.
        /// </summary>
        private SplPlcObject m_splPlcObject;
        #endregion

        #region Private Properties

        /// <summary>
        /// m_PlcCoreAttributes object.
        /// </summary>
        private ICoreAttributes m_PlcCoreAttributes;

        #endregion

        #region Service Extensions
        /// <summary>
        /// Instance of Core Extension Service Facade
        /// </summary>
        private readonly ICoreExtensionServiceFacade m_Services;
        #endregion

        /// <summary>
        /// Initializes a new instance of the tag table class.
        /// </summary>
        /// <param name="tagTableBrowsable">A browsable object.</param>
        /// <param name="objectSelector">Object selector type.</param>
        /// <param name="isChildrenRequired">Is childrens requred for the tagtable object?</param>
        public SplTagTableObject(IBrowsable tagTableBrowsable, string objectSelector, bool isChildrenRequired)
        {
            // Every tag table starts as executable; callers can clear this later through the
            // public setter.
            IsExecutable = true;
            this.m_ObjectSelector = objectSelector;
            // The browsable must also be an ICoreObject, or this cast throws InvalidCastException.
            this.m_TagTableCoreObject = (ICoreObject)tagTableBrowsable;
            this.m_TagTableCoreAttributes = this.m_TagTableCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
            // The tag service is reached through the working context of the tag table itself and
            // loaded by the SplTagService key.
            var workingCxtProvider = (this.m_TagTableCoreObject as IServiceProvider)?.GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider;
            this.m_TagService = (ISplTagService)workingCxtProvider.WorkingContext.DlcManager.Load(SplTagService);

            // The owning PLC is resolved once here. Both PlcName and ParentObject read from this
            // object.
            this.m_PlcObject = this.m_TagTableCoreObject.GetTarget();
            this.m_PlcCoreAttributes = this.m_PlcObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
            this.HasChildren = isChildrenRequired;

            // Children are built only on request. Without the flag, Children stays null rather
            // than empty, and HasChildren mirrors the flag, not whether any tags exist.
            if (isChildrenRequired)
            {
                this.LoadChildren();
            }

            // Registers the attribute getters once for this instance. Running the Add calls a
            // second time would throw on the duplicate keys.
            if (m_attributeFunctions.Count == 0)
            {
                this.LoadAttributeMethods();
            }
            // The unit getter reads m_Services only when it is invoked through GetAttribute, so
            // assigning it after registration still comes before any use.
            m_Services = CoreExtensionFacade.Instance;
        }

        /// <summary>
        /// Gets a value indicating whether the object has children.
        /// </summary>
        public bool HasChildren { get; private set; }

        /// <summary>
        /// Gets the object id.
        /// </summary>
        public string Id
        {
            get { return this.m_TagTableCoreObject.Id.ToString(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the object has is exectuable.
        /// </summary>
        public bool IsExecutable { get; set; }

        /// <summary>
        /// Gets the tag table name.
        /// </summary>
        public string Name
        {
            get { return this.m_TagTableCoreAttributes.Name; }
        }

        /// <summary>
        /// Gets the object type in string format.
        /// </summary>
        public string Type
        {
            get
            {
                // Reports the runtime class name of the language-level object behind the tag
                // table.
                return this.m_TagTableCoreObject.GetIECPLObject().GetType().ToString();
            }
        }

        /// <summary>
        /// Gets the parent object.
        /// </summary>
        public ITiaObject ParentObject
        {
            get
            {
                // Each access builds a new SplPlcObject and refreshes the cached PLC attributes,
                // so two reads never return the same reference.
                this.m_splPlcObject = new SplPlcObject((IBrowsable)this.m_PlcObject);
                this.m_PlcCoreAttributes = this.m_PlcObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
                return this.m_splPlcObject;
            }
        }
        /// <summary>
        /// Returns a list of tia object attrbutes for the particular tia object.
        /// </summary>
        /// <returns>List of string values.</returns>
        public IList<ITiaObjectAttribute> GetAllAttributes()
        {
            return null;
        }

        /// <summary>
        /// Gets the childrens array.
        /// </summary>
        public List<ITiaObject> Children { get; private set; }

        /// <summary>
        /// Gets the readonly property of tagtable.
        /// </summary>
        public bool IsReadonly
        {
            get
            {
                // This is the read-only state of the whole language object. It is separate from
                // the metadata flag that IsNameReadOnly checks for the name alone.
                return this.m_TagTableCoreObject.GetIECPLObject().IsReadOnly;
            }
        }

        /// <summary>
        /// Gets the tia object attribute for the provided attribute id.
        /// </summary>
        /// <param name="attributeId">The attribute Id.</param>
        /// <returns> ITiaObjectAttribute instance.</returns>
        public ITiaObjectAttribute GetAttribute(string attributeId)
        {
            // An unknown id throws KeyNotFoundException. The keys are the four registered in
            // LoadAttributeMethods: Name, TargetName, PlcName and Unit.
            return this.m_attributeFunctions[attributeId].Invoke();
        }
        /// <summary>
        /// Gets the attributes for multiple attributes.
        /// </summary>
        /// <param name="attributes">Attribute list.</param>
        /// <returns>Attribute objects.</returns>
        public IList<ITiaObjectAttribute> GetAttributes(IList<string> attributes)
        {
            return null;
        }

        /// <summary>
        /// Returns a boolean value for a bool property. Checks if the property is attached or not.
        /// </summary>
        /// <param name="attributeId">Attribute Id.</param>
        /// <returns>True/False.</returns>
        public bool GetAttributeValue(string attributeId)
        {
            // An id without a registered property yields false instead of throwing.
            return m_AttributeProperties.ContainsKey(attributeId) && m_AttributeProperties[attributeId].Invoke();
        }

        /// <summary>
        /// Load the child tag objects.
        /// </summary>
        private void LoadChildren()
        {
            this.Children = new List<ITiaObject>();
            IEnumerable<IBLTag> childObjects = null;

            // Selectors are matched ordinally and case-sensitively against the enum names. The
            // Tags and Constants selectors differ only in which flag they pass to GetTags.
            if (string.Compare(m_ObjectSelector, SplObjectSelector.PLCTagTable_Tags.ToString(), StringComparison.Ordinal) == 0)
            {
                childObjects = this.m_TagService.GetTags(this.m_TagTableCoreObject, true, false, false);
            }
            else if (string.Compare(m_ObjectSelector, SplObjectSelector.PLCTagTable_Constants.ToString(), StringComparison.Ordinal) == 0)
            {
                childObjects = this.m_TagService.GetTags(this.m_TagTableCoreObject, false, true, false);
            }

            // Any other selector leaves Children as an empty list, not null.
            if (childObjects == null)
            {
                return;
            }

            foreach (var tagObject in childObjects)
            {
                // Each child tag keeps this table as its parent.
                this.Children.Add(new SplTagObject(tagObject, this));
            }
        }

        /// <summary>
        /// Loads the object attributes.
        /// </summary>
        private void LoadAttributeMethods()
        {
            this.m_attributeFunctions.Add(SplObjectAttributes.Name.ToString(), this.GetNameAttribute);
            // TargetName shares the Name getter, so the returned attribute's Name field reads
            // "Name" for both ids.
            this.m_attributeFunctions.Add(SplObjectAttributes.TargetName.ToString(), this.GetNameAttribute);
            this.m_attributeFunctions.Add(SplObjectAttributes.PlcName.ToString(), this.GetPlcNameAttribute);
            this.m_attributeFunctions.Add(SplObjectAttributes.Unit.ToString(), this.GetSoftwareUnitAttribute);
        }

        /// <summary>
        /// Extracting the Name attribute of current object.
        /// </summary>
        /// <returns>TiaObjectAttrbute.</returns>
        private ITiaObjectAttribute GetNameAttribute()
        {
            // IsChangable is the inverse of the metadata read-only flag. Building this attribute
            // throws if the object offers no property container.
            return new SplObjectAttribute()
            {
                IsChangable = !this.IsNameReadOnly(),
                Value = this.Name,
                Name = SplObjectAttributes.Name.ToString()
            };
        }

        /// <summary>
        /// Extracting the PlcName attribute of current object.
        /// </summary>
        /// <returns>TiaObjectAttrbute.</returns>
        private ITiaObjectAttribute GetPlcNameAttribute()
        {
            // IsChangable stays null for the PLC name.
            return new SplObjectAttribute()
            {
                Value = this.m_PlcCoreAttributes.Name,
                Name = SplObjectAttributes.PlcName.ToString()
            };
        }

        /// <summary>
        /// Returns the unit attribute for the current Object.
        /// </summary>
        /// <returns>Unit Attribute.</returns>
        private ITiaObjectAttribute GetSoftwareUnitAttribute()
        {
            SplObjectAttribute applicationUnitAttribute = new SplObjectAttribute();
            applicationUnitAttribute.Name = SplObjectAttributes.Unit.ToString();
            // If there is no unit service or no unit, Value is null rather than an empty string.
            var unitService = m_Services.GetUnitService<ISplSwUnitCodeElement>(m_TagTableCoreObject);
            applicationUnitAttribute.Value = unitService?.Unit?.Name;

            return applicationUnitAttribute;

        }
        /// <summary>
        /// Returns true if the name property is read-only, given by metadata
        /// </summary>
        /// <returns>True if the name is read-only.</returns>
        private bool IsNameReadOnly()
        {
            var propertyContainer = (IPropertyContainer)ServiceProviderHelper.AccessService(this.m_TagTableCoreObject, typeof(IPropertyContainer));
            if (propertyContainer == null)
            {
                // A missing container is reported as invalid data rather than treated as writable.
                throw new System.IO.InvalidDataException("propertyContainer");
            }
            // A name property absent from the metadata counts as writable. Only an entry that is
            // present and marked ReadOnly makes the name read-only.
            return propertyContainer.Properties.Contains(@"Siemens.Automation.DomainServices.IBLTagTable.Name")
                && propertyContainer[@"Siemens.Automation.DomainServices.IBLTagTable.Name"].ReadOnly;
        }
    }
}
