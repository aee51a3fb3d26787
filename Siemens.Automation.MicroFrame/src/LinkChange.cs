// Defines the types LinkChange
namespace Siemens.Automation.MicroFrame
{
    using Siemens.Automation.ObjectFrame.Meta;

    /// <summary>
    /// Link change implementation
    /// </summary>
    internal sealed class LinkChange : IMicroLinkChange
    {
        /// <summary>
        /// The relation
        /// </summary>
        private readonly RelationInfo m_Relation;

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkChange"/> class.
        /// </summary>
        /// <param name="relation">The relation.</param>
        public LinkChange(RelationInfo relation)
        {
            m_Relation = relation;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var that = obj as LinkChange;
            // Relations are compared by reference, so equal changes share the same RelationInfo
            // instance.
            return that != null && (object)that.m_Relation == (object)m_Relation;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes by relation Id; a null relation hashes to 0 and equals only another
            // LinkChange with a null relation.
            return m_Relation == null ? 0 : m_Relation.Id.GetHashCode();
        }

        /// <summary>
        /// Gets information about the relation on which the link change has occurred.
        /// </summary>
        /// <value>
        /// Information about the relation on which the link change has occurred. Returns null if this particular
        /// relation has no definition (and thus, no information).
        /// </value>
        IMicroRelationInfo IMicroLinkChange.Relation => m_Relation;
    }
}
