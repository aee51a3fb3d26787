/*
 * Describes a fixed IEC type: a one-dimensional ARRAY_OF_INT with bound 256 and no members or
 * subrange, whose display name comes from two constructor flags.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Dcc.Common.DataType
{
    public class BicoTypeInfo : IIecTypeInfo
    {
        private readonly bool m_IsInput;
        private readonly bool m_IsBinary;

        public BicoTypeInfo(bool isInput, bool isBinary)
        {
            m_IsInput = isInput;
            m_IsBinary = isBinary;
        }

        public IecDataType DataType => IecDataType.ARRAY_OF_INT;

        /// <summary>
        /// For example, isBinary true with isInput false gives "BO".
        /// </summary>
        public string DisplayName => (m_IsBinary ? "B" : "C") + (m_IsInput ? "I" : "O");

        public IList<int> GetBounds()
        {
            return new List<int>() { 256 };
        }

        public IList<IIecTypeMemberInfo> GetMembers() => null;

        public IList<string> GetSubrange() => null;
    }
}
