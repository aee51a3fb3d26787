/*
 * Carries a system test case id, an Opcua address, a Web API target location and a ServerInterface
 * value, which are all set once in the constructor and are read-only afterwards.
 */
using Siemens.Welrator.Testsuite.Common.Resources.Enums;

namespace Siemens.Welrator.Testsuite.Common.Entity.Semantic
{
    public class ScopeData
    {
        public string SystemTestcaseId { get; }

        public string OpcuaAddress { get; }

        /// <summary>
        /// Web Api server interface enpoint
        /// </summary>
        public string TargetLocation { get; }

        public ServerInterface ServerInterfaceType { get; }

        /// <summary>
        /// No argument is checked, so null or empty strings are stored exactly as passed.
        /// </summary>
        public ScopeData(string systemTestcaseId, string opcuaAddress, string targetLocation, ServerInterface serverInterfaceType)
        {
            SystemTestcaseId = systemTestcaseId;
            OpcuaAddress = opcuaAddress;
            TargetLocation = targetLocation;
            ServerInterfaceType = serverInterfaceType;
        }
    }
}
