/*
 * Resolves a variable name typed in a system test script to a block variable by walking the node
 * tree read for the test case. GetDataType checks its inputs, loads the top-level nodes for the
 * scope's system test case id, then FilterDataBasedOnName matches each name part against one tree
 * level and descends into the children of the match. Any empty input, empty tree or unmatched part
 * yields a block variable carrying the Fail code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Interfaces;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection;
using Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest.Utility;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.Common.TargetProvider.SystemTest
{
    internal class SemanticDataProvider : ISemanticDataProvider
    {
        public BlockVariable GetDataType(string variableName, ScopeData scopeData)
        {
            if (string.IsNullOrEmpty(variableName) || scopeData == null)
            {
                return new BlockVariable(DataErrorCodes.Fail);
            }

            var availableBlocks = GetAllAvailableBlocks(scopeData);
            if (availableBlocks == null || availableBlocks.Count == 0)
            {
                return new BlockVariable(DataErrorCodes.Fail);
            }

            return FilterDataBasedOnName(availableBlocks, variableName);
        }

        /// <summary>
        /// Walks the tree one level per name part; for example, if the parts are Motor and Speed,
        /// it picks the top-level node named Motor, then Speed among its children. Matching ignores
        /// case and takes the first node when names repeat.
        /// </summary>
        private BlockVariable FilterDataBasedOnName(ICollection<INode> blockDataNodes, string name)
        {
            if (blockDataNodes == null)
            {
                return new BlockVariable(DataErrorCodes.Fail);
            }

            PartList blockNameInParts = SymbolicParser.Parse(name).Parts;
            INode matchedNode = null;
            for (int i = 0; i < blockNameInParts.Count; i++)
            {
                string elementName = GetElementNameWithoutQuotes(blockNameInParts, i);

                matchedNode = blockDataNodes.FirstOrDefault(s => string.Equals(s.DisplayName, elementName, StringComparison.InvariantCultureIgnoreCase));

                if (matchedNode == null)
                {
                    return new BlockVariable(DataErrorCodes.Fail);
                }

                blockDataNodes = matchedNode.Children;
            }
            // Null here means the name produced no parts, since an unmatched part already returned
            // inside the loop.
            if (matchedNode != null)
            {
                // The full original name, not just the last part, is kept as the name in the
                // editor.
                return matchedNode.ConvertToBlockVariable(name);
            }
            return new BlockVariable(DataErrorCodes.Fail);
        }

        private string GetElementNameWithoutQuotes(PartList nameParts, int index)
        {
            var part = nameParts[index];
            if (part.HasQuotes)
            {
                // Removes every double quote, so a quoted part such as "Motor" is compared as
                // Motor.
                return part.ToString().Replace("\"", "");
            }
            return part.ToString();
        }

        private ICollection<INode> GetAllAvailableBlocks(ScopeData scopeData)
        {
            IOpcuaDataManager odManager = new OpcuaDataManager();
            return odManager.GetNodes(scopeData.SystemTestcaseId);
        }
    }
}
