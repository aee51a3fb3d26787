/*
 * Implements the automation object manager and delegate handler interfaces on top of one
 * ProjectManager, which supplies projects, context objects and command processors.
 * PersistentObjectAddress2ObjectHandle decodes a persistent reference, opens or looks up its
 * project, resolves the target object and turns it into a smart pointer through the context
 * objects. Read-write transactions are wrapped in a multi-command. TransactionBegin starts the
 * command and returns a PETransaction, and TransactionCommit and TransactionAbort later map that
 * transaction's ID back to the command to end or abort it. Delegate handles come from a static
 * counter above a fixed base, and several members only report a result code without doing any
 * work.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.PublicCoreModel;
using AIapi = Siemens.AutomationInterface.Logic.Interfaces;

namespace Siemens.Automation.AutomationInterface
{
  internal partial class AutomationObjectManager : AIapi.IAutomationObjectManager, AIapi.IDelegateHandler
  {
    #region declarations / properties

    /// <summary>
    /// This value is added to every delegate handle. GetAutomationObject returns null for any
    /// handle that shares a set bit with it, instead of asking the context objects.
    /// </summary>
    private const long DelegateAddressBase = 0x7000000000000000L;
    /// <summary>
    /// GetAddressType returns this for types that have a registered adapter. It is also stamped on
    /// the placeholder handle for an export object that cannot be found.
    /// </summary>
    private const int AdapterAddressType = 18;

    /// <summary>
    /// Shared by all instances and incremented on every GetDelegateAddress call.
    /// </summary>
    private static int s_NextDelegateAddress;
    private ProjectManager m_ProjectManager;

    public ProjectManager ProjectManager
    {
      get { return m_ProjectManager; }
    }

    #endregion

    #region c'tor

    public AutomationObjectManager()
    {
      // Each manager owns its own ProjectManager, while the delegate counter and the transaction
      // list are static.
      m_ProjectManager = new ProjectManager();
    }

    #endregion

    #region methods

    /// <summary>
    /// Always reports NotSupported and leaves objectHandle and supported untouched.
    /// </summary>
    public AIapi.ResultCode CompleteAddress(AIapi.IAutomationWorkingContext workingContext, ref AIapi.AutomationObjectSmartPointer objectHandle, string typeName, string specializedTypeName, ref bool supported)
    {
      return AIapi.ResultCode.NotSupported;
    }

    /// <summary>
    /// With the counter at 0 the handle is 0x7000000000000000, and the next call gives
    /// 0x7000000000000001. Only Handle is changed.
    /// </summary>
    public AIapi.ResultCode GetDelegateAddress(ref AIapi.AutomationObjectSmartPointer objectHandle)
    {
      objectHandle.Handle = DelegateAddressBase + s_NextDelegateAddress;
      s_NextDelegateAddress++;
      return AIapi.ResultCode.Success;
    }

    /// <summary>
    /// Handles that are not delegate handles are resolved by the project manager's context objects.
    /// </summary>
    public AIapi.IAutomationObject GetAutomationObject(AIapi.IAutomationWorkingContext workingContext, AIapi.AutomationObjectSmartPointer objectHandle)
    {
      if ((objectHandle.Handle & DelegateAddressBase) != 0L)
        return null;

      return m_ProjectManager.ContextObjects.GetAutomationObject(objectHandle);
    }

    public AIapi.IAutomationObjectDelegate GetAutomationObjectDelegate(AIapi.IAutomationWorkingContext workingContext, string typeName, string specializedTypeName)
    {
      // Returns a new delegate on every call; none is cached.
      return new AutomationObjectDelegateBase(typeName, specializedTypeName, this);
    }

    /// <summary>
    /// The handle-based overload always returns null.
    /// </summary>
    public AIapi.IAutomationObjectDelegate GetAutomationObjectDelegate(AIapi.IAutomationWorkingContext workingContext, AIapi.AutomationObjectSmartPointer objectHandle)
    {
      return null;
    }

    public AIapi.ResultCode ImportTermination(AIapi.IAutomationEnvironment environment)
    {
      m_ProjectManager.ContextObjects.ImportTermination(environment.WorkingContext);
      return AIapi.ResultCode.Success;
    }

    /// <summary>
    /// Returns Error in five cases: no object service is available, the reference type is unknown,
    /// a path project cannot be opened, the referenced import object is not a core object, or the
    /// resolved object is neither a core nor a domain object. The working context is handed to
    /// InformationService before anything else.
    /// </summary>
    public AIapi.ResultCode PersistentObjectAddress2ObjectHandle(AIapi.IAutomationWorkingContext workingContext, byte[] persistentObjectAddress, ref AIapi.AutomationObjectSmartPointer objectHandle)
    {
      ProjectManager.ProjectHandle projectHandle;
      object actObject;
      string typeName;
      bool isRootObject;

      ObjectReferenceWrapper wrapper = new ObjectReferenceWrapper();
      InformationService.SetWorkingContext(workingContext);

      AIapi.ServiceProvider serviceProvider = new AIapi.ServiceProvider();
      AIapi.IAutomationObjectService objectService = serviceProvider.GetService(typeof(AIapi.IAutomationObjectService)) as AIapi.IAutomationObjectService;
      if (objectService == null)
        return AIapi.ResultCode.Error;

      ObjectReferenceWrapper.Reference reference = wrapper.GetReference(persistentObjectAddress);

      switch (reference.ReferenceType)
      {
        case ObjectReferenceWrapper.ReferenceType.Path:
        case ObjectReferenceWrapper.ReferenceType.DisplayPathAndObjectId:
        case ObjectReferenceWrapper.ReferenceType.PathAndObjectId:
          // Path references open or create the project and always produce a root pointer, even
          // when an object id selects an object other than the root.
          projectHandle = m_ProjectManager.OpenOrCreateProject(reference.Path, reference.ObjectId);
          if (!projectHandle.Valid)
            return AIapi.ResultCode.Error;

          // The export flag and temp directory are set on the shared context objects before the
          // object is resolved.
          m_ProjectManager.ContextObjects.IsExporting = reference.IsExporting;
          m_ProjectManager.ContextObjects.SetTempDir(reference.TempDir);

          if (!string.IsNullOrEmpty(reference.ObjectId))
            actObject = m_ProjectManager.GetProject(projectHandle).GetObjectFromReference(reference.ObjectId);
          else
            actObject = m_ProjectManager.GetRootObject(projectHandle);
          isRootObject = true;
          break;

        // An export object whose project is unknown is not treated as an error. A warning is
        // logged and the caller gets a handle with the adapter address type and Handle 0.
        case ObjectReferenceWrapper.ReferenceType.SelectedExportObject:
          projectHandle = m_ProjectManager.GetProjectFromObject(reference.ObjectId);
          if (!projectHandle.Valid)
          {
            objectHandle.AddressType = AdapterAddressType;
            objectHandle.Handle = 0L;
            InformationService.LogMessage(objectHandle, InformationService.InformationMessageType.Warning, InformationService.InformationMessageDevice.AIDialog, "Unknown", reference.AdapterName, string.Empty, "Object does not exist");
            return AIapi.ResultCode.Success;
          }
          actObject = m_ProjectManager.GetProject(projectHandle).GetObjectFromReference(reference.ObjectId);
          isRootObject = false;
          break;

        // A true result with a null object means FindSelectedObject has already set objectHandle
        // to an internal pointer, so that handle is returned unchanged.
        case ObjectReferenceWrapper.ReferenceType.SelectedImportObject:
          projectHandle = m_ProjectManager.GetProjectFromObject(reference.ObjectId);
          if (!FindSelectedObject(projectHandle, reference, ref objectHandle, out actObject))
            return AIapi.ResultCode.Error;
          if (actObject == null)
            return AIapi.ResultCode.Success;
          isRootObject = false;
          break;

        default:
          return AIapi.ResultCode.Error;
      }

      // A null object from a path reference ends here with Error, because null matches neither
      // interface.
      if (actObject is ICoreObject)
        typeName = ((ICoreObject)actObject).GetObjectType().FullName;
      else if (actObject is IDomainObject)
        typeName = ((IDomainObject)actObject).GetObjectType().FullName;
      else
        return AIapi.ResultCode.Error;

      // Root objects get a root pointer tied to the project. Other objects get a smart pointer
      // with a default parent handle.
      if (isRootObject)
        objectHandle = m_ProjectManager.ContextObjects.CreateRootObjectPointer(actObject, projectHandle);
      else
        objectHandle = m_ProjectManager.ContextObjects.CreateSmartPointer(actObject, typeName, default(AIapi.AutomationObjectSmartPointer), projectHandle);

      return AIapi.ResultCode.Success;
    }

    public AIapi.ResultCode RegisterApplication()
    {
      m_ProjectManager.Init();
      return AIapi.ResultCode.Success;
    }

    public AIapi.ResultCode UnregisterApplication()
    {
      m_ProjectManager.Close();
      return AIapi.ResultCode.Success;
    }

    public AIapi.ResultCode ReleaseContextObjects(AIapi.IAutomationWorkingContext workingContext, int contextObjectsReference)
    {
      return AIapi.ResultCode.Success;
    }

    /// <summary>
    /// The multi-command is aborted only for IDs that map to a PETransaction, but ImportCanceled
    /// runs for every transaction, read-only ones included.
    /// </summary>
    public AIapi.ResultCode TransactionAbort(AIapi.ITransaction systemTransaction, AIapi.Transaction transactionId)
    {
      PETransaction transaction = PETransaction.GetTransaction(transactionId.TransactionID);
      if (transaction != null)
        m_ProjectManager.GetCommandProcessor(transaction.Project).AbortMultiCommand(transaction.Command);

      m_ProjectManager.ContextObjects.ImportCanceled();
      return AIapi.ResultCode.Success;
    }

    /// <summary>
    /// Only ReadWrite starts a multi-command, on the command processor of a default project handle.
    /// The description text is built by MultiLanguageString from the command id and Resource. Other
    /// modes get a plain Transaction, which commit and abort do not map to a PETransaction.
    /// </summary>
    public AIapi.ResultCode TransactionBegin(AIapi.ITransaction systemTransaction, AIapi.TransactionMode accessMode, AIapi.Transaction prevTransactionId, out AIapi.Transaction transactionId)
    {
      if (accessMode == AIapi.TransactionMode.ReadWrite)
      {
        ProjectManager.ProjectHandle project = default(ProjectManager.ProjectHandle);
        ICommandProcessor commandProcessor = m_ProjectManager.GetCommandProcessor(project);
        ICommand command = commandProcessor.CreateCommand("AutomationInterface.ImportMultiCommand");
        string description = new MultiLanguageString(command.CommandID, typeof(Resource)).ToString();
        commandProcessor.StartMultiCommand(command, (MultiLanguageString)description);
        transactionId = new PETransaction(command, project);
      }
      else
      {
        transactionId = new AIapi.Transaction();
      }
      return AIapi.ResultCode.Success;
    }

    /// <summary>
    /// Ends the multi-command and then saves the transaction's project. An ID that maps to no
    /// PETransaction does nothing, and the method still reports Success.
    /// </summary>
    public AIapi.ResultCode TransactionCommit(AIapi.ITransaction systemTransaction, AIapi.Transaction transactionId)
    {
      PETransaction transaction = PETransaction.GetTransaction(transactionId.TransactionID);
      if (transaction != null)
      {
        ICommand command = transaction.Command;
        m_ProjectManager.GetCommandProcessor(transaction.Project).EndMultiCommand(command);
        m_ProjectManager.Save(transaction.Project);
      }
      return AIapi.ResultCode.Success;
    }

    /// <summary>
    /// Returns 0 when no adapter matches the type and specialized type, and the adapter address
    /// type otherwise. A missing adapter does not throw here.
    /// </summary>
    public int GetAddressType(string typeName, string specializedTypeName)
    {
      if (m_ProjectManager.ContextObjects.AdapterInformation.GetAdapter(typeName, specializedTypeName, false) == null)
        return 0;

      return AdapterAddressType;
    }

    /// <summary>
    /// Returns false only when the referenced object is not a core object. It searches each linked
    /// folder whose Name attribute equals the literal below, and when several folders match, the
    /// last non-null hit wins. With no hit, it replaces objectHandle with a pointer to an internal
    /// selected adapter built from the reference's path and types, leaves actObject null and still
    /// returns true.
    /// </summary>
    private bool FindSelectedObject(ProjectManager.ProjectHandle project, ObjectReferenceWrapper.Reference reference, ref AIapi.AutomationObjectSmartPointer objectHandle, out object actObject)
    {
      actObject = null;

      ICoreObject coreObject = m_ProjectManager.GetProject(project).GetObjectFromReference(reference.ObjectId) as ICoreObject;
      if (coreObject == null)
        return false;

      RelationId foldersRelation = FolderParentData.Folders;
      using (ICoreObjectCollection folders = coreObject.GetLinkedObjects((RelationId)foldersRelation.Id))
      {
        if (folders != null)
        {
          foreach (ICoreObject folder in folders)
          {
            // The result is used without a null check, so every linked folder is expected to
            // expose ICoreAttributes.
            ICoreAttributes attributes = folder.GetAttributeSet(typeof(ICoreAttributes)) as ICoreAttributes;
            if (attributes.Name != "FunctionChartsFolder")
              continue;

            object foundObject = FindInFunctionChartsFolder(folder, reference);
            if (foundObject != null)
              actObject = foundObject;
          }
        }
      }

      if (actObject == null)
      {
        InternalSelectedAdapter selectedAdapter = new InternalSelectedAdapter(reference.Path, reference.Type, reference.SpecializedType);
        objectHandle = m_ProjectManager.ContextObjects.CreateSmartPointerForInternalObject(selectedAdapter, objectHandle, reference.Type, reference.SpecializedType, project);
      }
      return true;
    }

    /// <summary>
    /// Returns the result for the first child of the resource proxy type. Later children are not
    /// examined, even when that result is null.
    /// </summary>
    private static object FindInFunctionChartsFolder(ICoreObject folder, ObjectReferenceWrapper.Reference reference)
    {
      using (ICoreObjectCollection children = folder.GetLinkedObjects(Siemens.Automation.ObjectFrame.CoreObject.Children))
      {
        if (children == null)
          return null;

        foreach (ICoreObject child in children)
        {
          if (child.GetObjectType().FullName == "Siemens.Welrator.FunctionCharts.CoreModel.ResourceProxyData")
            return FindInResourceProxy(child, reference);
        }
      }
      return null;
    }

    /// <summary>
    /// Only the first master of the expected type is searched, because the method returns from
    /// inside the loop after it, whether or not an item matched. An item matches when its type id
    /// is 6 and its Name equals reference.Path.
    /// </summary>
    private static object FindInResourceProxy(ICoreObject resourceProxy, ObjectReferenceWrapper.Reference reference)
    {
      using (ICoreObjectCollection masters = resourceProxy.GetLinkedObjects(BrowsingProxyData.BrowsingMaster))
      {
        if (masters == null)
          return null;

        foreach (ICoreObject master in masters)
        {
          if (master.GetObjectType().FullName != "Siemens.Welrator.FunctionCharts.CoreModel.ResourceData2")
            continue;

          IDomainObject resource = Siemens.Welrator.FunctionCharts.Logic.Common.Tools.MapToDomainObject(master);
          // container is dereferenced directly, so the linked object is expected to exist.
          IDomainObject container = resource.GetLinkedObject(1502);
          using (IDomainObjectCollection items = container.GetLinkedObjects(4501))
          {
            if (items != null)
            {
              foreach (IDomainObject item in items)
              {
                if (item.GetObjectType().Id == 6 && item.Name == reference.Path)
                  return item;
              }
            }
          }
          return null;
        }
      }
      return null;
    }

    #endregion

    #region class PETransaction

    /// <summary>
    /// ID layout: 100 bytes where byte i equals i for i ≥ 4, and bytes 0–3 hold the index into
    /// s_Transactions, low byte first. The third transaction, for example, gets {2, 0, 0, 0, 4, …, 99}.
    /// The list only grows.
    /// </summary>
    private class PETransaction : AIapi.Transaction
    {
      private const int IdLength = 100;

      /// <summary>
      /// Static, so transactions from every manager share one index space; each ID encodes a
      /// position in this list.
      /// </summary>
      private static List<PETransaction> s_Transactions = new List<PETransaction>();

      private ICommand m_Command;
      private ProjectManager.ProjectHandle m_Project;

      /// <summary>
      /// Bytes 0–3 are read back low byte first; for example, {5, 1, 0, 0, …} gives 5 + 256 = 261.
      /// A decoded index at or beyond Count makes the list indexer throw
      /// ArgumentOutOfRangeException.
      /// </summary>
      internal static PETransaction GetTransaction(byte[] id)
      {
        if (id == null)
          return null;
        if (id.Length < IdLength)
          return null;

        // Starts at 4 because bytes 0–3 hold the index. IDs that are null, shorter than 100 bytes or
        // off-pattern return null, as for read-only transactions.
        for (int i = 4; i < IdLength; i++)
        {
          if (id[i] != (byte)i)
            return null;
        }
        return s_Transactions[id[0] | (id[1] << 8) | (id[2] << 16) | (id[3] << 24)];
      }

      public ICommand Command
      {
        get { return m_Command; }
      }

      public ProjectManager.ProjectHandle Project
      {
        get { return m_Project; }
      }

      public PETransaction(ICommand cmd, ProjectManager.ProjectHandle project)
      {
        m_Command = cmd;
        m_Project = project;

        TransactionID = new byte[IdLength];
        for (int i = 0; i < IdLength; i++)
          TransactionID[i] = (byte)i;

        // The index is stored across bytes 0–3, low byte first.
        int index = s_Transactions.Count;
        TransactionID[0] = (byte)index;
        TransactionID[1] = (byte)(index >> 8);
        TransactionID[2] = (byte)(index >> 16);
        TransactionID[3] = (byte)(index >> 24);
        s_Transactions.Add(this);
      }
    }

    #endregion
  }
}
