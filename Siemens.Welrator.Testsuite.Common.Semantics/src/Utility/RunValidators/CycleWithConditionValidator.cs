namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility.RunValidators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Entity.Semantic;
    using NodeCreator.TreeNodes.ExpressionNodes;
    using NodeCreator.TreeNodes.ValueNodes;
    using ParserServiceLibrary.Interfaces;
    using Resources.Constants;
    using Resources.DataType;
    using Resources.Properties;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.CommonServices.TextEditor;
    using SplInjection.ProductSupport.ApplicationTest;

    /// <summary>
    /// This class will validate statements with a cycle time value and run condition supplied with Member Data
    /// </summary>
    internal class CycleWithConditionValidator : BaseCycleValidator
    {
        /// <summary>
        /// Selected Block Node
        /// </summary>
        private readonly IBrowsable m_SelectedScope;

        /// <summary>
        /// Semantic data
        /// </summary>
        private readonly SemanticData m_SemanticData;

        /// <summary>
        /// Data Provider for Member Data
        /// </summary>
        private readonly MemberDataProvider m_DataProvider;

        /// <summary>
        /// Error Reporter
        /// </summary>
        private readonly IParserResult m_ParserResult;

        /// <summary>
        /// Sequence of datatypes supported
        /// </summary>
        private readonly List<string> m_SupportedDataTypes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CycleWithConditionValidator"/> class.
        /// </summary>
        /// <param name="semanticData">Semantic Data</param>
        /// <param name="parserResult">Error Reporter</param>
        /// <param name="selectedScope">Selected Block Node</param>
        internal CycleWithConditionValidator(SemanticData semanticData, IParserResult parserResult, IBrowsable selectedScope)
            : base(parserResult)
        {
            this.m_SelectedScope = selectedScope;
            this.m_SemanticData = semanticData;
            // The base keeps its reporter private, so a second reference is held for the checks
            // here.
            this.m_ParserResult = parserResult;
            this.m_DataProvider = new MemberDataProvider();
            // Supported types are the member names of RunWithConditionEnums, matched against the
            // resolved type ignoring case.
            this.m_SupportedDataTypes = Enum.GetNames(typeof(RunWithConditionEnums)).ToList();
        }

        /// <summary>
        /// Validates the RUN Statement.
        /// </summary>
        /// <param name="node">The RUN cycle expression node</param>
        /// <param name="targetDataProvider">Target Device Name</param>
        internal override void ValidateRunStatement(ExpressionRunCycleNode node, ITargetDataProvider targetDataProvider)
        {
            if (targetDataProvider == null)
            {
                throw new System.ArgumentNullException(nameof(targetDataProvider));
            }

            // The cycle value is checked first and its errors do not stop the condition checks, so
            // one statement can show both.
            base.ValidateRunStatement(node, targetDataProvider);

            NodeUtility nodeUtility = new NodeUtility();
            // The factory builds this validator only when an identifier follows the first child;
            // the result is used without a null check.
            var membernamenode = nodeUtility.GetExpressionIdentifierNode(node);
            Atf_DataAdapter dataAdapterObj = new Atf_DataAdapter(this.m_SemanticData, this.m_DataProvider, this.m_SelectedScope);

            // Get data type of the member(Member variable of corresponding block variable, Block variable or UnitTest variable)
            var (dataType, errorCode, _) = dataAdapterObj.GetMemberDetails(membernamenode.DeepText, targetDataProvider);

            // An unknown type ends validation before semantic data is updated.
            if (dataType == DataType.Unknown)
            {
                nodeUtility.ReportDataTypeError(membernamenode, errorCode, dataType, this.m_ParserResult);
                return;
            }

            if (!this.m_SupportedDataTypes.Any(s => s.Equals(dataType.ToString(), StringComparison.InvariantCultureIgnoreCase)))
            {
                // The error argument is the member text, not the type name.
                this.m_ParserResult.ReportError(ErrorCodes.INVALID_ST_DATATYPE.ToString(), membernamenode, new string[] { membernamenode.DeepText }, true);
                return;
            }

            SemanticDataUpdater semanticDataUpdater = new SemanticDataUpdater();
            // m_DataProvider was handed to the adapter above, and its member name and read-only
            // flag are read after that lookup. This runs before the assigned value is checked, so
            // the member is recorded even when the value is rejected.
            semanticDataUpdater.UpdateSemanticManager(this.m_DataProvider.MemberName, dataType, this.m_DataProvider.IsMemberReadOnly, membernamenode, this.m_SemanticData);

            //// Get the value which need to be assigned to member variable
            ValueNode asssignedValueNode = new NodeCreator.NodeUtility().GetAssignedValue(membernamenode);

            if ((asssignedValueNode == null) || string.IsNullOrEmpty(asssignedValueNode.DeepText))
            {
                // A missing or empty value is marked on the first child, not on the member.
                this.m_ParserResult.ReportError(ErrorCodes.RunstatementWithConditionNoMemberDataAssignedValue.ToString(), node.FirstChild, new string[] { string.Empty }, true);
                return;
            }

            // Check for type of the assigned value object and verify whether the type of user entered data matched with that object type
            Semantics.Interfaces.ITypeChecker typeChecker;
            TypeValidators.TypeValidator typeValidator = new TypeValidators.TypeValidator();
            // This is the general per-type checker, not the in-range one used by range asserts.
            typeChecker = typeValidator.GetCheckerBasedOnType(dataType);
            if (typeChecker == null)
            {
                this.m_ParserResult.ReportError(ErrorCodes.INVALID_ST_DATATYPE.ToString(), (membernamenode as IPLINode), new object[] { string.Empty }, true);
                return;
            }
            else
            {
                var checkerResult = typeChecker.ValidateType(asssignedValueNode.DeepText);
                if (checkerResult != ErrorCodes.No_Error)
                {
                    // The checker's own error code is the message, with the upper-cased type name
                    // as argument.
                    this.m_ParserResult.ReportError(
                        checkerResult.ToString(),
                        asssignedValueNode,
                        new object[] { dataType.ToString().ToUpper() },
                        true);
                }
            }
        }
    }
}
