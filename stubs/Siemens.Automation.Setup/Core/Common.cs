// Stand-in for the setup engine's general types (Setup.Core): versions, operation event arguments, conversions.
using System;
using System.Globalization;

namespace Siemens.Automation.Setup.Core
{
    /// <summary>A dotted version number (up to four parts).</summary>
    public class CVersion : IComparable<CVersion>
    {
        public static readonly CVersion Zero = new CVersion(string.Empty);
        private readonly Version m_Version;

        public CVersion(string version)
        {
            m_Version = IsValidVersionString(version) ? Normalize(Version.Parse(version)) : new Version(0, 0, 0, 0);
        }

        public static bool IsValidVersionString(string version)
        {
            Version v;
            return !string.IsNullOrEmpty(version) && Version.TryParse(version, out v);
        }

        private static Version Normalize(Version v)
        {
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }

        public int CompareTo(CVersion other)
        {
            return other == null ? 1 : m_Version.CompareTo(other.m_Version);
        }

        public override bool Equals(object obj)
        {
            CVersion other = obj as CVersion;
            return other != null && m_Version.Equals(other.m_Version);
        }

        public override int GetHashCode()
        {
            return m_Version.GetHashCode();
        }

        public static bool operator ==(CVersion a, CVersion b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(CVersion a, CVersion b)
        {
            return !(a == b);
        }

        public static bool operator <(CVersion a, CVersion b) { return a.CompareTo(b) < 0; }
        public static bool operator >(CVersion a, CVersion b) { return a.CompareTo(b) > 0; }

        public override string ToString()
        {
            return m_Version.ToString();
        }
    }

    public class OperationCompletedEventArgs<T> : EventArgs
    {
        public OperationCompletedEventArgs(T returnValue, Exception error, bool cancelled)
        {
            ReturnValue = returnValue;
            Error = error;
            Cancelled = cancelled;
        }

        public T ReturnValue { get; private set; }
        public Exception Error { get; private set; }
        public bool Cancelled { get; private set; }
    }

    public class OperationProgressEventArgs : EventArgs
    {
        public OperationProgressEventArgs(int progress, string action)
        {
            Progress = progress;
            Action = action;
        }

        /// <summary>Percent done, 0..100.</summary>
        public int Progress { get; private set; }
        public string Action { get; private set; }
    }

    internal static class Convert2
    {
        /// <summary>Converts setup text ("1", "yes", "true", numbers) to T, or returns the default.</summary>
        internal static T To<T>(string value, T defaultValue)
        {
            if (value == null) return defaultValue;
            value = value.Trim();
            try
            {
                if (typeof(T) == typeof(bool))
                {
                    switch (value.ToUpperInvariant())
                    {
                        case "1": case "YES": case "TRUE": case "ON": return (T)(object)true;
                        case "0": case "NO": case "FALSE": case "OFF": return (T)(object)false;
                        default: return defaultValue;
                    }
                }
                if (typeof(T) == typeof(string)) return (T)(object)value;
                if (typeof(T).IsEnum) return (T)Enum.Parse(typeof(T), value, true);
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (FormatException) { return defaultValue; }
            catch (InvalidCastException) { return defaultValue; }
            catch (OverflowException) { return defaultValue; }
            catch (ArgumentException) { return defaultValue; }
        }
    }
}

namespace Siemens.Automation.Setup.Core.Tools
{
    public static class General
    {
        public static T ConvertString<T>(string value, T defaultValue)
        {
            return Convert2.To(value, defaultValue);
        }

        /// <summary>Greys the close box of a window (Windows only; elsewhere nothing to do).</summary>
        public static void EnableFormCloseButton(IntPtr handle, bool enable)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return;
            IntPtr menu = GetSystemMenu(handle, false);
            if (menu != IntPtr.Zero)
                EnableMenuItem(menu, 0xF060 /*SC_CLOSE*/, enable ? 0u : 1u /*MF_GRAYED*/);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int EnableMenuItem(IntPtr menu, uint item, uint enable);
    }

    public static class PathTools
    {
        /// <summary>A folder or file name without path separators or characters Windows forbids.</summary>
        public static bool IsValidFileName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0) return false;
            if (name.IndexOfAny("<>:\"/\\|?*".ToCharArray()) >= 0) return false;
            foreach (char c in name) if (c < 32) return false;
            return !name.EndsWith(".") && !name.EndsWith(" ");
        }
    }
}

namespace Siemens.Automation.Setup.Core.Msi.Interop
{
    /// <summary>
    /// Windows Installer lets these levels be ORed with flags such as INSTALLUILEVEL_HIDECANCEL
    /// (0x20) and INSTALLUILEVEL_PROGRESSONLY (0x40), which this enum does not define.
    /// </summary>
    public enum INSTALLUILEVEL
    {
        INSTALLUILEVEL_NOCHANGE = 0,
        INSTALLUILEVEL_DEFAULT = 1,
        INSTALLUILEVEL_NONE = 2,
        INSTALLUILEVEL_BASIC = 3,
        INSTALLUILEVEL_REDUCED = 4,
        INSTALLUILEVEL_FULL = 5
    }

    /// <summary>
    /// Only three of Windows Installer's states are named here, with msi.h's numbers; msi.h also
    /// has INSTALLSTATE_UNKNOWN (-1), INSTALLSTATE_ADVERTISED (1) and INSTALLSTATE_SOURCE (4),
    /// among others.
    /// </summary>
    public enum INSTALLSTATE
    {
        INSTALLSTATE_BROKEN = 0,
        INSTALLSTATE_ABSENT = 2,
        INSTALLSTATE_LOCAL = 3
    }

    /// <summary>
    /// These keep their Windows Installer values, but the installer returns many other codes, such
    /// as 1618 while another installation runs, which have no member here.
    /// </summary>
    public enum ErrorCodes
    {
        ERROR_SUCCESS = 0,
        ERROR_INSTALL_USEREXIT = 1602,
        ERROR_INSTALL_FAILURE = 1603,
        ERROR_SUCCESS_REBOOT_REQUIRED = 3010
    }
}
