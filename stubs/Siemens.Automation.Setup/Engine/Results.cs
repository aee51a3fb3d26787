// Stand-in for the setup engine's results (Sia.Engine): what each step of the setup ended with, and the exit code made from it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.Setup.Core;

namespace Siemens.Automation.Setup.Sia.Engine
{
    /// <summary>Results; the values of the first ones are also the setup's exit codes.</summary>
    public enum InstallerError
    {
        Success = 0,
        CustomExit = 1602,
        InstallFailure = 1603,
        RestartRequested = 3010,
        CANCELED_BY_USER = CustomExit,
        UserCancelled = CustomExit,
        General = 10000,
        SYSINIT_EXCEPTION,
        InitializationOfResourcesFailed,
        INSTSRC_NOT_FOUND,
        INSTSRC_NO_PROD_LANGUAGE,
        INSTSRC_INCONSISTENT_WITH_INSTSRV,
        InvalidBundlePath,
        InvalidCommandLine,
        RecordFileNotFound,
        InstallerAlreadyRunning,
        PrereqOsNotSupported,
        ProdInstConditionNotFulfilled,
        ProductDoesNotExist,
        ProductMissing,
        ProductVersionIsLower,
        ProductEditionIsLower,
        PackageRefMissing,
        RunningProcessesPresent,
        TermsCheckTooLongMessage,
        UpgradeWarningOldLanguagePacksWillBeRemovedSoon,
        AddonFormExceptionOnNotifyResponse
    }

    public enum InstallerAction
    {
        Initialize, PrereqAnalyseOnly, PrerequisiteCheck, ProductInit, ProductUpgrade, EnvironmentAnalyse,
        Inspect, Install, NextPage, Reboot, RestartManager, AddOnGui, AddOnPersist, AddOnNotification
    }

    public enum RebootAction { NoReboot, Reboot, Force, RebootAfterEveryPackage }

    public enum RebootBehavior { Undefined, Auto, Prompt, Force, Supress }

    [Flags]
    public enum InstallerResultClass { None = 0, Success = 1, Warning = 2, Failure = 4, Reboot = 8, Cancelled = 16, ExecutionOutOfSequence = 32 }

    public class SiaEventArgs<T> : EventArgs
    {
        public SiaEventArgs(T argument)
        {
            Argument = argument;
        }

        public T Argument { get; private set; }
    }

    /// <summary>The outcome of one action; a result holds the results of its sub-actions.</summary>
    public class InstallerResult
    {
        private bool m_Failed;
        private bool m_Warning;
        private bool m_Info;

        public InstallerResult(InstallerAction action, InstallerError result)
            : this(action, result, result != InstallerError.Success && result != InstallerError.RestartRequested, false, string.Empty)
        {
        }

        public InstallerResult(InstallerAction action, InstallerError result, string errorMessage)
            : this(action, result, result != InstallerError.Success && result != InstallerError.RestartRequested, false, errorMessage)
        {
        }

        public InstallerResult(InstallerAction action, InstallerError result, bool failed, bool warning, string errorMessage)
        {
            Action = action;
            Result = result;
            m_Failed = failed;
            m_Warning = warning;
            ErrorMessage = errorMessage ?? string.Empty;
            ChildResults = new List<InstallerResult>();
        }

        public static InstallerResult Info(InstallerAction action, InstallerError result, string message)
        {
            InstallerResult r = new InstallerResult(action, result, false, false, message);
            r.m_Info = true;
            return r;
        }

        public InstallerAction Action { get; private set; }
        public InstallerError Result { get; private set; }
        public string ErrorMessage { get; private set; }
        public List<InstallerResult> ChildResults { get; private set; }
        public int Attributes { get; set; }

        public bool Failed { get { return m_Failed || ChildResults.Any(c => c.Failed); } }
        public bool IsWarning { get { return m_Warning || ChildResults.Any(c => c.IsWarning); } }
        public bool IsInfo { get { return m_Info || ChildResults.Any(c => c.IsInfo); } }

