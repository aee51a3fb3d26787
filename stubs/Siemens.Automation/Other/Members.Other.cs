// Stand-in for the engineering platform's smaller service namespaces (outside host): project manager and primary
// project, persistence contracts, online help, multiuser merge context, advanced-protection workflows, zip archives
// (the framework's ZipArchive), zlib streams (DeflateStream with the zlib header and Adler-32 trailer),
// Win32 window helpers done through WinForms, tracing, diagnostics, feature toggles and online-access paths.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Automation.ProjectManager
{
    public partial interface ITiaProject
    {
        string Name { get; }
        string DirectoryPath { get; }
        object RootObject { get; }
        IWorkingContext WorkingContext { get; }
        global::Siemens.Automation.ProjectManager.Persistence.ITiaPersistence MainPersistence { get; }
        event EventHandler Closing;
        event EventHandler Closed;
        event EventHandler Saving;
        event EventHandler Saved;
        void Save(SaveProjectParams parameters);
        void Close(CloseProjectParams parameters);
    }

    public partial interface ITiaProjectManager
    {
        IEnumerable<ITiaProject> OpenedProjects { get; }
        event EventHandler<CancelEventArgs> Opening;
        ITiaProject OpenProject(OpenProjectParams parameters);
    }

    public partial class TiaProjectEventArgs
    {
        public TiaProjectEventArgs(ITiaProject tiaProject) { TiaProject = tiaProject; }
        public ITiaProject TiaProject { get; }
    }
}

namespace Siemens.Automation.UserProjectManagement.BL.PrimaryProject
{
    using Siemens.Automation.ProjectManager;

    public partial interface IPrimaryProjectManager
    {
        ITiaProject PrimaryProject { get; }
        event EventHandler<TiaProjectEventArgs> ProjectOpened;
        event EventHandler<TiaProjectEventArgs> ProjectClosed;
    }
}

namespace Siemens.Automation.ProjectManager.Persistence
{
    public partial interface ITiaPersistence : IServiceProvider { }

    public partial interface ITiaPersistenceSaveSupport
    {
        void CommitSave();
    }

    public partial class OpenTiaPersistenceParams
    {
        public string ProjectRootDirectoryPath { get; set; }
    }

    public partial class CreateTiaPersistenceParams
    {
        public string ProjectRootDirectoryPath { get; set; }
    }
}

namespace Siemens.Automation.OnlineHelp
{
    using System.Globalization;

    public partial interface ITipInfoProvider
    {
        void Register(object tipClient);
        void Unregister(object tipClient);
        bool ShowContextHelp(string helpId);
        void ShowLinkFromHelpTopic(string helpTopic);
        bool TryResolve(string helpId, CultureInfo culture, out TipInfo tipInfo);
        void Resolve(string helpId, CultureInfo culture, ref string text, ref Dictionary<string, Stream> images);
        void ResolveHelpReference(global::Siemens.Automation.Basics.DataBinding.HelpTopicReference helpReference, CultureInfo culture, out string text, out Dictionary<string, Stream> images);
    }

    public static partial class TipInfoProviderFactory
    {
        public static ITipInfoProvider Create() => new TipInfoProvider();

        // No help system is installed with the stand-in: clients are registered, nothing is resolved or shown.
        private sealed class TipInfoProvider : ITipInfoProvider
        {
            private readonly List<object> m_Clients = new List<object>();

            public void Register(object tipClient) => m_Clients.Add(tipClient);
            public void Unregister(object tipClient) => m_Clients.Remove(tipClient);
            public bool ShowContextHelp(string helpId) => false;
            public void ShowLinkFromHelpTopic(string helpTopic) { }

            public bool TryResolve(string helpId, CultureInfo culture, out TipInfo tipInfo)
            {
                tipInfo = null;
                return false;
            }

            public void Resolve(string helpId, CultureInfo culture, ref string text, ref Dictionary<string, Stream> images) => text = null;

