using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.CommonServices.ClipboardService;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.UI.Controls;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
    /// <summary>
    /// Represents a IL in the complete instruction library
    /// </summary>
    internal class DcbLibType : IDomainGridObject, IComparable<DcbLibType>, IServiceProvider, IClipboardSource, IObjectInfo
    {
        private readonly DcbLibFamily                 m_Parent;
        private readonly OrganizationUnitParams       m_Params;
        private          string                       m_Name;
        /// <summary>
        /// Keyed by pin name. A second pin with the same name makes Dictionary.Add throw
        /// ArgumentException in the constructor.
        /// </summary>
        private readonly Dictionary<string, DcbLibPinType> m_Pins = new Dictionary<string, DcbLibPinType>();
        private          MultiLanguageString          m_Comment = new MultiLanguageString("");
        /// <summary>
        /// Stays null until SetTooltipId is called. Before that, GetCascadedTooltip and the
        /// OhlHelpId property return null.
        /// </summary>
        private          string                       m_TooltipHelpId;
        private readonly ImageResource                m_Icon;

        private readonly uint        m_Id;
        private readonly uint        m_HelpId;
        private const    uint        s_HelpOffset = 0x101001;
        /// <summary>
        /// Every generic pin bundle gets this minimum count, regardless of its size.
        /// </summary>
        private const    int         s_DefaultMinGenericPinCount = 2;

        #region Properties
        /// <summary>
        /// Gets a value indicating the parent folder.
        /// </summary>
        public DcbLibFamily Parent
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Gets / sets the name of the parameter.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Gets / sets the description in multiple languages.
        /// </summary>
        public MultiLanguageString Comment
        {
            get { return m_Comment; }
            set { m_Comment = value; }
        }

        /// <summary>
        /// Provides information about the IL
        /// </summary>
        public OrganizationUnitParams Params
        {
            get { return m_Params; }
        }

        /// <summary>
        /// Gets the icon of the parameter.
        /// </summary>
        public ImageResource Icon
        {
            get { return m_Icon; }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Constructs a new instance of this class.
        /// </summary>
        public DcbLibType(DcbType dcbType, DcbLibFamily parent)
        {
            // Builds the grid parameters from the block type: display attributes, target
            // attributes keyed by name, and the pin list.
            m_Parent = parent;

            // parameter overview stores parameter info
            // The params describe a function block type by its object attributes and IO variables;
            // the body stays null, which keeps the type's own body on an update.
            m_Params = new OrganizationUnitParams(DomainObjectIds.FunctionBlock.Type);

            m_Name = dcbType.Name;
            m_Id = dcbType.Id;
            m_HelpId = s_HelpOffset;
            m_HelpId += m_Id;

            if (dcbType.Comment != null)
            {
                m_Comment = dcbType.Comment;
            }

            Dictionary<int, Object>     attributes = new Dictionary<int, Object>();
            Dictionary<string, Object>  targetAttributes;
            List<ObjectParams>          iosExceptGenericMultiPorts;

            // A library always records its version. The library name is recorded only for
            // non-standard libraries, so standard-library blocks show none.
            if (null != parent.Folder.Library)
            {
                String version = LibraryHelpers.GetFormattedVersionString(parent.Folder.Library.OaDescriptor);
                attributes.Add(DomainObjectIds.FunctionBlock.Attributes.Version, version);

                if (!parent.Folder.Library.OaDescriptor.IsStandardLibrary)
                {
                    String libName = parent.Folder.Library.OaDescriptor.DisplayName;
                    attributes.Add(DomainObjectIds.FunctionBlock.Attributes.Author, libName);
                }
            }

            attributes.Add(DomainObjectIds.FunctionBlock.Attributes.CommentDictionary, m_Comment);

            // Unlocalized stuff!
            attributes.Add(DomainObjectIds.FunctionBlock.Attributes.Name, m_Name);
            attributes.Add(DomainObjectIds.FunctionBlock.Attributes.Family, parent.Folder.Name);

            m_Params.Attributes = attributes;

            targetAttributes = new Dictionary<string, Object>();
            targetAttributes.Add("DccBlockTypeId", m_Id);
            targetAttributes.Add("DccBlockTypeXml", dcbType.XmlDescription.ToString());
            // The library is read here without a null check, so construction requires
            // parent.Folder.Library to be set.
            targetAttributes.Add("LibraryName", parent.Folder.Library.OaDescriptor.LibraryName);

            // RetainMemorySize is present only when the block type defines it, so readers must
            // check for the key. IsOnlineInsertable is always present.
            if (dcbType.RetainMemorySize.HasValue)
            {
                targetAttributes.Add("RetainMemorySize", dcbType.RetainMemorySize.Value);
            }
            targetAttributes.Add("IsOnlineInsertable", dcbType.IsOnlineInsertable);

            SetNotUsedAttributesForCompatibilityWithV15(parent, targetAttributes);

            m_Params.TargetAttributes = targetAttributes;

            iosExceptGenericMultiPorts = new List<ObjectParams>();

            // add variables to parameter overview
            bool             foundGenericMultiPort = false;
            IOVariableParams lastGenericMultiPort = null;
            int              genericMultiPortBundleSize = 0;
            
            // Pins are walked in declared order because a generic multiport bundle is detected as
            // a run of consecutive pins. The parser sets foundGenericMultiPort through ref and may
            // return null for pins inside a run.
            foreach (DcbPin dcbPin in dcbType.Pins)
            {
                DcbLibPinType pin = DcbLibPinType.ParseIOVariableIfNecessary(dcbPin, ref foundGenericMultiPort);

                if (foundGenericMultiPort)
                {
                    if (null != pin)
                    {
                        lastGenericMultiPort = pin.IOVariableParams;
                    }
                    // Every pin in a run counts toward the bundle, including pins the parser
                    // returns as null. Only the last non-null one receives the count.
                    genericMultiPortBundleSize++;
                }

                // The last few Patterns store the bundled generic IOs at the end of type port list now
                // Whenever a new pattern is found or the sequence type has changed we need to store the informations in the port
                if (!foundGenericMultiPort && null != lastGenericMultiPort)
                {
                    // When the run ends, its size is stored on the last generic port before the
                    // current pin is added. Example: for pins A, G1, G2, G3, B, where G1 to G3
                    // form a run, a size of 3 is stored on G3 while B is processed.
                    FinalizeGenericPinInfo(lastGenericMultiPort, genericMultiPortBundleSize);
                    genericMultiPortBundleSize = 0;
                    lastGenericMultiPort       = null;
                }

                if (null != pin)
                {
                    iosExceptGenericMultiPorts.Add(pin.IOVariableParams);
                    m_Pins.Add(pin.Name, pin);
                }
            }

            // A run that reaches the end of the pin list has no following pin to close it, so it
            // is finalized here.
            if (foundGenericMultiPort && null != lastGenericMultiPort)
            {
                FinalizeGenericPinInfo(lastGenericMultiPort, genericMultiPortBundleSize);
            }

            // A block type's pins are its inputs, then its outputs (044 refuses an input behind an output), where a
            // library may list an input after its outputs: the inputs go first, each section in declared order.
            m_Params.IOVariables = iosExceptGenericMultiPorts.OrderBy(io => !SectionType.spInput.Equals(io[DomainObjectIds.IOVariable.Attributes.SectionType])).ToList();
        }
        #endregion

        private static void FinalizeGenericPinInfo(IOVariableParams ioParamsToStoreInfoIn, int genericPinBundleSize)
        {
            ioParamsToStoreInfoIn.Attributes.Add(DomainObjectIds.IOVariable.Attributes.MinInstanceCount, s_DefaultMinGenericPinCount );
            ioParamsToStoreInfoIn.Attributes.Add(DomainObjectIds.IOVariable.Attributes.MaxInstanceCount, genericPinBundleSize);
        }

        /// <summary>
        /// Must be called before the row has any help link. Each call replaces the stored id.
        /// </summary>
        public string SetTooltipId(string toolTipFile)
        {
            m_TooltipHelpId = "oh-hlp:" + toolTipFile + "/" + m_HelpId;
            return m_TooltipHelpId;
        }

        public DcbLibPinType GetPinType(string name)
        {
            if (m_Pins.ContainsKey(name))
            {
                return m_Pins[name];
            }

            return null;
        }

        /// <summary>
        /// string.CompareTo uses the current culture, so sort order can differ between UI
        /// languages. A null Name throws.
        /// </summary>
        public int CompareTo(DcbLibType other)
        {
            Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.Argument.VerifyNotNull(other, "other");
            return m_Name.CompareTo(other.Name);
        }

        #region IDomainGridObject Members
        /// <summary>
        /// Deletion is not supported for this ol type
        /// </summary>
        public void Delete()
        {
        }

        /// <summary>
        /// returns the OK error state
        /// </summary>
        public long ErrorState
        {
            get { return (long)ResultCode.OK; }
        }

        /// <summary>
        /// Gets a value indicating the value of the given attribute.
        /// </summary>
        /// <param name="attributeId">The identifier of the attribute.</param>
        /// <returns>The value of the attribute.</returns>
        public object GetAttribute(string attributeId)
        {
            // Keep these ids in step with GetAttributeType. An unknown id gives a null value typed
            // as string.
            switch (attributeId)
            {
                case "Image":
                    return Icon;
                case "Name":
                    return Name;
                case "Description":
                    return Comment;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the state of the attribute. Sleeping implies editable. Useful for mandatory attributes.
        /// </summary>
        public virtual long GetAttributeState(string attributeId)
        {
            return 0;
        }

        /// <summary>
        /// Gets the type of the specified attribute.
        /// </summary>
        /// <param name="attributeId">The identifier of the attribute.</param>
        /// <returns>The type of the attribute value.</returns>
        public Type GetAttributeType(string attributeId)
        {
            switch (attributeId)
            {
                case "Image":
                    return typeof(ImageResource);
                case "Name":
                    return typeof(string);
                case "Description":
                    return typeof(MultiLanguageString);
                default:
                    return typeof(string);
            }
        }

        /// <summary>
        /// Gets a string with a cascaded tooltip. The tooltip is a normal string, NLS is not supported. 
        /// You can cascade multiple strings with:
        /// "&lt;TEXT1&gt;&lt;refid1&gt;&lt;TEXT2&gt;&lt;TEXT3&gt;&lt;refid2&gt;&lt;TEXT4&gt;".
        /// Each string that ends with '&lt;refid&gt;' is a normal string as well as the string at the end, 
        /// i.e. all text that does not end with '&lt;refid&gt;' is a normal string. You can idenify a string without
        /// refid by ends with '&lt;/refid&gt;'. Remind that no blank is needed. A cascaded tooltip is        
        /// implemented since the control tree is now limited to 256 columns.
        /// Unfortunately cascaded tooltips are not supported by the grid. The topics "LL_Control_NumberedGrid_csharp"
        /// and "LL_Control_CoordinateGrid_csharp" are assuming cascaded tooltips, i.e. if you create a tooltip e.g
        /// "Name&lt;toolname&gt;Description&lt;tooldesc&gt;" you will get ANSI as "toolname" and "Description"
        /// as "tooldesce". If you use such a tooltip within a grid you will get the full strings instead.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>The cascaded tooltip.</returns>
        public virtual string GetCascadedTooltip(string attributeId)
        {
            // Returns the help link from SetTooltipId for every attribute id, not the cascaded
            // format described above.
            return m_TooltipHelpId;
        }

        /// <summary>
        /// Gets a value indicating the children of the specified policy context.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <param name="domainGridContext">If the value is <c>null</c>, children of the domain objects view root
        /// are returned.</param>
        /// <returns>
        /// The children of the given policy.
        /// </returns>
        public IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
        {
            return null;
        }

        /// <summary>
        /// Gets the set value of a attribute.
        /// </summary>
        /// <param name="attributeId">The id of the attribute.</param>
        /// <returns>The value of the attribute.</returns>
        public virtual string GetStringAttribute(string attributeId)
        {
            string returnValue = String.Empty;
            // Only "Name" has a string value; every other id gives null.
            if (attributeId == "Name")
            {
                returnValue = Name;
            }
            else
            {
                returnValue = null;
            }

            return returnValue;
        }

        /// <summary>
        /// Gets a value indicating the supported attribute values.
        /// </summary>
        /// <param name="attributeId">The attribute identifier.</param>
        /// <returns>The supported attribute values for a attribute id.</returns>
        public virtual IList GetSupportedAttributeValues(string attributeId)
        {
            return null;
        }

        /// <summary>
        /// Gets a value indicating the tooltip for a specified attribute.
        /// </summary>
        /// <param name="attributeId">The attribute identifier.</param>
        /// <returns>Will always be the Description of the IL</returns>
        public string GetTooltip(string attributeId)
        {
            // The same text is returned for every attribute id. This throws NullReferenceException
            // if Comment was set to null through the setter; the constructor never leaves it null.
            return Comment.ToString();
        }

        /// <summary>
        /// Gets a value indicating the unique id of the DcbLibType object.
        /// </summary>
        public object Id
        {
            // Row identity is the object reference, so two instances for the same block type are
            // distinct rows.
            get { return this; }
        }

        /// <summary>
        /// Gets a value indicating whether the given attribute can be modified.
        /// </summary>
        /// <param name="attributeId">The attribute identifier.</param>
        /// <returns>
        /// 	<c>True</c> if the attribute is read-only; otherwise, <c>False</c>.
        /// </returns>
        public bool IsAttributeReadOnly(string attributeId)
        {
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the given attribute is supported.
        /// </summary>
        /// <param name="attributeId">The attribute identifier.</param>
        /// <returns>
        /// 	<c>True</c> if the attribute is supported; otherwise, <c>False</c>.
        /// </returns>
        public bool IsAttributeSupported(string attributeId)
        {
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is category.
        /// </summary>
        /// <value>
        /// <c>True</c> if this is a category; otherwise, <c>False</c>.
        /// </value>
        public bool IsCategory
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is an empty row.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is an empty row; otherwise, <c>False</c>.
        /// </value>
        public bool IsEmptyRow
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is read only; otherwise, <c>False</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is root.
        /// </summary>
        /// <value>
        /// <c>True</c> if this instance is root; otherwise, <c>False</c>.
        /// </value>
        public bool IsRoot
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating whether the structure of this instance is read-only.
        /// </summary>
        /// <value>
        /// <c>True</c> if the structure is read-only; otherwise, <c>False</c>.
        /// </value>
        public bool IsStructureReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is structured.
        /// </summary>
        /// <value>
        /// <c>True</c> if the instance is structured; otherwise, <c>False</c>.
        /// </value>
        public bool IsStructured
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating the parent of this instance.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        public IDomainGridObject ParentItem
        {
            get { return m_Parent; }
        }

        /// <summary>
        /// Sets an attribute's value.
        /// If you want to set the value to NULL the method SetAttributeState must also used to set the state to EDITABLE or INODATA.
        /// Setting the value to NULL with the value "sleeping" won't work because in the setter of the grid that attribute's
        /// value won't be set. The setter in the grid only gets called if the parent supports the value that it passed.
        /// </summary>
        /// <param name="attributeId">The identifier of the attribute to set. This argument must not be NULL.</param>
        public void SetAttribute(string attributeId, object value)
        {
        }

        /// <summary>
        /// The implementation must make attribute editable if state is set to EDITABLE or INODATA
        /// </summary>
        public void SetAttributeState(string attributeId, long state)
        {
        }

        /// <summary>
        /// Sets the value of a string.
        /// </summary>
        /// <param name="attributeId">The id of the attribute.</param>
        /// <param name="value">The value of the attribute.</param>
        public virtual void SetStringAttribute(string attributeId, string value)
        {
        }

        /// <summary>
        /// Sets a tooltip for a specified attribute.
        /// </summary>
        /// <param name="attributeId">The attribute identifier.</param>
        /// <param name="tooltipText">The tooltip text.</param>
        public void SetTooltip(string attributeId, string tooltipText)
        {

        }
        #endregion // IDomainGridObject Members

        #region IServiceProvider Members
        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// A service object of type <paramref name="serviceType"/>.
        /// -or-
        /// null if there is no service object of type <paramref name="serviceType"/>.
        /// </returns>
        public object GetService(Type serviceType)
        {
            // Only the clipboard service is exposed; this is how the grid finds copy and drag
            // support.
            if (serviceType == typeof(IClipboardSource))
            {
                return this;
            }
            return null;
        }
        #endregion // IServiceProvider Members

        #region IClipboardSource Members
        /// <summary>
        /// Indicates whether the copy operation is possible.
        /// </summary>
        /// <returns>true, if the clipboard data the object provides can be copied.</returns>
        /// <remarks>This is a dynamic property because it may depend on the current selection.</remarks>
        public bool CanCopy
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates whether the cut operation is possible.
        /// </summary>
        /// <returns>true, if the clipboard data the object provides can be cut.</returns>
        /// <remarks>This is a dynamic property because it may depend on the current selection.</remarks>
        public bool CanCut
        {
            // Cut is never offered; copy and drag only add data.
            get { return false; }
        }

        /// <summary>
        /// Begins a drag&amp;drop operation and exports all required data.
        /// </summary>
        /// <param name="formatterCache">the formatter container.</param>
        public DragDropEffects DoBeginDrag(IFormatterCache formatterCache)
        {
            // Drag writes the same clipboard entry as copy and allows only a copy effect.
            ProvideClipboardData(formatterCache);
            return DragDropEffects.Copy;
        }

        /// <summary>
        /// Provides the clipboard data.
        /// </summary>
        /// <param name="formatterCache">The formatter container.</param>
        /// <param name="byRef">True, if the object is within the binder document.</param>
        public void ProvideCopyData(IFormatterCache formatterCache, bool byRef)
        {
            ProvideClipboardData(formatterCache);
        }

        /// <summary>
        /// Cut is not supported; no data is provided.
        /// </summary>
        /// <param name="formatterCache">The formatter container.</param>
        /// <param name="byRef">True, if the object is within the binder document.</param>
        public void ProvideCutData(IFormatterCache formatterCache, bool byRef)
        {
            //NOP
        }

        private void ProvideClipboardData(IFormatterCache formatterCache)
        {
            // The cache must supply a writable IIndependentFormatter. Otherwise the "as" cast
            // gives null and the next line throws NullReferenceException.
            IIndependentFormatter dataFormatter = formatterCache.GetWritableFormatter(typeof(IIndependentFormatter)) as IIndependentFormatter;
            // Only the block name is carried under the "InstructionLibBlock" format; the data
            // holds no other details of the block type.
            dataFormatter.Add(new GenericClipboardFormattable("InstructionLibBlock", Name), ClipboardObjectRoles.None, null);
        }
        #endregion

        #region IObjectInfo Members

        event EventHandler<EventArgs> IObjectInfo.ObjectChangedEvent
        {
            // Handlers are passed to a sink and not kept here, so this class never raises the
            // event, even when Name or Comment change.
            add 
            {
                Siemens.MC.Drives.Dcc.Common.Utilities.DummyFunctionForSQ.EmptyAddEvent(value);
            }
            remove
            {
                Siemens.MC.Drives.Dcc.Common.Utilities.DummyFunctionForSQ.EmptyRemoveEvent(value); 
            }
        }

        object IObjectInfo.GetPropertyValue(int id)
        {
            switch (id)
            {
                case DomainObjectIds.FunctionBlock.ObjectInfo.Icon:
                    // The icon file is checked on every request, and a new ImageResource is built
                    // each time. Null means this block has no icon file.
                    string fileName = ReadIconNameFromDcbLib(m_Name);
                    if (null != fileName)
                    {
                        return new ImageResource(fileName);
                    }

                    return null;

                case DomainObjectIds.FunctionBlock.ObjectInfo.TooltipHelpId:
                    return m_TooltipHelpId;
            }

            return null;
        }

        private string ReadIconNameFromDcbLib(string blockName)
        {

            string extrasPath = m_Parent.Folder.Library.ExtrasFolderPath;
            if (extrasPath == null)
            {
                // With no extras folder the path becomes relative, such as "icon\<block>.ico", and
                // File.Exists resolves it against the current working directory.
                extrasPath = string.Empty;
            }
            string iconPath = Path.Combine(extrasPath, "icon", blockName + ".ico");

            if (!File.Exists(iconPath))
            {
                return null;
            }

            return iconPath;
        }

        int IObjectInfo.TypeId
        {
            get
            {
                // Always 0; this type reports no distinct type id.
                return 0;
            }
        }

        #endregion

        /// <summary>
        /// These keys are only written into the target attributes; nothing in this class reads them
        /// back. They also require parent.Folder.Library to be set.
        /// </summary>
        private static void SetNotUsedAttributesForCompatibilityWithV15(DcbLibFamily parent, Dictionary<string, object> targetAttributes)
        {
            targetAttributes.Add("LibraryDisplayName", parent.Folder.Library.OaDescriptor.DisplayName);
            targetAttributes.Add("LibraryGuid", parent.Folder.Library.OaDescriptor.Guid);
        }
    }
}
