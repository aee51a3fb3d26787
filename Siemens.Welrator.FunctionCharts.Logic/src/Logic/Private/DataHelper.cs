/*
 * Helpers that convert between core objects and micro objects and fetch their linked collections
 * by collection kind. They also copy attributes, keep small sorted integer sets, and read and
 * write per-owner entries in a linked local storage object. They allocate byte ids that are unique
 * among siblings. They pack points, sizes, lists, text and flags into stored forms and back, with
 * signatures that fit Converter<object, object>. The class holds no state, so any method can be
 * called in any order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal static class DataHelper
    {
        /// <summary>
        /// Default and Effective both go through TryGetLinkedObjects with the Effective flag, while
        /// Exact reads the literal links with no flags; any other kind throws ArgumentException.
        /// </summary>
        public static ICoreObjectCollection/*!*/ GetCoreObjectCollection(ICoreObject/*!*/ coreObject,
            RelationId coreRelationId, IObjectTypeInfo[] filter, DomainCollectionKind kind)
        {
            switch (kind)
            {
                case DomainCollectionKind.Default:
                case DomainCollectionKind.Effective:
                    return coreObject.TryGetLinkedObjects(coreRelationId, filter, GetLinkedObjectsFlags.Effective);

                case DomainCollectionKind.Exact:
                    return coreObject.GetLinkedObjects(coreRelationId, filter, GetLinkedObjectsFlags.None);

                default:
                    throw new ArgumentException("Invalid DomainCollectionKind");
            }
        }

        /// <summary>
        /// Same mapping as the core version: Default and Effective use TryGetLinkedObjects without
        /// options, and Exact uses GetLinkedObjects with NoGroups.
        /// </summary>
        public static IMicroObjectCollection/*!*/ GetMicroObjectCollection(IMicroObject/*!*/ microObject,
            MicroRelationId microRelationId, DomainCollectionKind kind)
        {
            switch (kind)
            {
                case DomainCollectionKind.Default:
                case DomainCollectionKind.Effective:
                    return microObject.TryGetLinkedObjects(microRelationId, MicroCollectionOptions.None);

                case DomainCollectionKind.Exact:
                    return microObject.GetLinkedObjects(microRelationId, MicroCollectionOptions.NoGroups);

                default:
                    throw new ArgumentException("Invalid DomainCollectionKind");
            }
        }

        /// <summary>
        /// Accepts a core object as is, or a micro object that is a host, for which its Host core
        /// object is returned; a non-host micro object or any other value gives null.
        /// </summary>
        public static ICoreObject ToCoreObject(object data)
        {
            if (data is ICoreObject coreObject)
                return coreObject;

            if (
                data is IMicroObject
                {
                    IsHost: true,
                } microObject
            )
                return microObject.Host;

            return null;
        }

        /// <summary>
        /// Resolves through the micro context loaded from the core object's working context, so the
        /// result is the micro counterpart of that core object; a null input returns null before
        /// the context is touched.
        /// </summary>
        public static IMicroObject ToMicroObject(this ICoreObject/*!*/ coreObject)
        {
            if (coreObject == null)
                return null;

            var microContext = coreObject.Persistence.WorkingContext.LoadMicroContext();
            return microContext.GetMicroObject(coreObject);
        }

        /// <summary>
        /// A micro object passes straight through; anything else is first reduced to a core object,
        /// and a null from that step ends as null.
        /// </summary>
        public static IMicroObject ToMicroObject(object data)
        {
            if (data is IMicroObject microObject)
                return microObject;

            return ToMicroObject(ToCoreObject(data));
        }

        /// <summary>
        /// Iterates the attributes the meta model declares for typeId, not what source happens to
        /// hold, and copies each value unchanged, null included.
        /// </summary>
        public static void CopyAttributes(IMicroObject/*!*/ source, IMicroObject/*!*/ target, MicroTypeId typeId)
        {
            foreach (var attribute in source.Context.Meta.GetObjectType(typeId).GetAttributes())
            {
                var id = attribute.Id;
                var value = source.GetAttribute(id);
                target.SetAttribute(id, value);
            }
        }

        /// <summary>
        /// Copies only the keys present in source's set into the same set id on target; keys that
        /// target already has and source lacks are left alone.
        /// </summary>
        public static void CopyAttributeSet(IMicroObject/*!*/ source, IMicroObject/*!*/ target,
            MicroAttributeSetId attributeSetId)
        {
            foreach (var attribute in source.GetAttributeSet(attributeSetId))
            {
                target.SetAttribute(attributeSetId, attribute.Key, attribute.Value);
            }
        }

        /// <summary>
        /// MakeUnique is switched off, and a non-null instanceId must be a boxed Guid or the cast
        /// throws; null leaves the Guid at its default.
        /// </summary>
        public static CreateParams GetCreateParams(this object instanceId)
        {
            var args = new CreateParams();
            args.MakeUnique = false;

            if (instanceId != null)
                args.Guid = (Guid)instanceId;

            return args;
        }

        /// <summary>
        /// Returns the first slot whose stored id is ObjectId.Null, or -1 when every slot is filled
        /// or the collection is empty.
        /// </summary>
        public static int FindEmptyIndex(ICoreObjectCollection/*!*/ collection)
        {
            for (var index = 0; index < collection.Count; index++)
            {
                if (collection.GetIdAt(index) == ObjectId.Null)
                    return index;
            }

            return -1;
        }

        /// <summary>
        /// Returns true only when value was missing and got inserted at the position
        /// FindInSortedSet encoded, which keeps the array ascending. Example: for [2,5,9] and 6 the
        /// search returns ~2, so 6 is inserted at 2 giving [2,5,6,9]; adding 5 returns false. A
        /// null array is created on the first insert.
        /// </summary>
        public static bool AddToSortedSet(ref CoreArrayInt32 sortedSet, int value)
        {
            var index = FindInSortedSet(sortedSet, value);
            if (index < 0)
            {
                if (sortedSet == null)
                    sortedSet = new CoreArrayInt32();

                sortedSet.Insert(~index, value);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear scan that follows the BinarySearch convention: the index of a match, or the
        /// bitwise complement of the insertion point. It stops at the first larger item, so the
        /// array must be ascending; a null array yields ~0, which is -1.
        /// </summary>
        public static int FindInSortedSet(CoreArrayInt32 sortedSet, int value)
        {
            int index = 0;
            if (sortedSet != null)
            {
                for (; index < sortedSet.Count; ++index)
                {
                    var item = sortedSet[index];
                    if (item == value) return index;
                    if (item > value) break;
                }
            }

            return ~index;
        }

        /// <summary>
        /// Looks up the storage object linked to owner and reads entry from its generic attribute
        /// set, asking for the set with false; a missing storage object or set gives null.
        /// </summary>
        public static object ReadFromLocalStorage(ICoreObject/*!*/ owner, string/*!*/ entry)
        {
            var localStorage = owner.GetLinkedObject(LocalStorageData.InRelations.LocalStorage);
            if (localStorage == null)
                return null;

            var attributeSet = localStorage.GetGenericAttributeSet<ILocalStorageAttributes>(false);
            return attributeSet == null ? null : attributeSet.GetAttribute(entry);
        }

        /// <summary>
        /// Creates the storage object under the environment root and links it back to owner the
        /// first time anything is written, so that later reads through the owner's relation can
        /// find it.
        /// </summary>
        public static void WriteToLocalStorage(ICoreObject/*!*/ owner, string/*!*/ entry, object value)
        {
            var localStorage = owner.GetLinkedObject(LocalStorageData.InRelations.LocalStorage);
            if (localStorage == null)
            {
                localStorage = owner.Context.EnvironmentRootObject
                    .CreateCoreObject(LocalStorageData.InRelations.FunctionChartsLocalStorage,
                        LocalStorageData.TypeId);

                localStorage.AddLink(LocalStorageData.Owner, owner);
            }

            var attributeSet = localStorage.GetGenericAttributeSet<ILocalStorageAttributes>();
            attributeSet.SetAttribute(entry, value);
        }

        /// <summary>
        /// Collects into a BitSet the byte id attribute of every object linked through relationId;
        /// the attribute must hold a boxed byte, and instances without it are skipped.
        /// </summary>
        public static BitSet GetUsedByteIds(IMicroObject/*!*/ parent, MicroRelationId/*!*/ relationId,
            MicroAttributeId/*!*/ byteIdAttribute)
        {
            var usedIds = new BitSet();
            using (var instances = parent.GetLinkedObjects(relationId))
            {
                foreach (var instance in instances)
                {
                    var id = instance.GetAttribute(byteIdAttribute);
                    if (id != null)
                        usedIds += (BitSet)(byte)id;
                }
            }

            return usedIds;
        }

        /// <summary>
        /// Returns the lowest id from min upward that is not in usedIds. Example: used {0,1,3}, min
        /// 0, max 10 gives 2. The max check runs before the increment, so id never steps past max
        /// and cannot wrap past 255; when every id from min through max is used it throws.
        /// </summary>
        public static byte GenerateByteId(BitSet/*!*/ usedIds, byte min, byte max)
        {
            var id = min;
            while (usedIds.Contains(id))
            {
                if (max <= id)
                    throw new InvalidOperationException("No more IDs available");

                ++id;
            }

            return id;
        }

        /// <summary>
        /// A null attribute, or an empty one without default text, maps to null; otherwise it is
        /// wrapped in a MultilingualValue.
        /// </summary>
        public static object CoreTextAttributeToMultilingualValue(object value)
        {
            var attribute = (CoreTextAttribute)value;
            var empty = attribute == null || attribute.IsEmpty() && attribute.DefaultText == null;
            if (empty)
                return null;

            return new MultilingualValue(attribute);
        }

        /// <summary>
        /// Inverse of the previous converter: null or an empty value stores null.
        /// </summary>
        public static object MultilingualValueToCoreTextAttribute(object value)
        {
            var mlv = (MultilingualValue)value;
            if (mlv == null || mlv.IsEmpty())
                return null;

            return mlv.GetCoreTextAttribute();
        }

        /// <summary>
        /// Packs X into the high 32 bits and Y into the low 32 bits, each reinterpreted as uint.
        /// Example: (3,-1) becomes 0x00000003FFFFFFFF.
        /// </summary>
        public static object PointToULong(object value)
        {
            if (value == null)
                return null;

            var point = (Point)value;
            return (ulong)(uint)point.X << 32 | (uint)point.Y;
        }

        /// <summary>
        /// Unpacks by taking the high and low halves and truncating them to int, so (3,-1) comes
        /// back from 0x00000003FFFFFFFF.
        /// </summary>
        public static object ULongToPoint(object value)
        {
            if (value == null)
                return null;

            var ulongValue = (ulong)value;
            return new Point((int)(ulongValue >> 32), (int)ulongValue);
        }

        public static object SizeToULong(object value)
        {
            if (value == null)
                return null;

            var size = (Size)value;
            return (ulong)(uint)size.Width << 32 | (uint)size.Height;
        }

        public static object ULongToSize(object value)
        {
            if (value == null)
                return null;

            var ulongValue = (ulong)value;
            return new Size((int)(ulongValue >> 32), (int)ulongValue);
        }

        /// <summary>
        /// The point (-1,-1) stores as null, and every other point is packed like PointToULong; the
        /// value is unboxed directly, so a null argument throws.
        /// </summary>
        public static object AutoPointToULong(object value)
        {
            var point = (Point)value;
            if (point.X == -1 && point.Y == -1)
                return null;

            return (ulong)(uint)point.X << 32 | (uint)point.Y;
        }

        /// <summary>
        /// A null stored value reads back as (-1,-1), the same point that writes as null.
        /// </summary>
        public static object ULongToAutoPoint(object value)
        {
            if (value == null)
                return new Point(-1, -1);

            var ulongValue = (ulong)value;
            return new Point((int)(ulongValue >> 32), (int)ulongValue);
        }

        /// <summary>
        /// Same scheme for sizes: (-1,-1) stores as null, and every other size is packed with Width
        /// high and Height low.
        /// </summary>
        public static object AutoSizeToULong(object value)
        {
            var size = (Size)value;
            if (size.Width == -1 && size.Height == -1)
                return null;

            return (ulong)(uint)size.Width << 32 | (uint)size.Height;
        }

        /// <summary>
        /// A null stored value reads back as the size (-1,-1).
        /// </summary>
        public static object ULongToAutoSize(object value)
        {
            if (value == null)
                return new Size(-1, -1);

            var ulongValue = (ulong)value;
            return new Size((int)(ulongValue >> 32), (int)ulongValue);
        }

        /// <summary>
        /// ulong.MaxValue is the bit pattern that packing (-1,-1) would produce.
        /// </summary>
        public static object GetULongAutoValue()
        {
            return ulong.MaxValue;
        }

        /// <summary>
        /// Copies the list element by element into a CoreArrayInt32 presized to its count; null
        /// stays null.
        /// </summary>
        public static object IntListToCoreArray(object value)
        {
            if (value == null)
                return null;

            var list = (IList<int>)value;

            var array = new CoreArrayInt32(list.Count);
            for (var i = 0; i < list.Count; ++i)
                array.Add(list[i]);

            return array;
        }

        /// <summary>
        /// Same copy for strings into a CoreArrayString.
        /// </summary>
        public static object StringListToCoreArray(object value)
        {
            if (value == null)
                return null;

            var list = (IList<string>)value;

            var array = new CoreArrayString(list.Count);
            for (var i = 0; i < list.Count; ++i)
                array.Add(list[i]);

            return array;
        }

        /// <summary>
        /// Flags that fit in the low 8 bits store as a byte and wider ones as an int. Example: 0x12
        /// becomes byte 0x12, while 0x100 stays int 0x100.
        /// </summary>
        public static object VariableFlagsToBits(object value)
        {
            if (value == null)
                return null;

            var flags = (int)(VariableFlags)value;
            if ((flags & ~0xFF) == 0)
                return (byte)flags;

            return flags;
        }

        public static object BitsToVariableFlags(object value)
        {
            if (value == null)
                return null;

            // Stored as byte or int (upcasted to int where needed), which one is not important
            if (value is byte bits)
                return (VariableFlags)bits;

            return (VariableFlags)(int)value;
        }
    }
}