            public void ResolveHelpReference(global::Siemens.Automation.Basics.DataBinding.HelpTopicReference helpReference, CultureInfo culture, out string text, out Dictionary<string, Stream> images)
            {
                text = null;
                images = new Dictionary<string, Stream>();
            }

            public void Dispose() => m_Clients.Clear();
        }
    }
}

namespace Siemens.Automation.Multiuser.AutoMark
{
    public partial interface IActiveAutoMarkCommandProvider
    {
        global::Siemens.Automation.CommonServices.ICommand CurrentActiveCommand { get; }
    }
}

namespace Siemens.Automation.Multiuser.Merging
{
    public partial class MergeContext
    {
        public MergeContext(MergeSide source, MergeSide target, MergeSet set)
        {
            Source = source;
            Target = target;
            Set = set;
        }

        public MergeSide Source { get; }
        public MergeSide Target { get; }
        public MergeSet Set { get; }
        public MergeLog Log { get; } = new MergeLog();
    }

    public sealed class MergeSide
    {
        public MergeSide(IWorkingContext workingContext, ICorePersistence persistence)
        {
            WorkingContext = workingContext;
            Persistence = persistence;
        }

        public IWorkingContext WorkingContext { get; }
        public ICorePersistence Persistence { get; }
    }

    public sealed class MergeSet
    {
        private readonly HashSet<ICoreObject> m_Edits;
        private readonly HashSet<ICoreObject> m_Creations;
        private readonly HashSet<ICoreObject> m_Deletions;

        public MergeSet(IEnumerable<ICoreObject> edits, IEnumerable<ICoreObject> creations, IEnumerable<ICoreObject> deletions)
        {
            m_Edits = new HashSet<ICoreObject>(edits ?? Enumerable.Empty<ICoreObject>());
            m_Creations = new HashSet<ICoreObject>(creations ?? Enumerable.Empty<ICoreObject>());
            m_Deletions = new HashSet<ICoreObject>(deletions ?? Enumerable.Empty<ICoreObject>());
        }

        public bool Contains(ICoreObject obj) => ContainsEdit(obj) || ContainsCreation(obj) || ContainsDeletion(obj);
        public bool ContainsEdit(ICoreObject obj) => obj != null && m_Edits.Contains(obj);
        public bool ContainsCreation(ICoreObject obj) => obj != null && m_Creations.Contains(obj);
        public bool ContainsDeletion(ICoreObject obj) => obj != null && m_Deletions.Contains(obj);
    }

    public sealed class MergeLog
    {
        private readonly List<KeyValuePair<MultilingualText, ICoreObject[]>> m_Errors = new List<KeyValuePair<MultilingualText, ICoreObject[]>>();
        private readonly List<KeyValuePair<MultilingualText, ICoreObject[]>> m_Warnings = new List<KeyValuePair<MultilingualText, ICoreObject[]>>();

        public void CriticalError(MultilingualText message, ICoreObject[] affectedObjects) => m_Errors.Add(new KeyValuePair<MultilingualText, ICoreObject[]>(message, affectedObjects));
        public void Warning(MultilingualText message, ICoreObject[] affectedObjects) => m_Warnings.Add(new KeyValuePair<MultilingualText, ICoreObject[]>(message, affectedObjects));
    }

    public partial interface IMergeLogicProvider
    {
        bool SplitEdits { get; }
        IDeletionLogic GetDeletionLogic();
        IEditLogic GetEditLogic();
        ICreationLogic GetCreationLogic();
    }
}

namespace Siemens.Automation.Multiuser.UI.EditorUtilities
{
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.FrameApplication;

    // The multiuser banner is a page of the platform's editor frame; the stand-in frame has none to set or remove.
    public static partial class EditorUtilitiesFactory
    {
        public static void SetPredefinedMultiuserBanner(IEditorFrame editorFrame, IBrowsable bannerObject) { }
        public static void RemoveMultiuserBannerPage(IEditorFrame editorFrame) { }
    }
}

namespace Siemens.Automation.AdvancedProtection.Workflow.Validation
{
    using Siemens.Automation.Basics;

    public enum IssueSeverity { Error }

