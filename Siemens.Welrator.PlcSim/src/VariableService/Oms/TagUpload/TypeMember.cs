using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Siemens.Automation.OMSPlus.Managed;
using Siemens.Welrator.PlcSim.BL.ObjectModel.Model;
using Siemens.Welrator.PlcSim.BL.VariableService.Tags;
using Siemens.Welrator.PlcSim.Common.Util;
using Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload;
using static Siemens.Automation.OMSPlus.Managed.SoftDataType;
using ModelFormat = Siemens.Welrator.PlcSim.BL.ObjectModel.Model.Format;

namespace Siemens.Welrator.PlcSim.VariableService.Oms.TagUpload
{
    /// <summary>
    /// Data type models the configured OMSP data type and provides information:
    /// - tag format characteristics, like size and packing
    /// - dimensions and subscription mapping
    /// - structure subtypes, and reference UDT types
    /// It also wraps an active OMSP instance of the same type, which
    /// is used for configured offset computations.
    /// </summary>
    [DebuggerDisplay("{Name} {DataType}")]
    public class TypeMember : IDisposable
    {
        private static bool FirstAssert;
        public IMember OmsMember { get; private set; }

        public void SetOmsMember(IMember omsMember)
        {
            OmsMember = omsMember;
        }

        public virtual SoftDataType DataType => ((IDataType)OmsMember).Sdt;

        public virtual string Name => OmsMember.Name;

        /// <summary>
        /// Formatting information.
        /// </summary>
        public TagFormat Format
        {
            get
            {
                if (!TagTypes.BySdt.TryGetValue(DataType, out var format))
                {
                    if (FirstAssert)
                    {
                        // This may indicate incorrect type mapping to the PLC datatype
                        // e.g. StringView was mapping to CharArray.
                        FirstAssert = false;
                    }

                    // Unmapped data types fall back to an 8-bit byte format, so they still get a
                    // size and a display form.
                    return new TagFormat(ModelFormat.Hexadecimal, new BitWidth(8), null);
                }

                return format;
            }
        }

        public void Dispose()
        {
            ((IDisposable)OmsMember).Dispose();
        }

        /// <summary>
        /// Retrieve the start offset from the wrapped OmsMember
        /// </summary>
        /// <param name="getClassic"></param>
        /// <param name="getRetain"></param>
        /// <returns></returns>
        /// <exception cref="TagException"></exception>
        public virtual uint GetOffset(bool getClassic, bool getRetain)
        {
            if (OmsMember is IPlainMember plain)
            {
                // Byte offset times 8 plus the bit gives a bit offset. For example, byte 4 bit 3
                // is bit 35.
                return plain.Offset.Absolute * 8 + plain.Offset.BitAbsolute;
            }
            if (OmsMember is IMultiInstanceMember multi)
            {
                var offset = multi.Offset;
                // The classic offset takes precedence over getRetain. Multi-instance byte offsets
                // are scaled to bit offsets like the other kinds.
                if (getClassic) return offset.Classic * 8;
                return (getRetain ? offset.Retain : offset.Volatile) * 8;
            }
            if (OmsMember is IStructMember structOffset)
            {
                var offset = structOffset.Offset;
                if (getClassic) return offset.Classic * 8 + offset.BitClassic;
                // For structure members, the same Nena offset serves both volatile and retained
                // requests.
                return offset.Nena * 8 + offset.BitNena;
            }
            // Members of any other kind cannot be placed and raise TagException.
            throw new TagException(Name + " is unknown member type.");
        }

        /// <summary>
        /// Returns the type of the children of this type.
        /// Should only called have on structure and array types.
        /// </summary>
        /// <returns></returns>
        public virtual List<TypeMember> GetImmediateChildren()
        {
            return new List<TypeMember>();
        }
    }

    /// <summary>
    /// Represents the dummy root of an UploadArea.
    /// </summary>
    public class AreaRootMember : TypeMember
    {
        /// <summary>
        /// Root area node.
        /// </summary>
        public OmsTagArea Root { get; }

        private readonly ConfiguredTypes Types;

        /// <summary>
        /// The TypeId of the wrapped UploadArea.
        /// </summary>
        public uint TypeId => Root.TypeRefId;

        /// <inheritdoc cref="IMember.Name" />
        public override string Name => Root.Name;

        public AreaRootMember(OmsTagArea root, ConfiguredTypes types)
        {
            Root = root;
            Types = types;
        }

        /// <inheritdoc />
        public override SoftDataType DataType => Custom;

        /// <inheritdoc />
        public override uint GetOffset(bool getClassic, bool getRetain)
        {
            // Member offsets inside an area are counted from the start of that area.
            return 0;
        }

        /// <summary>
        /// Fetch the compound type information associated with the TypeId.
        /// </summary>
        /// <returns></returns>
        public override List<TypeMember> GetImmediateChildren()
        {
            // An area whose TypeId is not among the configured types has no children instead of
            // failing.
            return Types.Types.TryGetValue(TypeId, out var type) ? type.Members : new List<TypeMember>();
        }
    }

