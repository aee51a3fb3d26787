// Helper classes for MicroCopyParams
namespace Siemens.Automation.MicroFrame
{
    using System.Collections.Generic;

    /// <summary>
    /// Container object for object copy lookup tables.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Instances of this class provide access to the lookup table used by MicroFrame's
    /// copy mechanism. Copy mechanism has no knowledge of other copyable items; therefore,
    /// it cannot guarantee copies of the same source to always return the same target unless
    /// the lookup table is provided inside the copy parameters via <see cref="MicroCopyParams.CopyLookupContainer"/>.
    /// </para>
    /// <para>
    /// This class provides a default table implementation and methods to help users fill it
    /// before the copy operation.
    /// </para>
    /// </remarks>
    public sealed class MicroCopyLookupContainer
    {
        /// <summary>
        /// The dictionary used as the lookup table
        /// </summary>
        private readonly Dictionary<GlobalRef, GlobalRef> m_LookupTable;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicroCopyLookupContainer"/> class.
        /// </summary>
        public MicroCopyLookupContainer()
        {
            // Keys are source refs and values are target refs; a source registered before its copy
            // exists maps to GlobalRef.InvalidId until SetCopy fills it.
            m_LookupTable = new Dictionary<GlobalRef, GlobalRef>();
        }

        /// <summary>
        /// Gets the copy of the given source object.
        /// </summary>
        /// <param name="sourceObject">The source object.</param>
        /// <returns>
        /// The object which is the copy of the given source object.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">Source object cannot be null</exception>
        public IMicroObject GetCopy(IMicroObject sourceObject)
        {

            MicroObject so = sourceObject.ToImplNonNull("sourceObject");
            // The target ref is resolved through the source object's host.
            GlobalRef targetRef = m_LookupTable.GetValue(so.GlobalRef);
            return so.Host.ResolveGlobalRef(targetRef);
        }

        /// <summary>
        /// Registers the given object as a source in the copy.
        /// </summary>
        /// <param name="sourceObject">The source object.</param>
        /// <exception cref="System.ArgumentNullException">Source object cannot be null</exception>
        public void RegisterSource(IMicroObject sourceObject)
        {
            MicroObject so = sourceObject.ToImplNonNull("sourceObject");
            // Indexer assignment, so registering a source twice does not throw, but it resets an
            // already recorded copy back to InvalidId.
            m_LookupTable[so.GlobalRef] = GlobalRef.InvalidId;
        }

        /// <summary>
        /// Registers all the objects in the given collection as sources in the copy.
        /// </summary>
        /// <param name="sourceObjects">The collection of source objects.</param>
        /// <exception cref="System.ArgumentNullException">Source object collection cannot be null</exception>
        public void RegisterSources(IEnumerable<IMicroObject> sourceObjects)
        {
            // Null elements are not filtered here; RegisterSource rejects each one with
            // ArgumentNullException.
            Tools.CheckNonNull(sourceObjects, "sourceObjects");
            foreach (IMicroObject so in sourceObjects)
            {
                RegisterSource(so);
            }
        }

        /// <summary>
        /// Registers all the objects in the entire hierarchy at the given level of 
        /// depth as sources in the lookup table.
        /// </summary>
        /// <param name="sourceObject">The source object.</param>
        /// <param name="hierarchyLevels">The hierarchy depth.</param>
        /// <exception cref="System.ArgumentNullException">Source object cannot be null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Hierarchy levels cannot be negative</exception>
        /// <remarks>
        /// Passing 0 for <paramref name="hierarchyLevels"/> registers the given object only. Passing 1 registers
        /// the given object and its children and passing 2 registers the given object, its children and
        /// grandchildren. 
        /// </remarks>
        public void RegisterSources(IMicroObject sourceObject, int hierarchyLevels)
        {
            // Checked before anything is registered, so a negative depth leaves the table
            // unchanged.
            if (hierarchyLevels < 0)
            {
                throw new System.ArgumentOutOfRangeException("hierarchyLevels");
            }

            // Registering first also rejects a null sourceObject before it is dereferenced below.
            RegisterSource(sourceObject);
            if (hierarchyLevels > 0)
            {
                // Only aggregation relations are followed, and each level lowers the depth by one:
                // depth 2 registers the object, its children and grandchildren, and stops there.
                foreach (IMicroRelationInfo ri in sourceObject.GetObjectType().GetRelations())
                {
                    if (ri.Kind == MicroRelationKind.Aggregation)
                    {
                        // A null collection is skipped; a non-null one is disposed once its
                        // objects are registered.
                        using (IMicroObjectCollection objects = sourceObject.TryGetLinkedObjects(ri.Id))
                        {
                            if (objects != null)
                            {
                                foreach (IMicroObject so in objects)
                                {
                                    RegisterSources(so, hierarchyLevels - 1);
                                }

                                // continue with the next relation
                                continue;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the source collection.
        /// </summary>
        /// <value>
        /// The source collection.
        /// </value>
        internal ICollection<GlobalRef> SourceRefs => m_LookupTable.Keys;

        /// <summary>
        /// Sets the copy of the object with the given source ID.
        /// </summary>
        /// <param name="sourceRef">The source object ID.</param>
        /// <param name="targetRef">The target object ID.</param>
        internal void SetCopy(GlobalRef sourceRef, GlobalRef targetRef)
        {
            // Overwrites an existing entry and adds the source if it was never registered, so
            // SourceRefs can grow during the copy.
            m_LookupTable[sourceRef] = targetRef;
        }
    }
}
