namespace Siemens.Welrator.Testsuite.Base.CoreStorage.Provider
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Siemens.Automation.Basics;
  using Siemens.Automation.Basics.Browsing;
  using Siemens.Automation.Basics.Extensions;
  using Siemens.Automation.DomainModel;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Welrator.Testsuite.Common.Entity.Internal;

  /// <summary>
  /// Provides storage object 
  /// </summary>
  internal class StorageObjectProvider : IDlc, IStorageObjectProvider
  {
    /// <summary>
    /// Type of testsuite data, needed for identifying link objects of this kind
    /// </summary>
    private const string m_ObjectTypeIdentifier = "Testsuite"; //$NON-NLS-1$

    public StorageObjectProvider()
    {
    }

    /// <summary>
    /// given a string give the storage object if found
    /// </summary>
    /// <param name="objId">Core Object</param>
    /// <returns>Storage Object</returns>
    public object GetStorageObject(string  objId)
    {
      ObjectId id;
      // A malformed id yields null instead of an exception, so callers must treat null as both
      // "not parseable" and "not found".
      bool succeed = ObjectId.TryParse(objId, out id);
      if(succeed == false)
      {
        return null;
      }
      // CoreContext stays unset until PostAttach runs, and the null-conditional makes the lookup
      // return null in that case.
      return CoreContext?.LookupInstance(id);
    }

    /// <summary>
    /// Read all testsuite data stored in library object
    /// </summary>
    /// <param name="libraryBrowsable">Library object</param>
    /// <returns>List of testsuite data</returns>
    public List<object> ReadTestsuiteDataFromLibraryObject(object libraryBrowsable)
    {
      // The argument must be an ICoreObject, or the cast throws. Only visible master copy parts
      // whose browsable type name contains the identifier are kept, compared case-insensitively
      // under the current culture. The result is a new list on every call.
      return ((object[])((ICoreObject)libraryBrowsable).GetLinkedObjects(LibraryMasterCopyData.VisibleParts)
        .Cast<IBrowsable>()
        .Where(data => data.GetBrowsableType().TypeName.IndexOf(
          m_ObjectTypeIdentifier, StringComparison.CurrentCultureIgnoreCase) >= 0).ToObjectArray()).ToList();
    }

    #region Implementation of IDlc

    /// <summary>
    /// Attaches the DLC to the working context
    /// </summary>
    /// <param name="workingContext">The new working context</param>
    /// <returns>Operation succeeded</returns>
    public bool Attach(IWorkingContext workingContext)
    {
      if (workingContext == null)
      {
        throw new ArgumentNullException("workingContext"); //$NON-NLS-1$
      }
      this.WorkingContext = workingContext;
      return true;
    }

    /// <summary>
    /// Resolves the core context once all DLCs are attached
    /// </summary>
    /// <remarks>
    /// The main purpose of this method is to break chicken&amp;egg situation
    /// when DLCs are interconnected with interfaces (get.Load created endless loop
    /// for a DLC from another)
    /// </remarks>
    public void PostAttach()
    {
      // The core context is resolved here rather than in Attach because other DLCs may not be
      // attached yet. The TryGet result is not checked, so whatever it yields is stored as is.
      this.WorkingContext.DlcResolver.TryGet(out ICoreContext coreContext);
      this.CoreContext = coreContext;
    }

    /// <summary>
    /// Indicates that the DLC shall disconnect all references
    /// to this or other DLCs
    /// </summary>
    public void PreDetach()
    {
    }

    /// <summary>
    /// Detaches the DLC from the working context
    /// </summary>
    /// <remarks>
    /// Any reference to the previous working context, that is references
    /// to result of DlcManager calls, should be released if any
    /// is retained.
    /// </remarks>
    public void Detach()
    {
    }

    /// <summary>
    /// Clones the given DLC to the new working context
    /// </summary>
    /// <param name="workingContext">Destination working context</param>
    /// <returns>Cloned DLC</returns>
    public IDlc Clone(IWorkingContext workingContext)
    {
      if (workingContext == null)
      {
        throw new ArgumentNullException("workingContext"); //$NON-NLS-1$
      }
      // Clone returns this same instance rebound to the new context. The CoreContext resolved
      // earlier is kept unchanged.
      this.WorkingContext = workingContext;
      return this;
    }

    /// <summary>
    /// Specifies, wether the DLC can be unloaded at run time
    /// </summary>
    public PreDetachResults CanUnload
    {
      get
      {
        return PreDetachResults.Unloadable;
      }
    }

    /// <summary>
    /// Qualified name of the DLC class
    /// </summary>
    public string ClassName
    {
      get
      {
        return this.GetType().FullName;
      }
    }

    /// <summary>
    /// Current working context
    /// </summary>
    public IWorkingContext WorkingContext { get; private set; }

    /// <summary>
    /// Current CoreContext
    /// </summary>
    public ICoreContext CoreContext { get; private set; }
    #endregion
  }
}
