using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Automation.CommonServices.Library;
using Siemens.Automation.CommonServices.Library.Model;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.BlockLibraryHandling;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.CoreModel;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.StudioLibraryObjects;
using Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Tools;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.UI;
using CommandHandling = Siemens.Automation.CommonServices.Library.CommandHandling;
using Browsing = Siemens.Automation.Basics.Browsing;
using Filter = Siemens.Automation.ObjectFrame.Filter;

namespace Siemens.MC.Drives.Dcc.DccLogic.LibraryManagement.Logic
{
  /// <summary>
  /// Helper class for providing import of DCC library.
  /// </summary>
  public static class DcbLibraryImporter
  {
    /// <summary>
    /// Imports the provided DCB-library into the solution (project), where the library data is in.
    /// </summary>
    /// <param name="workingContext">Working context to be used for loading DCB-library and for import process</param>
    /// <param name="dcbLibraryFilePath">Full name (path+file name) of the DCB-library file</param>
    /// <param name="libraryData">ICoreObject (root library folder of the working solution), where the new DCB-library has to be imported</param>
    /// <param name="configuration">Import configuration options.(Silent import mode or not.)</param>
    /// <returns>SinamicsResult of the methods executions.</returns>
    public static SinamicsResult ImportDcbLibrary(IWorkingContext workingContext, string dcbLibraryFilePath,
                                                  ICoreObject libraryData,
                                                  LibraryImportConfiguration configuration = LibraryImportConfiguration.None)
    {
      Siemens.MC.Drives.Dcc.Common.Tools.ArgumentForSQ.VerifyNotNull(libraryData, "libraryData");

      // File.Exists returns false for a null or empty path instead of throwing, so those cases are
      // reported as FileNotFound.
      if (!File.Exists(dcbLibraryFilePath)) return new SinamicsResult(SinamicsResultCode.DCBLibraryImportError_FileNotFound, dcbLibraryFilePath);
      using (var libraryFileLockForWrite = LockLibraryZipFromWriting(dcbLibraryFilePath))
      {
        // A null lock means the file could not be opened with read sharing, typically because it
        // is open for writing elsewhere.
        if (libraryFileLockForWrite == null) return new SinamicsResult(SinamicsResultCode.DCBLibraryImportError_LockForWrite, dcbLibraryFilePath);

        DcbLibrary newDcbLibrary;
        var importResult = LibraryHelpers.LoadStudioLibrary(dcbLibraryFilePath, workingContext, out newDcbLibrary, silent: configuration.HasFlag(LibraryImportConfiguration.Silent));
        // Early returns inside the using block still release the file lock.
        if (!importResult.IsOK) return importResult;

        // Help files are created before the already-imported check. A repeated import of the
        // newest library therefore still rebuilds its help.
        if (LibraryHelpers.IsLibraryTheNewest(libraryData.Context, newDcbLibrary.OaDescriptor))
          CreateHelpFilesForStudioLib(workingContext, dcbLibraryFilePath);

        bool problemsFixed;
        // The repair works on the whole target library, not only on the library being imported.
        CorrectDcbLibraryConsistencyIssues(libraryData, out problemsFixed);

        // The consistency repair runs before this check. If the library is already present but
        // something was repaired, the call reports Ok instead of AlreadyImported, so a repeated
        // import still counts as useful.
        if (IsLibraryAlreadyImported(libraryData, newDcbLibrary))
          return problemsFixed || configuration.HasFlag(LibraryImportConfiguration.Replace) ? SinamicsResult.Ok : new SinamicsResult(SinamicsResultCode.DCBLibraryImportError_AlreadyImported, newDcbLibrary.OaDescriptor.DisplayName, LibraryHelpers.GetFormattedVersionString(newDcbLibrary.OaDescriptor));

        var createLibraryResult = ImportLibrary(workingContext, dcbLibraryFilePath, libraryData, newDcbLibrary);
        // Only the return code is checked. Any other command detail is dropped and replaced by a
        // create error naming the library and version.
        if (createLibraryResult.ReturnCode != CommandReturnCodes.Ok)
          return new SinamicsResult(SinamicsResultCode.DCBLibraryImportError_Create, newDcbLibrary.OaDescriptor.DisplayName, LibraryHelpers.GetFormattedVersionString(newDcbLibrary.OaDescriptor));

        return SinamicsResult.Ok;
      }
    }

