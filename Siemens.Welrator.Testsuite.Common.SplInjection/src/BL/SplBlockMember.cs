/*
 * Wraps one member of a PLC block interface as an ITiaObject tree node, so callers can read its
 * name, type, HMI flags, comment and type category through string keys. The main constructor
 * builds child nodes recursively, either by the comment-requirement rule or for struct and array
 * members, and then fills two lookup tables of delegates. GetAttribute looks up a factory that
 * builds a fresh SplObjectAttribute from the member's current state. GetAttributeValue runs a
 * boolean predicate on the member's type data. Whether a member's attributes can be changed is
 * decided either from the member's own flags (textual view, or a valid block for names) or, in
 * addition, from a property container obtained through the service provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.Lang.Model.Blocks;
using Siemens.Welrator.Lang.PLInternal.BlockInterface;
using Siemens.Welrator.PlcLanguages.BlockLogic;
using Siemens.Welrator.PlcLanguages.Public.BlockInterface;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    /// <summary>
    /// Class having member member of an SPL block object in execution
    /// </summary>
    internal class SplBlockMember : ITiaObject
    {
        /// <summary>
        /// Maps attribute ids to factories; every GetAttribute call builds a new
        /// SplObjectAttribute, so values reflect the member's state at call time rather than at
        /// construction.
        /// </summary>
        Dictionary<string, Func<ITiaObjectAttribute>> m_attributeFunctions = new Dictionary<string, Func<ITiaObjectAttribute>>();
        /// <summary>
        /// The wrapped interface member; every property, attribute factory and predicate reads from
        /// it, so it must be non-null before LoadAttributeMethods' delegates are invoked.
        /// </summary>
        private IMember m_Member;
        /// <summary>
        /// Decides in IsNameReadOnly whether the member's own flags are enough or the property
        /// container must be consulted.
        /// </summary>
        private bool m_IsBlockValid;
        /// <summary>
        /// Set once at the end of the main constructor; the HMI and comment getters read it only
        /// when invoked, so the order relative to LoadAttributeMethods does not matter.
        /// </summary>
        private bool m_IsTextualView;
        /// <summary>
        /// Maps type-category and data-type names to lazily evaluated predicates; keys not present
        /// here make GetAttributeValue return false instead of throwing.
        /// </summary>
        private Dictionary<string, Func<bool>> m_AttributeProperties = new Dictionary<string, Func<bool>>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="splBlockObject">SplBlockObject</param>
        /// <param name="member">member member of SPL block</param>
        /// <param name="isBlockValid">Whether the block object in execution is valid</param>
        /// <param name="loadAllComplexView">Load the block object with all children reachable</param>
        /// <param name="skipNonElementaryTypesChild">Do not load the non elementary children</param>
        /// <param name="datablockType"> Nullable Datablock Type Enum </param>
        internal SplBlockMember(ITiaObject splBlockObject, IMember member, bool isBlockValid,
            bool loadAllComplexView, bool skipNonElementaryTypesChild, DatablockType datablockType = DatablockType.Standard)
        {
            IsExecutable = true;
            // Children are given this same block object as their parent, not this node, so every
            // descendant in the tree points directly at the block object.
            ParentObject = splBlockObject;
            m_Member = member;
            m_IsBlockValid = isBlockValid;
            Children = new List<ITiaObject>();
            //Loads the child members if their comments are required
            if (loadAllComplexView)
            {
                // Recursion continues with loadAllComplexView true, so a whole subtree is loaded
                // as long as each level passes isChildCommentRequired. Children are built with the
                // default Standard datablock type, so the StructuredType rule affects only this
                // top-level call.
                if (!skipNonElementaryTypesChild && isChildCommentRequired(m_Member, datablockType))
                {
                    foreach (IMember childMember in m_Member)
                    {
                        // Each child constructor repeats the same decision for its own members, so
                        // nesting depth is bounded only by the member hierarchy.
                        Children.Add(new SplBlockMember(ParentObject, childMember, isBlockValid,
                            true, skipNonElementaryTypesChild));
                    }
                }
            }
            //Loads the child members if the member is a struct type or an array
            else if (!skipNonElementaryTypesChild)
            {
                // In this branch only struct and array members are expanded, and their children
                // again use this branch because loadAllComplexView stays false; for example, an
                // array of structs loads its elements and then each element's fields.
                if (m_Member.TypeData.BaseOperandType == TypeClass.STRUCT || m_Member.TypeData.IsArray)
                {
                    foreach (IMember childMember in m_Member)
                    {
                        Children.Add(new SplBlockMember(ParentObject, childMember, isBlockValid,
                            false, skipNonElementaryTypesChild));
                    }
                }
            }
            // The dictionary is created empty for every instance, so the tables are filled once
            // per object here.
            if (m_attributeFunctions.Count == 0)
            {
                LoadAttributeMethods();
            }
            // Asks the block's BL object whether it is shown in textual form; this switches the
            // HMI and comment getters between the member-flag path and the property-container
            // path.
            m_IsTextualView = Utilities.IsTextualView(m_Member.MemberView.BlockBL);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="member">member member of SPL block</param>
        internal SplBlockMember(IMember member)
        {
            // This overload leaves ParentObject unset, Children empty, and m_IsTextualView and
            // m_IsBlockValid false. Attribute getters therefore take the property-container path,
            // and HasChildren reports false.
            IsExecutable = true;
            // Only the member is stored; no child loading happens, whatever the member's type.
            m_Member = member;
            Children = new List<ITiaObject>();
            if (m_attributeFunctions.Count == 0)
            {
                LoadAttributeMethods();
            }
        }

        public List<ITiaObject> Children { get; }

        public bool HasChildren { get { return Children.Count > 0; } }

        /// <summary>
        /// Null for objects built with the single-argument constructor.
        /// </summary>
        public ITiaObject ParentObject { get; }

        public bool IsExecutable { get; set; }

        /// <summary>
        /// The member id is returned as its string form, so callers compare ids as text.
        /// </summary>
        public string Id { get { return m_Member.MemberID.ToString(); } }

        public string Name { get { return m_Member.Name; } }

        public string Type { get { return m_Member.TypeName; } }

        /// <summary>
        /// Only leaf members can report read-only; a member with children returns false even when
        /// IsUserReadOnly is true.
        /// </summary>
        public bool IsReadonly { get { return (m_Member.ChildrenCount == 0 && m_Member.IsUserReadOnly); } }

        public ITiaObjectAttribute GetAttribute(string attributeId)
        {
            // Uses the dictionary indexer, so an id that was not registered in
            // LoadAttributeMethods throws KeyNotFoundException, and a null id throws
            // ArgumentNullException. Exceptions raised by the factory, such as the one from
            // IsNameReadOnly, pass straight to the caller.
            return m_attributeFunctions[attributeId]();
        }

        public IList<ITiaObjectAttribute> GetAttributes(IList<string> attributes)
        {
            return null;
        }

        /// <summary>
        /// To check whether the member has the given attribute
        /// </summary>
        /// <param name="attributeId">some string defining the desired attribute</param>
        /// <returns>True if the member has the attribute; false otherwise</returns>
        public bool GetAttributeValue(string attributeId)
        {
            // ContainsKey guards the lookup, so an unknown name gives false instead of an
            // exception; the predicate runs only when the key exists.
            return m_AttributeProperties.ContainsKey(attributeId) && m_AttributeProperties[attributeId]();
        }

         /// <summary>
        /// To check whether the child comment required for a given Attribute
        /// </summary>
        /// <param name="member">The block's member</param>
        /// <param name="datablockType">The block's datablock type</param>
        /// <returns>True or false</returns>
        private bool isChildCommentRequired(IMember member, DatablockType datablockType = DatablockType.Standard)
        {
            // The child count is read from the stored member, and the type checks from the
            // parameter; the constructor passes the same object for both, so a member without
            // children never needs child comments.
            if (m_Member.ChildrenCount != 0)
            {
                // For UDT members of a structured type data block, child comments are required.
                if (datablockType == DatablockType.StructuredType
                    && member.TypeData.BaseOperandType == TypeClass.UDT)
                {
                    return true;
                }
                else if ((member.TypeData.BaseOperandType == TypeClass.UDT) ||
                    m_Member.TypeData.IsMultiInstance)
                {
                    return false;
                }
                else
                {
                    // Any other member with children, such as a plain struct or array, needs child
                    // comments.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// To Add Value to attributeFunctions Dictionary
        /// </summary>
        private void LoadAttributeMethods()
        {
            // Add throws ArgumentException on a duplicate key, so each id may be registered only
            // once; this method must run only on an empty table.
            m_attributeFunctions.Add("Name", GetNameAttribute);
            // TargetName is an alias: it returns the same attribute, whose Name is still "Name".
            m_attributeFunctions.Add("TargetName", GetNameAttribute);
            m_attributeFunctions.Add("AccessibleFromHMIOPCUA", GetAccessibleFromHMIOPCUA);
            m_attributeFunctions.Add("VisibleinHMIEngineering", GetVisibleinHMIEngineering);
            m_attributeFunctions.Add("WritableFromHMIOPCUA", GetWritableFromHMIOPCUA);
            m_attributeFunctions.Add("DataType", GetDataType);
            m_attributeFunctions.Add("AbsoluteAddress", GetAbsoluteAddress);
            m_attributeFunctions.Add("Comment", GetComment);
            m_attributeFunctions.Add("DisplayName", GetDisplayName);
            m_attributeFunctions.Add("IsArray", IsArrayTypeMember);
            m_attributeFunctions.Add("HasError", HasError);
            m_attributeFunctions.Add("OperandType", GetOperandType);
            m_attributeFunctions.Add("MaxStringLength", GetMaxStringLength);

            // These four category keys are shared with the data-type keys added next, so no
            // DataType name may equal any of them, or Add throws.
            m_AttributeProperties.Add("Array", IsMemberArrayType);
            m_AttributeProperties.Add("Struct", IsMemberStructType);
            m_AttributeProperties.Add("BlockInstance", IsMemberBlockInstance);
            m_AttributeProperties.Add("ArrayOfBlockInstances", IsMemberArrayOfBlockInstance);
            // Runs after the category keys so both sets end up in the same dictionary.
            LoadAttributeMethodsForDataType();

        }

        /// <summary>
        /// To Add Value to Attribute Properties Dictionary
        /// </summary>
        private void LoadAttributeMethodsForDataType()
        {
            // Each key is the DataType enum member's name, and each predicate compares the
            // member's type data against the matching TypeClass value when invoked.
            m_AttributeProperties.Add(DataType.Bool.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.BOOL);
            m_AttributeProperties.Add(DataType.Byte.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.BYTE);
            m_AttributeProperties.Add(DataType.Word.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.WORD);
            m_AttributeProperties.Add(DataType.LWord.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.LWORD);
            m_AttributeProperties.Add(DataType.DWord.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.DWORD);
            m_AttributeProperties.Add(DataType.SInt.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.SINT);
            m_AttributeProperties.Add(DataType.USInt.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.USINT);
            m_AttributeProperties.Add(DataType.Int.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.INT);
            m_AttributeProperties.Add(DataType.UInt.ToString(), () => m_Member.TypeData.OperandType == TypeClass.UINT);
            m_AttributeProperties.Add(DataType.DInt.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.DINT);
            m_AttributeProperties.Add(DataType.UDInt.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.UDINT);
            m_AttributeProperties.Add(DataType.LInt.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.LINT);
            m_AttributeProperties.Add(DataType.ULInt.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.ULINT);
            m_AttributeProperties.Add(DataType.Real.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.REAL);
            m_AttributeProperties.Add(DataType.LReal.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.LREAL);
            m_AttributeProperties.Add(DataType.Time.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.TIME);
            m_AttributeProperties.Add(DataType.S5Time.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.S5TIME);
            m_AttributeProperties.Add(DataType.LTime.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.LTIME);
            m_AttributeProperties.Add(DataType.Date.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.DATE);
            m_AttributeProperties.Add(DataType.Time_Of_Day.ToString(),
                () => m_Member.TypeData.BaseOperandType == TypeClass.TIME_OF_DAY);
            m_AttributeProperties.Add(DataType.Date_And_Time.ToString(),
                () => m_Member.TypeData.BaseOperandType == TypeClass.DATE_AND_TIME);
            m_AttributeProperties.Add(DataType.LDT.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.LDT);
            m_AttributeProperties.Add(DataType.DTL.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.DTL);
            m_AttributeProperties.Add(DataType.LTime_Of_Day.ToString(),
                () => m_Member.TypeData.BaseOperandType == TypeClass.LTIME_OF_DAY);
            m_AttributeProperties.Add(DataType.Char.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.CHAR);
            m_AttributeProperties.Add(DataType.WChar.ToString(),
                () => m_Member.TypeData.BaseOperandType == TypeClass.WCHAR);
            m_AttributeProperties.Add(DataType.String.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.STRING);
            m_AttributeProperties.Add(DataType.WString.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.WSTRING);
            m_AttributeProperties.Add(DataType.VARIANT.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.VARIANT);
            m_AttributeProperties.Add(DataType.DB_ANY.ToString(), () => m_Member.TypeData.OperandType == TypeClass.DBANY);
            m_AttributeProperties.Add(DataType.POINTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.POINTER);
            m_AttributeProperties.Add(DataType.ANY.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.ANY);
            // REF_TO is decided by the IsReference flag rather than by a TypeClass comparison, so
            // it can be true alongside another type key for the referenced type.
            m_AttributeProperties.Add(DataType.REF_TO.ToString(), () => m_Member.TypeData.IsReference);
            m_AttributeProperties.Add(DataType.BLOCK_FB.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.BLOCK_FB);
            m_AttributeProperties.Add(DataType.BLOCK_FC.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.BLOCK_FC);
            m_AttributeProperties.Add(DataType.BLOCK_DB.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.BLOCK_DB);
            m_AttributeProperties.Add(DataType.IEC_TIMER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_TIMER);
            m_AttributeProperties.Add(DataType.IEC_LTIMER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_LTIMER);
            m_AttributeProperties.Add(DataType.IEC_COUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_COUNTER);
            m_AttributeProperties.Add(DataType.IEC_SCOUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_SCOUNTER);
            m_AttributeProperties.Add(DataType.IEC_USCOUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_USCOUNTER);
            m_AttributeProperties.Add(DataType.IEC_UCOUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_UCOUNTER);
            m_AttributeProperties.Add(DataType.IEC_DCOUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_DCOUNTER);
            m_AttributeProperties.Add(DataType.IEC_UDCOUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_UDCOUNTER);
            m_AttributeProperties.Add(DataType.IEC_LCOUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_LCOUNTER);
            m_AttributeProperties.Add(DataType.IEC_ULCOUNTER.ToString(), () => m_Member.TypeData.BaseOperandType == TypeClass.IEC_ULCOUNTER);
            // User-defined PLC data types are reported under the PLC_data_types key, matching
            // TypeClass.UDT.
            m_AttributeProperties.Add(DataType.PLC_data_types.ToString(),
                () => m_Member.TypeData.BaseOperandType == TypeClass.UDT);
        }

        /// <summary>
        /// To Get two parameters Attribute for Name
        /// </summary>
        /// <returns>Attribute for Name</returns>
        private ITiaObjectAttribute GetNameAttribute()
        {
            // IsNameReadOnly runs on every call, so its exception for a missing property container
            // surfaces here through GetAttribute.
            return new SplObjectAttribute()
            {
                IsChangable = !IsNameReadOnly(),
                Value = Name,
                Name = "Name",
            };
        }

        /// <summary>
        /// To Get two parameters Attribute for WritableFromHMIOPCUA
        /// </summary>
        /// <returns>Attribute for WritableFromHMIOPCUA</returns>
        private ITiaObjectAttribute GetWritableFromHMIOPCUA()
        {
            // The value is the inverse of IsHmiReadonly, so a member that is not HMI-read-only
            // reports true.
            SplObjectAttribute splObjectAttribute = new SplObjectAttribute()
            {
                Name = "WritableFromHMIOPCUA",
                Value = !m_Member.IsHmiReadonly
            };
            // In textual view only the member's own flags decide changeability, checked against
            // the HmiReadable member property.
            if (m_IsTextualView)
            {
                splObjectAttribute.IsChangable = !m_Member.IsUserReadOnly &&
                    m_Member.IsChangeable(MemberProperty.HmiReadable);
            }
            else
            {
                // A missing container or a container without this property key leaves this false,
                // so only an explicit read-only property blocks the change.
                bool isReadOnlyAttributeOrProperty = false;
                IPropertyContainer propertyContainer = (IPropertyContainer)ServiceProviderHelper.AccessService(m_Member,
                    typeof(IPropertyContainer));
                if (propertyContainer != null && propertyContainer.Properties.Contains("PlcLanguages.BlockInterfaceService.HmiWritable"))
                {
                    isReadOnlyAttributeOrProperty = propertyContainer["PlcLanguages.BlockInterfaceService.HmiWritable"].ReadOnly;
                }
                // All three conditions must hold; for example, a member that is changeable and not
                // user read-only still reports false if the container marks HmiWritable as
                // read-only.
                splObjectAttribute.IsChangable = !m_Member.IsUserReadOnly &&
                    m_Member.IsChangeable(MemberProperty.HmiReadable) && !isReadOnlyAttributeOrProperty;
            }
            return splObjectAttribute;
        }

        /// <summary>
        /// To Get two parameters Attribute for VisibleinHMIEngineering
        /// </summary>
        /// <returns>Attribute for VisibleinHMIEngineering</returns>
        private ITiaObjectAttribute GetVisibleinHMIEngineering()
        {
            // The value is taken straight from IsHmiVisible; changeability below uses the same
            // two-path rule as the writable attribute, keyed on HmiVisible.
            SplObjectAttribute splObjectAttribute = new SplObjectAttribute()
            {
                Name = "VisibleinHMIEngineering",
                Value = m_Member.IsHmiVisible
            };
            if (m_IsTextualView)
            {
                splObjectAttribute.IsChangable = !m_Member.IsUserReadOnly &&
                    m_Member.IsChangeable(MemberProperty.HmiVisible);
            }
            else
            {
                // Missing container or key means no extra restriction from the property container.
                bool isReadOnlyAttributeOrProperty = false;
                IPropertyContainer propertyContainer = (IPropertyContainer)ServiceProviderHelper.AccessService(m_Member,
                    typeof(IPropertyContainer));
                if (propertyContainer != null && propertyContainer.Properties.Contains("PlcLanguages.BlockInterfaceService.HmiVisible"))
                {
                    isReadOnlyAttributeOrProperty = propertyContainer["PlcLanguages.BlockInterfaceService.HmiVisible"].ReadOnly;
                }
                splObjectAttribute.IsChangable = !m_Member.IsUserReadOnly &&
                    m_Member.IsChangeable(MemberProperty.HmiVisible) && !isReadOnlyAttributeOrProperty;
            }
            return splObjectAttribute;
        }

        /// <summary>
        /// To Get two parameters Attribute for AccessibleFromHMIOPCUA
        /// </summary>
        /// <returns>Attribute for AccessibleFromHMIOPCUA</returns>
        private ITiaObjectAttribute GetAccessibleFromHMIOPCUA()
        {
            // Same pattern keyed on the TiaAccessibleFromHmiOpcUa member property and the
            // HmiAccessible container property.
            SplObjectAttribute splObjectAttribute = new SplObjectAttribute()
            {
                Name = "AccessibleFromHMIOPCUA",
                Value = m_Member.IsHmiAccessible
            };
            if (m_IsTextualView)
            {
                splObjectAttribute.IsChangable = !m_Member.IsUserReadOnly &&
                    m_Member.IsChangeable(MemberProperty.TiaAccessibleFromHmiOpcUa);
            }
            else
            {
                // Treated as not read-only unless the container exists and explicitly flags
                // HmiAccessible read-only.
                bool isReadOnlyAttributeOrProperty = false;
                IPropertyContainer propertyContainer = (IPropertyContainer)ServiceProviderHelper.AccessService(m_Member,
                    typeof(IPropertyContainer));
                if (propertyContainer != null && propertyContainer.Properties.Contains("PlcLanguages.BlockInterfaceService.HmiAccessible"))
                {
                    isReadOnlyAttributeOrProperty = propertyContainer["PlcLanguages.BlockInterfaceService.HmiAccessible"].ReadOnly;
                }
                splObjectAttribute.IsChangable = !m_Member.IsUserReadOnly &&
                    m_Member.IsChangeable(MemberProperty.TiaAccessibleFromHmiOpcUa) && !isReadOnlyAttributeOrProperty;
            }
            return splObjectAttribute;
        }

        /// <summary>
        /// To Get two parameters Attribute for OperandType
        /// </summary>
        /// <returns>Attribute for OperandType</returns>
        private ITiaObjectAttribute GetOperandType()
        {
            SplObjectAttribute tiaOperandType = new SplObjectAttribute()
            {
                Name = "OperandType",
            };
            // Uses OperandType, not BaseOperandType, so the name reflects the member's declared
            // operand type.
            string operandType = m_Member.TypeData.OperandType.ToString();
            DataType resultOperandType;
            // The parse ignores case; for example, TypeClass.INT gives "INT", which matches
            // DataType.Int. Any name with no DataType counterpart falls back to DataType.Array.
            tiaOperandType.Value = Enum.TryParse(operandType, true, out resultOperandType)
                ? resultOperandType
                : DataType.Array;
            return tiaOperandType;
        }

        /// <summary>
        /// To Get two parameters Attribute for MaxStringLength
        /// </summary>
        /// <returns>Attribute for MaxStringLength</returns>
        private ITiaObjectAttribute GetMaxStringLength()
        {
            // The value is passed through from the type data without any check of the member's
            // type.
            SplObjectAttribute tiaMaxStringLength = new SplObjectAttribute()
            {
                Name = "MaxStringLength",
                Value = m_Member.TypeData.MaxStringLength
            };
            return tiaMaxStringLength;
        }

        /// <summary>
        /// To Get two parameters Attribute for DataType
        /// </summary>
        /// <returns>Attribute for  DataType</returns>
        private ITiaObjectAttribute GetDataType()
        {
            // Uses the type's display name, which can differ from the Type property backed by
            // TypeName.
            SplObjectAttribute tiaDataType = new SplObjectAttribute()
            {
                Name = "DataType",
                Value = m_Member.TypeData.DisplayName
            };
            return tiaDataType;
        }

        /// <summary>
        /// To Get two parameters Attribute for AbsoluteAddress
        /// </summary>
        /// <returns>Attribute for AbsoluteAddress</returns>
        private ITiaObjectAttribute GetAbsoluteAddress()
        {
            // The value is always an empty string; no address is read from the member.
            SplObjectAttribute tiaAbsoluteAddress = new SplObjectAttribute()
            {
                Name = "AbsoluteAddress",
                Value = string.Empty
            };
            return tiaAbsoluteAddress;
        }

        /// <summary>
        /// To Get two parameters Attribute for Comment
        /// </summary>
        /// <returns>Attribute for Comment</returns>
        private ITiaObjectAttribute GetComment()
        {
            // The value is the member's comment; changeability again depends on the textual-view
            // flag.
            SplObjectAttribute splObjectAttribute = new SplObjectAttribute()
            {
                Name = "Comment",
                Value = m_Member.Comment
            };
            // In textual view the comment is changeable only if the member is not user read-only
            // and allows changes to its Comment property.
            if (m_IsTextualView)
            {
                splObjectAttribute.IsChangable = !m_Member.IsUserReadOnly &&
                    m_Member.IsChangeable(MemberProperty.Comment);
            }
            else
            {
                bool isReadOnlyAttributeOrProperty = false;
                IPropertyContainer propertyContainer = (IPropertyContainer)ServiceProviderHelper.AccessService(m_Member,
                    typeof(IPropertyContainer));
                if (propertyContainer != null && propertyContainer.Properties.Contains("PlcLanguages.BlockInterfaceService.Comment"))
                {
                    isReadOnlyAttributeOrProperty = propertyContainer["PlcLanguages.BlockInterfaceService.Comment"].ReadOnly;
                }
                // In this path changeability depends on IsChangeable and the container's Comment
                // flag; IsUserReadOnly is not part of the condition here.
                splObjectAttribute.IsChangable = m_Member.IsChangeable(MemberProperty.Comment) && !isReadOnlyAttributeOrProperty;
            }
            return splObjectAttribute;
        }

        /// <summary>
        /// To Get two parameters Attribute for DisplayName
        /// </summary>
        /// <returns>Attribute for DisplayName</returns>
        private ITiaObjectAttribute GetDisplayName()
        {
            // Uses the Name property, so the display name always derives from the member's current
            // name.
            SplObjectAttribute tiaDisplayName = new SplObjectAttribute()
            {
                Name = "DisplayName",
                Value = QuoteSpecialCharacters(Name)
            };
            return tiaDisplayName;
        }

        /// <summary>
        /// To Get two parameters Attribute for IsArray Type Member
        /// </summary>
        /// <returns>Attribute for IsArray Type</returns>
        private ITiaObjectAttribute IsArrayTypeMember()
        {
            // Reports the raw IsArray flag; unlike the "Array" predicate, arrays of block
            // instances are also true here.
            SplObjectAttribute tiaisArray = new SplObjectAttribute()
            {
                Name = "IsArray",
                Value = m_Member.TypeData.IsArray
            };
            return tiaisArray;
        }
       
        /// <summary>
        /// To Get two parameters Attribute if HasError
        /// </summary>
        /// <returns>Attribute for HasError</returns>
        private ITiaObjectAttribute HasError()
        {
            // Reports the member's HasErrors flag as it is at call time.
            SplObjectAttribute tiaisArray = new SplObjectAttribute()
            {
                Name = "HasError",
                Value = m_Member.HasErrors
            };
            return tiaisArray;
        }

        /// <summary>
        /// To Get whether the name is readonly
        /// </summary>
        /// <returns>True or false</returns>
        private bool IsNameReadOnly()
        {
            // For a valid block the member's own flags decide: read-only if user read-only or the
            // Name property is not changeable.
            if (m_IsBlockValid)
            {
                return m_Member.IsUserReadOnly || !m_Member.IsChangeable(MemberProperty.Name);
            }
            // For an invalid block the property container is the only source, so it is required.
            IPropertyContainer propertyContainer = (IPropertyContainer)ServiceProviderHelper.AccessService(m_Member,
                    typeof(IPropertyContainer));
            if (propertyContainer == null)
            {
                // The exception reaches callers through GetAttribute("Name") or
                // GetAttribute("TargetName").
                throw new InvalidDataException("propertyContainer");
            }

            // Read-only only when the container has the Name property and flags it read-only; a
            // missing key means the name is changeable.
            return propertyContainer.Properties.Contains("PlcLanguages.BlockInterfaceService.Name") &&
                propertyContainer["PlcLanguages.BlockInterfaceService.Name"].ReadOnly;
        }

        /// <summary>
        /// Quote a string if it contains special characters
        /// </summary>
        /// <param name="name">String to be quoted if it contains special characters</param>
        /// <returns>Quoted string</returns>
        private string QuoteSpecialCharacters(string name)
        {
            // A name without special characters is returned unchanged; otherwise
            // StringUtils.QuoteString wraps it.
            if (!StringUtils.HasSpecialCharacter(name))
            {
                return name;
            }

            return StringUtils.QuoteString(name);
        }

        /// <summary>
        /// Check if the member type is Array
        /// </summary>
        /// <returns>True or False</returns>
        private bool IsMemberArrayType()
        {
            // Arrays of multi-instance members are excluded here and reported by the
            // ArrayOfBlockInstances key instead, so each array member is true for exactly one of
            // the two.
            return m_Member.TypeData.IsArray && !m_Member.TypeData.IsMultiInstance;
        }

        /// <summary>
        /// Check if the member type is Struct
        /// </summary>
        /// <returns>True or False</returns>
        private bool IsMemberStructType()
        {
            // An array whose element type is a struct is not reported as a struct; it falls under
            // the array keys.
            return m_Member.TypeData.BaseOperandType == TypeClass.STRUCT && !m_Member.TypeData.IsArray;
        }

        /// <summary>
        /// Check if the member type is block Instance
        /// </summary>
        /// <returns>True or False</returns>
        private bool IsMemberBlockInstance()
        {
            // Single multi-instance members only; arrays of them go to
            // IsMemberArrayOfBlockInstance.
            return m_Member.TypeData.IsMultiInstance && !m_Member.TypeData.IsArray;
        }

        /// <summary>
        /// Check if the member type is Array of block Instances
        /// </summary>
        /// <returns>True or False</returns>
        private bool IsMemberArrayOfBlockInstance()
        {
            // True only when both flags are set, the complement of IsMemberArrayType among array
            // members.
            return m_Member.TypeData.IsMultiInstance && m_Member.TypeData.IsArray;
        }
    }
}
