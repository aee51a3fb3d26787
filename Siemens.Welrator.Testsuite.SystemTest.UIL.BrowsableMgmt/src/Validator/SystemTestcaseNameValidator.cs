/*
 * Validates a proposed test case name against its domain object and remembers the last accepted
 * name in TestcaseName, which starts as the object's current Name. The input is trimmed first. If
 * it equals the remembered name ignoring case and passes the length rule, it is accepted at once,
 * without the uniqueness workflow. Otherwise the checks run in this order: blank, length, reserved
 * keywords, then uniqueness through WfUniqueNameCheck. The first failure writes its message and
 * returns false. Each check also overwrites errorInfo when it passes, so the last check run sets
 * the final state. A full pass stores the trimmed name as the new TestcaseName.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Workflow;
using System.Resources;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Validation = Siemens.Welrator.Testsuite.Common.Resources.Resources.Validation;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Validator
{
    internal class SystemTestcaseNameValidator : IPropertyValidateValue
    {
        #region Private fields

        /// <summary>
        /// Readonly instance of the IDomainObject interface.
        /// </summary>
        private readonly IDomainObject m_DomainObject;

        /// <summary>
        /// Readonly instance of session module, which has resources.
        /// </summary>
        private readonly ISessionInformation m_Session;

        #endregion
        #region Internal fields
        /// <summary>
        /// Changes only after the full chain passes. The shortcut path for an unchanged name leaves
        /// it as it was.
        /// </summary>
        internal string TestcaseName { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the class SystemTestcaseNameValidator.
        /// </summary>
        /// <param name="domainObject">Instance of DomainObject to access module service.</param>
        /// <param name="session">Instance of session module, which has resources.</param>
        /// <exception cref="System.ArgumentNullException">Thrown in case the specified argument is null.</exception>
        public SystemTestcaseNameValidator(IDomainObject domainObject, ISessionInformation session)
        {
            if (domainObject == null)
            {
                throw new ArgumentNullException("domainObject");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            m_DomainObject = domainObject;
            m_Session = session;
            // The name is captured once here. Later renames of the domain object reach this
            // validator only through successful validations.
            TestcaseName = m_DomainObject.Name;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Validates the testcase name.
        /// </summary>
        /// <param name="inputValue">The new testcase name.</param>
        /// <param name="typeContext">Type descriptor context.</param>
        /// <param name="cultureInfo">The current culture.</param>
        /// <param name="errorInfo">IErrorInfo interface, whether validation succeeds or fails.</param>
        /// <returns>The validation result.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown in case the specified argument is null.</exception>
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)
        {
            if (inputValue == null)
            {
                throw new ArgumentNullException("inputValue");
            }

            if (errorInfo == null)
            {
                throw new ArgumentNullException("errorInfo");
            }

            var name = inputValue.ToString().Trim();
            // The && means the length check runs only on a match. Example: the remembered name is
            // "Test1" and the input is " test1 ". It trims to "test1", matches ignoring case, and
            // returns success with TestcaseName still "Test1". If the length check fails here, the
            // full chain below runs and reports the length error again.
            if (string.Equals(name, TestcaseName, StringComparison.CurrentCultureIgnoreCase) && ValidateLength(name, errorInfo))
            {
                return SetValidErrorInfo(errorInfo);
            }

            if (!ValidateNullOrEmpty(name, errorInfo))
            {
                return false;
            }

            if (!ValidateLength(name, errorInfo))
            {
                return false;
            }

            if (!ValidateFileSystemReservedKeywords(name, errorInfo))
            {
                return false;
            }

            if (!ValidateUniqueName(name, errorInfo))
            {
                return false;
            }

            // Later inputs equal to this name take the shortcut above and are not checked for
            // uniqueness again.
            TestcaseName = name;

            return SetValidErrorInfo(errorInfo);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// NameValidator.ValidateNullOrEmpty returning false counts as valid here, and true gives
        /// the whitespace error. The length and reserved-keyword helpers below follow the same
        /// pattern: true from NameValidator means failure.
        /// </summary>
        private bool ValidateNullOrEmpty(string inputValue, IErrorInfo errorInfo)
        {
            var nameValidator = new NameValidator();

            if (!nameValidator.ValidateNullOrEmpty(inputValue))
            {
                return SetValidErrorInfo(errorInfo);
            }

            return SetInvalidErrorInfo(errorInfo, Validation.Error_WhiteSpaceValidation);
        }

        private bool ValidateLength(string inputValue, IErrorInfo errorInfo)
        {
            var nameValidator = new NameValidator();

            if (nameValidator.ValidateLength(inputValue))
            {
                return SetInvalidErrorInfo(errorInfo, Validation.Error_PnvCharacterLengthValidation);
            }

            return SetValidErrorInfo(errorInfo);
        }

        private bool ValidateFileSystemReservedKeywords(string inputValue, IErrorInfo errorInfo)
        {
            var nameValidator = new NameValidator();

            if (nameValidator.ValidateFileSystemReservedKeywords(inputValue))
            {
                return SetInvalidErrorInfo(errorInfo, Validation.Error_SpecialCharacterValidation);
            }

            return SetValidErrorInfo(errorInfo);
        }

        private bool ValidateUniqueName(string inputValue, IErrorInfo errorInfo)
        {
            if (!IsNameUnique(inputValue))
            {
                return SetInvalidErrorInfo(errorInfo, Validation.Error_UniqueNameValidation);
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// A missing workflow result counts as not unique. Only Status.Success counts as unique, so
        /// any other status blocks the name.
        /// </summary>
        private bool IsNameUnique(string inputValue)
        {
            var uniqueCheckWf = new WfUniqueNameCheck();

            IWorkflowResult workflowResult = uniqueCheckWf.CheckIfNameIsUnique(m_Session, m_DomainObject, inputValue);
            if (workflowResult == null)
            {
                return false;
            }

            return workflowResult.Status == Status.Success;
        }

        /// <summary>
        /// Always returns false, and SetValidErrorInfo always returns true, so the check helpers
        /// can return these results directly.
        /// </summary>
        private bool SetInvalidErrorInfo(IErrorInfo errorInfo, string resourceValue)
        {
            errorInfo.ErrorDescription = resourceValue;
            errorInfo.ErrorState = ErrorState.Error;

            return false;
        }

        private bool SetValidErrorInfo(IErrorInfo errorInfo)
        {
            // Sets only the state. A message left by an earlier failed check stays in
            // ErrorDescription.
            errorInfo.ErrorState = ErrorState.Success;

            return true;
        }

        #endregion
    }
}