    /// <summary>
    /// Represents the dummy root of the entire tag configuration tree.
    /// </summary>
    public class TagRootMember : TypeMember
    {
        public TagRootMember(TagTree tree)
        {
            Tree = tree;
        }

        public override string Name => "";

        private readonly TagTree Tree;

        /// <inheritdoc />
        public override SoftDataType DataType => Custom;

        /// <inheritdoc />
        public override uint GetOffset(bool getClassic, bool getRetain)
        {
            // The tree root has no memory of its own, so it adds nothing to offsets below it.
            return 0;
        }

        /// <summary>
        /// Fetch the OMS Root types of the contained area members.
        /// </summary>
        /// <returns></returns>
        public override List<TypeMember> GetImmediateChildren()
        {
            // The list is read on each call, so the children always follow the latest Set on the
            // owning tree.
            return Tree.OmsTagAreas.Select(r => r.AsTypeMember).ToList();
        }
    }
    /// <summary>
    /// Represents a member of type any other non structure, non-array type.
    /// </summary>
    [DebuggerDisplay("{Name} {DataType}")]
    public class ScalarMember : TypeMember
    {
    }

    /// <summary>
    /// Represents a member of an array of a scalar type.
    /// </summary>
    [DebuggerDisplay("{Name} {DataType}")]
    public class ScalarArrayMember : ScalarMember, IArrayMember
    {
        /// <summary>
        /// Dimensional boundaries of this array.
        /// </summary>
        public ArrayDimension[] Dimensions { get; set; }
    }

    /// <summary>
    /// Represents a struct or fb type, and the reference to the TypeId containing
    /// the configuration of these members.
    /// </summary>
    [DebuggerDisplay("{Name} {DataType} Ref:{" + nameof(StructReferenceId) + "}")]
    public class StructureRefMember : TypeMember
    {
        /// <summary>
        /// cp ref to type id of type of the structure.
        /// </summary>
        public uint StructReferenceId;

        private readonly ConfiguredTypes Types;

        public StructureRefMember(ConfiguredTypes types)
        {
            Types = types;
        }

        /// <summary>
        /// Fetch the compound type information associated with the StructReferenceId.
        /// </summary>
        /// <returns></returns>
        public override List<TypeMember> GetImmediateChildren()
        {
            // This indexes directly, so StructReferenceId must name a configured type. Unlike the
            // area root, there is no empty-list fallback here.
            return Types.Types[StructReferenceId].Members;
        }
    }

    /// <summary>
    /// Represents a member, which is an array of a structure, and the reference to the
    /// TypeId containing the configuration of these members.
    /// </summary>
    [DebuggerDisplay("{Name} {DataType} Ref:{" + nameof(StructReferenceId) + "}")]
    public class StructureRefArrayMember : StructureRefMember, IArrayMember
    {
        public StructureRefArrayMember(ConfiguredTypes types) : base(types) { }
        /// <summary>
        /// Dimensional boundaries of this array.
        /// </summary>
        public ArrayDimension[] Dimensions { get; set; }
    }

    /// <summary>
    /// Represents a string member.
    /// </summary>
    [DebuggerDisplay("{Name} {DataType} Len:{" + nameof(StringLength) + "}")]
    public class StringMember : TypeMember
    {
        /// <summary>
        /// Max string length.
        /// </summary>
        public uint StringLength;
    }

    /// <summary>
    /// Represents a member, which is an array of strings.
    /// </summary>
    public class StringArrayMember : StringMember, IArrayMember
    {
        /// <summary>
        /// Dimensional boundaries of this array.
        /// </summary>
        public ArrayDimension[] Dimensions { get; set; }
    }

    /// <summary>
    /// Helper functions for variable array subscripts.
    /// </summary>
    public static class ArrayMixin
    {
        /// <summary>
        /// Get the memory offset from a subscript value [x][x][x].
        /// </summary>
        /// <param name="arrMember"></param>
        /// <param name="subscripts"></param>
        /// <param name="dbSection"></param>
        /// <returns></returns>
        public static long GetElementOffset(this IArrayMember arrMember, List<int> subscripts, DataBlockArea dbSection)
        {
            var linearIndex = GetLinearIndex(arrMember, subscripts);
            // Subscripts are flattened first and then mapped to a bit offset using the sizes of
            // the given area.
            return GetLinearOffset(linearIndex, arrMember, dbSection);
        }

        /// <summary>
        /// Compute memory offset by the linear index in the array.
        /// </summary>
        /// <param name="linearIndex"></param>
        /// <param name="arrMember"></param>
        /// <param name="dbSection"></param>
        /// <returns></returns>
        private static long GetLinearOffset(long linearIndex, IArrayMember arrMember, DataBlockArea dbSection)
        {
            var elementSize = arrMember.GetElementSize(dbSection);
            var elementAlignment = arrMember.GetAlignment(dbSection);
            // Elements smaller than the alignment are packed back to back within the first
            // dimension, and each run of that dimension starts on an alignment boundary. Otherwise
            // every element takes one full alignment slot. All values are in bits. Example: with
            // 1-bit elements, an alignment of 16 and a first dimension count of 8, index 10 gives
            // 10 % 8 = 2, plus 10 / 8 * 16 = 16, so bit 18.
            var lastDimSize = elementSize < elementAlignment
                ? (uint)arrMember.Dimensions.First().Count
                : 1;
            var lastDim = linearIndex % lastDimSize;
            var lastDimOffset = elementSize * lastDim;
            var nestedArrayOffset = linearIndex / lastDimSize * elementAlignment;
            return (uint)(nestedArrayOffset + lastDimOffset);
        }

