using System;
using System.Collections.Generic;
using System.Text;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Type codec for arrays
    /// </summary>
    internal sealed class ArrayCodec : TypeCodec
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayCodec"/> class.
        /// </summary>
        public ArrayCodec() :
            base(null, null, null)
        {
        }

        /// <summary>
        /// Reads part of a type name that contributes to the name mangling
        /// </summary>
        /// <param name="input">Input scanner</param>
        /// <param name="typeName">Complete type name</param>
        /// <param name="bounds">Bounds read, or <see langword="null" /> on failure</param>
        /// <param name="members">Element types read, or <see langword="null" /> on failure</param>
        /// <returns>Operation status</returns>
        public override IEsResult ReadNameDecoration(InputScanner input, string typeName, out IList<int> bounds, out IList<IIecTypeMemberInfo> members)
        {
            // Both outputs stay null on every failure path.
            bounds = null;
            members = null;

            // Read bounds
            if (!input.SkipSpaceAndChar('['))
            {   // Missing "["
                // The reported position is the scanner position plus one.
                return new EsResult(ResultCode.InvalidArrayBounds, input.Pos + 1, typeName);
            }

            List<int> dims = new List<int>();
            // Bounds are parsed as DINT values, which is why they can be cast to int.
            var elementCodec = TypeDef.Lookup(IecDataType.DINT);
            // At most 6 dimensions are read. After the sixth, a further comma is not consumed, so
            // the "]" check below fails with InvalidArrayBounds.
            do
            {
                // Read dimension
                if (input.SkipSpaceAndChar('*'))
                {
                    // "*" stores the pair (Int32.MaxValue, Int32.MinValue), with lower above
                    // upper, to mark that dimension.
                    dims.Add(Int32.MaxValue);
                    dims.Add(Int32.MinValue);
                }
                else
                {
                    // Range
                    object lower, upper;
                    IEsResult result = ValueParser.ReadRange(input, elementCodec, true, out lower, out upper);
                    if (!result.IsOK)
                    {
                        // Invalid range
                        return result;
                    }

                    // Bounds are kept flat as lower, upper pairs, so two dimensions give four
                    // entries.
                    dims.Add((int) lower);
                    dims.Add((int) upper);
                }
            } while (dims.Count < 2 * 6 && input.SkipSpaceAndChar(','));

            if (!input.SkipSpaceAndChar(']') || !input.SkipSpaceAndToken("of"))
            {
                return new EsResult(ResultCode.InvalidArrayBounds, input.Pos + 1, typeName);
            }

            // Read array type 
            IIecTypeInfo elementInfo;
            IEsResult result2 = TypeDef.ReadName(input, out elementInfo);
            if (!result2.IsOK)
            {
                return result2;
            }

            // An array element type is rejected; several dimensions go in one bracket list
            // instead.
            if (elementInfo.DataType == IecDataType.ARRAY)
            {
                return new EsResult(ResultCode.AnotherArrayIllegalHere, typeName);
            }

            // Done
            bounds = dims;
            members = new[] {new IecTypeMemberInfo(null, elementInfo)};
            return EsResult.OK;
        }

        /// <summary>
        /// Formats the name mangling of a type name
        /// </summary>
        /// <param name="typeInfo">Type name to be mangled</param>
        /// <param name="aspects">Aspect controlling the mangling</param>
        /// <returns>Type name mangling</returns>
        public override string FormatNameDecoration(IIecTypeInfo typeInfo, TypeInfoAspects aspects)
        {
            string boundSpec = null;
            if ((aspects & TypeInfoAspects.SameBounds) != 0)
            {
                // Remove range and append brackets
                IList<int> bounds = typeInfo.GetBounds();
                if (bounds != null)
                {
                    StringBuilder subs = new StringBuilder();
                    subs.Append('[');
                    // Pairs are walked by their upper index: bounds {0, 9, 1, 3} yield the
                    // dimensions (0, 9) and (1, 3). A trailing unpaired entry is skipped.
                    for (int i = 1; i < bounds.Count; i += 2)
                    {
                        if (i > 1)
                        {
                            subs.Append(", ");
                        }

                        subs.Append(new ArrayDimension(bounds[i - 1], bounds[i]));
                    }

                    subs.Append(']');
                    boundSpec = subs.ToString();
                }
            }

            string elementSpec = null;
            if ((aspects & TypeInfoAspects.AllElements) != 0)
            {
                // Append name of element type
                IList<IIecTypeMemberInfo> members = typeInfo.GetMembers();
                if (members != null && members.Count > 0)
                {
                    IIecTypeInfo elementInfo = members[0].GetTypeInfo();
                    // The element type is named with Simple and SameBounds added to the caller's
                    // aspects.
                    elementSpec = TypeDef.GetName(elementInfo, aspects | TypeInfoAspects.Simple | TypeInfoAspects.SameBounds);
                }
            }

            // Without AllElements only the bracket part is returned, possibly null. A null bracket
            // part with an element name gives " of " plus the name.
            return elementSpec != null ? boundSpec + " of " + elementSpec : boundSpec;
        }

        /// <summary>
        /// Checks that bounds are correct and consistent
        /// </summary>
        /// <param name="bounds">Bounds</param>
        /// <returns>Operation status</returns>
        public override IEsResult CheckBounds(IList<int> bounds)
        {
            const int MaxBoundsPairs = 6;
            // One to six pairs are allowed, meaning 2 to 12 entries with an even count. For
            // example, 14 entries or 3 entries are rejected.
            if (bounds == null || bounds.Count < 2 || bounds.Count > 2 * MaxBoundsPairs || !DomainHelper.IsEven(bounds.Count))
            {
                return EsResult.InvalidArgument("Invalid array bounds");
            }

            for (int i = 0; i < bounds.Count; i += 2)
            {
                ArrayDimension dimension = new ArrayDimension(bounds[i], bounds[i + 1]);
                // Each pair must form a valid ArrayDimension, and the first invalid pair ends the
                // check.
                if (!dimension.IsValid)
                {
                    return EsResult.InvalidArgument("Invalid array bounds");
                }
            }

            return EsResult.OK;
        }
    }
}