    public partial class ValidationIssue
    {
        public ValidationIssue(MultilingualText text, IssueSeverity severity)
        {
            Text = text;
            Severity = severity;
        }

        public MultilingualText Text { get; }
        public IssueSeverity Severity { get; }
    }

    public partial class ValidationResult
    {
        public ValidationResult(IEnumerable<ValidationIssue> issues) { Issues = issues.ToList(); }
        public IReadOnlyList<ValidationIssue> Issues { get; }
    }

    public partial interface IProtectionWorkflows
    {
        DefineProtectionWorkflow DefineProtection(DefineProtectionArguments arguments);
        ModifyProtectionWorkflow ModifyProtection(ModifyProtectionArguments arguments);
        AccessPasswordWorkflow AccessPassword(AccessPasswordArguments arguments);
    }

    // The workflows ask the user for passwords in the platform's dialogs. The stand-in has no dialogs: every
    // workflow ends as if the user cancelled.
    public sealed class DefineProtectionWorkflow
    {
        public void Process(Action<PasswordReference, SecureString> defined, Action cancelled) => cancelled();
    }

    public sealed class ModifyProtectionWorkflow
    {
        public void Process(Action<SecureString, PasswordReference, SecureString> modified, Action<SecureString> removed, Action cancelled) => cancelled();
    }

    public sealed class AccessPasswordWorkflow
    {
        public void Process(Action<SecureString> granted, Action cancelled) => cancelled();
    }

    public static partial class ProtectionWorkflowsAccess
    {
        public static IProtectionWorkflows GetFromWorkingContext(IWorkingContext workingContext) => new ProtectionWorkflows();

        private sealed class ProtectionWorkflows : IProtectionWorkflows
        {
            public DefineProtectionWorkflow DefineProtection(DefineProtectionArguments arguments) => new DefineProtectionWorkflow();
            public ModifyProtectionWorkflow ModifyProtection(ModifyProtectionArguments arguments) => new ModifyProtectionWorkflow();
            public AccessPasswordWorkflow AccessPassword(AccessPasswordArguments arguments) => new AccessPasswordWorkflow();
        }
    }
}

namespace Siemens.Automation.Archiving
{
    public partial class StreamBasedArchiveInfo
    {
        public StreamBasedArchiveInfo(Stream stream, ArchiveFormat format)
        {
            Stream = stream;
            Format = format;
        }

        public Stream Stream { get; }
        public ArchiveFormat Format { get; }
    }

    public partial interface IArchivingService
    {
        IDirectory OpenRead(StreamBasedArchiveInfo archive);
    }

    public partial interface IDirectory
    {
        IEnumerable<IFile> GetFiles(string pattern);
        IEnumerable<IDirectory> GetDirectories(string pattern);
    }

    public partial interface IFile
    {
        Stream OpenRead();
    }

    public static partial class ArchivingServiceFacade
    {
        public static IArchivingService ArchivingService { get; } = new ZipArchivingService();

        // The framework's ZipArchive reads the archive; its entries are sorted into directories by their paths.
        private sealed class ZipArchivingService : IArchivingService
        {
            public IDirectory OpenRead(StreamBasedArchiveInfo archive)
            {
                var root = new ZipDirectory(string.Empty);
                foreach (ZipArchiveEntry entry in new ZipArchive(archive.Stream, ZipArchiveMode.Read, true).Entries)
                {
                    var parts = entry.FullName.Replace('\\', '/').Split('/');
                    var directory = root;
                    for (int k = 0; k < parts.Length - 1; k++)
                    {
                        directory = directory.Subdirectory(parts[k]);
                    }
                    if (parts[parts.Length - 1].Length > 0)
                    {
                        directory.Files.Add(new ZipFile(parts[parts.Length - 1], entry));
                    }
                }
                return root;
            }
        }

        private sealed class ZipDirectory : IDirectory
        {
            private readonly List<ZipDirectory> m_Directories = new List<ZipDirectory>();

            public ZipDirectory(string name) { Name = name; }

