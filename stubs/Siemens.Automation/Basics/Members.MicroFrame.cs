// Stand-in for the engineering platform's packaging service (outside host): a package is a folder, its files are those
// directly in it (a subfolder is a package of its own, as the target systems' Targets/<name>/Views are).
using System;
using System.IO;
using System.Linq;

namespace Siemens.Automation.Basics.PackagingService
{
    public static class PackagingAccess
    {
        public static IPackagingService Open(string path) => new FolderPackage(path);

        private sealed class FolderPackage : IPackagingService
        {
            private readonly string m_Root;

            public FolderPackage(string root) { m_Root = Path.GetFullPath(root); }

            public bool Exists(string fileName) => File.Exists(Path.Combine(m_Root, fileName));
            public string[] GetFiles() => GetFiles("*");

            public string[] GetFiles(string searchPattern)
                => Directory.GetFiles(m_Root, searchPattern, SearchOption.TopDirectoryOnly)
                    .Select(f => f.Substring(m_Root.Length).TrimStart(Path.DirectorySeparatorChar)).OrderBy(f => f, StringComparer.Ordinal).ToArray();

            public PlatformStream OpenStream(string fileName) => new PlatformStream(File.OpenRead(Path.Combine(m_Root, fileName)));
            public void Dispose() { }
        }
    }
}

namespace Siemens.Automation.Basics.Synchronizer
{
    // Stand-in for the platform's thread synchronizer DLC: calls are marshalled to the thread that attached it,
    // through that thread's synchronization context (a WinForms message loop); without one it is not operational.
    public class ThreadSynchronizer : ISynchronizer, IDlc
    {
        private System.Threading.SynchronizationContext m_Context;

        public IWorkingContext WorkingContext { get; private set; }
        public string ClassName => GetType().FullName;
        public PreDetachResults CanUnload => PreDetachResults.CanUnload;
        public System.Threading.Thread MainThread { get; private set; }
        public bool IsOperational => m_Context != null;
        public bool InvokeRequired => System.Threading.Thread.CurrentThread != MainThread;

        public bool Attach(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
            MainThread = System.Threading.Thread.CurrentThread;
            m_Context = System.Threading.SynchronizationContext.Current;
            return true;
        }

        public void PostAttach() { }
        public void PreDetach() { }
        public void Detach() => m_Context = null;
        public IDlc Clone(IWorkingContext workingContext) => null;
        public bool WaitForRun(int timeout) => IsOperational;

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            var task = new System.Threading.Tasks.TaskCompletionSource<object>();
            m_Context.Post(state => { try { task.SetResult(method.DynamicInvoke(args)); } catch (Exception e) { task.SetException(e); } }, null);
            return task.Task;
        }

        public object EndInvoke(IAsyncResult result) => ((System.Threading.Tasks.Task<object>)result).Result;

        public object Invoke(Delegate method, object[] args)
        {
            if (!InvokeRequired || m_Context == null) return method.DynamicInvoke(args);
            object result = null;
            m_Context.Send(state => result = method.DynamicInvoke(args), null);
            return result;
        }
    }
}
