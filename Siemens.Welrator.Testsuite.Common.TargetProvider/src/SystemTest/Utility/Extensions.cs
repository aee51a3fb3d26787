/*
 * Extension helpers that turn an OPC UA node into a block variable for the test script editor.
 */
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.DataModel;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;

namespace Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Utility
{
    internal static class Extensions
    {
        /// <summary>
        /// Returns true, when the underlying variable can be assigned a value
        /// in a test case script.
        /// </summary>
        internal static bool IsBlockVariableAssignable(this INode node)
        {
            // Only the Read and NotSpecific access levels give true; every other level gives
            // false.
            if (node.AccessLevel == AccessLevel.Read || node.AccessLevel == AccessLevel.NotSpecific)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a successful block variable from the node's display name, data type, node id and
        /// computed assignability, keeping the name as typed in the editor.
        /// </summary>
        internal static BlockVariable ConvertToBlockVariable(this INode node, string nameInEditor)
        {
            return new BlockVariable(node.DisplayName, node.NodeType.DataType, IsBlockVariableAssignable(node), node.NodeId, DataErrorCodes.Success, nameInEditor);
        }
    }
}
