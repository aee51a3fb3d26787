/*
 * Checks a proposed testcase name and remembers the last name it accepted in TestcaseName, which
 * starts as the domain object's current name. A value equal to that name, ignoring case, only has
 * its length checked. Any other value goes through four checks in turn: blank, length, reserved
 * file-system words, and uniqueness through the UniqueCheck workflow. The first failure sets the
 * Error state with its resource message and stops. Each passing step sets Valid, so errorInfo
 * always holds the outcome of the last step run.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Common.Resources.Resources;
using System;
using System.ComponentModel;
using System.Globalization;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Workflow;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Validator
{
    internal class TestcaseNameValidator : IPropertyValidateValue
    {

        private readonly IDomainObject m_DomainObject;
        private readonly ISessionInformation m_Session;
        /// <summary>
        /// Updated only after a different name passes every check, so the next call with the same
        /// value takes the short path.
        /// </summary>
        internal string TestcaseName { get; set; }

        public TestcaseNameValidator(IDomainObject domainObject, ISessionInformation session)
        {
            if (domainObject == null) { throw new ArgumentNullException("domainObject"); }
            if (session == null) { throw new ArgumentNullException("session"); }
            m_DomainObject = domainObject;
            m_Session = session;
            TestcaseName = m_DomainObject.Name;
        }
        
        public bool ValidateValue(object inputValue, ITypeDescriptorContext typeContext, CultureInfo cultureInfo, IErrorInfo errorInfo)      
        {           
            if (inputValue == null) { throw new ArgumentNullException("inputValue"); }
            if (errorInfo == null) { throw new ArgumentNullException("errorInfo");}

            var inputPnvName = inputValue.ToString().Trim();
            // The input is trimmed before comparing. With TestcaseName "Login", the input " login
            // " becomes "login", counts as equal, and only its length is checked.
            var isNameEqual = string.Equals(inputPnvName, TestcaseName, StringComparison.CurrentCultureIgnoreCase);

            // ValidateLength runs here for its result and also writes errorInfo. When the name is
            // unchanged but too long, the block runs and the same length check fails again inside
            // it.
            if (!isNameEqual || !ValidateLength(inputPnvName, errorInfo))
            {

                if (!ValidateNullOrEmpty(inputPnvName, errorInfo))
                    return false;

                if (!ValidateLength(inputPnvName, errorInfo))
                    return false;

                if (!ValidateFileSystemReservedKeywords(inputPnvName, errorInfo))
                    return false;

                if (!ValidateUniqueName(inputPnvName, errorInfo))
                    return false;

                // This stores the trimmed value, so a later call with extra spaces around it still
                // counts as equal.
                TestcaseName = inputPnvName;
            }

            return SetValidErrorInfo(errorInfo);
        }

        /// <summary>
        /// The name passes when NameValidator.ValidateNullOrEmpty returns false. A true result
        /// gives the white-space error.
        /// </summary>
        private bool ValidateNullOrEmpty(string inputValue, IErrorInfo errorInfo)
        {
            var validator = new NameValidator();
            if (!validator.ValidateNullOrEmpty(inputValue))
            {
                return SetValidErrorInfo(errorInfo);
            }
            return SetInvalidErrorInfo(errorInfo, Validation.Error_WhiteSpaceValidation);
        }

        /// <summary>
        /// Here a true result from NameValidator.ValidateLength is the failure case and gives the
        /// length error. ValidateFileSystemReservedKeywords below uses the same polarity.
        /// </summary>
        private bool ValidateLength(string inputValue, IErrorInfo errorInfo)
        {
            var validator = new NameValidator();
            if (validator.ValidateLength(inputValue)) {
                return SetInvalidErrorInfo(errorInfo, Validation.Error_PnvCharacterLengthValidation);
            }
            return SetValidErrorInfo(errorInfo);
        }

        private bool ValidateFileSystemReservedKeywords(string inputValue, IErrorInfo errorInfo)
        {
            var validator = new NameValidator();
            if (validator.ValidateFileSystemReservedKeywords(inputValue))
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
        /// A missing workflow result counts as not unique, so the name is rejected with the
        /// unique-name error.
        /// </summary>
        private bool IsNameUnique(string inputValue)
        {
            var workflowResult = new WfTestcaseUniqueName().Unique(m_Session, m_DomainObject, inputValue);
            return workflowResult != null && workflowResult.Status.Equals(Status.Unique);
        }
        private bool SetInvalidErrorInfo(IErrorInfo errorInfo, string resourceValue)
        {
            errorInfo.ErrorDescription = resourceValue;
            errorInfo.ErrorState = ErrorState.Error;
            return false;
        }

        private bool SetValidErrorInfo(IErrorInfo errorInfo)
        {
            errorInfo.ErrorState = ErrorState.Valid;
            return true;
        }
    }
}
