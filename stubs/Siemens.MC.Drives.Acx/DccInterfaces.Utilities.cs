// Stand-in for the drive-configuration host: Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities (argument and result checks, OA package services).
using System;
using System.Collections.Generic;

namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities
{
    /// <summary>Checks of arguments handed in; a failed check throws.</summary>
    public static class Argument
    {
        public static void VerifyNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void VerifyTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new ArgumentException(message);
            }
        }

        public static void VerifyStringNotNullAndNotEmpty(string value, string name)
        {
            VerifyNotNull(value, name);
            if (value.Length == 0)
            {
                throw new ArgumentException("The string must not be empty.", name);
            }
        }
    }

    /// <summary>Checks of results obtained; a failed check throws.</summary>
    public static class Result
    {
        public static void VerifyNotNull(object value, string name)
        {
            if (value == null)
            {
                throw new InvalidOperationException(name + " must not be null.");
            }
        }

        public static void VerifyTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }

        public static void VerifyEqualValue<T>(T actual, T expected, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(actual, expected))
            {
                throw new InvalidOperationException(string.IsNullOrEmpty(message) ? $"Expected {expected}, got {actual}." : message);
            }
        }
    }

    /// <summary>Checks of an object's own state; a failed check throws.</summary>
    public static class Member
    {
        public static void VerifyTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }

    /// <summary>The host's trace: messages go to the framework's trace listeners.</summary>
    public static class Trace
    {
        public static void Error(string message, object context)
        {
            System.Diagnostics.Trace.TraceError(message);
        }
    }

    /// <summary>Activates the block library package of a drive object.</summary>
    public interface IDcbLibOaActivator
    {
        string GetActivatedDcblibPath();

        void EnsureActivatedDcbLib();

        List<IDccOaPackageId> GetDcbStandardLibsThatCanRunOnTheDevice();
    }

    /// <summary>Installed OA packages: the newest block library package, all DCC packages and their installation paths.</summary>
    public interface IOaInstallationInfoProvider
    {
        string GetLatestInstalledDcbLibOaAppIdentifier();

        IEnumerable<IDccOaPackageId> GetAllInstalledDccOaInfo();

        string GetOemOaInstallationPath(IDccOaPackageId packageId);
    }

    /// <summary>Reads OA package description files.</summary>
    public interface IDccOaSdReader
    {
        IDccOaSdInfo ReadSdInfo(string sdFileName);
    }
}
