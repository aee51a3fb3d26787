// Stand-in for the engineering platform's packaging service (outside host): a package is a folder, its files are
// named relative to it.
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
                => Directory.GetFiles(m_Root, searchPattern, SearchOption.AllDirectories)
                    .Select(f => f.Substring(m_Root.Length).TrimStart(Path.DirectorySeparatorChar)).OrderBy(f => f, StringComparer.Ordinal).ToArray();

            public PlatformStream OpenStream(string fileName) => new PlatformStream(File.OpenRead(Path.Combine(m_Root, fileName)));
            public void Dispose() { }
        }
    }
}
