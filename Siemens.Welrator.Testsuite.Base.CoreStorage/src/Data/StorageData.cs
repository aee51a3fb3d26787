namespace Siemens.Welrator.Testsuite.Base.CoreStorage.Data
{
  using System.Collections.Generic;

  using Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal;
  using Siemens.Welrator.Testsuite.Common.Resources.Constants;

  /// <summary>
  /// A class for representing storage data
  /// </summary>
  public class StorageData: IStorageData
  {
    #region Public Method
    /// <summary>
    /// Id of storageData
    /// </summary>
    public string Id { get; }
    /// <summary>
    /// Parent id of StorageData
    /// </summary>
    public string ParentId { get; }

    /// <summary>
    /// Attributes of storageData object
    /// </summary>
    public Dictionary<string, object> Attributes { get; }

    /// <summary>
    /// Storage scope of the object
    /// </summary>
    public List<IBaseScopeStorageData> Scope { get; }

    /// <summary>
    /// Name of the StorageData
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// IsReadonly for opening the object in readonly
    /// </summary>
    public bool IsReadOnly { get; }

    #endregion

    #region Constructure

    /// <summary>
    /// creaate an storageData object
    /// </summary>
    /// <param name="id">id of the object</param>
    /// <param name="parentId">parentid of the object</param>
    /// <param name="name">Name of the object</param>
    /// <param name="attributes">attribute of the object</param>
    /// <param name="scopeObjects">scope of the object</param>
    /// <param name="isReadOnly">whether the object should open in readonly</param>
    public StorageData(string id, string parentId, string name, Dictionary<string, object> attributes,
                       List<IBaseScopeStorageData> scopeObjects, bool isReadOnly)
    {
      // All arguments are stored by reference and none are checked for null. The attribute
      // dictionary and scope list stay shared with the caller, so later changes by the caller show
      // through this object.
      this.Id = id;
      this.ParentId = parentId;
      this.Name = name;
      this.Attributes = attributes;
      this.Scope = scopeObjects;
      this.IsReadOnly = isReadOnly;
    }
    #endregion
  }
}
