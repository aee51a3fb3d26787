using System.Collections.Generic;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.MC.Drives.Dcc.Common.DataType
{
    /// <summary>
    /// A data type for DCC elements.
    /// </summary>
    public class DccTypeInfo : IIecTypeInfo
    {
        /// <summary>
        /// Creates a new data type to represent a BICO data structure.
        /// </summary>
        /// <returns>New type info representing a BICO data.</returns>
        public static IIecTypeInfo CreateBicoInputTypeInfo()
        {
            // This factory is the only way to get an instance, because the constructor is private.
            // It always creates the STRUCT type.
            return new DccTypeInfo(IecDataType.STRUCT);
        }

        private readonly IecDataType m_DataType;

        private DccTypeInfo(IecDataType dataType)
        {
            m_DataType = dataType;
        }

        /// <summary>
        /// Gets the data type enumeration value.
        /// <seealso cref="IIecTypeInfo.DataType"/>
        /// </summary>
        public IecDataType DataType
        {
            get { return m_DataType; }
        }

        /// <summary>
        /// Gets the display name for the type, e.g. "BOOL".
        /// <seealso cref="IIecTypeInfo.DisplayName"/>
        /// </summary>
        public string DisplayName
        {
            // This getter returns null, and so do GetBounds, GetMembers and GetSubrange. Callers
            // must accept null from all of them.
            get { return null; }
        }

        /// <summary>
        /// Gets the bounds if this type is an array of the specified type.
        /// <seealso cref="IIecTypeInfo.GetBounds"/>
        /// </summary>
        /// <returns>Array bounds.</returns>
        public IList<int> GetBounds()
        {
            return null;
        }

        /// <summary>
        /// Gets the members if this type is a strcut, union, or function block.
        /// <seealso cref="IIecTypeInfo.GetMembers"/>
        /// </summary>
        /// <returns>Members list.</returns>
        public IList<IIecTypeMemberInfo> GetMembers()
        {
            return null;
        }

        /// <summary>
        /// Gets the subrange if this type is a subrange.
        /// <seealso cref="IIecTypeInfo.GetSubrange"/>
        /// </summary>
        /// <returns>Subrange specification.</returns>
        public IList<string> GetSubrange()
        {
            return null;
        }
    }
}