    private static IDisposable LockLibraryZipFromWriting(string dcbLibraryFileName)
    {
      try
      {
        // FileShare.Read lets other readers open the file but refuses any writer for as long as
        // this stream lives. If another handle already has the file open for writing, the open
        // fails with an IOException. The caller keeps the stream open for the whole import, so the
        // bytes embedded later match the bytes that were loaded.
        return new FileStream(dcbLibraryFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
      }
      catch (IOException)
      {
        // Only IOException is mapped to null, and the caller reports it as a lock error. That
        // includes the file vanishing after the existence check. Other failures, such as missing
        // access rights, propagate.
        return null;
      }
    }

    private static void CorrectDcbLibraryConsistencyIssues(ICoreObject libraryData, out bool problemsFixed)
    {
      var consistencyHandler = new TiaLibConsistencyProblemFixer(new StudioLibraryObjects.TiaLibraryNavigatorForDcbEntities(libraryData));
      consistencyHandler.FixConsistencyIssues();
      problemsFixed = consistencyHandler.AnyProblemsFixed();
    }

    private static void CreateHelpFilesForStudioLib(IWorkingContext workingContext, string dcbLibraryFileName)
    {
      DcbLibraryHelpCreator.CreateDcbStudioHelp(workingContext, dcbLibraryFileName);
    }

    /// <summary>
    /// Imports the provided DCB-library into the provided library (root library folder) of
    /// the working project.
    /// </summary>
    /// <param name="workingContext">Working context to be used for loading DCB-library, and for import process.</param>
    /// <param name="libraryData">Root library folder of the working solution, where the new DCB-library has to be imported.</param>
    /// <param name="dcbLibrary">Model of the DCB-library to be imported to the solution.</param>
    /// <returns>Operation result (<see cref="CommandResult"/></returns>
    private static CommandResult ImportLibrary(IWorkingContext workingContext, string dcbLibraryFileName, ICoreObject libraryData,
                                              DcbLibrary dcbLibrary)
    {
      // The argument order selects the overload that runs under a progress window. Registration
      // and relinking follow only on success.
      var commandResult = ImportLibrary(workingContext, libraryData, dcbLibrary, dcbLibraryFileName);
      if (commandResult.ReturnCode == CommandReturnCodes.Ok)
      {
        LibraryHelpers.LoadSdOaInfo(workingContext, dcbLibraryFileName, dcbLibrary);
        // The library is registered with the provider only after its objects were created
        // successfully.
        ExtensionDcbLibraryProvider.Instance.Add(dcbLibrary);
        // On success, ReturnValue is the hidden library version object returned by
        // ImportLibraryImpl. Orphaned block types are relinked against that object.
        var typeObject = commandResult.ReturnValue as ICoreObject;
        if (typeObject != null)
          OrphanedBlockTypeHelper.TryRelinkAnyOrphanedBlockTypes(workingContext, new ULibrary(typeObject), dcbLibrary);
      }
      return commandResult;
    }

    private static bool IsLibraryAlreadyImported(ICoreObject libraryData, DcbLibrary dcbLibrary)
    {
      // This looks in the library-system type-system folder, the same folder that holds the hidden
      // library objects. A previous import is therefore detected by those objects.
      return LibraryHelpers.IsLibraryImported(LibraryHelpers.GetLibrarySystemTypeSystemFolder(libraryData), dcbLibrary.OaDescriptor);
    }

    private static ICoreObject GetOrCreateLibraryFolder(IWorkingContext workingContext, ICoreObject typeSystemFolder, string libraryName)
    {
      IFolderService folderService = GetFolderService(workingContext);
      // An existing folder of that name is reused. A new folder is created and named only if none
      // is found.
      var librarySubFolder = LibraryHelpers.GetLibraryFolder(typeSystemFolder, libraryName);
      if (librarySubFolder == null)
      {
        librarySubFolder = folderService.CreateFolder(typeSystemFolder);
        SetFolderName(librarySubFolder, libraryName);
      }
      return librarySubFolder;
    }

    private static void SetFolderName(ICoreObject librarySubFolder, string libraryName)
    {
      var attributes = librarySubFolder.Context.Meta.GetAttributeSet("Siemens.Automation.ObjectFrame.ICoreAttributes");
      // This writes the same ICoreAttributes Name attribute that the child queries filter on, so
      // later lookups find this folder.
      librarySubFolder.SetAttributes(new AttributeValueInfo(attributes, "Name", libraryName));
    }

    /// <summary>
    /// Import provided DCB-library datamodel in the solution (working project)
    /// The DCB-library has to be imported in the root library folder of the 
    /// solution (project) .
    /// </summary>
    /// <param name="workingContext">Working context where the datamodel has to be imported.</param>
    /// <param name="libraryData">Root library folder of the working solution.</param>
    /// <param name="dcbLibrary">The DCB-library model (datastructure with library content) of the DCB-library.</param>
    /// <param name="dcbLibFileName">File (full name) of the imported library file. (temporarly file from disk)</param>
    /// <returns>Operation result (<see cref="CommandResult"/></returns>
    private static CommandResult ImportLibrary(IWorkingContext workingContext, ICoreObject libraryData,
                                               DcbLibrary dcbLibrary, string dcbLibFileName)
    {
      // The window is ended in finally, so it also closes when the import throws.
      var progressWindow = CreateStartedProgessWindow(workingContext);
      try
      {
        return ImportLibraryImpl(workingContext, libraryData, dcbLibrary, dcbLibFileName);
      }
      finally
      {
        progressWindow.EndProgress();
      }
    }

    private static CommandResult ImportLibraryImpl(IWorkingContext workingContext, ICoreObject libraryData,
      DcbLibrary dcbLibrary, string dcbLibFileName)
    {
      var commandProcessor = Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadCommandProcessor(workingContext);

      // Create hidden objects representing libraries.
      var librarySystemTypeSystemFolder = LibraryHelpers.GetLibrarySystemTypeSystemFolder(libraryData);
      // The hidden library objects are created before any block type, because each block version
      // must link to the returned library version object.
      var hiddenLibObject = CreateInvisibleLibraryObjects(librarySystemTypeSystemFolder, dcbLibFileName, dcbLibrary,
                                                          commandProcessor);

      if (hiddenLibObject == null)
        return new CommandResult(CommandReturnCodes.OperationNotSucessful);

      // Get (or create) folder for control types of the library

      var librarySubFolder = GetOrCreateFolderForTypesForLibrary(workingContext, libraryData, dcbLibrary);

      foreach (var dccFolder in dcbLibrary.DcbFolders)
      {
        foreach (var dccBlock in dccFolder.BlockTypes)
        {
          ICoreObject versionCoreObject;
          using (var children = SelectChildrenFromFolderByName(librarySubFolder,
            DcbBlockTypeObjectData.TypeId, dccBlock.Name))
          {
            // Exactly one matching type means a version is added to it. Zero matches, and also
            // more than one, lead to creating a new type and version.
            if (children.Count == 1)
            {
              ICoreObject typeCoreObject = children[0];
              versionCoreObject = CreateDcbBlockVersionObject(dcbLibrary.OaDescriptor, typeCoreObject, dccBlock.Name);
              // Returning here leaves the type and version objects already created for earlier
              // blocks in place, along with the hidden library objects.
              if (versionCoreObject == null)
                return new CommandResult(CommandReturnCodes.OperationNotSucessful);

              // A version from a newer library replaces the current default. One from an older
              // library does not.
              SetDefaultVersion(typeCoreObject, versionCoreObject);
            }
            else // Create new type and version objects
            {
              var commandResult = CreateDcbBlockTypeAndVersionObject(librarySubFolder, commandProcessor,
                dccBlock.Name, dcbLibrary.OaDescriptor, out versionCoreObject);
              if (commandResult.ReturnCode != CommandReturnCodes.Ok)
                return commandResult;
            }
          }

          // Name, version GUID and dependency link are set the same way for both paths, existing
          // type and new type.
          if (versionCoreObject != null)
          {
            var blockAttributes = versionCoreObject.GetAttributeSet(typeof(IDcbBlockAttributeSet)) as IDcbBlockAttributeSet;
            blockAttributes.DcbName = dccBlock.Name;
            var versionInfo = versionCoreObject.GetAttributeSet(typeof(IVersionInfo)) as IVersionInfo;
            // For a newly created type, this is the only place its version GUID is set. For an
            // existing type, it repeats the GUID call that CreateDcbBlockVersionObject already
            // made with the same arguments.
            versionInfo.VersionGuid = CreateGuidForBlockVersionObject(dcbLibrary.OaDescriptor, dccBlock.Name);
            // Every block version links to the hidden library version object created above. That
            // is why a null hidden object aborts before any block is touched.
            versionCoreObject.AddLink(DcbBlockVersionObjectData.DcbDependsOn, hiddenLibObject);
          }
        }
      }

      return new CommandResult(CommandReturnCodes.Ok, hiddenLibObject);
    }

    private static ICoreObject GetOrCreateFolderForTypesForLibrary(IWorkingContext workingContext, ICoreObject libraryData, DcbLibrary dcbLibrary)
    {
      // Block types go under the library type-system folder, separate from the hidden library
      // objects. The subfolder is named by LibraryName, not DisplayName.
      return GetOrCreateLibraryFolder(workingContext, LibraryHelpers.GetLibraryTypeSystemFolder(libraryData), dcbLibrary.OaDescriptor.LibraryName);
    }

    /// <summary>
    /// Import provided DCB-block model(LibraryDataModel) in the solution (working project)
    /// at the provided object (the affected library has to be in it).
    /// </summary>
    /// <param name="librarySubFolder">The library folder (affected library), where the block has to be imported.</param>
    /// <param name="commandProcessor">The CommandProcessor (used for creating new  Blockversion).</param>
    /// <param name="dcbTypeName">The block name.</param>
    /// <param name="oaApplicationDescriptor">The parent library description(oaApplicationDescriptor).</param>
    /// <param name="versionObject">The version object of the block. (output)</param>
    /// <returns>Operation result (<see cref="CommandResult"/></returns>
    private static CommandResult CreateDcbBlockTypeAndVersionObject(ICoreObject librarySubFolder,
                                                                     ICommandProcessor commandProcessor,
                                                                     string dcbTypeName,
                                                                     DccOaApplicationDescriptor oaApplicationDescriptor, out ICoreObject versionObject)
    {
      versionObject = null;

      var versionCreator = new DcbBlockVersionCreator();
      var typeCreator = new DcbBlockTypeCreator();
      var createCommandData = new CommandHandling.ByRefCreateTypePredefinedValuesCommandData(librarySubFolder as Browsing.IBrowsable, dcbTypeName, typeCreator, versionCreator)
      {
        Version = LibraryVersionFromDcbLibDescriptor(oaApplicationDescriptor)
      };
      var createCommand = createCommandData.CreateCommand(commandProcessor);

      var creationResult = commandProcessor.Execute(createCommand).CommandResult;
      if (creationResult.ReturnCode == CommandReturnCodes.Ok)
      {
        versionObject = creationResult.ReturnValue as ICoreObject;
        var typeObject = versionObject.GetLinkedObject(DcbBlockVersionObjectData.VersionObjectToTypeObject);

        var typeInfo = typeObject.GetAttributeSet(typeof(ITypeInfo)) as ITypeInfo;
        // The type GUID is derived from the library descriptor and the block name, not generated
        // freshly per import.
        typeInfo.TypeGuid = CreateGuidForBlockTypeObject(oaApplicationDescriptor, dcbTypeName);

        // The outcome of the write protection is not inspected.
        typeObject.GetLogicObject<ITypeObject>().TryMakeWriteProtected();
      }

      return creationResult;
    }

    /// <summary>
    /// Import provided DCB-block model(LibraryDataModel) in the solution (working project)
    /// at the provided block type object.
    /// This method just adds a new version object to an existing block type object.
    /// </summary>
    /// <param name="dcbLibDesc">The provided description (oaApplicationDescriptor).</param>
    /// <param name="blockTypeObject">The block type object, where the new version has to be created.</param>
    /// <param name="dcbBlockTypeName">The Name (DCB-Name) of the block.</param>
    /// <returns>The new imported version object.</returns>
    private static ICoreObject CreateDcbBlockVersionObject(DccOaApplicationDescriptor dcbLibDesc,
                                                            ICoreObject blockTypeObject, string dcbBlockTypeName)
    {
      var libraryVersion = VersionDataFromDcbLibDescriptor(dcbLibDesc);

      var versionGuid = CreateGuidForBlockVersionObject(dcbLibDesc, dcbBlockTypeName);
      var versionCreator = new DcbBlockVersionCreator();
      var versionObject = versionCreator.CreateVersionObject(blockTypeObject, libraryVersion, versionGuid);

      return versionObject;
    }

    /// <summary>
    /// Method, which sets for a Version the default attribute of the 
    /// library type object. If the the version represent the highest version,
    /// than it will be set as default version.
    /// </summary>
    /// <param name="typeCoreObject">The library type object.</param>
    /// <param name="versionCoreObject">The version object.</param>
    private static void SetDefaultVersion(ICoreObject typeCoreObject, ICoreObject versionCoreObject)
    {
      var maxVersion = typeCoreObject.GetLogicObject<ITypeObject>().GetMaxVersion();
      // ICoreObject is an interface, so == compares references. The version only becomes the
      // default if GetMaxVersion hands back the same instance. Importing an older library adds its
      // version without changing the default.
      if (versionCoreObject == maxVersion.CoreObject)
        maxVersion.SetAsDefaultVersion();
    }

    /// <summary>
    /// This method creates the hidden library objects: library type object
    /// and library version object. 
    /// </summary>
    /// <param name="folder">The folder, where the objects have to be placed.</param>
    /// <param name="dcbLibFileName">The full qualifiacotion name of the DCB-library.</param>
    /// <param name="dcbLibrary">The DCB-library model (datastructure with library content).</param>
    /// <param name="commandProcessor">The command processor, which creates the objects.</param>
    /// <returns>The new created/Updated library version object.</returns>
    private static ICoreObject CreateInvisibleLibraryObjects(ICoreObject folder, string dcbLibFileName,
                                                             DcbLibrary dcbLibrary, ICommandProcessor commandProcessor)
    {
      using (var libraryChildren = SelectChildrenFromFolderByName(folder,
                                                                  DcbLibraryTypeObjectData.TypeId,
                                                                  dcbLibrary.OaDescriptor.LibraryName))
      {
        ICoreObject hiddenLibVersionObject;
        // The same rule applies as for block types. One match gets a new version, and anything
        // else creates a new type with its version.
        if (libraryChildren.Count == 1)
        {
          var typeObject = libraryChildren[0];
          hiddenLibVersionObject = CreateVersionObjectForDcbLibrary(dcbLibrary.OaDescriptor, typeObject);
        }
        else // Create new type and version objects
        {
          hiddenLibVersionObject = CreateTypeAndVersionObjectForDcbLibrary(folder, dcbLibrary.OaDescriptor,
                                                                           commandProcessor);
          if (hiddenLibVersionObject == null)
            return null;
        }

        // Set all attributes.
        SetDcbLibraryVersionObjectProperties(hiddenLibVersionObject, dcbLibrary.OaDescriptor, dcbLibFileName);
        return hiddenLibVersionObject;
      }
    }

    private static ICoreObject CreateTypeAndVersionObjectForDcbLibrary(ICoreObject folder, DccOaApplicationDescriptor dcbLibDesc, ICommandProcessor commandProcessor)
    {
      var versionCreator = new DcbLibraryVersionCreator();
      var typeCreator = new DcbLibraryTypeCreator();
      var createCommandData = new CommandHandling.ByRefCreateTypePredefinedValuesCommandData(folder as Browsing.IBrowsable, dcbLibDesc.LibraryName, typeCreator, versionCreator)
      {
        Version = LibraryVersionFromDcbLibDescriptor(dcbLibDesc)
      };
      var createCommand = createCommandData.CreateCommand(commandProcessor);

      var creationResult = commandProcessor.Execute(createCommand).CommandResult;
      if (creationResult.ReturnCode != CommandReturnCodes.Ok)
        return null;

      var versionObject = creationResult.ReturnValue as ICoreObject;
      var typeObject = versionObject.GetLinkedObject(DcbLibraryVersionObjectData.VersionObjectToTypeObject);
      var typeInfo = typeObject.GetAttributeSet(typeof(ITypeInfo)) as ITypeInfo;
      typeInfo.TypeGuid = CreateGuidForDcbLibraryTypeObject(dcbLibDesc);

      // On a freshly created type the new version is the only one, so it becomes the default.
      SetDefaultVersion(typeObject, versionObject);
      return versionObject;
    }

    private static void SetDcbLibraryVersionObjectProperties(ICoreObject hiddenLibVersionObject,
                                                             DccOaApplicationDescriptor dcbLibraryDesc, string dcbLibFileName)
    {
      var versionInfo = hiddenLibVersionObject.GetAttributeSet(typeof(IVersionInfo)) as IVersionInfo;
      versionInfo.VersionGuid = CreateGuidForDcbLibraryVersionObject(dcbLibraryDesc);

      var attributeSet = hiddenLibVersionObject.GetAttributeSet(typeof(ILibraryVersionData)) as IGenericAttributeSet;
      // File.ReadAllBytes opens for reading with read sharing, which is compatible with the
      // read-only, read-shared stream the caller still holds open. The whole library file is held
      // in memory as a blob.
      var blob = new CoreBlob(File.ReadAllBytes(dcbLibFileName));
      attributeSet.SetAttribute("DcbLibraryZipFile", blob);
      attributeSet.SetAttribute("DcbLibraryFileName", Path.GetFileName(dcbLibFileName));
      attributeSet.SetAttribute("DcbLibraryGuid", dcbLibraryDesc.Guid);
      attributeSet.SetAttribute("DcbLibraryMinor", dcbLibraryDesc.MinorVersion);
      attributeSet.SetAttribute("DcbLibraryMajor", dcbLibraryDesc.MajorVersion);
      attributeSet.SetAttribute("DcbLibraryServicePack", dcbLibraryDesc.ServicePackVersion);
      attributeSet.SetAttribute("DcbLibraryHotfix", dcbLibraryDesc.HotfixVersion);
      attributeSet.SetAttribute("DcbLibraryVersion", dcbLibraryDesc.Version);
      attributeSet.SetAttribute("DcbLibraryName", dcbLibraryDesc.DisplayName);
      attributeSet.SetAttribute("DcbLibraryOaName", dcbLibraryDesc.OaName);
    }

    private static ICoreObject CreateVersionObjectForDcbLibrary(DccOaApplicationDescriptor dcbLibraryDescriptor,
                                                                ICoreObject libraryTypeObject)
    {
      var libVersion = VersionDataFromDcbLibDescriptor(dcbLibraryDescriptor);
      var versionGuid = CreateGuidForDcbLibraryVersionObject(dcbLibraryDescriptor);

      var versionCreator = new DcbLibraryVersionCreator();
      var tmp = versionCreator.CreateVersionObject(libraryTypeObject, libVersion, versionGuid);

      SetDefaultVersion(libraryTypeObject, tmp);
      return tmp;
    }

    /// <summary>
    /// Method, which select children objects of a folder by a name.
    /// The children objects have to be instance of a given object type.
    /// </summary>
    /// <param name="folder">The parent folder.</param>
    /// <param name="childTypeId">Children object type, which objects has to be selected.</param>
    /// <param name="name">The name (object name value), which children objects must have in order to select.</param>
    /// <returns>A collection with all objects of object type with the value at object name.</returns>
    private static ICoreObjectCollection SelectChildrenFromFolderByName(ICoreObject folder, TypeId childTypeId, string name)
    {
      var metaInfo = folder.Context.Meta;
      var childType = metaInfo.GetObjectType(childTypeId);

      var coreAttributesAttributeSetMetaInformation = metaInfo.GetAttributeSet(typeof(ICoreAttributes).FullName);
      var coreAttributesNameAttributeMetaInformation = coreAttributesAttributeSetMetaInformation.Attributes["Name"];
      var coreAttributesParentAttributeMetaInformation = coreAttributesAttributeSetMetaInformation.Attributes["Parent"];

      var maxCountTypeIterator = new Filter.TypeIterator(childType, false, false);
      var objectIdPropertyExpression = new Filter.ObjectIdReferenceExpression(maxCountTypeIterator);
      var countPropertyExpression = new Filter.AttributeReferenceExpression(coreAttributesNameAttributeMetaInformation, maxCountTypeIterator);
      var parentPropertyExpression = new Filter.PropertyLinkReferenceExpression(coreAttributesParentAttributeMetaInformation, maxCountTypeIterator);

      // This matches objects of the given type whose Name equals the given name and whose Parent
      // is this folder. Objects deeper in the tree are not matched.
      var nameIsMaxCountExpression = new Filter.EqualExpression(countPropertyExpression,
                                                          new Filter.ConstantExpression(name));
      var nameIsMaxAndParentIsFolder = new Filter.EqualExpression(parentPropertyExpression,
                                                          new Filter.ConstantExpression(folder));
      var nameAndParentIsFolder = new Filter.LogicalAndExpression(nameIsMaxCountExpression, nameIsMaxAndParentIsFolder);
      // Only the object id and the name are fetched. The returned collection is disposable, and
      // callers wrap it in using.
      var query = folder.Persistence.CreateValueQuery(new Filter.FilterExpression[] { objectIdPropertyExpression, countPropertyExpression }, //which properties
                                              maxCountTypeIterator, //which object
                                              new Filter.FilterCondition(folder.Persistence, nameAndParentIsFolder), //which condition
                                              null);

      return folder.Context.GetCoreObjectCollection(query);
    }

    /// <summary>
    /// Method, which creates a version data object from
    /// the DCB library datastructure (IOADescriptor)
    /// </summary>
    /// <param name="dcbLibraryDesc">The DCB library datastructure.</param>
    /// <returns>The <see cref="VersionData"/></returns>
    private static VersionData VersionDataFromDcbLibDescriptor(DccOaApplicationDescriptor dcbLibraryDesc)
    {
      // All four descriptor parts are cast to int, hotfix included.
      return new VersionData((int)dcbLibraryDesc.MajorVersion, (int)dcbLibraryDesc.MinorVersion, (int)dcbLibraryDesc.ServicePackVersion, (int)dcbLibraryDesc.HotfixVersion);
    }

    /// <summary>
    /// Method, which creates a library version information
    /// the DCB library datastructure (IOADescriptor)
    /// </summary>
    /// <param name="dcbLibraryDesc">The DCB library datastructure.</param>
    /// <returns>The <see cref="LibraryVersion"/></returns>
    private static LibraryVersion LibraryVersionFromDcbLibDescriptor(DccOaApplicationDescriptor dcbLibraryDesc)
    {
      return new LibraryVersion((int)dcbLibraryDesc.MajorVersion, (int)dcbLibraryDesc.MinorVersion, (int)dcbLibraryDesc.ServicePackVersion);
    }

    /// <summary>
    /// Method, which loads the commonservices feedbackservice.
    /// </summary>
    /// <param name="workingContext">The working context, which has a reference to the service.</param>
    /// <returns>The feedbackservice</returns>
    private static IFeedbackService GetFeedbackService(IWorkingContext workingContext)
    {
      return Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IFeedbackService>(workingContext, DlcServiceIds.s_FeedbackService, true);
    }

    /// <summary>
    /// Method, which loads the domainservices folderservice.
    /// </summary>
    /// <param name="workingContext">The working context, which has a reference to the service.</param>
    /// <returns>The folderservice</returns>
    private static IFolderService GetFolderService(IWorkingContext workingContext)
    {
      return Siemens.MC.Drives.Dcc.Common.Tools.Utilities.LoadService<IFolderService>(workingContext, DlcServiceIds.s_FolderService, true);
    }

    /// <summary>
    /// Creates and starts a progress window.
    /// </summary>
    /// <param name="workingContext">The working context.</param>
    /// <returns>The created and (already) started progress window.</returns>
    private static ProgressWindow CreateStartedProgessWindow(IWorkingContext workingContext)
    {
      // It cannot be cancelled mid-import, shows no fixed progress range, and suppresses its own
      // success message.
      var result = new ProgressWindow(GetFeedbackService(workingContext))
      {
        Caption = Resources.ImportLibrary_ProgressCaption,
        ProgressCoreText = Resources.Menu_ImportDcbLibrary,
        Interruptible = false,
        IsFinite = false,
        ProgressText = Resources.ImportLibrary_ProgressText,
        SuccessMessageDisplayed = false
      };

      // This starts the window immediately. Ending it is the caller's responsibility.
      result.StartProgress();
      return result;
    }

    /// <summary>
    /// Creates GUID for dcb library type object in orientation to the
    /// library name. With this no conflict checked types can be shipped.
    /// This object is sharable between libraries with the same library name.
    /// </summary>
    /// <param name="libName">The library name.</param>
    /// <returns>The created GUID</returns>
    internal static Guid CreateGuidForDcbLibraryTypeObject(string libName)
    {
      return IdGeneratorForDcbEntities.CreateGuidForDcbLibraryTypeObject(libName);
    }

    /// <summary>
    /// Creates GUID for dcb library type object in orientation to the
    /// library description.With this no conflict checked types can be shipped.
    /// This object is sharable between libraries with the same library name,
    /// because library name is an attribute of the description
    /// </summary>
    /// <param name="oaDescriptor">The library description.</param>
    /// <returns>The created GUID</returns>
    internal static Guid CreateGuidForDcbLibraryTypeObject(DccOaApplicationDescriptor oaDescriptor)
    {
      return IdGeneratorForDcbEntities.CreateGuidForDcbLibraryTypeObject(oaDescriptor);
    }

    /// <summary>
    /// Creates GUID for dcb library version object in orientation to the
    /// library description.With this no conflict checked types can be shipped.
    /// This object is unique.
    /// </summary>
    /// <param name="oaApplicationDescriptor">The library description.</param>
    /// <returns>The created GUID</returns>
    internal static Guid CreateGuidForDcbLibraryVersionObject(DccOaApplicationDescriptor oaApplicationDescriptor)
    {
      return IdGeneratorForDcbEntities.CreateGuidForDcbLibraryVersionObject(oaApplicationDescriptor);
    }

    /// <summary>
    /// Creates GUID for dcb library block type object in orientation to the
    /// library description and to the block name. With this no conflict checked types can be shipped.
    /// This object is sharable between libraries with the same library name.
    /// </summary>
    /// <param name="oaApplicationDescriptor">The library description.</param>
    /// <param name="dcbBlockTypeName">The block name</param>
    /// <returns>The created GUID</returns>
    internal static Guid CreateGuidForBlockTypeObject(DccOaApplicationDescriptor oaApplicationDescriptor, string dcbBlockTypeName)
    {
      return IdGeneratorForDcbEntities.CreateGuidForBlockTypeObject(oaApplicationDescriptor, dcbBlockTypeName);
    }

    /// <summary>
    /// Creates GUID for dcb library block VERSION object in orientation to the
    /// library description and to the block name. With this no conflict checked types can be shipped.
    /// This object is sharable between libraries with the same library name.
    /// </summary>
    /// <param name="oaApplicationDescriptor">The library description.</param>
    /// <param name="dcbBlockTypeName">The block name</param>
    /// <returns>The created GUID</returns>
    internal static Guid CreateGuidForBlockVersionObject(DccOaApplicationDescriptor oaApplicationDescriptor, string dcbBlockTypeName)
    {
      return IdGeneratorForDcbEntities.CreateGuidForBlockVersionObject(oaApplicationDescriptor, dcbBlockTypeName);
    }
  }
}
