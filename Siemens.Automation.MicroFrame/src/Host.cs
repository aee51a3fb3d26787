using System;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;

namespace Siemens.Automation.MicroFrame
{
    /// <summary>
    /// Wraps a core object that stores micro objects. Equality and the hash code follow the core
    /// object's reference, so two Host instances for the same core object are interchangeable.
    /// </summary>
    internal sealed class Host : IEquatable<Host>, IServiceProvider, IBusinessLogicObject
    {
        #region Ctor and basic operations

        public Host( ICoreObject coreObject, HostTypeInfo hostType )
        {
            m_CoreObject = coreObject;
            m_HostType = hostType;
        }

        public bool Equals( Host other ) {
            // Reference comparison, consistent with GetHashCode below.
            return other != null  &&  (object) other.m_CoreObject  ==  (object) m_CoreObject;
        }

        public override bool Equals( object obj ) {
            return  Equals( obj as Host );
        }

        public override int GetHashCode()
        {
            return  m_CoreObject.GetHashCode();
        }

        public override string ToString()
        {
            return  string.Format( "Host({0})", m_CoreObject );
        }

        #endregion

        #region Public Members

        public ICoreObject CoreObject {
            get {
                return  m_CoreObject;
            }
        }

        public MetaInfo Meta {
            get {
                return  m_HostType.Meta;
            }
        }

        public HostTypeInfo HostType {
            get {
                return  m_HostType;
            }
        }

        public MicroContext Context {
            get {
                return  m_HostType.Meta.Context;
            }
        }

        public ICoreObjectCollection GetLinkedHosts()
        {
            return m_CoreObject.GetLinkedObjects( 
                CoreModel.HostData.Hosts, GetLinkedObjectsFlags.None );

        }

        public object ReadAttributeData( string expando )
        {
            EnsureAttributeData();
            return m_AttributeData.GetAttribute( expando );
        }

        public void WriteAttributeData( string expando, object value )
        {
            EnsureAttributeData();
            m_AttributeData.SetAttribute( expando, value );
        }

        public object ReadRelationData( string expando )
        {
            EnsureRelationData();
            return  m_RelationData.GetAttribute( expando );
        }

        public void WriteRelationData( string expando, object value )
        {
            EnsureRelationData();
            m_RelationData.SetAttribute( expando, value );
        }

        public MicroObject GetMicroObject() {
            // Every call builds a new MicroObject for the host itself.
            return new MicroObject( this, LocalObjectId.HostId, HostType );
        }

        public MicroObject ResolveGlobalRef(GlobalRef globalRef)
        {
            if ( globalRef == GlobalRef.InvalidId )
                return null;

            // A reference into this host reuses this instance instead of looking the host up in
            // the context.
            Host host = ( globalRef.Host == m_CoreObject ) ?
                this : Context.GetHost( globalRef.Host, true );
            return new MicroObject( host, globalRef.LocalId );
        }

        /// <summary>
        /// Reads the $ relation from the host object. This relation data is used
        /// to allocate new parts of a local object ID's instance ID range.
        /// </summary>
        /// <returns>The data. If no data had been written before, null is returned. </returns>
        public CoreArrayInt32 ReadIdCountData( )
        {
            // Only WriteIdCountData fills the cache. Until that happens, every call reads the
            // relation data again.
            var idCountData = m_IdCountData;
            if ( idCountData == null )
                idCountData = (CoreArrayInt32) ReadRelationData( Encoder.IdCountExpando );
            return  idCountData;
        }

        /// <summary>
        /// Writes the new $ relation data.
        /// </summary>
        /// <param name="idCountData">The new data.</param>
        public void WriteIdCountData( CoreArrayInt32 idCountData )
        {
            // The cache is set first, so a following ReadIdCountData returns this array without
            // reading the host.
            m_IdCountData = idCountData;
            WriteRelationData( Encoder.IdCountExpando, idCountData );
        }