            public string Name { get; }
            public List<ZipFile> Files { get; } = new List<ZipFile>();

            public ZipDirectory Subdirectory(string name)
            {
                var directory = m_Directories.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
                if (directory == null)
                {
                    directory = new ZipDirectory(name);
                    m_Directories.Add(directory);
                }
                return directory;
            }

            public IEnumerable<IFile> GetFiles(string pattern) => Files.Where(f => Matches(f.Name, pattern));
            public IEnumerable<IDirectory> GetDirectories(string pattern) => m_Directories.Where(d => Matches(d.Name, pattern));

            private static bool Matches(string name, string pattern) =>
                Regex.IsMatch(name, "^" + Regex.Escape(pattern ?? "*").Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
        }

        private sealed class ZipFile : IFile
        {
            private readonly ZipArchiveEntry m_Entry;

            public ZipFile(string name, ZipArchiveEntry entry)
            {
                Name = name;
                m_Entry = entry;
            }

            public string Name { get; }

            public Stream OpenRead() => m_Entry.Open();
        }
    }
}

namespace Siemens.Automation.Compression
{
    // zlib (RFC 1950) around the framework's raw deflate: a two-byte header, the deflate data and an Adler-32 trailer.
    public partial class ZlibDeflateStream
    {
        private readonly Stream m_BaseStream;
        private readonly CompressionMode m_Mode;
        private readonly bool m_LeaveOpen;
        private DeflateStream m_Deflate;
        private uint m_AdlerA = 1;
        private uint m_AdlerB;

        public ZlibDeflateStream(Stream stream, CompressionMode mode, bool leaveOpen)
        {
            m_BaseStream = stream;
            m_Mode = mode;
            m_LeaveOpen = leaveOpen;
        }

        public override bool CanRead => m_Mode == CompressionMode.Decompress;
        public override bool CanWrite => m_Mode == CompressionMode.Compress;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        /// <summary>
        /// RFC 1950 has a decoder check the header (method and preset-dictionary flag) and verify
        /// the Adler-32 trailer. This stub discards the two header bytes unchecked and never reads
        /// or verifies the trailer. A stream holding fewer than two bytes reads as empty.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            if (m_Deflate == null)
            {
                if (m_BaseStream.ReadByte() < 0 || m_BaseStream.ReadByte() < 0)
                {
                    return 0;
                }
                m_Deflate = new DeflateStream(m_BaseStream, CompressionMode.Decompress, true);
            }
            int total = 0;
            int read;
            while (total < count && (read = m_Deflate.Read(buffer, offset + total, count - total)) > 0)
            {
                total += read;
            }
            return total;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (m_Deflate == null)
            {
                m_BaseStream.WriteByte(0x78);
                m_BaseStream.WriteByte(0x9C);
                m_Deflate = new DeflateStream(m_BaseStream, CompressionMode.Compress, true);
            }
            for (int i = offset; i < offset + count; i++)
            {
                m_AdlerA = (m_AdlerA + buffer[i]) % 65521;
                m_AdlerB = (m_AdlerB + m_AdlerA) % 65521;
            }
            m_Deflate.Write(buffer, offset, count);
            m_Deflate.Flush();
        }

