namespace Siemens.Welrator.Testsuite.Base.CoreStorage.CommandHandler
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Siemens.Automation.Basics;
  using Siemens.Automation.Basics.Browsing;
  using Siemens.Automation.CommonServices;
  using Siemens.Automation.CommonServices.ReleaseManagement;
  using Siemens.Automation.DomainModel;
  using Siemens.Automation.DomainServices.FolderService;
  using Siemens.Automation.ObjectFrame;
  using Siemens.Automation.ObjectFrame.Extensions;
  using Siemens.Welrator.Testsuite.Base.CoreStorage.Data;
  using Siemens.Welrator.Testsuite.Common.Entity;
  using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
  using Siemens.Welrator.Testsuite.Common.Resources.Constants;
  using Siemens.Welrator.Testsuite.Model;

  /// <summary>
  ///     Create core objects provider command.
  /// </summary>
  class CreateCO : BaseCommandHandler
  {
    #region Implementation of ICommandTarget

    /// <summary>
    ///     Gets a value indicating whether the command is executable with the
    ///     specified parameters. The method checks if the command execution operation
    ///     is relevant in the current context given by the command parameters.
    /// </summary>
    /// <param name="command">Command to check.</param>
    /// <returns>
    ///     true if the command is relevant in the current context.
    ///     false if the command is not relevant in the current context.
    /// </returns>
    protected override bool OnIsResponsible(ICommand command)
    {
      if(command == null)
        throw new ArgumentNullException("command"); //$NON-NLS-1$

      // Create and Paste share this handler. The dispatcher checks this method as well as its own
      // table, so a new command id must be accepted here too.
      return (command.CommandID == "Testsuite.Create" || //$NON-NLS-1$
              command.CommandID == "Testsuite.Paste"); //$NON-NLS-1$
    }

    /// <summary>
    ///     Updates the command user interface elements from within the method.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <param name="updateUi">Command UI update instance.</param>
    /// <returns>
    ///     Always true.
    /// </returns>
    protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
    {
      if(command == null)
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      if(updateUi == null)
        throw new ArgumentNullException("updateUi"); //$NON-NLS-1$
      updateUi.Enabled = this.OnIsResponsible(command);
      return true;
    }

    /// <summary>
    ///     Executes the command options: Create TestSuite objects.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <returns>Command result data.</returns>
    protected override CommandResult OnExecute(ICommand command)
    {
      if(command == null)
      {
        throw new ArgumentNullException("command"); //$NON-NLS-1$
      }

      // At least one command object is required, but only the first is used, as the parent for
      // every created object.
      if(command.CommandObjects == null || command.CommandObjects.Count < 1)
      {
        throw new ArgumentException("CommandObjects are invalid"); //$NON-NLS-1$
      }
      if(command.Arguments == null)
      {
        throw new ArgumentException("Arguments are invalid"); //$NON-NLS-1$
      }

      // Get parent cb folder name
      ICoreObject parentCoreObject = (ICoreObject)command.CommandObjects[0];
      // The ApplicationContext argument must be present. Unknown context names map to an empty
      // folder name.
      string applicationContent = this.GetCoreFolderName(command.Arguments["ApplicationContext"].ToString()); //$NON-NLS-1$

      // The category folder step runs only when the parent is not already that folder and a
      // non-empty CreateCoreFolder argument is given. Otherwise objects are created directly under
      // the parent.
      if (!parentCoreObject.GetAttributeSet<ICoreAttributes>().Subtype.Equals(applicationContent, StringComparison.InvariantCultureIgnoreCase) &&
          command.Arguments.AllKeys.Contains("CreateCoreFolder") && !string.IsNullOrEmpty(command.Arguments["CreateCoreFolder"].ToString())) //$NON-NLS-1$
      {
        bool isExists = false;
        // An existing child folder of the matching subtype is reused; the first match wins and no
        // new folder is created.
        foreach (ICoreObject linkedObject in parentCoreObject.GetLinkedObjects(ProjectData.Folders))
        {
          if (linkedObject.GetAttributeSet<ICoreAttributes>().Subtype.Equals(applicationContent, StringComparison.InvariantCultureIgnoreCase))
          {
            parentCoreObject = linkedObject;
            isExists = true;
            break;
          }
        }

        IFolderService folderService = (IFolderService)command.WorkingContext.DlcManager.Load("Siemens.Automation.DomainServices.FolderService"); //$NON-NLS-1$
        var coreFolderIds = folderService.FolderServiceMeta.CoreFolders.Identify(command.Arguments["CreateCoreFolder"].ToString()); //$NON-NLS-1$
        // If the folder id is not identified or has no metadata, the parent stays as it is, either
        // the original object or the reused folder.
        if(coreFolderIds != null)
        {
          var coreFolderMeta = folderService.FolderServiceMeta.CoreFolders[coreFolderIds];
          if (coreFolderMeta.Length != 0 && !isExists)
          {
            // The new folder replaces the parent, so the test objects are created inside it.
            parentCoreObject = folderService.CreateFolder(parentCoreObject, coreFolderMeta[0]);
            // The new folder's children are fetched through the project navigator browser; the
            // returned children are not used here.
            var genericBrowser = command.WorkingContext.DlcResolver.Get<IGenericBrowser>();
            genericBrowser.InitBrowser("ProjectNavigator");
            genericBrowser.GetChildren((IBrowsable)parentCoreObject);
          }
        }
      }

      // Null means no ObjectParams list was supplied and ends with Fail before any scope is set.
      // An empty list also ends with Fail, returned together with the empty collection.
      List<ICoreObject> testsuiteObjectCollection = this.CreateTestsuiteObject(command, parentCoreObject);
      if(testsuiteObjectCollection == null)
      {
        return new CommandResult(CommandReturnCodes.Fail);
      }
      // Scope links are added only after all objects exist. Object i is linked using scope entry
      // i, so both lists must keep the ObjectParams order.
      this.InitializeScopeInformation(command, testsuiteObjectCollection);
      return new CommandResult(
                                testsuiteObjectCollection.Count == 0
                                  ? CommandReturnCodes.Fail
                                  : CommandReturnCodes.Success, testsuiteObjectCollection);
    }

    /// <summary>
    /// Gets the parameters for the command undo operation.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <param name="simpleDescription">Undo stack simple description .</param>
    /// <param name="detailedDescription">Undo stack detailed description </param>
    /// <param name="tooltipText">Undo stack tool tip description.</param>
    protected override void OnGetDescription(ICommand command, out MultiLanguageString simpleDescription, out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
    {
      if (command == null)
        throw new ArgumentNullException("command"); //$NON-NLS-1$

      MultiLanguageString multiLanguageString = new MultiLanguageString(string.Empty);
      UndoDescription undoDescription = (UndoDescription) command.Arguments["UndoDescription"]; //$NON-NLS-1$

      // A description is built only when the result carries the object list; otherwise all three
      // texts stay empty.
      if (command.CommandResult.ReturnValue is List<ICoreObject> testsuiteObjectCollection)
      {
        switch (command.CommandID)
        {
          case "Testsuite.Create": //$NON-NLS-1$
            multiLanguageString = new MultiLanguageString(undoDescription.ResourceId, undoDescription.ResourceAssembly,
                                                   undoDescription.TypeName, testsuiteObjectCollection[0].GetName());
            break;
          case "Testsuite.Paste": //$NON-NLS-1$
            // A null SupportedValues is replaced by an empty array and written back into the
            // UndoDescription argument itself.
            multiLanguageString = new MultiLanguageString(undoDescription.ResourceId, undoDescription.ResourceAssembly,
                                                   undoDescription.TypeName, undoDescription.SupportedValues = (object[])undoDescription.SupportedValues ?? new object[0]);
            break;
        }
      }
      simpleDescription = detailedDescription = tooltipText = multiLanguageString;
    }

    /// <summary>
    /// Gets the undo behavior for the command.
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <returns>
    /// Undo stack behavior.
    /// </returns>
    protected override TargetUndoBehavior OnGetUndoBehavior(ICommand command)
    {
      if(command == null)
        throw new ArgumentNullException("command"); //$NON-NLS-1$

      return TargetUndoBehavior.AttributeChange;
    }

    /// <summary>
    ///   This Method creates Testsuite Objects
    /// </summary>
    /// <param name="command">Command whose arguments would be used for creation of objects</param>
    /// <param name="parentCoreObject">Core Object in which to create testsuiteObject</param>
    /// <returns>List of returned objects</returns>
    private List<ICoreObject> CreateTestsuiteObject(ICommand command, ICoreObject parentCoreObject)
    {
      List<ICoreObject> testsuiteObjectsList = new List<ICoreObject>();
      List<ICreateParams> objectParams = null; 
      // A missing key or a null value both lead to null, which OnExecute reports as Fail.
      if (command.Arguments.AllKeys.Contains("ObjectParams"))//$NON-NLS-1$
      {
        objectParams = (List<ICreateParams>)command.Arguments["ObjectParams"]; //$NON-NLS-1$
      }
      if (objectParams == null)
      {
        return null;
      }
      foreach (ICreateParams createParams in objectParams)
      {
        // Each create parameter set yields exactly one object under the same parent, in list
        // order.
        ICoreObject testsuiteObject = TestsuiteData.CreateInstance(parentCoreObject.Context, parentCoreObject, createParams);
        IPackageContainerService packageContainerService = testsuiteObject.AccessService<IWorkingContextProvider>().WorkingContext.DlcResolver.Get<IPackageContainerService>();
        IPackageContainerSupport packageContainerSupport = testsuiteObject.AccessService<IPackageContainerSupport>();
        // Every created object gets the same optional package container added.
        IPackageContainer packageContainer = packageContainerService.GetPackageContainer("Siemens.Welrator.Testsuite.Optional", new PackageVersion("2.0.0.0.0")); //$NON-NLS-1$ //$NON-NLS-2$
        packageContainerSupport.Add(packageContainer);
        testsuiteObjectsList.Add(testsuiteObject);
      }
      return testsuiteObjectsList;
    }
    /// <summary>
    /// used to create the relation between the slave and the scope objects
    /// </summary>
    /// <param name="command">Command instance executed.</param>
    /// <param name="testsuiteObjects">slave which has been created</param>
    private void InitializeScopeInformation(ICommand command, List<ICoreObject> testsuiteObjects)
    {
      // Each missing or empty argument below ends scope setup silently. The objects then stay
      // created without scope links.
      if(command.Arguments.AllKeys.Contains("ApplicationContext") == false) //$NON-NLS-1$
        return;

      var argAppContext = command.Arguments["ApplicationContext"] as string; //$NON-NLS-1$
      if (string.IsNullOrEmpty(argAppContext))
        return;

      // Enum.Parse is case-sensitive here and throws for a name that is not an ApplicationContext
      // member.
      ApplicationContext applicationContext = (ApplicationContext)Enum.Parse(typeof(ApplicationContext), argAppContext);

      if(command.Arguments.AllKeys.Contains("Scope") == false) //$NON-NLS-1$
        return;

      List<List<object>> multipleScope = (List<List<object>>)command.Arguments["Scope"]; //$NON-NLS-1$
      if (multipleScope == null)
        return;

      // Only Styleguide and Applicationtest get scope links; any other context, such as
      // Systemtest, gets none.
      switch(applicationContext)
      {
        case ApplicationContext.Styleguide:
          this.SetScopeForStyleguide(multipleScope, testsuiteObjects);
          break;
        case ApplicationContext.Applicationtest:
          this.SetScopeForApplicationTest(multipleScope, testsuiteObjects);
          break;
      }
    }

    /// <summary>
    /// sets the scope for style guide objects
    /// </summary>
    /// <param name="multipleScope">list containing testsuite objects or project data as the scope</param>
    /// <param name="testsuiteObjects">list of testsuite object which will be created as the slave object</param>
    private void SetScopeForStyleguide(List<List<object>> multipleScope, List<ICoreObject> testsuiteObjects)
    {
      // The scope list must hold at least as many entries as there are objects, or indexing
      // throws. Deleted scope objects are skipped.
      for (var index = 0; index < testsuiteObjects.Count; index++)
      {
        if (multipleScope != null && multipleScope.Count > 0)
        {
          foreach (ICoreObject scopeObject in multipleScope[index].Cast<ICoreObject>().ToArray())
          {
            if (scopeObject.IsDeleted)
              continue;
            testsuiteObjects[index].AddLink(TestsuiteData.ExecutionScopeRelation, scopeObject);
          }
        }
        else
        {
          // With no scope given, each object is linked to its enclosing ProjectData instead. The
          // walk relies on such an ancestor existing.
          var coreObj = testsuiteObjects[index].GetParent();
          while(coreObj.GetObjectType().FullName != "Siemens.Automation.DomainModel.ProjectData") {//$NON-NLS-1$
            coreObj = coreObj.GetParent();
          }
          testsuiteObjects[index].AddLink(TestsuiteData.ExecutionScopeRelation, coreObj);
        }
      }
    }

    /// <summary>
    /// sets the scope for application test objects.
    /// </summary>
    /// <param name="multipleScope">list containing testsuite objects or project data as the scope</param>
    /// <param name="testsuiteObjects">list of testsuite object which will be created as the slave object</param>
    private void SetScopeForApplicationTest(List<List<object>> multipleScope, List<ICoreObject> testsuiteObjects)
    {
      // Unlike the style guide case, an empty scope list leaves objects without any scope link.
      for (var index = 0; index < testsuiteObjects.Count; index++)
      {
        if (multipleScope == null || multipleScope.Count <= 0)
          continue;
        foreach (ICoreObject scopeObject in multipleScope[index].Cast<ICoreObject>().ToArray())
        {
          // A null entry ends linking for this object, so entries after it are ignored; deleted
          // objects are only skipped.
          if (scopeObject == null)
          {
            break;
          }
          if (scopeObject.IsDeleted)
            continue;
          testsuiteObjects[index].AddLink(TestsuiteData.ExecutionScopeRelation, scopeObject);
        }
      }
    }

    /// <summary>
    /// Get corresponding core folder name
    /// </summary>
    /// <param name="applicationContent">App context</param>
    /// <returns>Core folder name</returns>
    private string GetCoreFolderName(string applicationContent)
    {
      // The match is exact and case-sensitive against the enum names. Anything else gives an empty
      // name, which OnExecute compares against the parent subtype.
      if(applicationContent.Equals(ApplicationContext.Applicationtest.ToString()))
      {
        return DefaultValues.ApplicationTest;
      }
      if(applicationContent.Equals(ApplicationContext.Styleguide.ToString()))
      {
        return DefaultValues.StyleGuide;
      }
      if(applicationContent.Equals(ApplicationContext.Systemtest.ToString()))
      {
        return DefaultValues.SystemTest;
      }
      return string.Empty;
    }

    #endregion
  }
}