        public void SetInstallerResult(InstallerError result, string errorMessage)
        {
            Result = result;
            ErrorMessage = errorMessage ?? string.Empty;
            m_Failed = result != InstallerError.Success && result != InstallerError.RestartRequested;
        }

        public string GetResultMessage()
        {
            return ErrorMessage;
        }

        private IEnumerable<InstallerResult> All()
        {
            yield return this;
            foreach (InstallerResult child in ChildResults)
                foreach (InstallerResult r in child.All())
                    yield return r;
        }

        public InstallerResult FindResult(InstallerAction action)
        {
            return All().FirstOrDefault(r => r.Action == action);
        }

        public InstallerResult FindResult(InstallerAction action, InstallerError result)
        {
            return All().FirstOrDefault(r => r.Action == action && r.Result == result);
        }

        private int Weight()
        {
            return m_Failed ? 3 : m_Warning ? 2 : m_Info ? 1 : 0;
        }

        /// <summary>The first of the most severe results (failure, then warning, then info) in the tree.</summary>
        public static InstallerResult GetWorstResult(InstallerResult result)
        {
            if (result == null) return null;
            InstallerResult worst = result;
            foreach (InstallerResult r in result.All())
                if (r.Weight() > worst.Weight()) worst = r;
            return worst;
        }

        /// <summary>The results that carry a failure, warning or information.</summary>
        public static List<InstallerResult> GetRelevantResults(InstallerResult result)
        {
            return result == null ? new List<InstallerResult>() : result.All().Where(r => r.Weight() > 0).ToList();
        }

        public static InstallerResultClass ClassifyResult(InstallerResult result)
        {
            InstallerResultClass c = InstallerResultClass.None;
            if (result == null) return c;
            foreach (InstallerResult r in result.All())
            {
                if (r.Result == InstallerError.RestartRequested || r.Action == InstallerAction.Reboot) c |= InstallerResultClass.Reboot;
                if (r.Result == InstallerError.CustomExit) c |= InstallerResultClass.Cancelled;
                if (r.m_Failed) c |= InstallerResultClass.Failure;
                else if (r.m_Warning) c |= InstallerResultClass.Warning;
            }
            if (c == InstallerResultClass.None) c = InstallerResultClass.Success;
            return c;
        }

        /// <summary>0 success, 1602 cancelled, 1603 failed, 3010 success with a reboot needed.</summary>
        public static int GetExitCode(InstallerResult result)
        {
            InstallerResultClass c = ClassifyResult(result);
            if (c.IsSet(InstallerResultClass.Cancelled)) return (int)InstallerError.CustomExit;
            if (c.IsSet(InstallerResultClass.Failure)) return (int)InstallerError.InstallFailure;
            if (c.IsSet(InstallerResultClass.Reboot)) return (int)InstallerError.RestartRequested;
            return (int)InstallerError.Success;
        }

        public void PrintOutSummary()
        {
            foreach (InstallerResult r in GetRelevantResults(this).DefaultIfEmpty(this))
                MessageSender.RaiseLogMessage("InstallerResult", r.Failed ? LogMessageSeverity.Error : r.IsWarning ? LogMessageSeverity.Warning : LogMessageSeverity.Info,
                    string.Format("{0}: {1}", r.Action, r.Result), r.ErrorMessage, "PrintOutSummary()");
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(ErrorMessage) ? Action + ": " + Result : Action + ": " + Result + " (" + ErrorMessage + ")";
        }
    }
}

namespace Siemens.Automation.Setup.Core
{
    public static class EnumExtensions
    {
        /// <summary>True if all bits of the flag are set in the value.</summary>
        public static bool IsSet<T>(this T value, T flag) where T : struct, Enum
        {
            long f = Convert.ToInt64(flag);
            return (Convert.ToInt64(value) & f) == f;
        }
    }
}
