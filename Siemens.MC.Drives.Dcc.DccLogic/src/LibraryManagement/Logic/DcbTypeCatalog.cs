/*
 * Builds the catalog of DCB block types that a chart container can use, and the grid rows that
 * display them. The constructor loads the standard library through StandardDcbLibraryProvider and
 * wraps each of its folders as a DcbLibFamily keyed by display name. It then fills the grid
 * collection with an aggregate "All blocks" family followed by every folder family, each sorted.
 * Lookups by name search the standard families first and fall back on the
 * ExtensionDcbLibraryProvider singleton, which can also load extension libraries by OA descriptor.
 * UnloadLibraries clears that provider and drops the standard data, after which name lookups go
 * straight to the extension provider. DcbLibFamily serves as a read-only grid row whose children
 * are its types.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.UI;
using Siemens.Welrator.ES.Interfaces;
using Utilities = Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities;
using UResources = Siemens.MC.Drives.Dcc.DccLogic.UI.Resources;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic;

/// <summary>
/// Stores informations about the dcb library blocks known by the chart container
/// </summary>
internal sealed class DcbTypeCatalog
{
    #region fields

    private readonly IWorkingContext m_WorkingContext;
    private readonly IDomainObject m_ChartContainerDomainObject;
    /// <summary>
    /// Rows for the library grid: the "All blocks" family first, then the folder families in key
    /// order; or a single error row when the standard library could not be parsed.
    /// </summary>
    private readonly LibBlockGridCollection m_LibBlockGridCollection = new LibBlockGridCollection();
    /// <summary>
    /// Standard folder families sorted by display name; Add throws if two folders share a name. Set
    /// to null by UnloadLibraries.
    /// </summary>
    private SortedDictionary<string, DcbLibFamily> m_DcbLibFamilies = new SortedDictionary<string, DcbLibFamily>();
    /// <summary>
    /// Set to null by UnloadLibraries.
    /// </summary>
    private StandardLibraryHolder m_StandardLibrary;

    #endregion fields

    #region properties

    public DcbLibrary StandardLibrary
    {
        get { return m_StandardLibrary.Library; }
    }

    public StandardLibraryHolder StandardLibraryHolder
    {
        get { return m_StandardLibrary; }
    }

    public LibBlockGridCollection LibBlockGridCollection
    {
        get { return m_LibBlockGridCollection; }
    }

    #endregion properties

    /// <summary>
    /// The standard library must be loaded first because LoadCatalogForDcbLib reads
    /// m_StandardLibrary.
    /// </summary>
    internal  DcbTypeCatalog(IWorkingContext workingContext, IDomainObject chartContainerDomainObject)
    {
        m_WorkingContext = workingContext;
        m_ChartContainerDomainObject = chartContainerDomainObject;
        LoadStandardLibrary();
        LoadCatalogForDcbLib();
    }

    internal static DcbLibrary FindLibraryByGuid(Guid libGuid)
    {  
        // The standard provider is asked first; only if it has no library with this GUID is the
        // extension provider searched.
        StandardLibraryHolder standardLibraryHolder = StandardDcbLibraryProvider.FindLibraryByGuid(libGuid);
        if (standardLibraryHolder != null)
        {
            return standardLibraryHolder.Library;
        }
        return ExtensionDcbLibraryProvider.Instance.FindDcbExtensionLibraryByGuid(libGuid);
    }

    /// <summary>
    /// Returns the dcb library type with the specified name. In case there exist more than one library types with the specified
    /// name, the type of the standard library will be returned.
    /// Additionally a version object of a drive can be specified. In this case the returned library type must be contained
    /// in the library of the drives version object.
    /// </summary>
    /// <param name="name">Name of dcb library type</param>
    /// <param name="versionObject">specified version object of a drive, when null then look in standard libraries </param>
    /// <returns></returns>
    internal  DcbLibType GetDcbLibType(string name, ICoreObject versionObject = null)
    {
        //find dcb block type in standard lib
        if (m_DcbLibFamilies != null && versionObject == null)
        {
            // Standard families are scanned only when no versionObject is given; the first match
            // wins, with families in key order and types in list order. With a versionObject, or
            // after UnloadLibraries, the extension provider decides alone.
            foreach (DcbLibFamily dcbLibFamily in m_DcbLibFamilies.Values)
            {
                if (dcbLibFamily.DcbTypes != null)
                {
                    foreach (DcbLibType dcbLibType in dcbLibFamily.DcbTypes)
                    {
                        if (dcbLibType.Name == name)
                        {
                            return dcbLibType;
                        }
                    }
                }
            }
        }
        return ExtensionDcbLibraryProvider.Instance.GetDcbLibType(name, versionObject);
    }

    /// <summary>
    /// Searches the standard families first, then every extension library in the drive's core
    /// context.
    /// </summary>
    internal LibraryBlockType GetLibraryBlockType(string blockTypeName)
    {
        LibraryBlockType libraryBlockType = GetStandardBlockType(blockTypeName);
        if (libraryBlockType == null)
        {
            libraryBlockType = GetExtensionBlockType(blockTypeName);
        }
        return libraryBlockType;
    }

    /// <summary>
    /// A null library name means any library; a given name restricts the search to extension
    /// libraries, so standard types are never returned.
    /// </summary>
    internal LibraryBlockType GetLibraryBlockType(string blockTypeName, string specifiedLibraryName)
    {
        if (specifiedLibraryName == null)
        {
            return GetLibraryBlockType(blockTypeName);
        }
        return GetExtensionBlockType(blockTypeName, specifiedLibraryName);
    }

    /// <summary>
    /// Same scan as GetDcbLibType without a version object, but the match is wrapped as a standard
    /// LibraryBlockType. Returns null when nothing matches or after UnloadLibraries.
    /// </summary>
    internal LibraryBlockType GetStandardBlockType(string name)
    {
        //find dcb block type in standard lib
        if (m_DcbLibFamilies != null)
        {
            foreach (DcbLibFamily dcbLibFamily in m_DcbLibFamilies.Values)
            {
                if (dcbLibFamily.DcbTypes != null)
                {
                    foreach (DcbLibType dcbLibType in dcbLibFamily.DcbTypes)
                    {
                        if (dcbLibType.Name == name)
                        {
                            return LibraryBlockType.ConstructStandardLibraryBlockType(dcbLibType);
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The core context comes from the drive object of this catalog's chart container; a null
    /// specifiedLibraryName lets the provider search all extension libraries.
    /// </summary>
    private LibraryBlockType GetExtensionBlockType(string blockTypeName, string specifiedLibraryName = null)
    {
        ICoreContext coreContext = new UChartContainer(m_ChartContainerDomainObject).DriveObject.CoreObject.Context;
        return ExtensionDcbLibraryProvider.Instance.GetDcbLibType(blockTypeName, coreContext, specifiedLibraryName);
    }
        
    /// <summary>
    /// Get extension dcb block type from another extension libarary. The library will be loaded dynamically.
    /// </summary>
    /// <param name="blockTypeName">name of dcb block type</param>
    /// <param name="oaDescription">OaDescription of the driveObject's library</param>
    /// <param name="driveObject">the driveObject's core object</param>
    /// <param name="dcbBlockVersionObject">output argument, contains the location of the dcb block type</param>
    /// <returns></returns>
    internal DcbLibType GetDcbLibTypeOfExtensionLibrary(string blockTypeName, DccOaApplicationDescriptor oaDescription, ICoreObject driveObject,
        out IULibraryDcbTypeVersionObject dcbBlockVersionObject)
    {
        // Finds the extension library for the descriptor, loading it for the drive if needed.
        DcbLibrary library = ExtensionDcbLibraryProvider.Instance.FindOrLoadDcbExtensionLibraryByOaDescriptor(driveObject, oaDescription);         
        DcbLibType dcbLibType = GetDcbLibType(library, blockTypeName);
        // Looked up before the checks below, so this call runs even when the type was not found.
        var dcbBlockVersionCoreObject = LibraryHelpers.GetBlockVersionObject(oaDescription, blockTypeName, driveObject);
        // Both results are verified only after both lookups; a missing type or block version
        // object fails here.
        Utilities.Result.VerifyNotNull(dcbLibType, nameof(dcbLibType));
        // The reported name is that of the out parameter, not of the local variable.
        Utilities.Result.VerifyNotNull(dcbBlockVersionCoreObject, nameof(dcbBlockVersionObject));
        dcbBlockVersionObject = new ULibraryDcbTypeVersionObject(dcbBlockVersionCoreObject);
        return dcbLibType;
    }

    internal void UnloadLibraries()
    {
        ExtensionDcbLibraryProvider.Instance.Clear();
        m_StandardLibrary = null;
        m_DcbLibFamilies = null;
    }


    #region private methods

    /// <summary>
    /// Wraps each non-empty folder in a temporary DcbLibFamily only to obtain DcbLibType objects;
    /// these families are not stored. Returns null when no folder holds the name.
    /// </summary>
    private DcbLibType GetDcbLibType(DcbLibrary library, string name)
    {
        //foreach library find folders
        foreach (DcbFolder folder in library.DcbFolders)
        {
            if (folder.BlockTypes != null && folder.BlockTypes.Count > 0)
            {
                var dcbLibFamily = new DcbLibFamily(folder);
                foreach (DcbLibType dcbLibType in dcbLibFamily.DcbTypes)
                {
                    if (dcbLibType.Name == name)
                    {
                        return dcbLibType;
                    }
                }
            }
        }
        return null;
    }

    private  void LoadStandardLibrary()
    {
        m_StandardLibrary = StandardDcbLibraryProvider.GetStandardLibrary(m_WorkingContext, m_ChartContainerDomainObject);
    }

    private  void LoadCatalogForDcbLib()
    {
        // Aggregate family that receives every standard type. It holds the same DcbLibType objects
        // as the folder families, whose parent is still their own folder family.
        var dcbLibFamily = new DcbLibFamily(new DcbFolder("All blocks", null));
        if (m_StandardLibrary.Library != null)
        {
            // Parse all the folders representing the families
            foreach (DcbFolder folder in m_StandardLibrary.Library.DcbFolders)
            {
                var newFamily = new DcbLibFamily(folder);
                // A family built from an empty folder has null DcbTypes, hence the empty fallback.
                foreach (var dcbType in newFamily.DcbTypes ?? new List<DcbLibType>())
                {
                    dcbLibFamily.AddDcbType(dcbType);
                    // The tooltip id is set on the shared object, so both the aggregate row and
                    // the folder row see it.
                    if (m_StandardLibrary.ToolTipFileName != null)
                    {
                        dcbType.SetTooltipId(m_StandardLibrary.ToolTipFileName);
                    }
                }
                // Empty folders are added too, as families with no types.
                m_DcbLibFamilies.Add(newFamily.DisplayName, newFamily);
            }
            // Each list is sorted with DcbLibType's default comparer before being added to the
            // grid.
            dcbLibFamily.Sort();
            m_LibBlockGridCollection.Add(dcbLibFamily);
            foreach (DcbLibFamily dcbLibFamilyTmp in m_DcbLibFamilies.Values)
            {
                dcbLibFamilyTmp.Sort();
                m_LibBlockGridCollection.Add(dcbLibFamilyTmp);
            }
        }
        else
        {
            // Without a parsed standard library the grid shows a single family whose name is the
            // error text, and no families are registered.
            var newFamily = new DcbLibFamily(new DcbFolder(UResources.ErrorInfo_ParseStandardLibrary, null));
            m_LibBlockGridCollection.Add(newFamily);
        }
    }

    #endregion private methods
}

/// <summary>
/// Describes a family of related DCB lib types.
/// A family corresponds to a DCB library folder.
/// </summary>
internal class DcbLibFamily : IDomainGridObject, IComparable<DcbLibFamily>
{
    #region fields

    /// <summary>
    /// Built on the first GetChildren call and reused afterwards.
    /// </summary>
    private LibBlockGridCollection m_GridChildren;
    private string m_DisplayName;
    private string m_Comment = string.Empty;
    private List<DcbLibType> m_DcbTypes;
    private readonly DcbFolder m_Folder;

    #endregion fields

    #region public properties

    public string DisplayName
    {
        get { return this.m_DisplayName; }
        set { m_DisplayName = value; }
    }

    /// <summary>
    /// Comment belongs to this DCB library family
    /// </summary>
    public string Comment
    {
        get { return this.m_Comment; }
        set { this.m_Comment = value; }
    }

    public List<DcbLibType> DcbTypes
    {
        get { return m_DcbTypes; }
    }

    public DcbFolder Folder
    {
        get { return m_Folder; }
    }

    #endregion properties

    #region constructor

    /// <summary>
    /// The display name starts as the folder name. DcbTypes stays null for a folder without block
    /// types; each type is created with this family as its owner.
    /// </summary>
    public DcbLibFamily(DcbFolder folder)
    {
        m_Folder = folder;
        m_DisplayName = folder.Name;
        if (folder.BlockTypes != null && folder.BlockTypes.Count > 0)
        {
            m_DcbTypes = new List<DcbLibType>();
            foreach (DcbType dcbBlockType in folder.BlockTypes)
            {
                var dcbSplitType = new DcbLibType(dcbBlockType, this);
                m_DcbTypes.Add(dcbSplitType);
            }
        }
    }

    #endregion constructor

    #region public methods

    /// <summary>
    /// Creates the list on first use, which the aggregate family needs because its folder has no
    /// block types.
    /// </summary>
    public void AddDcbType(DcbLibType dcbType)
    {
        if (m_DcbTypes == null)
        {
            m_DcbTypes = new List<DcbLibType>();
        }
        m_DcbTypes.Add(dcbType);
    }

    public void Sort()
    {
        if (m_DcbTypes != null)
        {
            m_DcbTypes.Sort();
        }
    }

    /// <summary>
    /// Orders by display name using string.CompareTo; a null other is rejected by VerifyNotNull.
    /// </summary>
    public int CompareTo(DcbLibFamily other)
    {
        Utilities.Argument.VerifyNotNull(other, nameof(other));
        return this.m_DisplayName.CompareTo(other.DisplayName);
    }

    #endregion public methods

    #region IGridEntry implementation

    /// <summary>
    /// Only "Description" yields a value, the display name; any other id gives null.
    /// </summary>
    public object GetAttribute(string attributeId)
    {
        if (attributeId == "Description")
        {
            return DisplayName;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Both branches return string, so every attribute is reported as a string.
    /// </summary>
    public Type GetAttributeType(string attributeId)
    {
        if (attributeId == "Name")
        {
            return typeof(string);
        }
        else
        {
            // Assume everything else to be strings.
            return typeof(string);
        }
    }

    public long GetAttributeState(string attributeId)
    {
        return 0;
    }

    /// <summary>
    /// "Name" and "Description" both return the display name; any other id returns an empty string.
    /// </summary>
    public virtual string GetStringAttribute(string attributeId)
    {
        var sResult = string.Empty;
        switch (attributeId)
        {
            case "Name":
                sResult = m_DisplayName;
                break;
            case "Description":
                sResult = m_DisplayName;
                break;
            default:
                break;
        }
        return sResult;
    }

    /// <summary>
    /// Returns null for a family without types. The collection is built only once, so types added
    /// after the first call do not appear as children.
    /// </summary>
    public IDomainGridObjectCollection GetChildren(string policy, IDomainGridObjectCollectionContext domainGridContext)
    {
        if (m_GridChildren == null && DcbTypes != null)
        {
            // Get the children from our DOM (lazy loading).

            // Use an instance variable to not create new DomainGridObjectCollection instances when a child is deleted.
            // The children are part of the DOM, there is no need to create a new collection.
            m_GridChildren = new LibBlockGridCollection();
            foreach (DcbLibType childObject in DcbTypes)
            {
                m_GridChildren.Add(childObject);
            }
        }
        return m_GridChildren;

    }

    public bool IsCategory => false;
    public bool IsRoot => false;
    /// <summary>
    /// Always true, since IsCategory is false.
    /// </summary>
    public bool IsStructured => !IsCategory;

    public object Id
    {
        // The family itself serves as its id, so two families share an id only if they are the
        // same object.
        get { return this; }
    }

    public bool IsAttributeReadOnly(string attributeId)
    {
        return false;
    }

    public bool IsAttributeSupported(string attributeId)
    {
        return true;
    }

    public bool IsEmptyRow
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Rows are read-only; every setter below and Delete throw NotSupportedException.
    /// </summary>
    public bool IsReadOnly => true;
    public bool IsStructureReadOnly => true;

    public IDomainGridObject ParentItem
    {
        get
        {
            return null;
        }
    }

    public void SetAttribute(string attributeId, object value)
    {
        throw new NotSupportedException();
    }

    public void SetAttributeState(string attributeId, long state)
    {
        throw new NotSupportedException();
    }

    public virtual void SetStringAttribute(string attributeId, string value)
    {
        throw new NotSupportedException();
    }

    public void SetTooltip(string attributeId, string tooltipText)
    {
        throw new NotSupportedException();
    }

    public void Delete()
    {
        // Can't be deleted
        throw new NotSupportedException();
    }

    public long ErrorState
    {
        get
        {
            return 0;
        }
    }

    public virtual string GetCascadedTooltip(string attributeId)
    {
        return null;
    }

    public string GetTooltip(string attributeId)
    {
        return null;
    }

    public virtual System.Collections.IList GetSupportedAttributeValues(string attributeId)
    {
        return null;
    }

    #endregion IGridEntry implementation
}
