/*
 * Presents a single PLC tag as a leaf ITiaObject whose attributes are looked up by string key.
 * Construction fills two lookup tables once per instance. One maps attribute names to builders
 * that create a fresh SplObjectAttribute from the tag's current state. The other maps data type
 * names to checks against the tag's data type. GetAttribute and GetAttributeValue only dispatch
 * into these tables, so supporting another attribute or type means adding one entry in
 * LoadAttributeMethods.
 */
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainServices.StructureProvider;
using Siemens.Automation.DomainServices.StructureProvider.TypeSystem;
using Siemens.Welrator.Lang.API.TypeSystem;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.Common.SplInjection.BL
{
    internal class SplTagObject : ITiaObject
    {
        /// <summary>
        /// Source of every value this object reports; each builder and type check reads it at call
        /// time, so results follow later changes to the tag.
        /// </summary>
        private IBLTag m_TagCoreObject;
        private ITiaObject m_Parent;
        /// <summary>
        /// Compared as a raw string, because this type name is not taken from TypeClass like the
        /// other entries.
        /// </summary>
        private const string LTime_Of_Day = "LTime_Of_Day";
        /// <summary>
        /// Maps an attribute name to its builder; each call of a builder creates a new attribute
        /// object.
        /// </summary>
        private Dictionary<string, Func<ITiaObjectAttribute>> m_AttributeFunctions =
            new Dictionary<string, Func<ITiaObjectAttribute>>();

        /// <summary>
        /// Maps a data type key to a check that is true when the tag's data type name equals the
        /// matching name.
        /// </summary>
        private readonly Dictionary<string, Func<bool>> m_AttributeProperties =
            new Dictionary<string, Func<bool>>();

        /// <summary>
        /// Used when the tag sits under a known parent, which ParentObject then returns.
        /// </summary>
        internal SplTagObject(IBLTag tagBrowsable, ITiaObject parent)
        {
            IsExecutable = true;
            m_TagCoreObject = tagBrowsable;
            m_Parent = parent;
            if (m_AttributeFunctions.Count == 0)
            {
                LoadAttributeMethods();
            }
        }

        /// <summary>
        /// Parentless form: ParentObject returns null.
        /// </summary>
        internal SplTagObject(IBLTag tagBrowsable)
        {
            IsExecutable = true;
            m_TagCoreObject = tagBrowsable;
            if (m_AttributeFunctions.Count == 0)
            {
                LoadAttributeMethods();
            }
        }

        public bool HasChildren => false;

        public string Id => m_TagCoreObject.Id.ToString();

        public bool IsExecutable { get; set; }

        public string Name => m_TagCoreObject.Name;

        public string Type => string.Empty;

        public ITiaObject ParentObject => m_Parent;

        /// <summary>
        /// A tag is always a leaf: HasChildren is false and Children is null.
        /// </summary>
        public List<ITiaObject> Children => null;

        public bool IsReadonly => m_TagCoreObject.IsReadOnly;

        public ITiaObjectAttribute GetAttribute(string attributeId)
        {
            // An attributeId with no entry throws KeyNotFoundException, and a null one throws
            // ArgumentNullException, unlike GetAttributeValue, which answers false for unknown
            // keys.
            return m_AttributeFunctions[attributeId]();
        }

        public IList<ITiaObjectAttribute> GetAttributes(IList<string> attributes)
        {
            return null;
        }

        public bool GetAttributeValue(string attributeId)
        {
            // Unknown keys give false without running any check; known keys run their check. For
            // example, when the tag's data type name equals TypeClass.Int's text, "Int" gives true
            // and "UInt" gives false.
            return m_AttributeProperties.ContainsKey(attributeId) && m_AttributeProperties[attributeId]();
        }

        private void LoadAttributeMethods()
        {
            // Dictionary.Add throws on a repeated key, so every name below must stay unique;
            // "Name" and "TargetName" share one builder and both yield an attribute named "Name".
            m_AttributeFunctions.Add("Name", GetNameAttribute);
            m_AttributeFunctions.Add("TargetName", GetNameAttribute);
            m_AttributeFunctions.Add("AccessibleFromHMIOPCUA", AccessibleFromHMIOPCUA);
            m_AttributeFunctions.Add("VisibleinHMIEngineering", VisibleinHMIEngineering);
            m_AttributeFunctions.Add("WritableFromHMIOPCUA", WritableFromHMIOPCUA);
            m_AttributeFunctions.Add("DataType", GetDataType);
            m_AttributeFunctions.Add("AbsoluteAddress", GetAbsoluteAddress);
            m_AttributeFunctions.Add(nameof(SplObjectAttribute.Comment), GetComment);
            m_AttributeFunctions.Add("DisplayName", GetDisplayName);
            m_AttributeFunctions.Add("HasError", HasErrors);
            m_AttributeFunctions.Add(nameof(SplObjectAttribute.OperandType), GetOperandType);


            // Keys are the names callers ask for, while the compared value is TypeClass member
            // text, so a key's spelling can differ from the member it checks, as with the key
            // VARIANT checked against TypeClass.Variant.
            m_AttributeProperties.Add("Bool", () => m_TagCoreObject.DataType.Name == TypeClass.Bool.ToString());
            m_AttributeProperties.Add("Byte", () => m_TagCoreObject.DataType.Name == TypeClass.Byte.ToString());
            m_AttributeProperties.Add("Word", () => m_TagCoreObject.DataType.Name == TypeClass.Word.ToString());
            m_AttributeProperties.Add("LWord", () => m_TagCoreObject.DataType.Name == TypeClass.LWord.ToString());
            m_AttributeProperties.Add("DWord", () => m_TagCoreObject.DataType.Name == TypeClass.DWord.ToString());
            m_AttributeProperties.Add("SInt", () => m_TagCoreObject.DataType.Name == TypeClass.SInt.ToString());
            m_AttributeProperties.Add("USInt", () => m_TagCoreObject.DataType.Name == TypeClass.USInt.ToString());
            m_AttributeProperties.Add("Int", () => m_TagCoreObject.DataType.Name == TypeClass.Int.ToString());
            m_AttributeProperties.Add("UInt", () => m_TagCoreObject.DataType.Name == TypeClass.UInt.ToString());
            m_AttributeProperties.Add("DInt", () => m_TagCoreObject.DataType.Name == TypeClass.DInt.ToString());
            m_AttributeProperties.Add("UDInt", () => m_TagCoreObject.DataType.Name == TypeClass.UDInt.ToString());
            m_AttributeProperties.Add("LInt", () => m_TagCoreObject.DataType.Name == TypeClass.LInt.ToString());
            m_AttributeProperties.Add("ULInt", () => m_TagCoreObject.DataType.Name == TypeClass.ULInt.ToString());
            m_AttributeProperties.Add("Real", () => m_TagCoreObject.DataType.Name == TypeClass.Real.ToString());
            m_AttributeProperties.Add("LReal", () => m_TagCoreObject.DataType.Name == TypeClass.LReal.ToString());
            m_AttributeProperties.Add("Time", () => m_TagCoreObject.DataType.Name == TypeClass.Time.ToString());
            m_AttributeProperties.Add("S5Time", () => m_TagCoreObject.DataType.Name == TypeClass.S5Time.ToString());
            m_AttributeProperties.Add("LTime", () => m_TagCoreObject.DataType.Name == TypeClass.LTime.ToString());
            m_AttributeProperties.Add("Date", () => m_TagCoreObject.DataType.Name == TypeClass.Date.ToString());
            m_AttributeProperties.Add("Time_Of_Day",
                () => m_TagCoreObject.DataType.Name == TypeClass.Time_Of_Day.ToString());
            m_AttributeProperties.Add("Date_And_Time",
                () => m_TagCoreObject.DataType.Name == TypeClass.Date_And_Time.ToString());
            m_AttributeProperties.Add("LDT", () => m_TagCoreObject.DataType.Name == TypeClass.LDT.ToString());
            m_AttributeProperties.Add("DTL", () => m_TagCoreObject.DataType.Name == TypeClass.DTL.ToString());
            m_AttributeProperties.Add(LTime_Of_Day, () => m_TagCoreObject.DataType.Name == LTime_Of_Day);
            m_AttributeProperties.Add("Char", () => m_TagCoreObject.DataType.Name == TypeClass.Char.ToString());
            m_AttributeProperties.Add("WChar", () => m_TagCoreObject.DataType.Name == TypeClass.WChar.ToString());
            m_AttributeProperties.Add("String", () => m_TagCoreObject.DataType.Name == TypeClass.String.ToString());
            m_AttributeProperties.Add("WString", () => m_TagCoreObject.DataType.Name == TypeClass.WString.ToString());
            m_AttributeProperties.Add("VARIANT", () => m_TagCoreObject.DataType.Name == TypeClass.Variant.ToString());
            m_AttributeProperties.Add("DB_ANY", () => m_TagCoreObject.DataType.Name == TypeClass.DB_ANY.ToString());
            m_AttributeProperties.Add("POINTER", () => m_TagCoreObject.DataType.Name == TypeClass.Pointer.ToString());
            m_AttributeProperties.Add("ANY", () => m_TagCoreObject.DataType.Name == TypeClass.Any.ToString());
            m_AttributeProperties.Add("BLOCK_FB", () => m_TagCoreObject.DataType.Name == TypeClass.BLOCK_FB.ToString());
            m_AttributeProperties.Add("BLOCK_FC", () => m_TagCoreObject.DataType.Name == TypeClass.BLOCK_FC.ToString());
            m_AttributeProperties.Add("BLOCK_DB", () => m_TagCoreObject.DataType.Name == TypeClass.BLOCK_DB.ToString());
            m_AttributeProperties.Add("IEC_TIMER", () => m_TagCoreObject.DataType.Name == TypeClass.IEC_TIMER.ToString());
            m_AttributeProperties.Add("IEC_LTIMER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_LTIMER.ToString());
            m_AttributeProperties.Add("IEC_COUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_COUNTER.ToString());
            m_AttributeProperties.Add("IEC_SCOUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_SCOUNTER.ToString());
            m_AttributeProperties.Add("IEC_USCOUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_USCOUNTER.ToString());
            m_AttributeProperties.Add("IEC_UCOUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_UCOUNTER.ToString());
            m_AttributeProperties.Add("IEC_DCOUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_DCOUNTER.ToString());
            m_AttributeProperties.Add("IEC_UDCOUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_UDCOUNTER.ToString());
            m_AttributeProperties.Add("IEC_LCOUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_LCOUNTER.ToString());
            m_AttributeProperties.Add("IEC_ULCOUNTER",
                () => m_TagCoreObject.DataType.Name == TypeClass.IEC_ULCOUNTER.ToString());
            // This entry tests for a user-defined type instead of comparing a name.
            m_AttributeProperties.Add("PLC_data_types", IsPlcDataType);
        }


        /// <summary>
        /// True only when the tag offers an IStructureItem service whose DataType is a service
        /// provider that returns an IUserDefinedDataType reporting IsUserDefinedType; a missing
        /// piece at any step gives false.
        /// </summary>
        private bool IsPlcDataType()
        {
            var isPlcDataType = false;
            if (m_TagCoreObject.TryGetService<IStructureItem>(out var structureItem))
            {
                // The null-conditional call and the as casts turn a data type that is not a
                // service provider, or that lacks the service, into null instead of an exception.
                var typeSystemService =
                (
                    m_TagCoreObject.GetService<IStructureItem>().DataType as IServiceProvider)?
                    .GetService(typeof(IUserDefinedDataType)) as IUserDefinedDataType;
                if (typeSystemService != null && typeSystemService.IsUserDefinedType)
                {
                    isPlcDataType = typeSystemService.IsUserDefinedType;
                }
            }

            return isPlcDataType;
        }

        /// <summary>
        /// IsChangable is the inverse of the name property's read-only flag, so a name locked in
        /// the property container is reported as not editable.
        /// </summary>
        private ITiaObjectAttribute GetNameAttribute()
        {
            return new SplObjectAttribute() { IsChangable = !IsNameReadOnly(), Value = Name, Name = "Name" };
        }

        private ITiaObjectAttribute AccessibleFromHMIOPCUA()
        {
            return new SplObjectAttribute()
            {
                Name = "AccessibleFromHMIOPCUA",
                Value = m_TagCoreObject.HmiStructureTypeRelevant,
                IsChangable = true
            };
        }

        private ITiaObjectAttribute VisibleinHMIEngineering()
        {
            return new SplObjectAttribute()
            {
                Name = "VisibleinHMIEngineering",
                Value = m_TagCoreObject.HmiVisible,
                IsChangable = true
            };
        }

        private ITiaObjectAttribute WritableFromHMIOPCUA()
        {
            // Value stays null and IsChangable is left unset unless the owning controller's
            // subtype differs from "S7300.CPU".
            var attribute = new SplObjectAttribute() { Name = "WritableFromHMIOPCUA" };
            bool? isWritable = null;
            // Starts at the target of the tag's table and climbs parents until one is a
            // ControllerTargetData; subType is read again at each step, so it ends as that
            // controller's subtype. If the table's target is already the controller, the loop does
            // not run.
            var containerTarget = m_TagCoreObject.TagTable.GetTarget();
            var subType =
                ((Automation.ObjectFrame.ICoreAttributes)containerTarget
                    .GetAttributeSet(typeof(Automation.ObjectFrame.ICoreAttributes))).Subtype;
           while (!containerTarget.IsTypeOf(typeof(Automation.DomainModel.ControllerTargetData)))
            {
                containerTarget = containerTarget.GetParent();
                subType = ((Automation.ObjectFrame.ICoreAttributes)containerTarget
                    .GetAttributeSet(typeof(Automation.ObjectFrame.ICoreAttributes))).Subtype;
            }

            if (subType != "S7300.CPU")
            {
                // Convert.ToBoolean turns a null attribute into false and parses a string such as
                // "True" ignoring case; other value kinds follow Convert's conversion rules.
                isWritable = Convert.ToBoolean(m_TagCoreObject.GetAttribute("HmiWriteable"));
                attribute.IsChangable = true;
            }

            attribute.Value = isWritable;
            return attribute;
        }

        private bool IsNameReadOnly()
        {
            // Read-only only when all three conditions hold: a property container is found for the
            // tag, it contains the IBLTag.Name property, and that property is read-only; otherwise
            // the name counts as editable.
            return (Automation.Basics.ServiceProviderHelper.AccessService(m_TagCoreObject, typeof(Automation.Basics.DataBinding.IPropertyContainer)) is
                       Automation.Basics.DataBinding.IPropertyContainer container) &&
                   container.Properties.Contains(
                       "Siemens.Automation.DomainServices.IBLTag.Name") &&
                   container["Siemens.Automation.DomainServices.IBLTag.Name"].ReadOnly;
        }

        private ITiaObjectAttribute GetDataType()
        {
            // Reports the data type name as text, while OperandType below reports a number derived
            // from the same name.
            return new SplObjectAttribute() { Name = "DataType", Value = m_TagCoreObject.DataTypeName };
        }

        private ITiaObjectAttribute GetOperandType()
        {
            // The case-insensitive parse maps a data type name that matches a DataType member in
            // any letter case to that member's integer value, and a name that matches none gives
            // 0. A purely numeric string also parses, to its own number.
            return new SplObjectAttribute()
            {
                Name = nameof(SplObjectAttribute.OperandType), Value =
                    Enum.TryParse(m_TagCoreObject.DataTypeName, true, out DataType dataType) ? (int)dataType : 0
            };
        }

        private ITiaObjectAttribute GetAbsoluteAddress()
        {
            return new SplObjectAttribute() { Name = "AbsoluteAddress", Value = m_TagCoreObject.LogicalAddress };
        }

        private ITiaObjectAttribute GetComment()
        {
            return new SplObjectAttribute()
            {
                Name = nameof(SplObjectAttribute.Comment),
                Value = m_TagCoreObject.Comment,
                IsChangable = true
            };
        }

        private ITiaObjectAttribute GetDisplayName()
        {
            // Wraps the name in double quotes, so a tag named Motor1 yields "Motor1" with the
            // quotes included.
            return new SplObjectAttribute() { Name = "DisplayName", Value = "\"" + Name + "\"" };
        }

        private ITiaObjectAttribute HasErrors()
        {
            // Any nonzero ErrorState counts as an error; zero is the only error-free value.
            return new SplObjectAttribute() { Name = "HasError", Value = m_TagCoreObject.ErrorState != 0 };
        }
    }
}
