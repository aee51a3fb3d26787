namespace Siemens.Welrator.Testsuite.Styleguide.Storage.CoreObjectStorage
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Linq;

	using Siemens.Automation.Basics;
	using Siemens.Automation.Basics.Extensions;
	using Siemens.Automation.CommonServices;
	using Siemens.Automation.DomainModel;
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.Extensions;
	using Siemens.Welrator.Testsuite.Base.DAL.StorageAccess.Internal;
	using Siemens.Welrator.Testsuite.Common.Entity;
	using Siemens.Welrator.Testsuite.Common.Entity.Internal;
	using Siemens.Welrator.Testsuite.Model;
	using Siemens.Welrator.Testsuite.Styleguide.Storage.Data;
	using Siemens.Welrator.Testsuite.Styleguide.Storage.Notification;

	using ApplicationContext = Siemens.Welrator.Testsuite.Common.Resources.Constants.ApplicationContext;
	using CoreBaseScopeStorageData = Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal.IBaseScopeStorageData;
	using CoreIStorageData = Siemens.Welrator.Testsuite.Base.CoreStorage.Data.Internal.IStorageData;

	/// <summary>
	/// CoreStorageAccess that contains logic for CRUD; Fetch used by store data
	/// </summary>
	internal class CoreStorageAccess : IStorageAccess
	{
		#region Fields
		/// <summary>
		/// List to maintain Core Handlers
		/// </summary>
		readonly Dictionary<ICoreObject, UndoRedoHandler> m_CoreObjectNotifications;

		/// <summary>
		/// Id of the styleguide instance
		/// </summary>
		readonly string m_InstanceId;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreStorageAccess"/> class.
		/// </summary>
		/// <param name="instanceId">
		/// Id of the styleguide instance
		/// </param>
		internal CoreStorageAccess(string instanceId)
		{
			// An empty id also throws. The id is passed to every UndoRedoHandler this instance
			// creates.
			if (string.IsNullOrEmpty(instanceId))
			{
				throw new ArgumentNullException("instanceId");
			}

			m_InstanceId = instanceId;
			m_CoreObjectNotifications = new Dictionary<ICoreObject, UndoRedoHandler>();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Adds new core objects
		/// </summary>
		/// <param name="parent">Core wrapper of parent core object</param>
		/// <param name="informationList">Information containing data of the new core objects</param>
		/// <returns>Added core objects wrapped in storage data</returns>
		public List<CoreIStorageData> AddNewObjects(IPlatformWrapper parent, List<TestsuiteInformation> informationList)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (informationList == null)
			{
				throw new ArgumentNullException("informationList");
			}

			List<ICreateParams> createParamsList = new List<ICreateParams>();
			// Undo text, command id and CreateCoreFolder are taken from the first entry only, and
			// all entries go into one command with that undo description. An empty list throws
			// ArgumentOutOfRangeException here.
			UndoDescription undoDescription = informationList[0].UndoDescription;
			string commandId = informationList[0].CommandId;
			List<List<object>> multipleScopesList = new List<List<object>>();
			ValidateUndoDescription(undoDescription);
			foreach (TestsuiteInformation information in informationList)
			{
				ICreateParams param = GenerateParams(information.Data);
				createParamsList.Add(param);
				// Entries without a Scope key add nothing, so this list can be shorter than
				// createParamsList.
				if (information.Data.ContainsKey("Scope"))
				{
					multipleScopesList.Add((List<object>)information.Data["Scope"]);
				}
			}

			ICoreObject coreObject = (ICoreObject)parent.PlatformObject;
			IDlcManager dlcManager = this.GetDlcManager(coreObject);
			ICommandProcessor commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
			ICommandTarget commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

			ICommand addCmd = commandProcessor.CreateCommand(commandId, new List<ICoreObject> { coreObject }, new NameObjectCollection() { { "ObjectParams", createParamsList }, { "RequiresInputValidation", false }, { "UndoDescription", undoDescription }, { "ApplicationContext", ApplicationContext.UI_COMMAND.ToString() }, { "Scope", multipleScopesList }, { "CreateCoreFolder", informationList[0].Data.ContainsKey("CreateCoreFolder") ? informationList[0].Data["CreateCoreFolder"] : string.Empty } }, commandTarget);

			CommandResult result = commandProcessor.Execute(addCmd).CommandResult;
			// On failure an empty list is returned, and nothing is registered for notifications.
			if (result.ReturnCode != CommandReturnCodes.SUCCESS)
			{
				return new List<CoreIStorageData>();
			}

			foreach (ICoreObject item in (List<ICoreObject>)result.ReturnValue)
			{
				RegisterForNotifications(item);
			}

			return ConvertUtility.ConvertCoreObjectToStorageData((List<ICoreObject>)result.ReturnValue);
		}

		/// <summary>
		/// Adds new core objects
		/// </summary>
		/// <param name="parent">Core wrapper of parent core object</param>
		/// <param name="informationList">Information containing data of the new core objects</param>
		/// <returns>Added core objects wrapped in storage data</returns>
		public List<CoreIStorageData> AddNewObjectsWithCoreObject(IPlatformWrapper parent, List<TestsuiteInformation> informationList)
		{
			if (parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			if (informationList == null)
			{
				throw new ArgumentNullException("informationList");
			}

			List<ICreateParams> createParamsList = new List<ICreateParams>();
			UndoDescription undoDescription = informationList[0].UndoDescription;
			string commandId = informationList[0].CommandId;
			List<List<object>> multipleScopesList = new List<List<object>>();
			ValidateUndoDescription(undoDescription);
			foreach (TestsuiteInformation information in informationList)
			{
				// Each entry must carry the source object under CoreObjectData and the new name
				// under Name. The copy takes the given name, not the source's.
				ICoreObject coreObject = (ICoreObject)information.Data["CoreObjectData"];
				createParamsList.Add(this.GenerateParamFromCoreObjects(coreObject, information.Data["Name"].ToString()));
				SetScopeDataIfRequired(information, coreObject, multipleScopesList);
			}

			ICoreObject parentCoreObject = (ICoreObject)parent.PlatformObject;
			IDlcManager dlcManager = this.GetDlcManager(parentCoreObject);
			ICommandProcessor commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
			ICommandTarget commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

			ICommand addCmd = commandProcessor.CreateCommand(commandId, new List<ICoreObject> { parentCoreObject }, new NameObjectCollection() { { "ObjectParams", createParamsList }, { "RequiresInputValidation", false }, { "UndoDescription", undoDescription }, { "ApplicationContext", ApplicationContext.UI_COMMAND.ToString() }, { "Scope", multipleScopesList }, { "CreateCoreFolder", informationList[0].Data.ContainsKey("CreateCoreFolder") ? informationList[0].Data["CreateCoreFolder"] : string.Empty } }, commandTarget);

			CommandResult result = commandProcessor.Execute(addCmd).CommandResult;
			if (result.ReturnCode != CommandReturnCodes.SUCCESS)
			{
				return new List<CoreIStorageData>();
			}

			foreach (ICoreObject item in (List<ICoreObject>)result.ReturnValue)
			{
				RegisterForNotifications(item);
			}

			return ConvertUtility.ConvertCoreObjectToStorageData((List<ICoreObject>)result.ReturnValue);
		}

		/// <summary>
		/// Deletes core objects
		/// </summary>
		/// <param name="platformWrapper">Core wrapper of the parent core object</param>
		/// <param name="informationList">Information data containing core objects to be deleted</param>
		/// <returns>True if data is successfully deleted, otherwise False</returns>
		public bool Delete(IPlatformWrapper platformWrapper, List<TestsuiteInformation> informationList)
		{
			if (platformWrapper == null)
			{
				throw new ArgumentNullException("platformWrapper");
			}

			if (informationList == null)
			{
				throw new ArgumentNullException("informationList");
			}

			UndoDescription undoDescription = informationList[0].UndoDescription;
			string commandId = informationList[0].CommandId;
			ValidateUndoDescription(undoDescription);
			ICoreObject coreObject = (ICoreObject)platformWrapper.PlatformObject;
			IDlcManager dlcManager = this.GetDlcManager(coreObject);
			ICommandProcessor commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
			ICommandTarget commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");
			List<ICoreObject> objectsToDelete = new List<ICoreObject>();

			foreach (TestsuiteInformation information in informationList)
			{
				objectsToDelete.Add((ICoreObject)this.GetCoreObject(information.Id, platformWrapper));
			}

			// All targets are deleted by a single command; the result is true only for SUCCESS.
			ICommand subNodeDeletecmd = commandProcessor.CreateCommand(commandId, objectsToDelete, new NameObjectCollection() { { "RequiresInputValidation", false }, { "UndoDescription", undoDescription } }, commandTarget);

			CommandResult result = commandProcessor.Execute(subNodeDeletecmd).CommandResult;
			return result.ReturnCode == CommandReturnCodes.SUCCESS;
		}

		/// <summary>
		/// Update core object
		/// </summary>
		/// <param name="id">Id of the core object to be updated</param>
		/// <param name="information">Information which contains new data</param>
		/// <param name="platformWrapper">Core wrapper of the core object which is to be updated</param>
		/// <returns>Updated data</returns>
		public CoreIStorageData UpdateWithCoreObject(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper)
		{
			if (platformWrapper == null)
			{
				throw new ArgumentNullException("platformWrapper");
			}

			if (information == null)
			{
				throw new ArgumentNullException("information");
			}

			// Empty Data is rejected because the method reads CoreObjectData from it.
			if (information.Data.Count == 0)
			{
				throw new ArgumentException("Input parameter information Data is empty");
			}

			List<TestsuiteExpandoInformation> updateInfoExpandoList = new List<TestsuiteExpandoInformation>();
			TestsuiteExpandoInformation rulesInformation = new TestsuiteExpandoInformation();
			TestsuiteExpandoInformation metaInfoInfo = new TestsuiteExpandoInformation();
			ValidateUndoDescription(information.UndoDescription);
			ICoreObject coreObject = (ICoreObject)this.GetCoreObject(id, platformWrapper);
			ICoreObject updatedCoreObject = (ICoreObject)information.Data["CoreObjectData"];
			// Read here, before Data is cleared, since CoreObjectData is one of the entries that
			// the clear removes.
			IGenericAttributeSet genericAttributeSet = (IGenericAttributeSet)updatedCoreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
			information.Data.Clear();

			information.Data["Name"] = CoreObjectExtensions.GetName(updatedCoreObject);
			information.Data["Scope"] = new List<object>();
			rulesInformation.PropertyName = "Rules";
			rulesInformation.PropertyValue = genericAttributeSet.GetAttribute("Rules");
			updateInfoExpandoList.Add(rulesInformation);

			metaInfoInfo.PropertyName = "MetaInfo";
			metaInfoInfo.PropertyValue = genericAttributeSet.GetAttribute("MetaInfo");
			updateInfoExpandoList.Add(metaInfoInfo);
			information.Data.Add("Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes", updateInfoExpandoList);

			IDlcManager dlcManager = this.GetDlcManager(coreObject);
			ICommandProcessor commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
			ICommandTarget commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

			// Data["Scope"] was just set to an empty list, so CreateScopeCommand fills it with the
			// enclosing project. This update therefore always resets the execution scope to the
			// whole project. The caller's Data now holds only Name, Scope and the expando list.
			ICommand updateCmd = this.CreateScopeCommand(information, coreObject, commandProcessor, commandTarget);

			CommandResult result = commandProcessor.Execute(updateCmd).CommandResult;
			if (result.ReturnCode != CommandReturnCodes.SUCCESS)
			{
				// Null signals that the command did not return SUCCESS.
				return null;
			}

			return ConvertUtility.ConvertCoreObjectToStorageData(coreObject);
		}

		/// <summary>
		/// Generate Scope StorageData of a core object
		/// </summary>
		/// <param name="information">Information data of a core object</param>
		/// <param name="rulesetCoreWrapper">Core Wrapper for a ruleset or a test case</param>
		/// <returns>Returns Scope StorageData</returns>
		public List<CoreBaseScopeStorageData> GenerateScopeStorageData(TestsuiteInformation information, IPlatformWrapper rulesetCoreWrapper)
		{
			if (rulesetCoreWrapper == null)
			{
				throw new ArgumentNullException("rulesetCoreWrapper");
			}

			if (information == null)
			{
				throw new ArgumentNullException("information");
			}

			// get the ruleset from the rulset core wrapper
			ICoreObject rulesetData = (ICoreObject)this.GetCoreObject(information.Id, rulesetCoreWrapper);

			// get the existing scope
			ICoreObjectCollection executionScopes = rulesetData.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation);

			ICoreObject parentCoreObject = rulesetData.GetParent();

			// while pasting one check if any scope is selected or not ,if not take the project as scope
			if (executionScopes.Count == 0)
			{
				// Walks up the parent chain to the ProjectData object, which is the default scope
				// when none is linked. The type is matched by its full name.
				while (parentCoreObject.GetObjectType().FullName != "Siemens.Automation.DomainModel.ProjectData")
				{
					parentCoreObject = parentCoreObject.GetParent();
				}

				// The project-scope command is issued only when the caller put a Scope key in
				// Data. Otherwise an object without linked scopes returns an empty list. The
				// caller's Data["Scope"] is overwritten here.
				if (information.Data.ContainsKey("Scope"))
				{
					ICoreObject coreObject = (ICoreObject)this.GetCoreObject(information.Id, rulesetCoreWrapper);
					information.Data["Scope"] = new List<object> { parentCoreObject };
					IDlcManager dlcManager = this.GetDlcManager(coreObject);
					ICommandProcessor commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
					ICommandTarget commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

					ICommand command = commandProcessor.CreateCommand(information.CommandId, new List<ICoreObject> { coreObject }, new NameObjectCollection() { { "UpdateInformation", information }, { "UndoDescription", information.UndoDescription } }, commandTarget);
					commandProcessor.Execute(command);
				}
			}

			List<CoreBaseScopeStorageData> scopeStorageDataList = new List<CoreBaseScopeStorageData>();

			// Links are read again instead of reusing executionScopes, so a project scope set by
			// the command above appears in the result.
			foreach (ICoreObject scopeData in rulesetData.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation))
			{
				ScopeStorageData storageData = new ScopeStorageData(scopeData.Id.ToString(), scopeData.GetName(), scopeData, rulesetData.Id.ToString());
				scopeStorageDataList.Add(storageData);
			}

			return scopeStorageDataList;
		}

		/// <summary>
		/// Gets core object at the current level
		/// </summary>
		/// <param name="parentWrapper">Core Wrapper of the parent</param>
		/// <returns>core objects at current level</returns>
		public List<CoreIStorageData> Get(IPlatformWrapper parentWrapper)
		{
			// The children are copied to an array, and each is registered for undo/redo
			// notifications before conversion.
			ICoreObject[] result = this.GetChildern(parentWrapper).ToArray();
			foreach (ICoreObject child in result)
			{
				RegisterForNotifications(child);
			}

			return ConvertUtility.ConvertCoreObjectToStorageData(new List<ICoreObject>(result));
		}

		/// <summary>
		/// Updates the core blob
		/// </summary>
		/// <param name="id">id of the core object which needs to be updated</param>
		/// <param name="information">Data update the core object with</param>
		/// <param name="platformWrapper">The platform wrapper of the core Object</param>
		/// <returns>True if succeeded, else false</returns>
		public bool Update(string id, TestsuiteInformation information, IPlatformWrapper platformWrapper)
		{
			if (platformWrapper == null)
			{
				throw new ArgumentNullException("platformWrapper");
			}

			if (information == null)
			{
				throw new ArgumentNullException("information");
			}

			List<TestsuiteExpandoInformation> updateInfoExpandoList = new List<TestsuiteExpandoInformation>();
			TestsuiteExpandoInformation rulesInformation = new TestsuiteExpandoInformation();
			TestsuiteExpandoInformation metaInfoInfo = new TestsuiteExpandoInformation();
			ValidateUndoDescription(information.UndoDescription);
			// Rules and MetaInfo are moved out of Data into one expando list stored under the
			// attribute-set key. Rules become a blob, while MetaInfo must be a string or the cast
			// throws.
			if (information.Data.ContainsKey("Rules"))
			{
				rulesInformation.PropertyName = "Rules";
				rulesInformation.PropertyValue = GenerateCoreBlobData(information.Data["Rules"] as XElement);
				updateInfoExpandoList.Add(rulesInformation);
				information.Data.Remove("Rules");
			}

			if (information.Data.ContainsKey("MetaInfo"))
			{
				metaInfoInfo.PropertyName = "MetaInfo";
				metaInfoInfo.PropertyValue = (string)information.Data["MetaInfo"];
				updateInfoExpandoList.Add(metaInfoInfo);
				information.Data.Remove("MetaInfo");
			}

			information.Data.Add("Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes", updateInfoExpandoList);
			ICoreObject coreObject = (ICoreObject)this.GetCoreObject(id, platformWrapper);
			IDlcManager dlcManager = this.GetDlcManager(coreObject);
			ICommandProcessor commandProcessor = (ICommandProcessor)dlcManager.Load("Siemens.Automation.CommonServices.CommandProcessor");
			ICommand command;
			ICommandTarget commandTarget = (ICommandTarget)dlcManager.Load("Common.CoreObject.Operation");

			// A Scope key selects the scope command, which also defaults an empty scope to the
			// project. Otherwise the rule update command runs with input validation turned off.
			if (information.Data.ContainsKey("Scope"))
			{
				command = this.CreateScopeCommand(information, coreObject, commandProcessor, commandTarget);
			}
			else
			{
				command = this.CreateAndUpdateRuleCommand(information, coreObject, commandProcessor, commandTarget);
			}

			return commandProcessor.Execute(command).CommandResult.ReturnCode == CommandReturnCodes.SUCCESS;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Gets the dlc manager
		/// </summary>
		/// <param name="coreObject">The core object</param>
		/// <returns>The dlcmanager</returns>
		private IDlcManager GetDlcManager(ICoreObject coreObject)
		{
			// The DLC manager comes from the given object's working context, so the command
			// processor and target are loaded from that context.
			return coreObject.GetService<IWorkingContextProvider>().WorkingContext.DlcManager;
		}

		/// <summary>
		/// Creates the scope command
		/// </summary>
		/// <param name="information">The Information Data given by user for addition of scop data</param>
		/// <param name="coreObject">The  spread core object</param>
		/// <param name="commandProcessor">The command processor </param>
		/// <param name="commandTarget">The command target </param>
		/// <returns>The create scope command </returns>
		private ICommand CreateScopeCommand(TestsuiteInformation information, ICoreObject coreObject, ICommandProcessor commandProcessor, ICommandTarget commandTarget)
		{
			// A null Scope value is treated like an empty list. An empty list becomes a single
			// entry holding the enclosing project and is written back into Data before the command
			// is built.
			List<object> objList = (List<object>)information.Data["Scope"] ?? new List<object>();
			if (objList.Count == 0)
			{
				ICoreObject parentCoreObject = coreObject.GetParent();
				while (parentCoreObject.GetObjectType().FullName != "Siemens.Automation.DomainModel.ProjectData")
				{
					parentCoreObject = parentCoreObject.GetParent();
				}

				objList.Add(parentCoreObject);
				information.Data["Scope"] = objList;
			}

			ICommand updateScopeCommand = commandProcessor.CreateCommand(information.CommandId, new List<ICoreObject> { coreObject }, new NameObjectCollection() { { "UpdateInformation", information }, { "UndoDescription", information.UndoDescription } }, commandTarget);

			return updateScopeCommand;
		}

		/// <summary>
		/// Creates the rule command
		/// </summary>
		/// <param name="information">The information </param>
		/// <param name="coreObject">The core object</param>
		/// <param name="commandProcessor">The command processor</param>
		/// <param name="commandTarget">The command target</param>
		/// <returns>The update rule command </returns>
		private ICommand CreateAndUpdateRuleCommand(TestsuiteInformation information, ICoreObject coreObject, ICommandProcessor commandProcessor, ICommandTarget commandTarget)
		{
			ICommand updateRuleCommand = commandProcessor.CreateCommand(information.CommandId, new List<ICoreObject> { coreObject }, new NameObjectCollection() { { "RequiresInputValidation", false }, { "UpdateInformation", information }, { "UndoDescription", information.UndoDescription } }, commandTarget);

			return updateRuleCommand;
		}

		/// <summary>
		/// Genertaes the CreateParams from attribute value pair
		/// </summary>
		/// <param name="attributeObjects">ATtribut value pair</param>
		/// <returns>Createparams</returns>
		private ICreateParams GenerateParams(Dictionary<string, object> attributeObjects)
		{
			// Name, Subtype, Rules, ApplicationInternalInfo and MetaInfo must all be present, or
			// KeyNotFoundException is thrown. A Rules value that is not an XElement yields an
			// empty Ruleset blob.
			return new CreateParams
			{
				Initializer = new Dictionary<string, IDictionary<string, object>>
				{
					{ 
						"Siemens.Automation.ObjectFrame.ICoreAttributes",
						new Dictionary<string, object>
						{
							{ "Name", attributeObjects["Name"] },
							{ "Subtype", attributeObjects["Subtype"] }
						}
					},
					{ 
						"Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes",
						new Dictionary<string, object>
						{
							{ "Rules", this.GenerateCoreBlobData(attributeObjects["Rules"] as XElement) },
							{ "ApplicationInternalInfo", attributeObjects["ApplicationInternalInfo"] },
							{ "MetaInfo", attributeObjects["MetaInfo"] }
						}
					}
				}
			};
		}

		/// <summary>
		/// Genertaes the CreateParams From CoreObjects Attributes
		/// </summary>
		/// <param name="coreObject">Core object</param>
		/// <param name="name">Name of the core object copied</param>
		/// <returns>Createparams</returns>
		private ICreateParams GenerateParamFromCoreObjects(ICoreObject coreObject, string name)
		{
			// Subtype, Rules, ApplicationInternalInfo and MetaInfo are taken from the source
			// object's attribute sets; only the name comes from the caller.
			ICoreAttributes coreAttributes = coreObject.GetAttributeSet<ICoreAttributes>();
			IGenericAttributeSet genericAttributeSet = (IGenericAttributeSet)coreObject.GetAttributeSet(typeof(ITestsuiteExpandoAttributes));
			return new CreateParams
			{
				Initializer = new Dictionary<string, IDictionary<string, object>>
				{
					{ 
						"Siemens.Automation.ObjectFrame.ICoreAttributes",
						new Dictionary<string, object>
						{
							{ "Name", name },
							{ "Subtype", coreAttributes.Subtype }
						}
					},
					{ 
						"Siemens.Welrator.Testsuite.Model.ITestsuiteExpandoAttributes",
						new Dictionary<string, object>
						{
							{ "Rules", genericAttributeSet.GetAttribute("Rules") },
							{ "ApplicationInternalInfo", genericAttributeSet.GetAttribute("ApplicationInternalInfo") },
							{ "MetaInfo", genericAttributeSet.GetAttribute("MetaInfo")}
						}
					}
				}
			};
		}

		/// <summary>
		/// Gets the linked objects to the rule set core Object
		/// </summary>
		/// <param name="parentWrapper">Core Wrapper of the rule set core objects parent</param>
		/// <returns>Returns linked child objects core objects</returns>
		private ICoreObjectCollection GetChildern(IPlatformWrapper parentWrapper)
		{
			ICoreObject parent = parentWrapper.PlatformObject as ICoreObject;
			if (parent == null)
			{
				throw new ArgumentException("Wrapped object is not a core-object");
			}

			// If the parent is not itself a StyleguideFolder, the first linked folder with that
			// subtype (case-insensitive) replaces it. With no such folder, the parent's own
			// aggregated elements are listed.
			if (!parent.GetAttributeSet<ICoreAttributes>().Subtype.Equals("StyleguideFolder", StringComparison.InvariantCultureIgnoreCase))
			{
				foreach (ICoreObject folder in parent.GetLinkedObjects(ProjectData.Folders))
				{
					if (folder == null)
					{
						throw new NotSupportedException("Folder cannot be null");
					}

					if (folder.GetAttributeSet<ICoreAttributes>().Subtype.Equals("StyleguideFolder", StringComparison.InvariantCultureIgnoreCase))
					{
						parent = folder;
						break;
					}
				}
			}

			return parent.GetLinkedObjects("AggregatedElements", GetLinkedObjectsFlags.DontCheckAggregatedLinks);
		}

		/// <summary>
		/// Generates the core blob data structure for selected element
		/// </summary>
		/// <param name="rulesetElement">The Ruleset Element.</param>
		/// <returns>The core blob data structure</returns>
		private CoreBlob GenerateCoreBlobData(XElement rulesetElement)
		{
			// A missing element is stored as an empty Ruleset root, so the blob always holds an
			// XML document.
			if (rulesetElement == null)
			{
				rulesetElement = new XElement("Ruleset");
			}

			CoreBlob rulesetBlob = new CoreBlob();
			rulesetElement.Save(rulesetBlob.GetStream(BlobMode.ReadWrite, System.IO.FileAccess.Write));
			return rulesetBlob;
		}

		/// <summary>
		/// UnRegisters for notifications.
		/// </summary>
		/// <param name="rulesetCoreObject">The ruleset data.</param>
		private void UnRegisterForNotifications(ICoreObject rulesetCoreObject)
		{
			if (m_CoreObjectNotifications.ContainsKey(rulesetCoreObject))
			{
				m_CoreObjectNotifications[rulesetCoreObject].Dispose();
			}
		}

		/// <summary>
		/// Registers for notifications.
		/// </summary>
		/// <param name="rulesetCoreObject">The ruleset core object.</param>
		private void RegisterForNotifications(ICoreObject rulesetCoreObject)
		{
			// Invalid objects are skipped, and each object gets at most one handler. Repeated Get
			// or add calls therefore do not stack UndoRedoHandlers.
			if (rulesetCoreObject.IsValid && !m_CoreObjectNotifications.ContainsKey(rulesetCoreObject))
			{
				m_CoreObjectNotifications.Add(rulesetCoreObject, new UndoRedoHandler(m_InstanceId, rulesetCoreObject));
			}
		}

		/// <summary>
		/// Gets object specified by id
		/// </summary>
		/// <param name="objectid">unique id of required object</param>
		/// <param name="platformWrapper">Core wrapper of the parent object</param>
		/// <returns>core object with the specified id</returns>
		private object GetCoreObject(string objectid, IPlatformWrapper platformWrapper)
		{
			if (platformWrapper == null)
			{
				throw new ArgumentNullException("platformWrapper");
			}

			// Ids are compared as strings with ordinal equality. Returns null when no child of the
			// resolved folder matches.
			return this.GetChildern(platformWrapper).ToArray().FirstOrDefault(x => x.Id.ToString() == objectid);
		}

		/// <summary>
		/// Validates undo Description
		/// </summary>
		/// <param name="undoDescription">Undo Descriptoin of the operation</param>
		private static void ValidateUndoDescription(UndoDescription undoDescription)
		{
			// Whitespace-only values count as missing because of Trim, and the null-conditional
			// sends null strings to the same check.
			if (string.IsNullOrEmpty(undoDescription.ResourceId?.Trim()))
			{
				throw new ArgumentException("ResourceId is NULL");
			}

			if (string.IsNullOrEmpty(undoDescription.ResourceAssembly?.Trim()))
			{
				throw new ArgumentException("ResourceAssembly is NULL");
			}

			if (string.IsNullOrEmpty(undoDescription.TypeName?.Trim()))
			{
				throw new ArgumentException("TypeName is NULL");
			}
		}

		/// <summary>
		/// Sets the scopeData if scope is allowd
		/// </summary>
		/// <param name="information">The Information </param>
		/// <param name="coreObject">Core Object passed</param>
		/// <param name="multipleTestcaseScope">List containing multiple Test case Scope element</param>
		private static void SetScopeDataIfRequired(TestsuiteInformation information, ICoreObject coreObject, ICollection<List<object>> multipleTestcaseScope)
		{
			// PasteScopeAllowed must be present and boolean, or the lookup or cast throws. Sources
			// without linked scopes add no entry.
			if (!(bool)information.Data["PasteScopeAllowed"])
			{
				return;
			}

			List<object> scopeDataList = coreObject.GetLinkedObjects(TestsuiteData.ExecutionScopeRelation).Cast<object>().ToList();
			if (scopeDataList.Any())
			{
				multipleTestcaseScope.Add(scopeDataList);
			}
		}
		#endregion

		#region Inner methods
		/// <summary>
		/// clears scope handler data
		/// </summary>
		internal void Dispose()
		{
			foreach (ICoreObject key in m_CoreObjectNotifications.Keys)
			{
				this.UnRegisterForNotifications(key);
			}

			// Cleared only after the loop, because removing keys while enumerating Keys would
			// throw InvalidOperationException. For the same reason UnRegisterForNotifications
			// disposes a handler but leaves its entry in place.
			m_CoreObjectNotifications.Clear();
		}
		#endregion
	}
}
