/*
 * Wraps one program block or data type from the object model so callers can read its name, type,
 * member children and a fixed set of named attributes. The full constructor resolves the block's
 * core attributes, owning controller, language object and property container, then optionally
 * builds member wrappers and registers the attribute getters. GetAttribute and GetAttributeValue
 * look getters up by id. Most getters read one property adapter and derive IsChangable from its
 * ReadOnly and Enable flags, the block's validity and its protection mode. A few walk the parent
 * chain up to the controller and decide availability from the controller's subtype.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Lang.ProgUnit.DOLExternal;
using Siemens.Welrator.Lang.ProgUnit.DOLInternal;
using Siemens.Welrator.PlcLanguages;
using Siemens.Welrator.PlcLanguages.Public.BlockInterface;
using Siemens.Welrator.PlcLanguages.Utilities.Toolbox.Extensions;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainModel;
using Siemens.Welrator.Lang.Blocks.DOLExternal;
using Siemens.Welrator.Lang.Model.Blocks;
using Siemens.Welrator.Lang.Model.Idents;
using Siemens.Welrator.Lang.Model.ProgUnit;
using Siemens.Welrator.Lang.PLInterface;
using Siemens.Welrator.Lang.API.TypeSystem;
using System.Linq;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
   /// <summary>
   /// Adapter from one block core object to the object interface; each instance owns its own getter
   /// tables and child list.
   /// </summary>
   internal class SplBlockObject : ITiaObject
   {
      /// <summary>
      /// Matched by substring against member section names when children are filtered.
      /// </summary>
      private readonly string m_ObjectSelector;
      /// <summary>
      /// Set only by the constructors; the attribute getters read it and its property container on
      /// every call.
      /// </summary>
      private ICoreObject m_BlockCoreObject;
      /// <summary>
      /// Written by both constructors and again by InitIsExecutable, which is the only place the
      /// lighter constructor sets it.
      /// </summary>
      private ICoreAttributes m_BlockCoreAttributes;
      /// <summary>
      /// Owning controller, resolved only by the full constructor; ParentObject and the PlcName
      /// getter read it.
      /// </summary>
      private readonly ICoreObject m_PlcCoreObject;
      private readonly ICoreAttributes m_PlcCoreAttributes;
      private readonly IIECPLObject m_IecplObject;
      /// <summary>
      /// Parent wrapper, created on the first ParentObject read and reused afterwards.
      /// </summary>
      private SplPlcObject m_SplPlcObject;
      private readonly Siemens.Welrator.Lang.API.TypeSystem.BlockClass m_BlockType;
      private readonly IPropertyContainer m_PropertyContainer;
      private readonly ICoreExtensionServiceFacade m_Services;
      /// <summary>
      /// Snapshot of IsValidBlock taken at construction; the lighter constructor leaves it false,
      /// and nearly every IsChangable result requires it.
      /// </summary>
      private readonly bool m_IsValidBlock;
      /// <summary>
      /// When equal to "Comment", this switches GetMemberView to the data view and tells each child
      /// member wrapper to handle comments.
      /// </summary>
      private readonly string m_Property;
      /// <summary>
      /// Attribute id to getter; each getter builds a fresh attribute object on every call.
      /// </summary>
      private readonly Dictionary<string, Func<ITiaObjectAttribute>> m_AttributeFunctions = new Dictionary<string, Func<ITiaObjectAttribute>>();
      /// <summary>
      /// Attribute id to boolean query, read only through GetAttributeValue.
      /// </summary>
      private readonly Dictionary<string, Func<bool>> m_AttributeProperties = new Dictionary<string, Func<bool>>();

      /// <summary>
      /// Full constructor; the order matters because later steps read fields set by earlier ones.
      /// </summary>
      internal SplBlockObject(IBrowsable blockBrowsable, string objectSelector, bool isChildrenRequired, string property, bool SkipNestedChildrens)
      {
         if (blockBrowsable == null)
         {
            // Guards only the null case; a browsable that is not a core object fails at the cast
            // below.
            throw new ArgumentException("Block object can not be null", "blockBrowsable");
         }
         m_ObjectSelector = objectSelector;
         m_BlockCoreObject = (ICoreObject)blockBrowsable;
         m_BlockCoreAttributes = m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
         // The controller is taken from the block's target; PlcName and ParentObject depend on it.
         m_PlcCoreObject = m_BlockCoreObject.GetTarget();
         m_PlcCoreAttributes = m_PlcCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
         m_IecplObject = m_BlockCoreObject.GetIECPLObject();
         // The block class chooses between the data-type child loader and the filtered child
         // loader, and several getters check it.
         m_BlockType = m_IecplObject.Blocktype;
         m_PropertyContainer = m_BlockCoreObject.AccessService<IPropertyContainer>();
         // HasChildren records the request, not whether any members were found.
         HasChildren = isChildrenRequired;
         // Must follow the assignment of m_IecplObject, since IsValidBlock reads it; the value is
         // fixed from here on.
         m_IsValidBlock = IsValidBlock;
         m_Property = property;
         // Runs before the children are loaded and reloads m_BlockCoreAttributes as a side effect.
         InitIsExecutable();
         if (isChildrenRequired)
         {
            // Data types take every member unfiltered; all other block classes filter by the
            // selector.
            if (m_BlockType == Siemens.Welrator.Lang.API.TypeSystem.BlockClass.DataType)
            {
               LoadUDTChildren(SkipNestedChildrens);
            }
            else
            {
               LoadChildren(SkipNestedChildrens);
            }
         }
         // A new instance always has an empty table, so registration runs exactly once; a second
         // run would throw on the duplicate keys.
         if (m_AttributeFunctions.Count == 0)
         {
            LoadAttributeMethods();
         }
         // Assigned last; only the Unit getter reads it, and no getter runs during construction.
         m_Services = CoreExtensionFacade.Instance;
      }

      /// <summary>
      /// Lighter constructor. It loads no children and sets no controller or block type.
      /// m_IsValidBlock stays false, so every IsChangable that requires it comes out false.
      /// </summary>
      internal SplBlockObject(IBrowsable blockBrowsable)
      {
         // Takes the core object directly; the controller, block class, selector and property are
         // left unset.
         m_BlockCoreObject = (ICoreObject)blockBrowsable;
         m_IecplObject = m_BlockCoreObject.GetIECPLObject();
         m_PropertyContainer = m_BlockCoreObject.AccessService<IPropertyContainer>();
         m_Services = CoreExtensionFacade.Instance;
         // Also supplies m_BlockCoreAttributes for this constructor, which the protection and
         // title/comment getters need.
         InitIsExecutable();
         if (m_AttributeFunctions.Count == 0)
         {
            LoadAttributeMethods();
         }
      }

      /// <summary>
      /// Null unless the full constructor was asked for children; otherwise it holds one member
      /// wrapper per accepted member.
      /// </summary>
      public List<ITiaObject> Children { get; private set; }

      public bool HasChildren { get; }

      public ITiaObject ParentObject
      {
         get
         {
            // Wraps the controller on first access and returns the same wrapper afterwards.
            return m_SplPlcObject ??= new SplPlcObject((IBrowsable)m_PlcCoreObject);
         }
      }

      public bool IsExecutable { get; set; }

      /// <summary>
      /// A block counts as valid when it has a language object whose kind is not External.
      /// </summary>
      public bool IsValidBlock
      {
         get
         {
            if (m_IecplObject == null)
            {
               return false;
            }
            return m_IecplObject.Kind != BlockKind.External;
         }

      }

      public bool IsBlockUserKnowHowProtected
      {
         get
         {
            // True only when the protection mode is exactly Standard.
            return m_BlockCoreAttributes.Protection == ProtectionMode.Standard && m_BlockCoreAttributes.Protection != ProtectionMode.StandardWithCommentsAndLabels;
         }
      }

      public string Id
      {
         get
         {
            return m_BlockCoreObject.Id.ToString();
         }
      }

      public string Name
      {
         get
         {
            return m_IecplObject.Name;
         }
      }

      public bool IsReadonly
      {
         get
         {
            return m_IecplObject.IsReadOnly;
         }
      }

      public ITiaObjectAttribute GetAttribute(string attributeId)
      {
         // Unknown ids throw KeyNotFoundException from the dictionary; the getter runs anew on
         // each call, so values reflect the current model.
         return m_AttributeFunctions[attributeId]();
      }

      /// <summary>
      /// The block class (DataBlock, DataType, FB, FC, OB).
      /// </summary>
      public string Type
      {
         get { return m_BlockType.ToString(); }
      }

      public IList<ITiaObjectAttribute> GetAttributes(IList<string> attributes)
      {
         // Keeps the order of the requested ids and throws on the first unknown one.
         return attributes.Select(GetAttribute).ToList();
      }

      public bool GetAttributeValue(string attributeId)
      {
         // Unknown ids, including every id registered only in m_AttributeFunctions, yield false
         // instead of throwing; "LibraryType" is the only id registered here.
         return m_AttributeProperties.ContainsKey(attributeId) && m_AttributeProperties[attributeId].Invoke();
      }

      /// <summary>
      /// Decides IsExecutable from the data block's type string; non-DB blocks are always
      /// executable.
      /// </summary>
      private void InitIsExecutable()
      {
         // Stays empty for non-DB subtypes, and empty contains neither marker, so those blocks
         // come out executable.
         string dIDeviceBlockType = string.Empty;
         m_BlockCoreAttributes = m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
         if (string.Compare(m_BlockCoreAttributes.Subtype, "DB", StringComparison.Ordinal) == 0)
         {
            IGeneralDataBlockSourceData datablockSourceData = m_BlockCoreObject.GetAttributeSet(typeof(IGeneralDataBlockSourceData)) as IGeneralDataBlockSourceData;
            // Null when the source-data attribute set is missing; the null branch below also
            // counts that as executable.
            dIDeviceBlockType = datablockSourceData?.Type.ToString();
         }

         // False only when the type string contains one of the two markers, e.g. a type string
         // containing "OB.SMC.Servo" gives false.
         IsExecutable = dIDeviceBlockType == null || (!dIDeviceBlockType.Contains("OB.SMC.Ipo") && !dIDeviceBlockType.Contains("OB.SMC.Servo"));
      }

      /// <summary>
      /// Builds Children from the member view, keeping members whose section is named in the
      /// selector.
      /// </summary>
      private void LoadChildren(bool SkipNestedChildrens)
      {
         Children = new List<ITiaObject>();
         IEnumerable<IMember> memberView = GetMemberView(SkipNestedChildrens);
         if (memberView != null)
         {
            foreach (IMember member in memberView)
            {
               // Substring match on the section name; the temp selector also admits TempVariable
               // members explicitly.
               if (m_ObjectSelector.Contains(member.Section.ToString()) || (m_ObjectSelector == "CodeBlock_Interface_Temp" && member.Section == Siemens.Welrator.Lang.Model.Idents.Section.TempVariable))
               {
                  // The check does not depend on the member, so for a comment request on a DB
                  // derived from a data type every member is skipped and Children stays empty.
                  if (!IsDataBlockSourceDataIsUdt(out DatablockType generalDataBlockSourceDataBlockType))
                  {
                     // The DB type from the check is passed to the member, together with the
                     // validity snapshot and the comment flag.
                     Children.Add(new SplBlockMember(this, member, m_IsValidBlock, m_Property == "Comment", SkipNestedChildrens, generalDataBlockSourceDataBlockType));
                  }
               }
            }
         }
      }

      /// <summary>
      /// Data types take every member of the view without section filtering and with an Unknown DB
      /// type.
      /// </summary>
      private void LoadUDTChildren(bool SkipNestedChildrens)
      {
         Children = new List<ITiaObject>();
         IEnumerable<IMember> memberView = GetMemberView(SkipNestedChildrens);
         if (memberView != null)
         {
            foreach (IMember member in memberView)
            {
               Children.Add(new SplBlockMember(this, member, m_IsValidBlock, m_Property == "Comment", SkipNestedChildrens, DatablockType.Unknown));
            }
         }
      }

      /// <summary>
      /// Picks the member view; the data view restricted to members is used only when nested
      /// children are not skipped and the property is "Comment".
      /// </summary>
      private IEnumerable<IMember> GetMemberView(bool SkipNestedChildrens)
      {
         if (SkipNestedChildrens)
         {
            // All elements except the root, so the block itself is not listed among its children.
            return MemberViewUtils.CreateMemberStructuralView(m_BlockCoreObject, ViewElements.All ^ ViewElements.Root);
         }
         else if (m_Property == "Comment")
         {
            return MemberViewUtils.CreateMemberDataView(m_BlockCoreObject, ViewElements.OnlyMembers);
         }
         return MemberViewUtils.CreateMemberStructuralView(m_BlockCoreObject, ViewElements.All ^ ViewElements.Root);
      }

      private void LoadAttributeMethods()
      {
         // "Name" and "TargetName" share one getter, so both report an attribute named "Name".
         m_AttributeFunctions.Add("Name", GetNameAttribute);
         m_AttributeFunctions.Add("TargetName", GetNameAttribute);
         m_AttributeFunctions.Add("PlcName", GetPlcNameAttribute);
         m_AttributeFunctions.Add("Unit", GetSoftwareUnitAttribute);
         m_AttributeFunctions.Add("IECCheck", GetAttributeIecCheck);
         m_AttributeFunctions.Add("EnableTagReadback", GetAttributeEnableTagReadback);
         m_AttributeFunctions.Add("OnlyStoreInLoadMemory", GetAttributeOnlyStoreInLoadMemory);
         m_AttributeFunctions.Add("DataBlockWriteProtected", GetAttributeDataBlockWriteProtected);
         m_AttributeFunctions.Add("AutomaticNumbering", GetAutomaticNumberingAttribute);
         m_AttributeFunctions.Add("ManualNumbering", GetManualNumberingAttribute);
         m_AttributeFunctions.Add("MultipleInstanceCapability", IsMultipleInstanceCapabilityPropertyChecked);
         m_AttributeFunctions.Add("DBAccessibleFromOPCUA", IsDBAccessibleFromOPCUAExists);
         m_AttributeFunctions.Add("SetENOAutomatically", IsSetEnoAutomaticallyPropertyChecked);
         m_AttributeFunctions.Add("HandleErrorsWithinBlock", IsHandleErrorsWithinBlockPropertyChecked);
         m_AttributeFunctions.Add("OptimizedBlockAccess", IsOptimizedBlockAccessEnabled);
         m_AttributeFunctions.Add("Title", GetTitle);
         m_AttributeFunctions.Add("Comment", GetComment);
         m_AttributeFunctions.Add("Version", GetVersion);
         m_AttributeFunctions.Add("Family", GetFamily);
         m_AttributeFunctions.Add("Author", GetAuthor);
         m_AttributeFunctions.Add("UserDefinedID", GetUserDefinedId);
         m_AttributeFunctions.Add("DisplayName", GetDisplayName);
         m_AttributeFunctions.Add("AbsoluteAddress", GetAbsoluteAddress);
         m_AttributeFunctions.Add("DataType", GetSubType);
         // The only boolean query; it is reachable through GetAttributeValue, not GetAttribute.
         m_AttributeProperties.Add("LibraryType", IsLibraryType);
      }

      /// <summary>
      /// Returns Value null and IsChangable at its default when the container has no name adapter.
      /// </summary>
      private ITiaObjectAttribute GetNameAttribute()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "Name"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         // Unlike most getters, this ignores block validity and protection and uses only the
         // adapter flags.
         splBlockInstanceAttribute.IsChangable = !propertyAdapter.ReadOnly && propertyAdapter.Enable;
         splBlockInstanceAttribute.Value = m_IecplObject.Name;
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute GetPlcNameAttribute()
      {
         // Reads the controller's name; only the full constructor sets the controller attributes.
         return new SplObjectAttribute
         {
            Name = "PlcName",
            Value = m_PlcCoreAttributes.Name
         };
      }

      private ITiaObjectAttribute GetSoftwareUnitAttribute()
      {
         // Value is null when there is no unit service or no unit assigned.
         SplObjectAttribute splBlockAttribute = new SplObjectAttribute
         {
            Name = "Unit",
            Value = m_Services.GetUnitService<ISplSwUnitCodeElement>(m_BlockCoreObject)?.Unit?.Name
         };
         return splBlockAttribute;
      }

      /// <summary>
      /// Automatic and manual numbering share one adapter and report complementary values.
      /// </summary>
      private ITiaObjectAttribute GetAutomaticNumberingAttribute()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "AutomaticNumbering"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.Renumbering"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         splBlockInstanceAttribute.Value = m_IecplObject.AutoNumber;
         // Changeable when the block is valid, the adapter is not read-only, and it is either
         // enabled or the block has Standard protection; e.g. valid, writable, disabled but
         // Standard-protected gives true.
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute GetManualNumberingAttribute()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "ManualNumbering"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.Renumbering"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         // Inverse of AutoNumber, so exactly one of the two numbering attributes is true.
         splBlockInstanceAttribute.Value = !m_IecplObject.AutoNumber;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute IsMultipleInstanceCapabilityPropertyChecked()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "MultipleInstanceCapability"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.CodeBlock.IExpandoInformationData.MultiinstanceCapability"];
         // The key must be listed in the container's properties before the adapter value is used;
         // otherwise the attribute stays empty.
         if (!m_PropertyContainer.Properties.Contains("PlcLanguages.BlockLogic.CodeBlock.IExpandoInformationData.MultiinstanceCapability"))
         {
            return splBlockInstanceAttribute;
         }
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         // The cast throws if the property value is neither a bool nor null.
         splBlockInstanceAttribute.Value = (bool?)propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      /// <summary>
      /// Reported only for instance-style data blocks: IDB, IDBComfortPanel, IDBGlobal or
      /// TemplateDB.
      /// </summary>
      private ITiaObjectAttribute GetAttributeDataBlockWriteProtected()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "DataBlockWriteProtected"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.DataBlock.IExpandoInformationData.IsWriteProtectedInAS"];
         if (m_BlockType != Siemens.Welrator.Lang.API.TypeSystem.BlockClass.DataBlock)
         {
            return splBlockInstanceAttribute;
         }
         // Null when the language object is not a data block, and null fails every comparison
         // below, so the attribute stays empty.
         DatablockType? datablocktype = (m_IecplObject as IDataBlock)?.DatablockType.Type;
         {
            if (datablocktype != DatablockType.IDB && datablocktype != DatablockType.IDBComfortPanel && datablocktype != DatablockType.IDBGlobal && datablocktype != DatablockType.TemplateDB)
            {
               return splBlockInstanceAttribute;
            }
            if (propertyAdapter == null)
            {
               return splBlockInstanceAttribute;
            }
            splBlockInstanceAttribute.Value = (bool?)propertyAdapter.PropertyValue;
            splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
            return splBlockInstanceAttribute;
         }
      }

      /// <summary>
      /// Same block-class and DB-type gate as the write-protection attribute, using the Unlinked
      /// adapter.
      /// </summary>
      private ITiaObjectAttribute GetAttributeOnlyStoreInLoadMemory()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "OnlyStoreInLoadMemory"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.DataBlock.IExpandoInformationData.Unlinked"];
         if (m_BlockType != Siemens.Welrator.Lang.API.TypeSystem.BlockClass.DataBlock)
         {
            return splBlockInstanceAttribute;
         }
         DatablockType? datablocktype = (m_IecplObject as IDataBlock)?.DatablockType.Type;
         {
            if (datablocktype != DatablockType.IDB && datablocktype != DatablockType.IDBComfortPanel && datablocktype != DatablockType.IDBGlobal && datablocktype != DatablockType.TemplateDB)
            {
               return splBlockInstanceAttribute;
            }
            if (propertyAdapter == null)
            {
               return splBlockInstanceAttribute;
            }
            splBlockInstanceAttribute.Value = (bool?)propertyAdapter.PropertyValue;
            splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
            return splBlockInstanceAttribute;
         }
      }

      private ITiaObjectAttribute GetAttributeEnableTagReadback()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "EnableTagReadback"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.EnableVariableReadback"];
         // Empty when there is no adapter or the language object reports the feature as
         // unsupported.
         if (propertyAdapter == null || !m_IecplObject.IsSupported(true))
         {
            return splBlockInstanceAttribute;
         }
         splBlockInstanceAttribute.Value = (bool?)propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      /// <summary>
      /// Reads the IEC check setting from a block attribute rather than from the adapter value.
      /// </summary>
      private ITiaObjectAttribute GetAttributeIecCheck()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "IECCheck"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.CodeBlock.IecCheck"];
         // SCL and SCL_FB blocks never report this attribute; the cast throws if the language
         // object is not a block.
         if (((IBlock)m_IecplObject).Language == ProgrammingLanguage.SCL || ((IBlock)m_IecplObject).Language == ProgrammingLanguage.SCL_FB)
         {
            return splBlockInstanceAttribute;
         }
         if (propertyAdapter == null || !m_IecplObject.IsSupported(true))
         {
            return splBlockInstanceAttribute;
         }
         splBlockInstanceAttribute.Value = ((IBlock)m_IecplObject).GetBlockAttribute(Siemens.Welrator.PlcLanguages.PLInterface.BlockAttribute.IcesimDebugMode);
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      /// <summary>
      /// Value is the block's absolute name, taken from the language object.
      /// </summary>
      private ITiaObjectAttribute GetAbsoluteAddress()
      {
         return new SplObjectAttribute
         {
            Name = "AbsoluteAddress",
            Value = ((IBlock)m_IecplObject).GetAbsoluteName()
         };
      }

      private ITiaObjectAttribute GetDisplayName()
      {
         // Wraps the name in double quotes, e.g. Main becomes "Main".
         return new SplObjectAttribute
         {
            Name = "DisplayName",
            Value = "\"" + Name + "\""
         };
      }

      /// <summary>
      /// Reports the DB type string, else the OB event class, else the core subtype.
      /// </summary>
      private ITiaObjectAttribute GetSubType()
      {
         if (m_BlockCoreObject == null)
         {
            throw new InvalidOperationException("m_BlockCoreObject is NULL");
         }
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "DataType"
         };
         // Fetches the container through the service lookup instead of the cached
         // m_PropertyContainer.
         IPropertyContainer propertyContainer = m_BlockCoreObject.GetService<IPropertyContainer>();
         // Short-circuit order gives the DB type string priority; the OB event class is tried only
         // when it is absent.
         if (propertyContainer.TryGetAdapter("PlcLanguages.BlockLogic.DataBlock.DatablockTypestring", out IPropertyAdapter propertyAdapterFromName)
             || propertyContainer.TryGetAdapter("PlcLanguages.BlockLogic.PlusCodeBlock.OB_EventClass", out propertyAdapterFromName))
         {
            splBlockInstanceAttribute.Value = propertyAdapterFromName.PropertyValue.ToString();
         }
         else
         {
            // Fallback for blocks with neither adapter; null when the core attribute set is
            // missing.
            splBlockInstanceAttribute.Value = (m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes)?.Subtype;
         }

         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute IsDBAccessibleFromOPCUAExists()
      {
         if (m_BlockCoreObject == null)
         {
            throw new InvalidOperationException("IsDBAccessibleFromOPCUAExists:Block object is null");
         }

         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "DBAccessibleFromOPCUA"
         };

         // Empty attribute when the block exposes no OPC UA accessibility adapter.
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.PlusDataBlock.IExpandoInformationData.DBAccessibleFromOPCUA"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }

         splBlockInstanceAttribute.Value = (bool?)propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      /// <summary>
      /// Availability depends on the block's language and on the subtype of the controller found by
      /// walking up the parents.
      /// </summary>
      private ITiaObjectAttribute IsSetEnoAutomaticallyPropertyChecked()
      {
         if (m_BlockCoreObject == null)
         {
            throw new InvalidOperationException("IsSetEnoAutomaticallyPropertyChecked: Block object is not valid");
         }

         bool isValid = true;
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "SetENOAutomatically"
         };
         // Starts as the block's own subtype and ends as the controller's subtype after the walk
         // below.
         string dIParentType = (m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes)?.Subtype;
         ProgrammingLanguage language = ((IBlock)m_BlockCoreObject.GetIECPLObject()).Language;
         // Graph languages use their own adapter key; every other language uses the SCL properties
         // key.
         IPropertyAdapter propertyAdapter = language switch
         {
            ProgrammingLanguage.Graph5 or ProgrammingLanguage.Graph7 => m_PropertyContainer["PlcLanguages.BlockLogic.GraphProperties.SetEnoOkFlagAutomatically"],
            _ => m_PropertyContainer["PlcLanguages.BlockLogic.SCLProperties.SetFlagAutomatically"],
         };

         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         ICoreObject parentCoreObject = m_BlockCoreObject;
         // Climbs parent by parent until an object of the controller type is reached, updating the
         // subtype each step.
         while (!parentCoreObject.IsTypeOf(typeof(ControllerTargetData)))
         {
            parentCoreObject = parentCoreObject.GetParent();
            dIParentType = (parentCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes)?.Subtype;
         }
         isValid = CheckSetENOAutomaticallyProperty(dIParentType, language);
         // The raw property value is stored without a bool cast.
         splBlockInstanceAttribute.Value = propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected) && isValid;
         return splBlockInstanceAttribute;
      }

      /// <summary>
      /// For the eight listed controller subtypes, any language other than LADDER is rejected;
      /// otherwise only SCL and SCL_FB are rejected. E.g. LADDER under "S7300.CPU" gives true, SCL
      /// anywhere gives false.
      /// </summary>
      private bool CheckSetENOAutomaticallyProperty(string parentType, ProgrammingLanguage programmingLanguage)
      {
         if ((parentType == "S7300.CPU" || parentType == "S7300.CPU.Unspecific" || parentType == "S7400.CPU" || parentType == "S7400.CPU.Unspecific" || parentType == "ET200S.CPU" || parentType == "ET200S.CPU.Unspecific" || parentType == "ET200Pro.CPU" || parentType == "ET200Pro.CPU.Unspecific") &&
             programmingLanguage != ProgrammingLanguage.LADDER)
         {
            return false;
         }
         return programmingLanguage != ProgrammingLanguage.SCL && programmingLanguage != ProgrammingLanguage.SCL_FB;
      }

      private ITiaObjectAttribute IsHandleErrorsWithinBlockPropertyChecked()
      {
         if (m_BlockCoreObject == null)
         {
            throw new InvalidOperationException("IsHandleErrorsWithinBlockPropertyChecked: Block object is not valid");
         }

         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "HandleErrorsWithinBlock"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.PlusCodeBlock.IExpandoInformationData.BlockLocalErrorHandling"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }

         splBlockInstanceAttribute.Value = (bool?)propertyAdapter.PropertyValue;
         // This rule ignores the adapter's ReadOnly flag and rejects SCL_FB blocks; a language
         // object that is not a block passes the language test.
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && (propertyAdapter.Enable || IsBlockUserKnowHowProtected) && (!(m_IecplObject as IBlock is IBlock block) || block.Language != ProgrammingLanguage.SCL_FB);
         return splBlockInstanceAttribute;
      }

      /// <summary>
      /// Availability depends on the block's own subtype and on the first controller or unit found
      /// above it.
      /// </summary>
      private ITiaObjectAttribute IsOptimizedBlockAccessEnabled()
      {
         if (m_BlockCoreObject == null)
         {
            throw new InvalidOperationException("IsSetEnoAutomaticallyPropertyChecked: Block object is not valid");
         }
         bool isValid = true;
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "OptimizedBlockAccess"
         };
         // blockType holds the block's own subtype; parentBlockType starts with the same value and
         // is replaced during the walk.
         string blockType = (m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes)?.Subtype;
         string parentBlockType = (m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes)?.Subtype;
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.IGeneralBlockSourceData.OnlySymbolicAccess"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         ICoreObject parentCoreObject = m_BlockCoreObject;
         // The walk stops at the controller, or earlier at a unit, which is reported as "Unit".
         while (!parentCoreObject.IsTypeOf(typeof(ControllerTargetData)))
         {
            parentCoreObject = parentCoreObject.GetParent();
            parentBlockType = (parentCoreObject.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes)?.Subtype;
            if (parentCoreObject.IsTypeOf(typeof(UnitData)))
            {
               parentBlockType = "Unit";
               break;
            }
         }
         // The walked-up subtype goes in as parentType and the block's own subtype as
         // parentBlockType.
         isValid = CheckOptimizedBlockAccessEnabled(parentBlockType, blockType);
         // Value comes from the block's Optimized attribute, not from the adapter.
         splBlockInstanceAttribute.Value = ((IBlock)m_IecplObject)?.GetBlockAttribute(Siemens.Welrator.PlcLanguages.PLInterface.BlockAttribute.Optimized);
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected) && isValid;
         return splBlockInstanceAttribute;
      }

      /// <summary>
      /// Returns false when parentType is one of the listed subtypes, including "Unit".
      /// </summary>
      private bool CheckOptimizedBlockAccessEnabled(string parentType, string parentBlockType)
      {
         if (new string[]
            {
               "S7300.CPU", "S7300.CPU.Unspecific",
               "S7400.CPU", "S7400.CPU.Unspecific",
               "ET200S.CPU", "ET200S.CPU.Unspecific",
               "ET200Pro.CPU", "ET200Pro.CPU.Unspecific",
               "Unit", "PC.CPU.WinLC", "PC.CPU.Unspecific"
            }.Contains(parentType))
         {
            return false;
         }

         // Otherwise false only when parentBlockType contains "OB" and parentType is one of the
         // two subtypes named here; a null parentBlockType gives true.
         return parentBlockType == null || !parentBlockType.Contains("OB")
                || (parentType != "S71200.CPU" && parentType != "S71200.CPU.Unspecific");
      }

      private ITiaObjectAttribute GetTitle()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "Title"
         };
         // Data types, whose core subtype is "UDT", use the PLC data type title key; other blocks
         // use the block title key.
         IPropertyAdapter propertyAdapter = ((ICoreAttributes)m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes))).Subtype == "UDT" ? m_PropertyContainer["PlcLanguages.BlockLogic.PLCDatatype.Title"] : m_PropertyContainer["PlcLanguages.BlockLogic.Block.Title"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }

         splBlockInstanceAttribute.Value = propertyAdapter.PropertyValue;
         // Looser than the other getters: a valid block is changeable if the adapter is writable,
         // or enabled, or the block is Standard-protected.
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && (!propertyAdapter.ReadOnly || propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute GetComment()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "Comment"
         };
         // Same key choice as the title: "UDT" blocks read the PLC data type comment.
         IPropertyAdapter propertyAdapter = ((ICoreAttributes)m_BlockCoreObject.GetAttributeSet(typeof(ICoreAttributes))).Subtype == "UDT" ? m_PropertyContainer["PlcLanguages.BlockLogic.PLCDatatype.Comment"] : m_PropertyContainer["PlcLanguages.BlockLogic.Block.Comment"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }

         splBlockInstanceAttribute.Value = propertyAdapter.PropertyValue;
         // Same loosened rule as the title: any one of writable, enabled or Standard-protected
         // suffices for a valid block.
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && (!propertyAdapter.ReadOnly || propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute GetVersion()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "Version"
         };
         // Header version from the block header data; the three getters that follow read other
         // fields of the same header.
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderVersion"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         splBlockInstanceAttribute.Value = propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute GetFamily()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "Family"
         };
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderFamily"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         splBlockInstanceAttribute.Value = propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute GetAuthor()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "Author"
         };
         // Author from the block header, changeable under the common rule.
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderAuthor"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         splBlockInstanceAttribute.Value = propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private ITiaObjectAttribute GetUserDefinedId()
      {
         SplObjectAttribute splBlockInstanceAttribute = new SplObjectAttribute
         {
            Name = "UserDefinedID"
         };
         // The user-defined ID is the header name field.
         IPropertyAdapter propertyAdapter = m_PropertyContainer["PlcLanguages.BlockLogic.Block.IPlcHeaderData.HeaderName"];
         if (propertyAdapter == null)
         {
            return splBlockInstanceAttribute;
         }
         splBlockInstanceAttribute.Value = propertyAdapter.PropertyValue;
         splBlockInstanceAttribute.IsChangable = m_IsValidBlock && !propertyAdapter.ReadOnly && (propertyAdapter.Enable || IsBlockUserKnowHowProtected);
         return splBlockInstanceAttribute;
      }

      private bool IsLibraryType()
      {
         // A block is a library type when its language object carries type library info.
         return m_IecplObject.TypeLibraryInfo != null;
      }

      /// <summary>
      /// True only for a comment request on a data block whose source data is derived from a data
      /// type.
      /// </summary>
      private bool IsDataBlockSourceDataIsUdt(out DatablockType generalDataBlockSourceDataBlockType)
      {
         // Unknown is reported whenever the check exits before reading the source data.
         generalDataBlockSourceDataBlockType = DatablockType.Unknown;
         if (m_Property != "Comment")
         {
            return false;
         }
         if (m_BlockType == Siemens.Welrator.Lang.API.TypeSystem.BlockClass.DataBlock)
         {
            if (m_BlockCoreObject.GetAttributeSet(typeof(IGeneralDataBlockSourceData)) is not IGeneralDataBlockSourceData generalDataBlockSourceData)
            {
               return false;
            }
            // Set before the final test, so the DB type reaches the caller even when the result is
            // false.
            generalDataBlockSourceDataBlockType = generalDataBlockSourceData.Type;
            return generalDataBlockSourceData.OfType == BlockType.DataTypeBlock;
         }
         return false;
      }
   }
}
