/*
 * Handles character-string types that may carry a single [n] length decoration after the type
 * name. The wide flag picks the accepted character range and hex escape width. m_MaxLength caps
 * both the decoration and any length applied by CheckLength. ReadValue parses an optionally quoted
 * literal through ValueParser.ReadString. ReadNameDecoration, CheckBounds, NormalizeBounds and
 * FormatNameDecoration work on that one length bound.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Implements CHAR, STRING and WSTRING.
    /// </summary>
    internal sealed class StringCodec : TypeCodec
    {
        private const int DefaultLength = 254;// could be any value in the range 0..254

        private readonly bool m_Wide;
        private readonly int m_MaxLength;

        /// <summary>
        /// No limits go to the base, only an empty string as third value.
        /// </summary>
        public StringCodec(bool wide, int maxLength)
            : base(null, null, string.Empty)
        {
            m_Wide = wide;
            m_MaxLength = maxLength;
        }

        public override ParseResult<object> ReadValue(InputScanner input)
        {
            // SkipChar returns the quote it consumed, or 0 when there is none; with delimiter 0
            // ReadString reads to the end of input and drops trailing whitespace.
            char delim = input.SkipChar("'\"");
            ParseResult<string> result = ValueParser.ReadString(input, delim, m_Wide);
            // An out-of-range character or escape is reported as a syntax error for string
            // literals.
            ParseStatus status = result.Status == ParseStatus.Range ? ParseStatus.Syntax : result.Status;

            return new ParseResult<object>(status, result.Value);
        }

        public override IEsResult CheckLength(object value, int length)
        {
            // A negative length falls back to DefaultLength and is then capped at m_MaxLength. For
            // example, length -1 with maximum 254 allows 254 characters, and a 3-character value
            // with length 2 fails with the capped length in the error.
            if (length < 0)
            {
                length = DefaultLength;
            }
            if (length > m_MaxLength)
            {
                length = m_MaxLength;
            }
            if (((string)value).Length > length)
            {
                return new EsResult(ResultCode.RANGE_Value__1__is_out_of_legal_range, length);
            }
            return EsResult.OK;
        }

        public override string FormatValue(object value)
        {
            return ValueFormatter.FormatString((string)value, m_Wide);
        }

        public override IEsResult ReadNameDecoration(InputScanner input, string typeName, out IList<int> bounds, out IList<IIecTypeMemberInfo> members)
        {
            bounds = null;
            members = null;

            if (input.SkipSpaceAndChar('['))
            {
                TypeDef lengthType = TypeDef.Lookup(IecDataType.__iecUnsignedShort);
                object value;
                // The length is read with the unsigned-short type's reader, passing 0 and
                // m_MaxLength as ushort values.
                IEsResult result = lengthType.ReadValue(input, 0, (ushort)0, (ushort)m_MaxLength, true, out value);
                if (!result.IsOK)
                {
                    return result;
                }
                if (!input.SkipSpaceAndChar(']'))
                {
                    return new EsResult(ResultCode.SYNTAX_Expected, (input.Pos + 1), typeName);
                }
                bounds = new[] { (int)(ushort)value };
            }
            return EsResult.OK;
        }

        public override string FormatNameDecoration(IIecTypeInfo typeInfo, TypeInfoAspects aspects)
        {
            if ((aspects & TypeInfoAspects.Constraints) != 0)
            {
                IList<int> bounds = typeInfo.GetBounds();
                if (bounds != null && bounds.Count == 1)
                {
                    return "[" + bounds[0].ToString(CultureInfo.InvariantCulture) + "]";
                }
            }
            return null;
        }

        public override IEsResult CheckBounds(IList<int> bounds)
        {
            if (bounds != null)
            {
                // null passes, and so does exactly one bound within 0..m_MaxLength; a negative or
                // too large bound, or two or more bounds, is rejected.
                if (bounds.Count == 1 && (bounds[0] < 0 || bounds[0] > m_MaxLength) || bounds.Count > 1)
                {
                    return new EsResult(ResultCode.SYNTAX_Expected_smaller_value, 0, m_MaxLength);
                }
            }
            return EsResult.OK;
        }

        public override IList<int> NormalizeBounds(IList<int> bounds)
        {
            // A single bound equal to DefaultLength becomes null, the same as when no decoration
            // was read.
            if (bounds != null && bounds.Count == 1 && bounds[0] == DefaultLength)
            {
                bounds = null;
            }
            return bounds;
        }
    }
}
