#region Namespace Imports

using System.Collections.Generic;

using Siemens.Welrator.Testsuite.Common.Resources.Enums;

#endregion

namespace Siemens.Welrator.Testsuite.Base.UIL.ImportExport._Interfaces
{
  /// <summary>
  /// Interface for import export IPayload
  /// </summary>
  public interface IImportExportPayload
  {
    #region Properties

    /// <summary>
    /// Gets the mode of the dialog.
    /// </summary>
    ImportExportDialogModes DialogMode { get; }

    /// <summary>
    /// Gets the initial directory.
    /// </summary>
    string InitialDirectory { get; }

    /// <summary>
    /// A list, so one payload can carry several paths. The setter replaces the whole list.
    /// </summary>
    List<string> FilePath
    {
      get;
      set;
    }
    #endregion Properties
  }
}
