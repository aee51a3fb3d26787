using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.Common.DataType;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common.ESAdapter
{
    /// <summary>
    /// Adjusts a system System.IComparable comparison method to match CFC logic.
    /// Follows system logic otherwise.
    /// </summary>
    /// <typeparam name="T">type of the comparison</typeparam>
    internal class CfcComparer<T> : IComparer<T> where T : IComparable
    {
        private readonly IDataTypeTools m_DataTypeTools;
        private readonly IecDataType m_IecRepresentationOfT;

        public CfcComparer(DccDataType dataType, IDataTypeTools dataTypeTools)
        {
            // T must be the CLR type that dataType maps to, otherwise the casts in
            // GetCfcStorableValue would fail later; a mismatch throws here at construction
            // instead.
            if (!typeof(T).Equals(DataTypeHelper.GetUnderlyingType(dataType)))
            {
                throw new ArgumentException($"Invalid construction! {dataType} is not represented as {typeof(T)}!");
            }

            m_DataTypeTools = dataTypeTools;
            m_IecRepresentationOfT = DataTypeHelper.ConvertToIec(dataType);
        }

        public int Compare(T x, T y)
        {
            // Both operands are normalized to what CFC would store before comparing, so two floats
            // that CFC stores as the same text compare as 0.
            return GetCfcStorableValue(x).CompareTo(GetCfcStorableValue(y));
        }

        private T GetCfcStorableValue(T input)
        {
            return (T)m_DataTypeTools
                .ValueToObject(m_IecRepresentationOfT, m_DataTypeTools.ValueToString(m_IecRepresentationOfT, input))
                .ReturnValue;
        }
    }

    /// <summary>
    /// Adjusts a system <see cref="IComparable"/> comparison method to match CFC logic (currently handles <see langword="float"/>s only).
    /// In all other cases system logic is followed.
    /// </summary>
    internal class CfcComparerLite : IComparer<IComparable>
    {
        private readonly CfcComparer<float> m_CfcFloatComparer;

        public CfcComparerLite(IDataTypeTools dataTypeTools)
        {
            m_CfcFloatComparer = new CfcComparer<float>(DccDataType.Float, dataTypeTools);
        }

        public int Compare(IComparable x, IComparable y)
        {
            // The CFC rule applies only when both operands are floats; mixed or other types use
            // the plain IComparable comparison.
            if (x is float xx && y is float yy)
            {
                return m_CfcFloatComparer.Compare(xx, yy);
            }

            return x.CompareTo(y);
        }
    }
}
