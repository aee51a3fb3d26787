/*
 * Runs the offline prerequisite checks for a single testcase before it is executed.
 * HandleOfflinePrecondition checks its arguments and finds the testcase scope. It then loads or
 * refreshes the server-interface cache, validates the testcase logic and checks the scope's OPC UA
 * server address, updating the progress text before each stage. It returns an ExecutionStatus
 * together with the cache result, and the cache result is returned even when the checks fail.
 * Failures are logged through the publisher unless breakEarly stops the method at an invalid
 * address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.WorkflowWrappers;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency
{
    /// <summary>
    /// Each instance creates its own address validator and browsable utility, and the check methods
    /// reuse them on every call.
    /// </summary>
    internal class PreconditionCheck : IPreconditionCheck
    {
        readonly OpcuaServerAddressValidator m_OpcuaServerAddressValidator = new OpcuaServerAddressValidator();
        readonly TestcaseBrowsableUtility m_TestcaseBrowsableUtility = new TestcaseBrowsableUtility();

        /// <summary>
        /// There are three possible outcomes. Prerequisite means the parser has no error messages
        /// and the address is valid. NotExecuted means breakEarly is set and the address is
        /// invalid. NotPrecondition covers every other case.
        /// </summary>
        public (ExecutionStatus PreconditionFlag, ICollection<IOpcuaFolderReaderResult> variablesResult) HandleOfflinePrecondition( ISystemTestLogic systemTestLogic, IProgress executionProgress, ISessionInformation session, IExecutionLogsPublisher publisher, bool breakEarly = false)
        {
            if (systemTestLogic == null)
            {
                throw new ArgumentNullException(nameof(systemTestLogic));
            }

            if (executionProgress == null)
            {
                throw new ArgumentNullException(nameof(executionProgress));
            }

            var testcaseName = systemTestLogic.TestcaseBrowsable.GetService<Base.BL.DomainLogic.Internal.IDomainObject>()?.Name;

            // Cancellation is checked only here, before any cache or validation work starts, and
            // the later stages do not check it again.
            if (executionProgress.IsCancelRequested)
            {
                throw new OperationCanceledException();
            }

            // The scope supplies the OPC UA address, so a missing scope throws before the cache is
            // read or the logic is validated.
            var scopeDO = m_TestcaseBrowsableUtility.GetScopeDO(systemTestLogic.TestcaseBrowsable) ??
                                 throw new NotSupportedException("ScopeDO cannot be null");

            // The cache result is passed through unchanged in every return path, including when it
            // is null.
            var opcuaFolderReaderResult =
                PerformSyntaxAndWelratorValidationAfterCacheUpdate(systemTestLogic, executionProgress, session, testcaseName);

            var opcuaServerAddressCheck =
                OpcuaServerAddressCheck(executionProgress, testcaseName, scopeDO);

            // An invalid address with breakEarly set returns at once without logging anything,
            // even if the parser also reported errors.
            if (breakEarly && !opcuaServerAddressCheck)
            {
                return (ExecutionStatus.NotExecuted, opcuaFolderReaderResult);
            }

            // For example, no parser errors with an invalid address gives false, so the failure is
            // logged and NotPrecondition is returned.
            var conductAdditionalChecksNeeded = !systemTestLogic.ParserResult.ErrorMessages.Any() &&
                                                opcuaServerAddressCheck;

            if (!conductAdditionalChecksNeeded)
            {
                publisher.LogTestcaseName(systemTestLogic.TestcaseBrowsable);
                // The second argument stays empty when the address is valid, which happens when
                // only parser errors caused the failure.
                publisher.LogOfflineChecksFailure(systemTestLogic.ParserResult.ErrorMessages,
                    opcuaServerAddressCheck ? string.Empty : "Testcase_OpcuaServerAddressInvalid");
            }

            return (conductAdditionalChecksNeeded
                ? ExecutionStatus.Prerequisite
                : ExecutionStatus.NotPrecondition, opcuaFolderReaderResult);
        }

        private bool OpcuaServerAddressCheck(IProgress executionProgress, string? testcaseName, ISystemTestScopeDO scopeD0)
        {
            executionProgress.Update(new UpdateParameters()
            {
                Text = testcaseName,
                DetailedText = Common.StringResources.Editor.Progress_OpcuaServerAddressValidation
            });

            // The result depends only on the scope's OpcuaAddress value at the moment of the call.
            return m_OpcuaServerAddressValidator.Validate(scopeD0.OpcuaAddress);
        }

        private ICollection<IOpcuaFolderReaderResult>? PerformSyntaxAndWelratorValidationAfterCacheUpdate(ISystemTestLogic systemTestLogic, IProgress executionProgress, ISessionInformation session, string? testcaseName)
        {
            executionProgress.Update(new UpdateParameters()
            {
                Text = testcaseName,
                DetailedText = Common.StringResources.Editor.Progress_ConsistencyCheck
            });

            //Load the server interfaces before validating the logic
            var opcuaFolderReaderResult = ReadOrUpdateCache(systemTestLogic.TestcaseBrowsable, session);

            // The whole text of the logical root is validated in one call.
            systemTestLogic.PerformValidation(systemTestLogic.LogicalRoot.DeepText);

            return opcuaFolderReaderResult;
        }

        ///<summary>
        ///Reads the cache for a testcase, if NetworkDevice is not resolved the cache is updated.
        ///As part of offline precondition, permanent execution or execution after model failure, this method is called to get the cache.
        ///</summary>
        /// <returns>
        ///Resolved server interfaces within scope,
        ///If NetworkDevice could not be resolved, null is returned.
        /// In this case either the cache update is also failed or 
        /// cache was not updated because the NetworkDevice property was not set.
        ///</returns>
        ICollection<IOpcuaFolderReaderResult>? ReadOrUpdateCache(IBrowsable testcase, ISessionInformation session)
        {
            var workFlow = new LoadServerInterfaces();
            // The call to Result blocks the current thread until the workflow finishes. The as
            // cast yields null if the result is not a list of that type, and the null check below
            // then returns null.
            var cacheLoadingResults = workFlow.ExecuteLoadServerInterfaces(session, new List<IBrowsable>() { testcase }).Result as List<ICollection<IOpcuaFolderReaderResult>>;

            // Only one testcase is passed in, so First takes its entry; First throws if the list
            // is empty.
            return cacheLoadingResults?.First();
        }
    }
}
