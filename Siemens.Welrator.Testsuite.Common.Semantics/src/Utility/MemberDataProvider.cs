using System;
using System.IO;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest.Intellisense._InterfaceMember;

namespace Siemens.Welrator.Testsuite.Common.Semantics.Utility
{
    /// <summary>
    /// A helper class which implements methods to retrieve details from a member object (Tag, Variable, Timer, Counter etc).
    /// </summary>
    internal class MemberDataProvider
    {
        /// <summary>
        /// Structure member object.
        /// </summary>
        private ITiaObject m_MemberObject;

        /// <summary>
        /// Gets the name of the member.
        /// </summary>
        /// <value>
        /// The name of the member.
        /// </value>
        public string MemberName { get; private set; }

        /// <summary>
        /// Holds the raw variable text as passed in. It is set before parsing, so it is kept even
        /// when resolution fails.
        /// </summary>
        public string MemberNameDeepText { get; private set; }

        /// <summary>
        /// False until a member has been resolved.
        /// </summary>
        public bool IsMemberReadOnly => m_MemberObject != null && m_MemberObject.IsReadonly;

        /// <summary>
        /// Gets the datatype of the member using variable name.
        /// </summary>
        /// <param name="variableName">Variable name to be verified for semantic checks.</param>
        /// <param name="selectedScope">OB browsable.</param>
        /// <param name="targetDataProvider">TargetData Provider.</param>
        /// <param name="errorCode">Error code value.</param>
        /// <returns>Data Type of the member.</returns>
        internal DataType GetDataType(string variableName, IBrowsable selectedScope, ITargetDataProvider targetDataProvider, out ErrorCodes errorCode)
        {
            if (targetDataProvider == null)
            {
                throw new ArgumentNullException(nameof(targetDataProvider));
            }

            // errorCode starts as NONE. The invalid-symbol path overwrites it, and
            // the navigator path replaces it with the navigator's result.
            errorCode = ErrorCodes.NONE;
            MemberNameDeepText = variableName ?? throw new ArgumentNullException(nameof(variableName));
            var symbol = SymbolicParser.Parse(MemberNameDeepText);

            // An unparsable name or missing scope is a script error returned through errorCode. A
            // missing provider below is thrown instead.
            if (!symbol.IsValid || selectedScope == null)
            {
                errorCode = ErrorCodes.INVALID_VARIABLE;
                return DataType.Invalid;
            }

            var blProvider = targetDataProvider.GetBlDataProvider();
            if (blProvider == null)
            {
                throw new InvalidDataException("Target-BL configuration not available");
            }

            var dataProvider = targetDataProvider.GetApplicationTestProvider();
            if (dataProvider == null)
            {
                throw new InvalidDataException("ATF Data Provider not available");
            }

            // The tag and navigator lookups below run against this scope, so it is set first.
            dataProvider.SetTarget(selectedScope);

            // A single name without array access is tried as a tag first. If no BL object is found
            // for it, the code falls through to the navigator. Paths and array accesses go
            // straight to the navigator.
            if (symbol.Level == 1 && symbol.Parts[0].IsArrayAccess == false)
            {
                var symbolBrowsable = dataProvider.GetTagBrowsable(symbol.Parts[0].Identifier);
                m_MemberObject = symbolBrowsable != null ? blProvider.GetObject(symbolBrowsable, ObjectType.Tag) : null;

                if (m_MemberObject != null)
                {
                    MemberName = m_MemberObject.Name;
                    return (DataType)m_MemberObject.GetAttribute("OperandType").Value;
                }
            }

            // Get data navigator from _ATT
            var interfaceNavigator = dataProvider.GetInterfaceNavigatorForSemanticCheck(symbol.Parts, out errorCode);
            // errorCode now holds whatever the navigator reported.
            MemberName = interfaceNavigator?.MemberName;
            m_MemberObject = interfaceNavigator?.Member;

            if (m_MemberObject != null)
            {
                return (DataType)m_MemberObject.GetAttribute("OperandType").Value;
            }

            return DataType.Invalid;
        }

        /// <summary>
        /// Gets Maximum String and WString Details.
        /// </summary>
        /// <param name="variableName">Variable name.</param>
        /// <param name="selectedScope">Selected Scope.</param>
        /// <param name="targetDataProvider">Target data provider.</param>
        /// <returns>returns length.</returns>
        internal int GetStringAndWStringDetails(string variableName, IBrowsable selectedScope, ITargetDataProvider targetDataProvider)
        {
            // A member cached by an earlier GetDataType call is reused. In that case variableName
            // and scope are not looked at.
            if (m_MemberObject == null)
            {
                SetMemberObjectForVariables(variableName, selectedScope, targetDataProvider);
            }

            var memberLength = m_MemberObject?.GetAttribute("MaxStringLength").Value;

            // Returns 0 when no member was resolved or it has no MaxStringLength.
            return memberLength != null ? Convert.ToInt32(memberLength) : 0;
        }

        /// <summary>
        /// Set Member Object For Variables.
        /// </summary>
        /// <param name="variableName">Variable Name.</param>
        /// <param name="selectedScope">Selected Scope.</param>
        /// <param name="targetDataProvider">Target Data Provider.</param>
        /// <exception cref="ArgumentNullException">argument null exception is thrown.</exception>
        /// <exception cref="NotSupportedException">not supported exception is thrown.</exception>
        /// <exception cref="InvalidDataException">invalid data exception is thrown.</exception>
        private void SetMemberObjectForVariables(string variableName, IBrowsable selectedScope, ITargetDataProvider targetDataProvider)
        {
            // Unlike GetDataType, an invalid name or missing scope throws here. Only the navigator
            // is used and its error code is discarded.
            if (targetDataProvider == null)
            {
                throw new ArgumentNullException(nameof(targetDataProvider));
            }

            MemberNameDeepText = variableName ?? throw new ArgumentNullException(nameof(variableName));
            var symbol = SymbolicParser.Parse(MemberNameDeepText);

            if (!symbol.IsValid || selectedScope == null)
            {
                throw new NotSupportedException("SymbolicInfo should be Valid or selected scope cannot be null ");
            }

            var dataProvider = targetDataProvider.GetApplicationTestProvider();
            if (dataProvider == null)
            {
                throw new InvalidDataException("ATF Data Provider not available");
            }

            dataProvider.SetTarget(selectedScope);

            // Get data navigator from _ATT
            var interfaceNavigator = dataProvider.GetInterfaceNavigatorForSemanticCheck(symbol.Parts, out _);
            MemberName = interfaceNavigator?.MemberName;
            m_MemberObject = interfaceNavigator?.Member;
        }
    }
}
