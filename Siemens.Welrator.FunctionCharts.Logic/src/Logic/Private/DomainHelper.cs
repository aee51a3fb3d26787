/*
 * Shared static helpers for the domain logic: error results and exceptions, name lookup and
 * formatting, language resolution, and bookkeeping for top-level object lists and attribute change
 * hints. The insertion helpers work as a chain: EvaluateSequence groups builders by aggregation
 * relation, gives each builder a concrete insert index, and then asks the relation to validate the
 * merged order, which PreviewCreate produces lazily from the existing siblings and the builders.
 * AddAttributeHint keeps hint lists sorted by ID, and the other hint helpers build on it.
 * MarkAsNewObject and IsMarkedAsNewObject share a modified-elements array in which
 * Topology.Nothing marks a newly created object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Organizer.ModelActions;
using Siemens.Automation.ObjectFrame.Organizer.ModelActions.DataStructures;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal static class DomainHelper
    {
        public static IEsResult InvalidInitializer<T>()
        {
            return EsResult.InvalidArgument("Initializer of type '{0}' expected", typeof(T).FullName);
        }

        public static IEsResult InvalidChildTypeId(DomainMetaService meta, int typeId)
        {
            DomainObjectType type = meta.LookupObjectType(typeId);
            // An unregistered type ID still yields a message, with 'Unknown' in place of the type
            // name.
            return EsResult.InvalidArgument("Child type ID '{0}' ('{1}') is not supported", typeId, type != null ? type.Name : "Unknown");
        }

        public static IEsResult InvalidAttributeId(DomainObjectType domainType, int attributeId)
        {
            return EsResult.InvalidArgument("Attribute ID '{0}' is not supported by type '{1}'", attributeId, domainType.Name);
        }

        public static ArgumentException NewAttributeIdException(DomainObjectType domainType, int attributeId)
        {
            return new ArgumentException(string.Format("Attribute ID '{0}' is not supported by object type '{1}'", attributeId, domainType.Name));
        }

        public static ArgumentException NewCardinalityOneException(string relationName)
        {
            return new ArgumentException(string.Format("Relation '{0}' does not have cardinality 1", relationName));            
        }

        public static bool IsEven(int value)
        {
            // Tests the lowest bit, which also holds for negatives: -3 & 1 is 1 (odd), -4 & 1 is 0
            // (even).
            return (value & 1) == 0;
        }

        public static int IndexOf(IDomainObject anchor, int relationId, IDomainObject item)
        {
            // The linked collection is disposed once the index has been read.
            using (IDomainObjectCollection collection = anchor.GetLinkedObjects(relationId))
            {
                return collection.IndexOf(item);
            }
        }

        public static IDomainObject ResolveInputByName(object input, IDomainObject parent, int[] lookupTypeIds, int createTypeId = 0)
        {
            // Non-string input, null included, resolves to nothing and creates nothing.
            if (!(input is string name))
            {
                return null;
            }
            IDomainObject obj = parent.LookupChild(lookupTypeIds, name);
            // A new child named after the input is created under parent only when no child of the
            // lookup types matches and a non-zero create type is given.
            if (obj == null && createTypeId != 0)
            {
                ObjectParams param = new ObjectParams(createTypeId);
                param.SetAttribute(DomainObjectIds.Common.Attributes.Name, name);
                obj = parent.CreateChild(param).Object;
            }
            return obj;
        }

        public static string GetDisplayName(DomainObject obj)
        {
            // A string FunctionCharts.Name property takes precedence over the object's own name; a
            // null object gives null.
            string name = obj?.PropertyContainer?["FunctionCharts.Name"]?.PropertyValue as string;
            return name != null ? name : obj?.Name;
        }

        public static string GetInternalName(IDomainObject obj)
        {
            ICoreObject proxyCoreObject = (obj as IBrowsingMaster)?.ProxyCoreObject;
            string parentName = proxyCoreObject != null ? Tools.GetCoreAttributes(proxyCoreObject).Name : null;
            // Joins the proxy's core name and the object's name as parent/name. Example: proxy 'A'
            // and object 'B' give 'A/B'; an empty object name gives 'A'; no proxy gives 'B'; if
            // both are missing the result is null.
            string name = obj != null ? obj.Name : "";
            if (String.IsNullOrEmpty(name))
            {
                name = parentName;
            }
            else if (!String.IsNullOrEmpty(parentName))
            {
                name = parentName + "/" + name;
            }
            return name;
        }

        public static bool ContainsControlChars(string s, bool ignoreWhitespace)
        {
            if (s != null)
            {
                foreach (char c in s)
                {
                    // Flags C0 controls (0 to 31) and C1 controls (128 to 159); with
                    // ignoreWhitespace set, tab, line feed and carriage return are allowed. A null
                    // string reports false.
                    if (((c <= 31) && (!ignoreWhitespace || ((c != '\t') && (c != '\n') && (c != '\r')))) ||
                        ((c >= 128) && (c <= 159)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static CultureInfo GetDefaultLanguage(IDomainObject contextObject)
        {
            if (contextObject is DomainObject doContextObject)
            {
                ICoreObject targetObject = doContextObject.GetCoreTarget();
                TargetMeta targetMeta = doContextObject.Factory.TargetBroker.GetTargetMeta(targetObject);
                // A target with the NoLanguage feature gets en-US, and this is checked before the
                // target's own default language.
                if (targetMeta != null && (targetMeta.Features & TargetFeatures.NoLanguage) != 0)
                {
                    return CultureInfo.GetCultureInfo("en-US");
                }
                if (targetObject != null)
                {
                    return targetObject.Context.DefaultLanguage;
                }
            }
            // Non-DomainObject input, or a missing core target without NoLanguage, falls back to
            // the invariant culture.
            return CultureInfo.InvariantCulture;
        }

        public static bool AddTopLevelObject<TDomain>(this List<TDomain> topLevelObjs, TDomain newObj) where TDomain : IDomainObject
        {
            // Keeps the list free of entries nested in one another; returns false when newObj is
            // null or already covered by an entry, and true once it has been added.
            if (newObj == null)
            {
                return false;
            }

            // First check the other way around, in case newObj is already contained in another object.
            for (int i = 0; i < topLevelObjs.Count; i++)
            {
                if (DomainObjectTools.IsAggregated(newObj, topLevelObjs[i], true))
                {
                    // This object has been added already.
                    return false;
                }
            }

            // Remove any object that newObj aggregates
            for (int i = topLevelObjs.Count - 1; i >= 0; i--)
            {
                // Walking backwards keeps the remaining indices valid after RemoveAt. Example:
                // with [A, B] where newObj aggregates B, B is removed and the list becomes [A,
                // newObj].
                if (DomainObjectTools.IsAggregated(topLevelObjs[i], newObj, false))
                {
                    topLevelObjs.RemoveAt(i);
                }
            }
            topLevelObjs.Add(newObj);
            return true;
        }

        public static IDomainObject FindObjectByName(DomainObject obj, int relationId, int[] typeIds, object id)
        {
            if (id is string str)
            {
                // The name is trimmed and compared case-insensitively; the first item with a
                // matching name decides, so if it has the wrong type the result is null even if a
                // later item of the right type has the same name.
                str = str.Trim();
                using (IDomainObjectCollection collection = obj.GetLinkedObjects(relationId))
                {
                    foreach (IDomainObject item in collection)
                    {
                        if (str.Equals(item.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            return item.IsTypeOf(typeIds) ? item : null;
                        }
                    }
                }
            }
            return null;
        }

        public static IEsResult EvaluateSequence(DomainObject parent, IEnumerable<DomainBuilder> builders)
        {
            // Builders are handled per aggregation relation; unknown relations and relations
            // without a sequence (SequenceId not above 0) are skipped.
            foreach (var group in builders.GroupBy(builder => builder.AggregationId))
            {
                DomainRelation relation = parent.Implementation.GetRelation(group.Key);
                if (relation != null && relation.SequenceId > 0)
                {
                    using (IDomainObjectCollection siblings = parent.GetLinkedObjects(relation.Id))
                    {
                        // siblingCount grows by one for each builder, so every index is checked
                        // against the collection as it will look after the earlier inserts.
                        int siblingCount = siblings.Count;
                        int lastIndex = -1;
                        foreach (DomainBuilder childBuilder in group)
                        {
                            // Example with 3 siblings and builder indices 1, -1, 6: the first gets
                            // 1 (count 4), the second follows at 2 (count 5), and the third fails
                            // with 'Index out of range' because 6 > 5; an explicit index not above
                            // the last one fails the ascending check.
                            int index = childBuilder.ObjectParams.Index;
                            if (index >= 0)
                            {
                                // Assume child needs to be inserted before index and that all children before index
                                // have been inserted.
                                if (index > siblingCount)
                                {
                                    return EsResult.InvalidArgument("Index out of range");
                                }
                                if ((lastIndex >= 0) && (index <= lastIndex))
                                {
                                    return EsResult.InvalidArgument("Indices must be in ascending order");
                                }
                                lastIndex = index;
                            }
                            else if (lastIndex >= 0)
                            {
                                // In this case, we know that the child is to be appended after the last inserted child.
                                lastIndex++;
                            }
                            else
                            {
                                // index == -1 means "use default insert index": ask the relation for it and
                                // append the child at the collection's end if no insert index can be determined.
                                lastIndex = relation.GetInsertIndex(parent, siblings, childBuilder.DomainObject);
                                if (lastIndex < 0)
                                {
                                    lastIndex = siblingCount;
                                }
                            }
                            // Store the determined index on the builder
                            childBuilder.Index = lastIndex;

                            // Compute the childCount to be used for the next sibling
                            siblingCount++;
                        }

                        // The relation sees the merged preview and the final count including every
                        // new child; a non-OK result stops the remaining groups from being
                        // checked.
                        IEsResult result = relation.CanInsert(parent, PreviewCreate(siblings, group), siblingCount);
                        if (!EsResultHelper.IsNullOrOK(result))
                        {
                            return result;
                        }
                    }
                }
            }
            return EsResult.OK;
        }

        public static IEnumerable<IDomainObject> PreviewCreate(IEnumerable<IDomainObject> children, IEnumerable<DomainBuilder> builders)
        {
            // Expects builders sorted by ascending Index, as EvaluateSequence assigns them; a
            // builder is emitted when the output position reaches its Index, and any left over are
            // appended. Example: children [X, Y] with builder indices 1 and 2 yield X, new1, new2,
            // Y.
            using (IEnumerator<DomainBuilder> builderEnumerator = builders.GetEnumerator())
            {
                DomainBuilder builder = builderEnumerator.MoveNext() ? builderEnumerator.Current : null;
                int index = 0;

                foreach (IDomainObject child in children)
                {
                    while ((builder != null) && (builder.Index == index))
                    {
                        yield return builder.DomainObject;
                        index++;

                        builder = builderEnumerator.MoveNext() ? builderEnumerator.Current : null;
                    }
                    yield return child;
                    index++;
                }

                // Builders whose Index lies past the last child are appended in their given order.
                while (builder != null)
                {
                    yield return builder.DomainObject;
                    builder = builderEnumerator.MoveNext() ? builderEnumerator.Current : null;
                }
            }
        }

        public static IEnumerable<IDomainObject> PreviewCopy(IEnumerable<IDomainObject> children, int destinationIndex, IEnumerable<IDomainObject> sources)
        {
            using (IEnumerator<IDomainObject> childEnumerator = children.GetEnumerator())
            {
                // A negative destinationIndex starts the count at Int32.MaxValue, so all children
                // come first and the sources are appended. Example: children [A, B, C], index 1
                // and sources [S] yield A, S, B, C.
                for (int count = (destinationIndex >= 0) ? destinationIndex : Int32.MaxValue; (count > 0) && childEnumerator.MoveNext(); count--)
                {
                    yield return childEnumerator.Current;
                }

                foreach (IDomainObject source in sources)
                {
                    yield return source;
                }

                while (childEnumerator.MoveNext())
                {
                    yield return childEnumerator.Current;
                }
            }
        }

        public static void AddAttributeHint(List<DomainAttributeEventArgs> hints, DomainAttributeEventArgs hint)
        {
            if (hints != null)
            {
                // Make sure hint is not included with same and higher IDs
                int position = 0;
                // A linear scan finds the first hint whose Id is not lower than the new one; the
                // new hint is inserted there unless that entry has the same Id and custom
                // attribute name. Example: Ids [2, 5] plus 4 gives [2, 4, 5]; adding an equal 5
                // leaves the list unchanged. A null list is ignored.
                while ((position < hints.Count) && (hints[position].Id < hint.Id))
                {
                    position++;
                }
                if ((position == hints.Count) || (hints[position].Id != hint.Id) || (hints[position].CustomAttributeName != hint.CustomAttributeName))
                {
                    hints.Insert(position, hint);
                }
            }
        }

        public static void AddAttributeAndDependentHints(List<DomainAttributeEventArgs> hints, DomainAttributeEventArgs hint, DomainImplementation implementation)
        {
            AddAttributeHint(hints, hint);
            // Dependents are looked up only for plain attributes; a hint for a custom attribute is
            // added alone.
            if (hint.CustomAttributeName == null)
            {
                DomainAttribute attribute = implementation.GetAttribute(hint.Id);
                if (attribute?.Dependents != null)
                {
                    foreach (DomainAttribute dependent in attribute.Dependents)
                    {
                        AddAttributeHint(hints, new DomainAttributeEventArgs(dependent.Id));
                    }
                }
            }
        }

        public static void AddAttributeHintsForNonDefaultValues(List<DomainAttributeEventArgs> hints, DomainObject obj)
        {
            // Set attributes with other than default values (including unsetting of attributes that have a non-default value)
            foreach (DomainAttribute attribute in obj.Implementation.Attributes)
            {
                // Only attributes whose export quality is IndividualValue get hints, each together
                // with its dependents.
                if (attribute.GetExportInfo(obj).Quality == AttributeExportQuality.IndividualValue)
                {
                    AddAttributeAndDependentHints(hints, new DomainAttributeEventArgs(attribute.Id), obj.Implementation);
                }
            }
            // Set/unset custom attributes in sets
            foreach (int setId in obj.DomainType.AttributeSets)
            {
                // Every name currently present in each attribute set gets a hint keyed by the set
                // ID and that name.
                CustomAttributeSet set = obj.Implementation.GetAttributeSet(obj, setId);
                foreach (string attrName in set.Names)
                {
                    AddAttributeHint(hints, new DomainAttributeEventArgs(setId, attrName));
                }
            }
        }

        public static int FindSection<TItem>(this IList<TItem> collection, int sectionPos, Func<TItem, int> positioner)
        {
            // Binary search for the first index whose position is at least sectionPos; the list
            // must be sorted ascending by positioner. A null or empty list gives 0, and Count is
            // returned when every position is smaller. Example: positions [2, 4, 4, 7] give 1 for
            // sectionPos 4 and 3 for sectionPos 5.
            int lowerBound = 0;
            int upperBound = collection != null ? collection.Count : 0;
            while (lowerBound < upperBound)
            {
                int middle = (lowerBound + upperBound) >> 1;
                int middlePos = positioner(collection[middle]);
                if (sectionPos <= middlePos)
                {
                    upperBound = middle;
                }
                else
                { 
                    lowerBound = middle + 1;
                }
            }

            return upperBound;
        }


        // Resolves an old-world issue we had until FC V17 with multiuser targets:
        // Changing the anchors position stored in the ARRAYINT32 was the ONLY way to inform the multiuser clients
        // that the item got created. This made model changes on multiuser targets very costly.
        // Since V18 we write a value of '0' in the ARRAYINT32 as soon as the object got CREATED - update the (potentially
        // already existing) ARRAYINT32 in this case. All other objects (including all objects that exist in the project
        // but are not loaded by an external editing application) return 'false' for 'IsMarkedAsNewObject'
        public static void MarkAsNewObject(DomainObject obj)
        {
            if (obj.Monitor.InMultiuserSession)
            {
                // Only in a multiuser session is the marker written, as a one-element array
                // holding Topology.Nothing.
                obj.Implementation.WriteModifiedElements(obj, new CoreArrayInt32(1) { (int)Topology.Nothing });
            }
        }

        public static bool IsMarkedAsNewObject(DomainObject obj)
        {
            CoreArrayInt32 modifiedElements = obj.Implementation.ReadModifiedElements(obj);
            // Object is the one newly created if '0' is found in the list
            return DataHelper.FindInSortedSet(modifiedElements, (int)Topology.Nothing) >= 0;
        }
    }
}
