/*
 * Static bridge between hosts and the core objects beneath them. Attribute helpers open the host's
 * core attribute set on each call, read-only for reads and read-write otherwise, and choose lookup
 * by index or by name. Relation helpers read, insert, remove and reorder links through the host's
 * core object, and creation helpers make new instances linked under the host. The conversion
 * helpers at the end translate between core and micro objects for all of these and for the adapter
 * types.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Siemens.Automation.MicroFrame.Util;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.MicroFrame
{
    internal static class CoreHelper
    {
        /// <summary>
        /// A non-negative index wins and the name is ignored; a negative index means lookup by
        /// name, e.g. index 2 reads slot 2 while -1 reads by name.
        /// </summary>
        public static object GetAttribute(Host host, IAttributeSetInfo attributeSet, int attributeIndex, string attributeName)
        {
            IGenericAttributeSet coreAttributeSet = host.CoreObject.GetAttributeSet(attributeSet,
                GenericInterfaceMode.AttributeSet, GenericAccessMode.Read) as IGenericAttributeSet;

            if (attributeIndex >= 0)
            {
                return coreAttributeSet.GetAttribute(attributeIndex);
            }
            else
            {
                return coreAttributeSet.GetAttribute(attributeName);
            }
        }

        public static void SetAttribute(Host host, IAttributeSetInfo attributeSet, int attributeIndex, string attributeName, object value)
        {
            // Writing needs the set opened with read-write access, unlike the read path above.
            IGenericAttributeSet coreAttributeSet = host.CoreObject.GetAttributeSet(attributeSet,
                GenericInterfaceMode.AttributeSet, GenericAccessMode.ReadWrite) as IGenericAttributeSet;

            if (attributeIndex >= 0)
            {
                coreAttributeSet.SetAttribute(attributeIndex, value);
            }
            else
            {
                coreAttributeSet.SetAttribute(attributeName, value);
            }
        }

        public static IMicroAttributeSet GetAttributeSet(Host host, IAttributeSetInfo attributeSet)
        {
            // The set is opened read-write so that the returned adapter can also be used to write
            // attributes.
            IGenericAttributeSet coreAttributeSet = host.CoreObject.GetAttributeSet(attributeSet,
                GenericInterfaceMode.AttributeSet, GenericAccessMode.ReadWrite) as IGenericAttributeSet;

            return new CoreAttributeSetAdapter(host, coreAttributeSet);
        }

        public static IMicroObject GetParent(Host host)
        {
            ICoreObject value = host.CoreObject.GetParent();
            return ToMicroObject(value, host.Context);
        }

        public static IMicroObject GetLinkedObject(Host host, IRelationInfo relation)
        {
            ICoreObject value = host.CoreObject.GetLinkedObject(relation.Id, GetLinkedObjectsFlags.None);
            return ToMicroObject(value, host.Context);
        }

        public static IMicroObject GetLinkedObject(Host host, IRelationInfo relation, int index)
        {
            // Links are waited for, and the temporary collection is disposed after the lookup; a
            // missing relation collection or an index out of range gives null, e.g. index 3 with
            // Count 3.
            using (ICoreObjectCollection linkedObjects = host.CoreObject.TryGetLinkedObjects(relation.Id, GetLinkedObjectsFlags.WaitUntilLinksAreLoaded))
            {
                if (linkedObjects == null || index < 0 || index >= linkedObjects.Count)
                {
                    return null;
                }

                return ToMicroObject(linkedObjects[index], host.Context);
            }
        }

        public static IMicroObjectCollection GetLinkedObjects(Host host, IRelationInfo relation, MicroCollectionOptions options)
        {
            // The Dynamic option returns the collection without waiting for links to load; any
            // other option waits until they are loaded. The adapter takes ownership of the core
            // collection and disposes it.
            GetLinkedObjectsFlags flags = (options & MicroCollectionOptions.Dynamic) != 0
                ? GetLinkedObjectsFlags.None
                : GetLinkedObjectsFlags.WaitUntilLinksAreLoaded;

            ICoreObjectCollection coreCollection = host.CoreObject.GetLinkedObjects(relation.Id, flags);

            return new CoreCollectionAdapter(host.Context, coreCollection);
        }

        public static IMicroObjectCollection TryGetLinkedObjects(Host host, IRelationInfo relation, MicroCollectionOptions options)
        {
            GetLinkedObjectsFlags flags = (options & MicroCollectionOptions.Dynamic) != 0
                ? GetLinkedObjectsFlags.None
                : GetLinkedObjectsFlags.WaitUntilLinksAreLoaded;

            ICoreObjectCollection coreCollection = host.CoreObject.TryGetLinkedObjects(relation.Id, flags);
			
			// The try variant passes on a null core result as null instead of wrapping it.
			if (coreCollection == null)
			{
				return null;
			}

            return new CoreCollectionAdapter(host.Context, coreCollection);
        }

        public static int IndexOfLink(Host host, IRelationInfo relation, IMicroObject linkTarget)
        {
            using (ICoreObjectCollection linkedObjects = host.CoreObject.TryGetLinkedObjects(relation.Id, GetLinkedObjectsFlags.WaitUntilLinksAreLoaded))
            {
                // Conversion does not throw here, so a target that maps to no core object is
                // passed to IndexOf as null; a missing relation collection gives -1.
                return linkedObjects == null ? -1 : linkedObjects.IndexOf(ToCoreObject(linkTarget, false));
            }
        }

        public static int InsertLink(Host host, IRelationInfo relation, IMicroObject linkTarget, int index)
        {
            Tools.CheckNonNull(linkTarget, "linkTarget");
            ICoreObject coreObject = ToCoreObject(linkTarget, true);

            // A negative index appends through AddLink, and either branch returns what the core
            // call returns.
            if (index >= 0)
            {
                return host.CoreObject.InsertLink(relation.Id, coreObject, index);
            }
            else
            {
                return host.CoreObject.AddLink(relation.Id, coreObject);
            }
        }

        public static void RemoveLink(Host host, IRelationInfo relation, IMicroObject linkTarget)
        {
            Tools.CheckNonNull(linkTarget, "linkTarget");
            ICoreObject coreObject = ToCoreObject(linkTarget, true);
            host.CoreObject.RemoveLink(relation.Id, coreObject);
        }

        public static void RemoveLinks(Host host, IRelationInfo relation)
        {
            host.CoreObject.RemoveLinks(relation.Id);
        }

        /// <summary>
        /// Plans the move with CalculateRearrange, returns false when it has no effect, and
        /// otherwise takes the source objects out and reinserts them as one block at the
        /// destination, returning true.
        /// </summary>
        public static bool RearrangeLinks(Host host, IRelationInfo relation, IList<int> fromIndices, int toIndex, bool toEffective)
        {
            using (ICoreObjectCollection coreCollection = host.CoreObject.GetLinkedObjects(relation.Id, GetLinkedObjectsFlags.None))
            {
                CollectionRearrangeInfo info = Siemens.Automation.MicroFrame.Util.CollectionTools.CalculateRearrange(
                    coreCollection.Count, fromIndices, toIndex, toEffective, true);

                if (info.NoEffect)
                {
                    return false;
                }

                // The objects are captured before any removal, because removing shifts the indices
                // that SourceIndices refers to.
                ICoreObject[] linksToMove = new ICoreObject[info.SourceIndices.Count];

                for (int i = 0; i < linksToMove.Length; i++)
                {
                    linksToMove[i] = coreCollection[info.SourceIndices[i]];
                }

                if (linksToMove.Length == coreCollection.Count)
                {
                    // moving all => just clear the collection (don't use RemoveLinks here, because this would set the dirty state)
                    coreCollection.Clear();
                }
                else
                {
                    // Removal runs from the highest sorted index down so earlier removals do not
                    // shift later ones: for sorted indices 1 and 4, index 4 is removed before
                    // index 1.
                    for (int i = info.SortedSourceIndices.Count - 1; i >= 0; i--)
                    {
                        coreCollection.RemoveAt(info.SortedSourceIndices[i]);
                    }
                }

                for (int i = 0; i < linksToMove.Length; i++)
                {
                    // The moved objects go in one after another from DestinationIndex in
                    // SourceIndices order, and that index is used as is against the shortened
                    // collection.
                    coreCollection.Insert(info.DestinationIndex + i, linksToMove[i]);
                }

                return true;
            }
        }

        public static IMicroObject CreateInstance(Host host, IRelationInfo relation, IObjectTypeInfo type, CreateParams createParams, int index)
        {
            // The caller's createParams is changed in place: the relation id is set and MakeUnique
            // is turned off.
            createParams.ChildRelationId = relation.Id;
            createParams.MakeUnique = false;

            // take a copy because host.CoreObject may become null during this operation
            ICoreObject hostCoreObject = host.CoreObject;

            ICoreObject newCoreObject;

            // With an index, the object is created with no parent, its transient flag copied from
            // the host, and then linked at that position; without one, the host is passed as
            // parent and the relation id in createParams places it.
            if (index >= 0)
            {
                createParams.Transient = hostCoreObject.IsTransient;

                newCoreObject = hostCoreObject.Context.CreateInstance(type, null, createParams);

                hostCoreObject.InsertLink(relation.Id, newCoreObject, index);

                // Note: this may fail in degenerated scenarios, because all children of hostCoreObject may be
                // promoted when new links are inserted with a specific index
                // => a sequence of CreateInstance calls planned by a client does not take care of the chain reaction
                // and fails after the second call in such cases

                return ToMicroObject(newCoreObject, host.Context);
            }
            else
            {
                newCoreObject = hostCoreObject.Context.CreateInstance(type, hostCoreObject, createParams);
                return ToMicroObject(newCoreObject, host.Context);
            }
        }

        #region Conversion

        /// <summary>
        /// Null is returned for a null core object and when the context gives no host for it, since
        /// GetHost is called with false.
        /// </summary>
        public static IMicroObject ToMicroObject(ICoreObject coreObject, MicroContext context)
        {
            if (coreObject != null)
            {
                Host host = context.GetHost(coreObject, false);

                if (host != null)
                {
                    return host.GetMicroObject();
                }
            }

            return null;
        }

        public static ICoreObject ToCoreObject(IMicroObject microObject, bool throwOnError)
        {
            // Only a micro object whose LocalId is a host id maps directly; its Host value is then
            // returned as the core object, and any other input throws or gives null depending on
            // throwOnError.
            if (microObject == null || !microObject.LocalId.IsHostId)
            {
                if (throwOnError)
                {
                    throw new ArgumentException(string.Format("'{0}' cannot be used in this context because it does not directly correspond to a CoreObject", microObject));
                }
                return null;
            }

            return microObject.Host;
        }
        #endregion
    }
}