        /// <summary>
        /// Computes the nonlinear to linear index as a function of the dimensional bounds,
        /// e.g. [1][2][3] (of bounds [2][3][4]) =  (1 * 3 * 4 + 2 * 4 + 3) = 23.
        /// </summary>
        /// <param name="arrMember"></param>
        /// <param name="subscripts"></param>
        /// <returns></returns>
        private static long GetLinearIndex(IArrayMember arrMember, List<int> subscripts)
        {
            // Dimensions are held in the reverse order of the subscripts, so the lower bounds are
            // reversed to line up with them. Subtracting each bound makes every subscript
            // zero-based. Zip stops at the shorter list, so surplus subscripts are ignored.
            IEnumerable<int> reversedBaseIndices = arrMember.Dimensions.Select(d => d.LowerBound).Reverse();
            IEnumerable<int> relativeSubscripts = subscripts.Zip(reversedBaseIndices, (rel, bas) => rel - bas);
            List<uint> dimensionBounds = arrMember.Dimensions.Select(d => d.Count).Reverse().ToList();
            List<long> multipliers = new List<long>();
            // Each multiplier is the product of the counts of all later dimensions. For counts
            // [2][3][4] this gives 12 and 4, and then the trailing 1.
            for (var i = 1; i < dimensionBounds.Count; i++)
            {
                uint tmp = dimensionBounds.Skip(i).Aggregate((l, r) => l * r);
                multipliers.Add(tmp);
            }

            multipliers.Add(1);
            return relativeSubscripts.Zip(multipliers, (sub, mag) => sub * mag).Sum();
        }

        /// <summary>
        /// Get the number of bits required for the serialization of one element of the Array.
        /// </summary>
        /// <param name="arrMember"></param>
        /// <param name="dbSection"></param>
        /// <returns></returns>
        private static long GetElementSize(this IArrayMember arrMember, DataBlockArea dbSection)
        {
            var typeMember = (TypeMember)arrMember;
            if (typeMember.OmsMember is IArray array && array is IArrayOfScalar)
            {
                // Scalar elements use the format width in the classic area and the packed width in
                // the volatile and retained areas.
                return dbSection == DataBlockArea.Classic ? typeMember.Format.Size.Value : typeMember.Format.PackedSize.Value;
            }

            // Any other element occupies one full padding slot of the area.
            return arrMember.GetAlignment(dbSection);
        }

        /// <summary>
        /// Get the number of bits this array occupies in the given db section.
        /// </summary>
        /// <param name="arrMember"></param>
        /// <param name="dbSection"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        private static long GetAlignment(this IArrayMember arrMember, DataBlockArea dbSection)
        {
            var omsMember = (IArray)((TypeMember)arrMember).OmsMember;
            // Function block padding has a separate size for each area. Simple padding has one
            // Nena size that is shared by the volatile and retained areas.
            if (omsMember.Padding is IFunctionBlockPadding fbPadding)
            {
                switch (dbSection)
                {
                    case DataBlockArea.Classic:
                        return fbPadding.SizeClassic * 8;
                    case DataBlockArea.Volatile:
                        return fbPadding.SizeVolatile * 8;
                    case DataBlockArea.Retentive:
                        return fbPadding.SizeRetain * 8;
                    default:
                        // Any area value other than the three handled ones is rejected.
                        throw new ArgumentOutOfRangeException(nameof(dbSection), dbSection, null);
                }
            }

            if (omsMember.Padding is ISimplePadding simplePadding)
            {
                return dbSection == DataBlockArea.Classic ? simplePadding.SizeClassic * 8 : simplePadding.SizeNena * 8;
            }

            throw new ArgumentOutOfRangeException(nameof(arrMember), "unrecognized padding type");
        }

        /// <summary>
        /// Enumerates all possible subscripts of this array.
        /// </summary>
        /// <param name="arrMember"></param>
        /// <returns></returns>
        public static IEnumerable<List<int>> GetAllElementSubscripts(this IArrayMember arrMember)
        {
            // Dimensions are reversed here for the same reason as in GetLinearIndex, so each
            // produced subscript list matches the order it expects.
            return arrMember.Dimensions
                .Select(GetIndices).Reverse().CartesianProduct().Select(s => s.ToList());
        }

        /// <summary>
        /// Finds all integral indices within the bounds of one array dimension.
        /// </summary>
        /// <param name="arrayDimension"></param>
        /// <returns></returns>
        private static List<int> GetIndices(ArrayDimension arrayDimension)
        {
            // Indices count up from LowerBound. A lower bound of -2 with a count of 5 yields -2
            // through 2.
            return Enumerable.Range(arrayDimension.LowerBound, (int)arrayDimension.Count).ToList();
        }
    }
}
