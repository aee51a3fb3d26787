/*
 * Holds an object together with at most one described element: nothing else, an attribute, an
 * attribute set with an attribute name, or a relation. Which constructor is used decides which
 * fields are set; the others stay null. Every property returns its stored reference unchanged, and
 * all fields are readonly, so the instance never changes after construction.
 */
namespace Siemens.Automation.MicroFrame
{
    #region MicroObjectElementInfo

    /// <summary>
    /// Liefert Attribut, Affiliation oder Relation passend zu einem Objekt.
    /// Ein <b><see cref="M:System.Object.ReferenceEquals(System.Object,System.Object)">identischer</see></b> Wert wird
    /// geliefert rufht man die Eigenschaften
    /// <see cref="Object"/>, <see cref="Attribute"/>,
    /// <see cref="AttributeSet"/>, <see cref="AttributeName"/> und
    /// <see cref="Relation"/> nacheinander ab.
    /// </summary>
    internal sealed class MicroObjectElementInfo : IMicroObjectElementInfo
    {

        #region construction

        /// <summary>
        /// Only the object is set; Attribute, AttributeSet, AttributeName and Relation all return
        /// null.
        /// </summary>
        public MicroObjectElementInfo( IMicroObject obj ) 
        {
            m_Object = obj;
        }

        public MicroObjectElementInfo( IMicroObject obj, IMicroAttributeInfo attribute )
        {
            m_Object = obj;
            m_Attribute = attribute;
        }

        /// <summary>
        /// Set and name are stored as a pair; this code does not check that the name belongs to the
        /// set.
        /// </summary>
        public MicroObjectElementInfo( IMicroObject obj, IMicroAttributeSetInfo attributeSet, string attributeName )
        {
            m_Object = obj;
            m_AttributeSet = attributeSet;
            m_AttributeName = attributeName;
        }

        /// <summary>
        /// Relation variant; Attribute, AttributeSet and AttributeName stay null.
        /// </summary>
        public MicroObjectElementInfo( IMicroObject obj, IMicroRelationInfo relation )
        {
            m_Object = obj;
            m_Relation = relation;
        }

        #endregion

        #region IMicroObjectElementInfo

        public IMicroObject Object
        {
            get { return m_Object; }
        }

        public IMicroAttributeInfo Attribute
        {
            get { return m_Attribute; }
        }

        public IMicroAttributeSetInfo AttributeSet
        {
            get { return m_AttributeSet; }
        }

        public string AttributeName
        {
            get { return m_AttributeName; }
        }

        public IMicroRelationInfo Relation
        {
            get { return m_Relation; }
        }

        #endregion

        #region private fields

        private readonly IMicroObject m_Object;
        private readonly IMicroAttributeInfo m_Attribute;
        private readonly IMicroAttributeSetInfo m_AttributeSet;
        private readonly string m_AttributeName;
        private readonly IMicroRelationInfo m_Relation;

        #endregion

    }

    #endregion

}
