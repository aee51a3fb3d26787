/*
 * Runs password-protection workflows for a set of charts and applies the resulting hashes to them.
 * Manage first checks that the charts carry a consistent protection, then either starts a define
 * workflow for unprotected charts or a modify workflow for protected ones. Its callbacks hash the
 * entered secret into each chart, with progress reporting. Access runs a password prompt against
 * one chart's stored hash. A nested validator compares entered passwords with a stored hash so the
 * workflows can reject wrong passwords.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using Siemens.Automation.AdvancedProtection;
using Siemens.Automation.AdvancedProtection.Workflow;
using Siemens.Automation.AdvancedProtection.Workflow.Validation;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Provides the Advanced Protection workflow behavior between Chart editors and their views
    /// </summary>
    internal sealed class ProtectionDialogs
    {
        private readonly IWorkingContext m_WorkingContext;
        /// <summary>
        /// Obtained once from the working context and used for every workflow this instance starts.
        /// </summary>
        private readonly IProtectionWorkflows m_ProtectionWorkflows;

        /// <summary>
        /// Initializes a new instance of <see cref="ProtectionDialogs"/>
        /// </summary>
        /// <param name="workingContext">Working context</param>
        public ProtectionDialogs(IWorkingContext workingContext)
        {
            m_WorkingContext = workingContext;
            m_ProtectionWorkflows = ProtectionWorkflowsAccess.GetFromWorkingContext(workingContext);
        }

        /// <summary>
        /// Manage protection on the series of <see cref="IAccessProtection"/>
        /// </summary>
        /// <param name="charts">Collection of charts</param>
        /// <returns><see langword="true"/> on success, <see langword="false"/> otherwise</returns>
        public bool Manage(IReadOnlyList<IAccessProtection> charts)
        {
            // Verify protection is consistent
            List<string> oldHashes = new List<string>();
            // Reference id shared by the protected charts seen so far; charts with an empty hash
            // do not affect it.
            string oldId = null;
            foreach (var chart in charts)
            {
                string id;
                string oldHash = chart.GetProtection(out id);
                if (!String.IsNullOrEmpty(oldHash))
                {
                    // A differing id among protected charts means they were protected separately,
                    // so the operation is refused before any workflow starts.
                    if (oldHashes.Count > 0 && oldId != id)
                    {
                        // Mixed-up protections
                        InconsistentProtection();
                        return false;
                    }

                    oldHashes.Add(oldHash);
                    oldId = id;
                }
            }

            // Written only from inside the workflow callbacks, so a cancelled workflow (the empty
            // callbacks) leaves it false.
            bool result = false;
            // For example, with no chart protected, the define workflow is started, while an empty
            // chart list skips it and returns false.
            if (oldHashes.Count == 0)
            {
                // No protection, define it
                if (charts.Count > 0)
                {
                    m_ProtectionWorkflows.DefineProtection(DefineProtectionArguments.Create()).Process(
                        (reference, secret) =>
                        {
                            result = SetProtection(secret, reference.ToString(), charts, NewProgress());
                            secret.Dispose();
                        },
                        () => { });
                }
            }
            else if (oldHashes.Count == charts.Count)
            {
                // Protections are consistent, modify it
                m_ProtectionWorkflows.ModifyProtection(ModifyProtectionArguments.Create(IdToReference(oldId), new Validator(m_WorkingContext, oldHashes[0]))).Process(
                    (oldSecret, reference, newSecret) =>
                    {
                        // Both secrets are disposed after use, whatever CheckAndSetProtection
                        // returns.
                        result = CheckAndSetProtection(oldSecret, oldHashes, newSecret, reference.ToString(), charts, NewProgress());
                        oldSecret.Dispose();
                        newSecret.Dispose();
                    },
                    oldSecret =>
                    {
                        // This callback gets no new secret, so null is passed on as both the
                        // secret and the reference id to SetProtection.
                        result = CheckAndSetProtection(oldSecret, oldHashes, null, null, charts, NewProgress());
                        oldSecret.Dispose();
                    },
                    () => { });
            }
            else
            {
                // Mixed-up protections
                InconsistentProtection();
            }

            // A mix of protected and unprotected charts ends here as false. For example, three
            // charts with two protected under one id give two hashes against three charts, which
            // reaches the inconsistent branch.
            return result;
        }

        /// <summary>
        /// Do access a protected chart
        /// </summary>
        /// <param name="chart">Protected chart</param>
        /// <returns><see langword="true" /> on success, <see langword="false" /> otherwise</returns>
        public bool Access(IAccessProtection chart)
        {
            // Get access password
            string name = Common.BrowsableHelper.GetName(chart);
            string id;
            // The stored hash goes to the validator, so the workflow itself rejects wrong
            // passwords before the success callback runs.
            string hash = chart.GetProtection(out id);
            bool result = false;
            m_ProtectionWorkflows.AccessPassword(AccessPasswordArguments.Create(name, IdToReference(id), new Validator(m_WorkingContext, hash))).Process(
                input =>
                {
                    // Clean up input stream
                    input.Dispose();

                    // Grant access
                    result = true;
                },
                () => { });
            // True only if the success callback ran; the entered password is disposed at once
            // because validation has already happened.
            return result;
        }

        private static PasswordReference IdToReference(string id)
        {
            PasswordReference result;
            // The success flag of TryParse is ignored, so an unparsable id yields whatever
            // TryParse leaves in its out parameter.
            PasswordReference.TryParse(id, out result);
            return result;
        }

        /// <summary>
        /// One progress step is counted per chart, and every chart receives its own hash of the
        /// same secret. The loop stops at the first chart that rejects its hash and shows that
        /// chart's error; charts already processed keep their new protection.
        /// </summary>
        private bool SetProtection(SecureString secret, string id, IReadOnlyCollection<IAccessProtection> charts, Progress progress)
        {
            // Define protection
            using (var action = progress.BeginAction(charts.Count))
            using (var random = new RNGCryptoServiceProvider())
            {
                foreach (var chart in charts)
                {
                    // One random generator serves the whole loop instead of being created per
                    // chart.
                    string hash = ProtectionHelper.GenerateHash(secret, random);
                    var result = chart.SetProtection(hash, id);
                    if (!result.IsOK)
                    {
                        Common.EsResultHelper.ShowFeedbackMessage(result, m_WorkingContext, null, null, true, null);
                        return false;
                    }

                    action.Advance(1);
                }
            }

            return true;
        }

        private bool CheckAndSetProtection(SecureString oldSecret, List<string> oldHashes, SecureString newSecret, string id, IReadOnlyCollection<IAccessProtection> charts, Progress progress)
        {
            // The cascade gives half of the progress to checking the old hashes and half to
            // writing the new ones.
            using (var cascade = progress.BeginCascade())
            {
                // Check old passwords are all right
                using (cascade.ExecutePhase(50))
                using (var action = progress.BeginAction(oldHashes.Count))
                {
                    foreach (string oldHash in oldHashes)
                    {
                        // The workflow validated the old secret against the first hash only, so
                        // each hash is checked here. Any mismatch aborts before a chart is
                        // changed.
                        if (!ProtectionHelper.CheckHash(oldSecret, oldHash))
                        {
                            // Inconsistent protections
                            InconsistentProtection();
                            return false;
                        }

                        action.Advance(1);
                    }
                }

                // Apply the new protection
                using (cascade.ExecutePhase(50))
                {
                    return SetProtection(newSecret, id, charts, progress);
                }
            }
        }

        private void InconsistentProtection()
        {
            Common.EsResultHelper.ShowFeedbackMessage(
                "FunctionCharts",
                "InconsistentProtection",
                null,
                null,
                m_WorkingContext,
                null,
                FeedbackDisplayFlags.Show,
                null);
        }

        /// <summary>
        /// A fresh progress is built for each callback, with the same resource text as both
        /// captions.
        /// </summary>
        private Progress NewProgress()
        {
            var caption = MultilingualTextFactory.CreateResourceBased(
                "ChangeProtectionTitle",
                typeof(Common.SharedResources));
            return new Progress(true, m_WorkingContext, caption, caption);
        }

        private sealed class Validator : IPasswordValidator
        {
            private readonly IWorkingContext m_WorkingContext;
            private readonly string m_Hash;

            public Validator(IWorkingContext workingContext, string hash)
            {
                m_WorkingContext = workingContext;
                m_Hash = hash;
            }

            /// <summary>
            /// A match returns a result with no issues. A mismatch adds one error issue with the
            /// localized wrong-password text.
            /// </summary>
            public ValidationResult Validate(SecureString password)
            {
                var issues = new List<ValidationIssue>();
                if (!ProtectionHelper.CheckHash(password, m_Hash))
                {
                    // Wrong password
                    var text = Common.EsResultHelper.GetMultilingualText(m_WorkingContext, new Common.EsResult(Interfaces.ResultCode.WrongPassword));
                    issues.Add(new ValidationIssue(text, IssueSeverity.Error));
                }

                return new ValidationResult(issues);
            }
        }
    }
}
