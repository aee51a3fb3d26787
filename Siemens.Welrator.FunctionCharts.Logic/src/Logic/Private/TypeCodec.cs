/*
 * Base class for value codecs. It stores the minimum, maximum and default value as comparables.
 * Its virtual members describe a type that parses nothing, reporting Incompatible, accepts any
 * length, formats with ToString, has no name decoration and allows no array bounds, and derived
 * codecs override the parts they support.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal abstract class TypeCodec
	{
		protected TypeCodec(IComparable min, IComparable max, IComparable defaultValue)
		{
			this.m_Min = min;
			this.m_Max = max;
			this.m_Default = defaultValue;
		}

		public virtual ParseResult<object> ReadValue(InputScanner input)
		{
			return new ParseResult<object>(ParseStatus.Incompatible, null);
		}

		public virtual IEsResult CheckLength(object value, int length)
		{
			return EsResult.OK;
		}

		public virtual string FormatValue(object value)
		{
			// A null value throws here.
			return value.ToString();
		}

		/// <summary>
		/// OK with both outputs null means the name carries no bounds and no members.
		/// </summary>
		public virtual IEsResult ReadNameDecoration(InputScanner input, string typeName,
			out IList<int> bounds, out IList<IIecTypeMemberInfo> members)
		{
			bounds = null;
			members = null;
			return EsResult.OK;
		}

		public virtual string FormatNameDecoration(IIecTypeInfo typeInfo, TypeInfoAspects aspects)
		{
			return null;
		}

		/// <summary>
		/// Null bounds denote a scalar and pass. Any list, even an empty one, is rejected.
		/// </summary>
		public virtual IEsResult CheckBounds(IList<int> bounds)
		{
			return bounds == null ? EsResult.OK : EsResult.ElementHasNoValue;
		}

		public virtual IList<int> NormalizeBounds(IList<int> bounds)
		{
			return bounds;
		}

		public IComparable Min => m_Min;

		public IComparable Max => m_Max;

		public IComparable Default => m_Default;
		private readonly IComparable m_Min;
		private readonly IComparable m_Max;
		private readonly IComparable m_Default;
	}
}
