using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Data;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public.Enums;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.Common.Intellisense._Parse;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter
{
    /// <summary>
    /// This class deals with the complete interpretation of the testcase code.
    /// </summary>
    internal partial class TestcaseInterpreter : ITestcaseInterpreter, IDisposable
    {
        #region Member fields

        /// <summary>
        /// Holds the list of all the alias PLC members of this class.
        /// </summary>
        private List<AliasMemberDetails> m_AliasPlcMembers;

        /// <summary>
        /// Reference to the value converter object.
        /// </summary>
        private DataValueConverter m_ValueConverter;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the step information.
        /// </summary>
        /// <value>
        /// The step information.
        /// </value>
        public PLINode StepInformation { get; set; }

        /// <summary>
        /// Gets or sets the assert information.
        /// </summary>
        /// <value>
        /// The assert information.
        /// </value>
        public PLINode AssertInformation { get; set; }

        /// <summary>
        /// Gets the plc member information.
        /// </summary>
        /// <value>
        /// The plc member information.
        /// </value>
        internal List<VariableDetails> PlcMemberInformation { get; private set; }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="TestcaseInterpreter"/> class.
        /// </summary>
        internal TestcaseInterpreter()
        {
            m_AliasPlcMembers = new List<AliasMemberDetails>();
            m_ValueConverter = new DataValueConverter();
        }

        #endregion

        #region Methods

        /// <summary>
        /// This function initiates the testcase code interpretation.
        /// </summary>
        /// <param name="logicalRootNode">The logical root node i.e. the external class node.</param>
        /// <param name="plcMembers">The PLC members.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if the logical root node is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Thrown if the logical root node is not the actual one.
        /// </exception>
        public void Interpret(PLINode logicalRootNode, List<VariableDetails> plcMembers)
        {
            if (logicalRootNode == null)
            {
                throw new ArgumentNullException(nameof(logicalRootNode));
            }

            // Only the logical root, the external class node, is accepted.
            if (!logicalRootNode.IsLogicalRoot)
            {
                throw new ArgumentException(@"Invalid root passed!");
            }
            // The list is stored by reference, so Dispose also clears the caller's list.
            PlcMemberInformation = plcMembers;
            InitializeInterpreting(logicalRootNode);
        }

        /// <summary>
        /// Initializes the interpreting.
        /// </summary>
        /// <param name="logicalRootNode">The logical root node.</param>
        private void InitializeInterpreting(PLINode logicalRootNode)
        {
            // The boolean result of the walk is discarded here.
            new BaseStatementInference(this).Interpret(logicalRootNode);
        }

        #endregion

        #region Events and Handlers

        /// <summary>
        /// Occurs when write to plc handler.
        /// </summary>
        public event WriteInformationToPlc WriteToPlcHandler;

        /// <summary>
        /// Occurs when read from plc handler.
        /// </summary>
        public event ReadInformationFromPlc ReadFromPlcHandler;

        /// <summary>
        /// Occurs when execute plc handler.
        /// </summary>
        public event ExecutePlc ExecutePlcHandler;

        /// <summary>
        /// Occurs when step execution finished.
        /// </summary>
        public event StepExecutionFinished StepExecutionFinished;

        /// <summary>
        /// Called when [write to PLC handler].
        /// </summary>
        /// <param name="plcMemberName">Name of the PLC member.</param>
        /// <param name="plcMemberDataType">Type of the PLC member data.</param>
        /// <param name="plcMemberValue">The PLC member value.</param>
        internal virtual void OnWriteToPlcHandler(string plcMemberName, DataType plcMemberDataType, string plcMemberValue)
        {
            // With no subscriber the event is silently skipped; the same holds for the other On
            // methods below.
            WriteToPlcHandler?.Invoke(new PlcMemberInformationInputArgs(plcMemberName, plcMemberDataType,
                    plcMemberValue));
        }

        /// <summary>
        /// Called when [read from PLC handler].
        /// </summary>
        /// <param name="assertInformation">The PLC member information.</param>
        internal virtual void OnReadFromPlcHandler(PlcMemberInformationOutputArgs assertInformation)
        {
            ReadFromPlcHandler?.Invoke(assertInformation);
        }

        /// <summary>
        /// Called when [execute PLC handler].
        /// </summary>
        /// <param name="executeEventArgs">The <see cref="PlcExecuteEventArgs"/> instance containing the event data.</param>
        internal virtual void OnExecutePlcHandler(PlcExecuteEventArgs executeEventArgs)
        {
            ExecutePlcHandler?.Invoke(executeEventArgs);
        }

        /// <summary>
        /// Called when [step execution finished].
        /// </summary>
        internal virtual void OnStepExecutionFinished()
        {
            StepExecutionFinished?.Invoke();
        }

        #endregion

        #region Utility

        /// <summary>
        /// This function caches the member information during the alias statement inference
        /// in order to retrieve it later.
        /// </summary>
        /// <param name="aliasName">Name of the alias.</param>
        /// <param name="plcMember">The PLC member.</param>
        /// <param name="simAcceptableName">Name of the sim acceptable.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when an argument required is not specified.
        /// </exception>
        internal void SetAliasMemberInformation(string aliasName, string plcMember, string simAcceptableName)
        {
            // Empty strings are rejected as well, also with ArgumentNullException.
            if (string.IsNullOrEmpty(aliasName))
            {
                throw new ArgumentNullException(nameof(aliasName));
            }

            if (string.IsNullOrEmpty(plcMember))
            {
                throw new ArgumentNullException(nameof(plcMember));
            }

            if (string.IsNullOrEmpty(simAcceptableName))
            {
                throw new ArgumentNullException(nameof(simAcceptableName));
            }

            // Redefining an alias overwrites its member and simulator name instead of adding a
            // second entry. This match is case-sensitive, but GetMemberInformation ignores case,
            // so for aliases differing only in case the first one added is found.
            if (m_AliasPlcMembers.Any(s => s.AliasName.Equals(aliasName)))
            {
                m_AliasPlcMembers.First(s => s.AliasName.Equals(aliasName)).MemberName = plcMember;
                m_AliasPlcMembers.First(s => s.AliasName.Equals(aliasName)).SimAcceptableMemberName = simAcceptableName;
                return;
            }

            m_AliasPlcMembers.Add(new AliasMemberDetails
            {
                AliasName = aliasName,
                MemberName = plcMember,
                SimAcceptableMemberName = simAcceptableName
            });
        }

        /// <summary>
        /// This function fetches the member information.
        /// </summary>
        /// <param name="processNode">The process node.</param>
        /// <param name="simulatorAcceptableMemberName">Name of the simulator acceptable member.</param>
        /// <param name="memberType">Type of the member.</param>
        internal void GetMemberInformation(PLINode processNode, out string simulatorAcceptableMemberName, out DataType memberType)
        {
            string simulatorMemberName = processNode.DeepText;

            // Aliases are looked up before variable paths, ignoring case, so an alias shadows a
            // variable of the same name.
            AliasMemberDetails aliasMember = m_AliasPlcMembers.FirstOrDefault(s => s.AliasName.ToLower(CultureInfo.InvariantCulture).Equals(simulatorMemberName.ToLower(CultureInfo.InvariantCulture)));
            if (aliasMember != null)
            {
                simulatorAcceptableMemberName = aliasMember.SimAcceptableMemberName;
                var member = aliasMember.MemberName;
                // First throws InvalidOperationException when the aliased member is not in
                // PlcMemberInformation; VariableName is compared case-sensitively here.
                memberType = PlcMemberInformation.First(s => s.VariableName.Equals(member)).VariableType;
            }
            else
            {
                var variableDetails = GetVariableDetails(simulatorMemberName);
                if (variableDetails == null)
                {
                    // The path matches no declared PLC member.
                    throw new System.InvalidOperationException();
                }
                memberType = variableDetails.VariableType;
                // The simulator name is built from the declared member's DeepText, not the script
                // text, so the declared spelling is used.
                var memberFormat = GetPlcMemberFormat(variableDetails.DeepText, variableDetails.VariableType);

                simulatorAcceptableMemberName = memberFormat.Key;
            }
        }

        /// <summary>
        /// Gets the details of the variable with PLC members.
        /// </summary>
        /// <param name="deepText">The deep text of the variable that needs to be fetched.</param>
        /// <returns>
        /// Variable details for the variable with the deep text specified
        /// </returns>
        internal VariableDetails GetVariableDetails(string deepText)
        {
            // Returns the first member in PlcMemberInformation whose parts all match the script
            // path in order, or null. Identifiers are compared ignoring case, and the path must
            // have as many parts as the member. For example, tank.level[2] matches a member
            // Tank.Level[2].
            var variableParts = SymbolicParser.Parse(deepText);
            // isValid is false at the start of each member because a match returns at once; a
            // member with no parts therefore never matches.
            bool isValid = false;
            foreach (var plcMemberDetail in PlcMemberInformation)
            {
                var plcMemberParts = SymbolicParser.Parse(plcMemberDetail.DeepText);
                for (int i = 0; i < plcMemberParts.Parts.Count; ++i)
                {
                    // The script path is shorter than the member, so this member cannot match.
                    if (i >= variableParts.Parts.Count)
                    {
                        isValid = false;
                        break;
                    }
                    var variablePart = variableParts.Parts[i];
                    var plcMemberPart = plcMemberParts.Parts[i];
                    isValid = plcMemberPart.Identifier.Equals(variablePart.Identifier, StringComparison.InvariantCultureIgnoreCase);
                    // Indices are compared only when both parts index an array, and only the first
                    // index is compared. Both are converted as Dint, so 02 and 2 are equal. If
                    // only one side indexes, the identifier match is enough.
                    if (isValid && variablePart.IsArrayAccess && plcMemberPart.IsArrayAccess)
                    {
                        string plcMemberIndex, variableIndex;

                        plcMemberIndex = plcMemberPart.ArrayAccess.First;
                        variableIndex = variablePart.ArrayAccess.First;

                        if (plcMemberIndex == null || variableIndex == null)
                        {
                            throw new InvalidOperationException("Index is NULL");
                        }

                        long plcMemberIndexValue = (long)m_ValueConverter.GetStandardValue(plcMemberIndex, DataType.Dint);
                        long variableIndexValue = (long)m_ValueConverter.GetStandardValue(variableIndex, DataType.Dint);
                        isValid = plcMemberIndexValue == variableIndexValue;

                    }
                    if (!isValid)
                    {
                        break;
                    }
                }
                isValid = isValid && plcMemberParts.Parts.Count == variableParts.Parts.Count;
                if (isValid)
                {
                    return plcMemberDetail;
                }

            }

            return null;
        }

        /// <summary>
        /// Gets the PLC member format.
        /// </summary>
        /// <param name="valueInPlc">The value in PLC.</param>
        /// <param name="dataType">Type of the data.</param>
        /// <returns>
        /// The value evaluated in SIM format
        /// </returns>
        internal KeyValuePair<string, DataType> GetPlcMemberFormat(string valueInPlc, DataType dataType)
        {
            // Joins the parts with dots. Identifiers are quoted when CheckWhetherQuotesIsRequired
            // says so, and the first array index is converted as Dint and written in decimal. For
            // example, Tank and Level with index 02, neither quoted, give Tank.Level[2]. The data
            // type is passed through unchanged.
            var symbolicInfo = SymbolicParser.Parse(valueInPlc);
            
            StringBuilder builder = new StringBuilder();
            foreach (var part in symbolicInfo.Parts)
            {
                string identifier = part.Identifier;
                if (CheckWhetherQuotesIsRequired(identifier))
                {
                    identifier = "\"" + identifier + "\"";
                }
                builder.Append(identifier);
                if (part.IsArrayAccess)
                {
                    string index = part.ArrayAccess.First;
                    if (index == null)
                    {
                        throw new InvalidOperationException("ArrayAccess is NULL");
                    }
                    long plcIndex = (long)m_ValueConverter.GetStandardValue(index, DataType.Dint);
                    builder.Append("[").Append(plcIndex).Append("]");
                }
                builder.Append(".");
            }
            // Every part appends a dot, so the last one is trimmed; with no parts the result is
            // empty.
            if (builder.ToString().EndsWith("."))
            {
                builder.Length -= 1;
            }
            return new KeyValuePair<string, DataType>(builder.ToString(), dataType);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the data held by this instance.
        /// </summary> 
        public void Dispose()
        {
            PlcMemberInformation?.Clear();
            m_AliasPlcMembers.Clear();
            // After this, building the name of an indexed path on this instance throws
            // NullReferenceException.
            m_ValueConverter = null;
            StepInformation = null;
            AssertInformation = null;
        }

        #endregion
    }
}