        /// <summary>
        /// Verifies or defines the next local object ID's instance ID. Either
        /// draftedId defines the desired instance ID or the type ID is
        /// specified along with a zero instance ID (meaning "not drafted ID"). 
        /// In both cases idCountData is updated to reflect the new state. If idCountData
        /// is passed as null and memory needs to be allocated to store it, this method returns
        /// the new reference.
        /// </summary>
        /// <param name="idCountData">Data defining the current state. This is the
        /// same data that should later be passed to WriteIdCountData().</param>
        /// <param name="draftedId">Either the full object ID or the type ID part
        /// with a zero instance ID.</param>
        public LocalObjectId GenerateLocalObjectId(
            ref CoreArrayInt32 idCountData, LocalObjectId draftedId )
        {
            LocalTypeId typeId = draftedId.TypeId;
            // Type ID bits start at 1, so type 1 uses slot 0 and type 3 uses slot 2. A type ID of
            // 0 would give slot -1.
            int index = typeId.Bits-1;
            if ( idCountData == null )
                idCountData = new CoreArrayInt32( index + 1 );
            // Missing slots are padded with 0, which means no ID has been handed out for that type
            // yet.
            while ( idCountData.Count <= index )
                idCountData.Add( 0 );

            // Instance ID 0 asks for the next free ID; any other value is a drafted ID checked
            // below. A drafted ID only raises the counter, so IDs generated later stay above it.
            int instanceId = draftedId.InstanceId;
            if ( instanceId == 0 )
            {
                // The slot holds the highest instance ID used so far. The next ID is that value
                // plus 1, so the first ID is 1 and the last is 0x07FFFFFF.
                instanceId = idCountData[index];
                if ( instanceId >= 0x07FFFFFF )
                    throw new MicroFrameException( string.Format(
                        "Out of instance IDs for local type ID '{0}' at host '{1}'", typeId, m_CoreObject ) );
                ++instanceId;
                idCountData[index] = instanceId;
                return new LocalObjectId( typeId.Bits, instanceId );
            }

            // A drafted ID must lie in the range that generated IDs use; 0 already means
            // "generate".
            if ( instanceId < 0 || instanceId > 0x07FFFFFF )
                throw new System.ArgumentException( "Invalid instance ID" );

            // Verify that the local ID is free.
            if ( ReadRelationData( Encoder.GetObjectExpando( draftedId ) ) != null )
                throw new System.InvalidOperationException( string.Format(
                    "An object with local ID '{0}' already exists", draftedId ) );

            // Update the instance counter to the highest ID ever created of the
            // given type if the new ID is greater than any other ID.
            if ( idCountData[index] < instanceId )
                idCountData[index] = instanceId;
            return  draftedId;
        }
        #endregion

        #region IServiceProvider

        public object GetService( Type serviceType ) {
            // Only IMicroObject is offered, and it returns the host's own micro object. Any other
            // service type gives null.
            return  serviceType == typeof( IMicroObject ) ?  GetMicroObject() : null;
        }

        #endregion
        #region IBusinessLogicObject

        ICoreObject IBusinessLogicObject.CoreObject {
            get {
                return  m_CoreObject;
            }
            set {
                // The core object is fixed at construction because equality and hashing depend on
                // it.
                throw new NotSupportedException();
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The set is opened on first use and kept for the lifetime of this Host.
        /// </summary>
        void EnsureAttributeData() {
            if ( m_AttributeData == null )
                m_AttributeData = (IGenericAttributeSet) (object)
                    m_CoreObject.GetAttributeSet( Meta.AttributeDataInfo,
                    GenericInterfaceMode.BestSupported,
                    GenericAccessMode.Direct );
        }

        void EnsureRelationData() {
            if ( m_RelationData == null )
                m_RelationData = (IGenericAttributeSet) (object)
                    m_CoreObject.GetAttributeSet( Meta.RelationDataInfo,
                    GenericInterfaceMode.BestSupported,
                    GenericAccessMode.Direct );
        }
        #endregion

        #region Implementation Fields

        readonly ICoreObject m_CoreObject;
        readonly HostTypeInfo m_HostType;

        IGenericAttributeSet m_AttributeData;
        IGenericAttributeSet m_RelationData;
        CoreArrayInt32 m_IdCountData;
        #endregion
    }
}