        public override void Flush() => m_Deflate?.Flush();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Deflate?.Dispose();
                if (m_Mode == CompressionMode.Compress && m_Deflate != null)
                {
                    uint adler = (m_AdlerB << 16) | m_AdlerA;
                    m_BaseStream.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
                }
                m_Deflate = null;
                if (!m_LeaveOpen)
                {
                    m_BaseStream.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}

namespace Siemens.Automation.Win32
{
    // The Win32 calls the editors make, done through the WinForms windows they name.
    public static partial class UnsafeNativeMethods
    {
        /// <summary>
        /// Win32 SetCapture returns the handle of the window that held the mouse capture before the
        /// call. This stub always returns IntPtr.Zero. A handle that is not a WinForms control is
        /// silently ignored.
        /// </summary>
        public static IntPtr SetCapture(IntPtr hWnd)
        {
            var control = Control.FromHandle(hWnd);
            if (control != null)
            {
                control.Capture = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Only the LWA_ALPHA bit (0x2) is applied here, as Form.Opacity: alpha 128 gives an
        /// opacity of about 0.502. Win32 would also use the colorKey with LWA_COLORKEY (0x1) to
        /// make pixels of that color transparent, but this stub ignores both. A handle that is not
        /// a WinForms Form returns false.
        /// </summary>
        public static bool SetLayeredWindowAttributes(IntPtr hWnd, uint colorKey, byte alpha, uint flags)
        {
            if (!(Control.FromHandle(hWnd) is Form form))
            {
                return false;
            }
            if ((flags & 0x2) != 0)
            {
                form.Opacity = alpha / 255.0;
            }
            return true;
        }

        /// <summary>
        /// Win32 WindowFromPoint finds the window at the point among all top-level windows on the
        /// desktop, including other processes' windows, in z-order. This stub searches only this
        /// application's visible forms, in reverse order of Application.OpenForms rather than by
        /// z-order. It walks down to the deepest visible child and returns IntPtr.Zero when no form
        /// contains the point.
        /// </summary>
        public static IntPtr WindowFromPoint(Point screenPoint)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Reverse())
            {
                if (!form.Visible || !form.Bounds.Contains(screenPoint))
                {
                    continue;
                }
                Control control = form;
                Control child;
                while ((child = control.GetChildAtPoint(control.PointToClient(screenPoint))) != null && child.Visible)
                {
                    control = child;
                }
                return control.Handle;
            }
            return IntPtr.Zero;
        }
    }

    public static partial class WindowStyles
    {
        public const uint WS_POPUP = 0x80000000;
    }
}

namespace Siemens.Automation.CommonTrace.TraceIntegrationDotNet
{
    public partial interface ITrace
    {
        bool IsErrorAllowed { get; }
        void Error(string method, string message, params object[] args);
    }

    public partial class TraceManager
    {
        public static TraceManager Instance { get; } = new TraceManager();

        public ITrace CreateTracer(string traceService) => new Tracer(traceService);

        private sealed class Tracer : ITrace
        {
            private readonly string m_Service;

            public Tracer(string service) { m_Service = service; }

            public bool IsErrorAllowed => true;

            public void Error(string method, string message, params object[] args) =>
                System.Diagnostics.Trace.TraceError("{0} {1}: {2}", m_Service, method, args == null || args.Length == 0 ? message : string.Format(message, args));
        }
    }
}

namespace Siemens.Automation.Diagnostics.Client
{
    public static partial class DiagnosticServices
    {
        public static void Initialize() { }

        public static void GenerateCrashReport(Exception exception) => System.Diagnostics.Trace.TraceError(exception?.ToString());
    }
}

namespace Siemens.Automation.Features
{
    public partial class FeatureSet
    {
        private readonly HashSet<string> m_Enabled = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static FeatureSet Current { get; } = new FeatureSet();

        public bool IsEnabled(string feature) => m_Enabled.Contains(feature);
    }
}

namespace Siemens.Automation.OnlineAccess.OnlineInterface
{
    public partial interface IOamNode
    {
        OamNodeType NodeType { get; }
    }

    public partial interface IOnlineAccessPath
    {
        IEnumerable<IMode> GetModes(ICoreObject target, string accessPathName);
        IEnumerable<ICoreObject> GetBoards(ICoreObject target, IMode mode, string accessPathName);
        IEnumerable<ICoreObject> GetConnectionPoints(ICoreObject target, ICoreObject board, string accessPathName);
        bool ApplyOnlineSettings(ICoreObject target, ICoreObject board, ICoreObject connectionPoint);
    }
}

namespace Siemens.Automation.Openness.Mapper
{
    using Siemens.Automation.Basics.Browsing;

    public partial interface IBrowsableProvider
    {
        bool TryGetBrowsable(IBrowsable inputBrowsable, IBrowsableTypeInfo browsableTypeInfo, string browsableTypeHint, out IBrowsable browsable);
    }
}
