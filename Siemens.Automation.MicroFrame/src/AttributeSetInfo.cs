/*
 * Holds the metadata of one attribute set belonging to a type and fills it from the load context's
 * reader. Load reads a plain set, and LoadCoreBased reads a set that maps onto an attribute set of
 * a core object type through its "coreRef" attribute. Both register the instance with the owning
 * TypeInfo. The explicit interface members expose the same stored values, plus the private and
 * obsolete flags.
 */
using System;
using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    internal sealed class AttributeSetInfo : IMicroAttributeSetInfo
    {
        private string m_Name;
        private MicroAttributeSetId m_Id;
        private TypeInfo m_ObjectType;
        /// <summary>
        /// Set by both load paths; ParseBoolean is given true as its third argument here.
        /// </summary>
        private bool m_Private;
        /// <summary>
        /// Only Load assigns this; after LoadCoreBased it keeps the field default of false.
        /// </summary>
        private bool m_Obsolete;
        /// <summary>
        /// Stays null unless LoadCoreBased ran with a non-null core object type.
        /// </summary>
        private IAttributeSetInfo m_CoreAttributeSet;

        /// <summary>
        /// Only the owning type is stored; name, id and flags stay unset until Load or
        /// LoadCoreBased runs.
        /// </summary>
        public AttributeSetInfo(TypeInfo objectType)
        {
            m_ObjectType = objectType;
        }

        public override string ToString()
        {
            return string.Format("MicroAttributeSetInfo({0})", this.Name);
        }

        public string Name
        {
            get { return m_Name; }
        }

        public MicroAttributeSetId Id
        {
            get { return m_Id; }
        }

        public TypeInfo ObjectType
        {
            get { return m_ObjectType; }
        }

        public IAttributeSetInfo CoreAttributeSet
        {
            get { return m_CoreAttributeSet; }
        }

        /// <summary>
        /// Accepts lengths 1 through 64 inclusive, so a 65-character name, an empty string or null
        /// all throw ArgumentException.
        /// </summary>
        public static void CheckAttributeName(string attributeName)
        {
            if (attributeName == null || attributeName.Length < 1 || attributeName.Length > 64)
            {
                throw new ArgumentException(string.Format("Attribute names must be 1..{0} characters long", 64));
            }
        }

        public void Load(MetaInfo.LoadContext context)
        {
            var reader = context.Reader;
            m_Name = context.ParseName(reader.GetRequiredAttribute("name"), "name");
            // ParseInteger is given the range 1..65535, so the id fits an unsigned 16-bit range
            // and zero is excluded.
            m_Id = new MicroAttributeSetId(context.ParseInteger(reader.GetRequiredAttribute("id"), 1, 65535, "id"));
            m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);
            m_Obsolete = context.ParseBoolean(reader.GetAttribute("obsolete"), "obsolete", false);

            // Registration happens after every field has been parsed, so a parse failure leaves
            // the type without this set.
            m_ObjectType.AddAttributeSet(this);
        }

        public void LoadCoreBased(MetaInfo.LoadContext context, IObjectTypeInfo coreObjectType)
        {
            var reader = context.Reader;

            var coreRef = reader.GetRequiredAttribute("coreRef");
            // The name comes from coreRef combined with the optional "name" attribute by
            // HostTypeInfo.MakeElementName.
            m_Name = HostTypeInfo.MakeElementName(context, coreRef, reader.GetAttribute("name"));
            m_Id = new MicroAttributeSetId(context.ParseInteger(reader.GetRequiredAttribute("id"), 1, 65535, "id"));
            m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);

            // The set is registered before the core lookup, so it is already added to the type
            // when the lookup below throws.
            m_ObjectType.AddAttributeSet(this);

            if (coreObjectType != null)
            {
                m_CoreAttributeSet = coreObjectType.AttributeSets[coreRef];
                if (m_CoreAttributeSet == null)
                {
                    throw reader.NewException(string.Format("CoreObject type '{0}' does not implement AttributeSet '{1}'", coreObjectType.FullName, coreRef));
                }
            }
        }

        #region IMicroAttributeSetInfo implementation

        string IMicroAttributeSetInfo.Name
        {
            get { return m_Name; }
        }

        MicroAttributeSetId IMicroAttributeSetInfo.Id
        {
            get { return m_Id; }
        }

        IMicroTypeInfo IMicroAttributeSetInfo.ObjectType
        {
            get { return m_ObjectType; }
        }

        bool IMicroAttributeSetInfo.IsPrivate
        {
            get { return m_Private; }
        }

        bool IMicroAttributeSetInfo.IsObsolete
        {
            get { return m_Obsolete; }
        }

        #endregion IMicroAttributeSetInfo
    }
}
