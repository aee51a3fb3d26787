/*
 * Describes an IEC data type through readonly fields fixed at construction: the data type, plus an
 * optional display name, subrange strings, integer bounds and member list. The getters return the
 * very list references that were passed in.
 */
using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class IecTypeInfo : IIecTypeInfo
    {
        private readonly IecDataType m_DataType;
        private readonly string m_Name;
        private readonly IList<string> m_Subrange;
        private readonly IList<int> m_Bounds;
        private readonly IList<IIecTypeMemberInfo> m_Members;

        /// <summary>
        /// With only a data type, DisplayName and all three list getters return null.
        /// </summary>
        public IecTypeInfo(IecDataType dataType)
        {
            m_DataType = dataType;
        }

        public IecTypeInfo(
            IecDataType dataType,
            string displayName,
            IList<string> subrange,
            IList<int> bounds,
            IList<IIecTypeMemberInfo> members)
        {
            m_DataType = dataType;
            m_Name = displayName;
            m_Subrange = subrange;
            m_Bounds = bounds;
            m_Members = members;
        }

        public IecDataType DataType
        {
            get { return m_DataType; }
        }

        public string DisplayName
        {
            get { return m_Name; }
        }

        public IList<string> GetSubrange()
        {
            return m_Subrange;
        }

        public IList<int> GetBounds()
        {
            return m_Bounds;
        }

        public IList<IIecTypeMemberInfo> GetMembers()
        {
            return m_Members;
        }
    }
}
