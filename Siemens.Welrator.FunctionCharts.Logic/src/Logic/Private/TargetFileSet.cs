/*
 * Builds a case-insensitive index of the files under a relative path, taken from a target meta and
 * its chain of base metas, and opens one packaging service for each directory that exists. Base
 * metas are added first, so a file present in several packages maps to the most derived meta's
 * package. Open reads through that package, and Dispose disposes every opened service.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  /// <summary>
  /// Provides file access to the files found in the packages of a target system and its base systems.
  /// </summary>
  /// <seealso cref="ITargetFileSet"/>
  internal sealed class TargetFileSet : ITargetFileSet, IDisposable {
    public TargetFileSet(TargetMeta meta, string relPath, string filter) {
      m_PkgServices = new List<IPackagingService>();
      m_Files = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
      AddFiles(meta, relPath, filter);
    }

    public int Count {
      get { return m_Files.Count; }
    }

    public bool Contains(string file) {
      return file != null && m_Files.ContainsKey(file);
    }

    public int GetPriority(string file) {
      int priority;
      // Gives -1 for a null or unknown file.
      return file != null && m_Files.TryGetValue(file, out priority) ? priority : -1;
    }

    public Stream Open(string file) {
      int priority;
      return file != null && m_Files.TryGetValue(file, out priority) ? m_PkgServices[priority].OpenStream(file) : null;
    }

    public IEnumerator<string> GetEnumerator() {
      return m_Files.Keys.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }

    public void Dispose() {
      foreach(IPackagingService pkgService in m_PkgServices)
        ((IDisposable)pkgService).Dispose();
    }

    private void AddFiles(TargetMeta meta, string relPath, string filter) {
      // Recursing first gives base packages the lower priorities. Example: base B gets 0 and
      // derived D gets 1, so a file found in both is opened from D.
      if(meta.BaseMeta != null) {
        AddFiles(meta.BaseMeta, relPath, filter);
      }
      string pkg = Path.Combine(meta.Directory, relPath);
      if(Directory.Exists(pkg)) {
        IPackagingService pkgService = PackagingAccess.Open(pkg);
        // The priority is the service's index in m_PkgServices, which Open uses to pick the
        // package.
        int priority = m_PkgServices.Count;
        m_PkgServices.Add(pkgService);
        string[] files = string.IsNullOrEmpty(filter) ? pkgService.GetFiles() : pkgService.GetFiles(filter);
        foreach(string file in files) {
          m_Files[file] = priority;
        }
      }
    }

    private readonly List<IPackagingService> m_PkgServices;
    private readonly Dictionary<string, int> m_Files;
  }
}
