/*
 * Pairs a member name with that member's type info, letting a type's member list nest further
 * types; ToString gives, for example, "IecTypeMemberInfo(Speed)" for a member named Speed.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public class IecTypeMemberInfo : IIecTypeMemberInfo
    {
        private readonly string m_Name;
        private readonly IIecTypeInfo m_TypeInfo;

        public IecTypeMemberInfo(string name, IIecTypeInfo typeInfo)
        {
            m_Name = name;
            m_TypeInfo = typeInfo;
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", GetType().Name, m_Name);
        }

        public string Name
        {
            get { return m_Name; }
        }

        public IIecTypeInfo GetTypeInfo()
        {
            return m_TypeInfo;
        }
    }
}
