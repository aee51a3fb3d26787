/*
 * Describes one relation of a MicroObject type: name, ID, cardinality, kind, source and target
 * types, and an optional inverse. Instances are built in three ways: MakeParentRelation for the
 * root types' Parent relation, Load from a Relation element, and LoadCoreBased for relations
 * mapped onto a core relation. Each of them registers the relation with its source type through
 * AddRelation. Load itself only reads attributes and defers target lookup and inverse handling to
 * binders on the LoadContext. A referenced inverse is checked in a second binder round, after the
 * other side has set its own m_Inverse. An inverse defined by name is created as a new
 * RelationInfo on the target type.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame.Meta;
using System.Xml;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Metadata information about a MicroObject relation.
    /// </summary>
    internal sealed class RelationInfo : IMicroRelationInfo
    {
        private string m_Name;
        private MicroRelationId m_Id;
        /// <summary>
        /// -1 stands for the unbounded "*" cardinality; any other value is at least 1.
        /// </summary>
        private int m_Cardinality;
        private MicroRelationKind m_Kind;
        private TypeInfo m_SourceType;
        private TypeInfo m_TargetType;
        private RelationInfo m_Inverse;
        /// <summary>
        /// True only for inverse relations created from an Inverse element's name; exposed as
        /// IsDefinedAtTarget.
        /// </summary>
        private bool m_External;
        private bool m_Private;
        private bool m_Obsolete;
        /// <summary>
        /// Set only by MakeParentRelation and LoadCoreBased; null for relations loaded from a
        /// Relation element.
        /// </summary>
        private IRelationInfo m_CoreRelation;


        public RelationInfo(TypeInfo sourceType)
        {
            m_SourceType = sourceType;
        }


        public override string ToString()
        {
            return string.Format("MicroRelationInfo({0})", Name);
        }


        /// <summary>
        /// The relation name.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }


        /// <summary>
        /// The relation ID.
        /// </summary>
        public MicroRelationId Id
        {
            get { return m_Id; }
        }


        /// <summary>
        /// The relation cardinality.
        /// </summary>
        public int Cardinality
        {
            get { return m_Cardinality; }
        }


        /// <summary>
        /// The kind of relation.
        /// </summary>
        public MicroRelationKind Kind
        {
            get { return m_Kind; }
        }


        /// <summary>
        /// The relation source type (the host object).
        /// </summary>
        public TypeInfo SourceType
        {
            get { return m_SourceType; }
        }


        /// <summary>
        /// The relation target type.
        /// </summary>
        public TypeInfo TargetType
        {
            get { return m_TargetType; }
        }


        /// <summary>
        /// The inverse relation.
        /// </summary>
        public RelationInfo Inverse
        {
            get { return m_Inverse; }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is local.
        /// </summary>
        public bool IsLocal
        {
            // Every kind except Global counts as local, including Parent and Aggregation.
            get { return m_Kind != MicroRelationKind.Global; }
        }


        public IRelationInfo CoreRelation
        {
            get { return m_CoreRelation; }
        }


        /// <summary>
        /// Fixed name, ID -1 and cardinality 1. The source type registration comes last, after
        /// every field is set.
        /// </summary>
        public void MakeParentRelation(TypeInfo targetType, IRelationInfo coreRelation)
        {
            m_Name = MetaInfo.ParentRelationName;
            m_Id = new MicroRelationId(MetaInfo.ParentRelationId);
            m_Cardinality = 1;
            m_Kind = MicroRelationKind.Parent;
            m_TargetType = targetType;
            m_CoreRelation = coreRelation;
            m_SourceType.AddRelation(this);
        }


        /// <summary>
        /// Loads this instance from XML.
        /// </summary>
        public void Load(MetaInfo.LoadContext context)
        {
            // <Relation>
            var reader = context.Reader;

            // Relation name and ID
            m_Name = context.ParseName(reader.GetRequiredAttribute("name"), "name");
            // The relation ID must lie in 1..65535.
            m_Id = new MicroRelationId(context.ParseInteger(reader.GetRequiredAttribute("id"), MetaInfo.MinElementId, MetaInfo.MaxElementId, "id"));
            // An absent private attribute means private; an absent obsolete attribute means not
            // obsolete.
            m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);
            m_Obsolete = context.ParseBoolean(reader.GetAttribute("obsolete"), "obsolete", false);

            // Register in parent type membership
            m_SourceType.AddRelation(this);

            // cardinality
            m_Cardinality = LoadCardinality(context);

            // kind
            m_Kind = LoadKind(context);

            // <Target> and <Inverse>
            string targetRef = null;
            string inverseRef = null;
            string inverseName = null;
            // Placeholders that are only filled when Inverse defines a new relation by name.
            MicroRelationId inverseId = MicroRelationId.InvalidId;
            int inverseCardinality = 0;
            bool inversePrivate = false;

            reader.EnterElement();      // <Relation>
            // Without a Target element, targetRef stays null and the binder falls back to the
            // MicroObject root type.
            if (reader.ReadRequiredElement("Target", true))
            {
                // A ref without a dot is prefixed with the source type's namespace.
                targetRef = MetaInfo.LoadContext.QualifyName(reader.GetRequiredAttribute("ref"), m_SourceType.Namespace);
                if (reader.ReadRequiredElement("Inverse", true))
                {
                    // Only local and global relations may declare an inverse.
                    if (m_Kind == MicroRelationKind.Aggregation)
                        throw reader.NewException("Aggregation cannot have 'Inverse' definition");

                    inverseRef = reader.GetAttribute("ref");
                    inverseName = reader.GetAttribute("name");
                    // Exactly one of ref and name is allowed; having both or neither throws.
                    if (!((inverseRef == null) ^ (inverseName == null)))
                        throw reader.NewException("'Inverse' must either reference an existing relation ('ref') or define a new one ('name')");

                    if (inverseName != null)
                    {
                        inverseName = context.ParseName(inverseName, "name");
                        inverseId = new MicroRelationId(context.ParseInteger(reader.GetRequiredAttribute("id"), MetaInfo.MinElementId, MetaInfo.MaxElementId, "id"));
                        // The inverse cardinality is read from the Inverse element's own
                        // cardinality attribute.
                        inverseCardinality = LoadCardinality(context);
                        inversePrivate = context.ParseBoolean(reader.GetAttribute("private"), "private", true);
                    }

                    // An element after Inverse is rejected.
                    if (reader.ReadNextElement())
                        throw reader.NewUnexpectedElementException();
                }
            }
            reader.LeaveElement();      // </Relation>

            context.Bind(() =>
            {
                // Runs after all files are read, so the target may be defined in any loaded
                // package, as far as GetObjectTypeInScope allows from the source type.
                m_TargetType = targetRef != null ? m_SourceType.GetObjectTypeInScope(context, targetRef) : m_SourceType.Meta.GetObjectType(new MicroTypeId(MetaInfo.MicroRootTypeId));
                if (m_TargetType == null)
                    throw new XmlException(string.Format("Relation '{0}::{1}': Unknown target type '{2}'", m_SourceType.FullName, m_Name, targetRef));

                // A host type target is allowed only if it supports micro elements and only for
                // global relations.
                HostTypeInfo hostType = m_TargetType as HostTypeInfo;
                if (hostType != null)
                {
                    if (!hostType.SupportsMicroElements)
                        throw new XmlException(string.Format("Relation '{0}::{1}': Type '{2}' cannot be used as relation target", m_SourceType.FullName, m_Name, m_TargetType.FullName));

                    if (m_Kind != MicroRelationKind.Global)
                        throw new XmlException(string.Format("Relation '{0}::{1}': Target type '{2}' is a HostType and can only be used with relations of kind 'global'", m_SourceType.FullName, m_Name, m_TargetType.FullName));
                }

                if (inverseRef != null)
                {
                    // The referenced inverse is looked up by name on the target type. Its own
                    // binder may set its m_Inverse later in the same round, so the consistency
                    // check is queued for the next round.
                    m_Inverse = m_TargetType.GetRelation(inverseRef);
                    if (m_Inverse == null)
                        throw new XmlException(string.Format("Relation '{0}::{1}': Unknown inverse relation '{2}::{3}'", m_SourceType.FullName, m_Name, m_TargetType.FullName, inverseRef));

                    context.Bind(() =>
                    {
                        // Both sides must name each other, and they must share the same kind.
                        if (m_Inverse.m_Inverse != this)
                            throw new XmlException(string.Format("Relations '{0}::{1}' and '{2}::{3}': Inconsistent 'Inverse' definitions", m_SourceType.FullName, m_Name, m_Inverse.m_SourceType.FullName, m_Inverse.m_Name));

                        if (m_Inverse.m_Kind != m_Kind)
                            throw new XmlException(string.Format("Relations '{0}::{1}' and '{2}::{3}': Inverse relations must be of the same kind", m_SourceType.FullName, m_Name, m_Inverse.m_SourceType.FullName, m_Inverse.m_Name));
                    });
                }
                else if (inverseName != null)
                {
                    // The new inverse takes this relation's kind and obsolete flag, swaps source
                    // and target, points back to this relation, and is registered on the target
                    // type.
                    m_Inverse = new RelationInfo(m_TargetType) {
                        m_Name = inverseName,
                        m_Id = inverseId,
                        m_Cardinality = inverseCardinality,
                        m_Kind = m_Kind,
                        m_TargetType = m_SourceType,
                        m_Inverse = this,
                        m_External = true,
                        m_Private = inversePrivate,
                        m_Obsolete = this.m_Obsolete
                    };
                    m_TargetType.AddRelation(m_Inverse);
                }
            });
        }

        // <HostType> or <CoreType>
        public void LoadCoreBased(MetaInfo.LoadContext context, IObjectTypeInfo coreObjectType)
        {
            // The name comes from HostTypeInfo.MakeElementName, using coreRef and the optional
            // name attribute. The relation is registered before the core type is checked. When
            // coreObjectType is null, cardinality, kind and target keep their defaults.
            var reader = context.Reader;

            string coreName = reader.GetRequiredAttribute("coreRef");
            m_Name = HostTypeInfo.MakeElementName(context, coreName, reader.GetAttribute("name"));
            m_Id = new MicroRelationId(context.ParseInteger(reader.GetRequiredAttribute("id"), MetaInfo.MinElementId, MetaInfo.MaxElementId, "id"));
            m_Private = context.ParseBoolean(reader.GetAttribute("private"), "private", true);

            m_SourceType.AddRelation(this);
            if (coreObjectType != null)
            {
                // A core type that has no relation under coreName throws a reader error.
                m_CoreRelation = coreObjectType.Relations[coreName]
                   ?? throw reader.NewException("CoreObject type '" + coreObjectType.FullName + "' does not implement Relation '" + coreName + "'");
                m_Cardinality = m_CoreRelation.Cardinality;
                // IsDeep is tested first, so a core relation that is both deep and parent becomes
                // Aggregation; otherwise parent maps to Parent and anything else to Local.
                m_Kind = m_CoreRelation.IsDeep ? MicroRelationKind.Aggregation : (m_CoreRelation.IsParent ? MicroRelationKind.Parent : MicroRelationKind.Local);
                // Every core-based relation targets the CoreObject root type.
                m_TargetType = m_SourceType.Meta.GetObjectType(new MicroTypeId(MetaInfo.CoreRootTypeId));
            }
        }


        #region IMicroRelationInfo

        string IMicroRelationInfo.Name
        {
            get { return m_Name; }
        }


        MicroRelationId IMicroRelationInfo.Id
        {
            get { return m_Id; }
        }


        int IMicroRelationInfo.Cardinality
        {
            get { return m_Cardinality; }
        }


        MicroRelationKind IMicroRelationInfo.Kind
        {
            get { return m_Kind; }
        }



        IMicroTypeInfo IMicroRelationInfo.SourceType
        {
            get { return m_SourceType; }
        }


        IMicroTypeInfo IMicroRelationInfo.TargetType
        {
            get { return m_TargetType; }
        }


        IMicroRelationInfo IMicroRelationInfo.Inverse
        {
            get { return m_Inverse; }
        }


        bool IMicroRelationInfo.IsDefinedAtTarget
        {
            get { return m_External; }
        }


        bool IMicroRelationInfo.IsPrivate
        {
            get { return m_Private; }
        }


        bool IMicroRelationInfo.IsObsolete
        {
            get { return m_Obsolete; }
        }

        #endregion


        /// <summary>
        /// "*" yields -1. int.TryParse with default styles allows surrounding whitespace and a
        /// sign, so " 3" and "+3" give 3, while "0" and "-2" fail the n &lt; 1 check.
        /// </summary>
        private static int LoadCardinality(MetaInfo.LoadContext context)
        {
            string text = context.Reader.GetRequiredAttribute("cardinality");
            if (text == "*")
                return -1;

            int n;
            if (!int.TryParse(text, out n) || n < 1)
                throw context.Reader.NewException("cardinality: Must be positive integer or *");

            return n;
        }


        /// <summary>
        /// Only the three lowercase kinds are accepted from XML. Parent is never read here; it is
        /// set only by MakeParentRelation or LoadCoreBased.
        /// </summary>
        private static MicroRelationKind LoadKind(MetaInfo.LoadContext context)
        {
            string text = context.Reader.GetRequiredAttribute("kind");
            switch (text)
            {
                case "aggregation":
                    return MicroRelationKind.Aggregation;
                case "local":
                    return MicroRelationKind.Local;
                case "global":
                    return MicroRelationKind.Global;
                default:
                    throw context.Reader.NewException(string.Format("Invalid relation kind '{0}'", text));
            }
        }
    }
}
