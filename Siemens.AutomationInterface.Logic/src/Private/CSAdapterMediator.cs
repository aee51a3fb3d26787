#define CODE_ANALYSIS

using System;
using Siemens.AutomationInterface.Logic.Interfaces;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows.Forms;

namespace Siemens.AutomationInterface.Logic.Private
{
    /// <summary>
    /// Class that redirects the calls from managed environment to the object implementation
    /// </summary>
    public class CSAdapterMediator
    {
        #region Private 

        /// <summary>
        /// Default constructor of the CSAdapterMediator class
        /// </summary>
        private CSAdapterMediator()
        {
            // The constructor is private, so instances come only from CreateInstance. Each new
            // instance gets its own factory, so nothing held by the previous factory carries over
            // after the count has fallen to zero and a new instance is built.
            m_Factory = new AutomationObjectFactory();
        }

        /// <summary>
        /// Return an IAutomationObject object corresponding to
        /// the given InterfaceAddress and AddressType.
        /// </summary>
        /// <param name="workingContext"> The working context </param>
        /// <param name="objectHandle">InterfaceAddress and AddressType of the
        /// requested object</param>
        private IAutomationObject GetAutomationObject(IAutomationWorkingContext workingContext, 
            AutomationObjectSmartPointer objectHandle)
        {
            // The lookup is left entirely to the factory. A null result is turned into
            // GeneralError by the callers.
            return m_Factory.GetAutomationObject(workingContext, objectHandle);
        }

        /// <summary>
        /// Returns an IAutomationObjectDelegate corresponding to
        /// the given DelegateData.
        /// </summary>
        /// <param name="workingContext"> The working context </param>
        /// <param name="delData">The addresstype and supplied property
        /// of the delegate</param>
        private IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext, 
            DelegateData delData)
        {
            // Adapter handles were resolved by CompleteAddress and are found by handle alone.
            // Native delegate addresses came from the manager's GetDelegateAddress, so they also
            // need the type and specialized type names they were registered with.
            if (delData.IsAdapterHandle)
            {
                return m_Factory.GetAutomationObjectDelegate(workingContext, delData.ObjectHandle);
            }
            else
            {
                return m_Factory.GetAutomationObjectDelegate(workingContext,
                    delData.TypeName, delData.SpecializedTypeName, delData.ObjectHandle);
            }
        }

        /// <summary>
        /// Returns an IAutomationObjectDelegate corresponding to
        /// the given objectHandle.
        /// </summary>
        /// <param name="workingContext"> The working context </param>
        /// <param name="objectHandle">The addresstype and objectHandle
        /// of the requestet delegate</param>
        private IAutomationObjectDelegate GetAutomationObjectDelegate(IAutomationWorkingContext workingContext,
            AutomationObjectSmartPointer objectHandle)
        {
            // This overload takes the handle alone and is used for adapter handles. The
            // DelegateData overload chooses between it and the lookup by type names.
            return m_Factory.GetAutomationObjectDelegate(workingContext, objectHandle);
        }

        #endregion Private


        #region Internal

        /// <summary>
        /// Creates a CSAdapterMediator object if it has not been created yet.
        /// </summary>
        public static int CreateInstance()
        {
            // The shared instance is reference counted: only the first call builds the mediator,
            // and later calls share it. The return value is the new count, so three calls return
            // 1, 2 and 3. s_Count and s_Instance are changed without locking, so create and delete
            // calls must not overlap.
            if (s_Count == 0)
            {
                s_Instance = new CSAdapterMediator();
            }
            s_Count++;
            return s_Count;
        }

        /// <summary>
        /// Deletes the CSAdapterMediator object. Gets executed as 
        /// much times as CreateInstance() is called.
        /// </summary>
        /// <param name="index">dummy</param>
        public static void DeleteInstance(int index)
        {
            // Each call undoes one CreateInstance. With a count of 2, the first call leaves the
            // instance alive at 1 and the second drops it at 0. After that, the public calls
            // answer with null, NotAvailable or GeneralError instead of reaching a factory.
            s_Count--;
            if (s_Count == 0)
            {
                // The instance, its factory and the delegate table are let go here. Delegate
                // handles belong to the factory's managers, so they are registered again through
                // AddressComplete after a later CreateInstance.
                s_Instance = null;
                s_DelegateData.Clear();
            }
        }

        /// <summary>
        /// Checks if the objectHandle refers to a delegate.
        /// </summary>
        /// <param name="objectHandle">objectHandle to check</param>
        /// <param name="delData">contains the entry fromt the table if the object is a delegate</param>
        private static bool IsDelegate(AutomationObjectSmartPointer objectHandle, out DelegateData delData)
        {
            // delData starts as a default struct so that it is definitely assigned when nothing
            // matches. Callers must check the return value, because that default entry has null
            // names and a default handle.
            delData = new DelegateData();
            bool returnValue = false;
            foreach ( DelegateData d in s_DelegateData )
            {
                DelegateData input = d;
                // A handle counts as a delegate only when both the numeric handle and the address
                // type match a registered entry. The same numeric handle under another address
                // type is treated as an ordinary object. The search is linear over all registered
                // delegates, and the first match wins.
                if (input.ObjectHandle.Handle == objectHandle.Handle &&
                    input.ObjectHandle.AddressType == objectHandle.AddressType)
                {
                    delData = input;
                    returnValue = true;
                    break;
                }
            }
            return returnValue;
        }

        #region Mediator Change AOM

        #region AOM --> SDI

        /// <summary>
        /// The mediator function to call AdapterCall Interface getAutomationObject.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="workingContext"></param>
        /// <param name="objectHandle"></param>
        private static IAutomationObject GetAutomationObject(int index,
            IAutomationWorkingContext workingContext,
            AutomationObjectSmartPointer objectHandle)
        {
            // check specified instance
            if (s_Instance == null)
            {
                // No instance means no factory. Every public caller turns this null into
                // GeneralError, so a call arriving after the last DeleteInstance fails without an
                // exception.
                return null;
            }

            return s_Instance.GetAutomationObject(workingContext, objectHandle);
        }

        /// <summary>
        /// The mediator function to call AdapterCall Interface getAutomationObjectDelegate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="workingContext"></param>
        /// <param name="delData"></param>
        private static IAutomationObjectDelegate GetAutomationObjectDelegate(int index, 
            IAutomationWorkingContext workingContext, 
            DelegateData delData)
        {
            // check specified instance
            if (s_Instance == null)
            {
                // Callers reach this only after IsDelegate has confirmed the handle is registered.
                // The delegate-only methods turn a null result into GeneralError.
                return null;
            }

            return s_Instance.GetAutomationObjectDelegate(workingContext, delData);
        }

        /// <summary>
        /// The mediator function to call AdapterCall Interface getAutomationObjectManager.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="addressType"></param>
        private static IAutomationObjectManager GetManager(int index, int addressType)
        {
            // check specified instance
            if (s_Instance == null)
            {
                return null;
            }

            // Each caller maps a null manager on its own. Register, unregister and import
            // termination return NotAvailable. AddressComplete and
            // PersistentObjectAddress2ObjectHandle return GeneralError, and ReleaseContextObjects
            // returns OK.
            return s_Instance.m_Factory.GetAutomationObjectManager(addressType);
        }

        /// <summary>
        /// Shows the error of an exception in a message box, together with
        /// the method that caught it.
        /// </summary>
        /// <param name="ex">The exception to log</param>
        private static void LogError(Exception ex)
        {            
            // Frame 0 is LogError itself and frame 1 is its direct caller, so the message names
            // the mediator method whose catch block called it. Calling LogError through another
            // helper would name that helper instead.
            MethodBase method = (new StackTrace()).GetFrame(1).GetMethod();

            // For a failure caught in ObjectsAdd, the text is the namespace-qualified
            // CSAdapterMediator class, a dot and ObjectsAdd. A blank line follows, then "Exception
            // from " with ex.Source and a colon, and ex.Message on the next line. MessageBox.Show
            // is modal, so the host call does not get its GeneralErrorEx until the user closes the
            // box.
            MessageBox.Show(
                String.Format("{2}.{3}\n\nException from {0}:\n{1}", 
                ex.Source, ex.Message, method.ReflectedType, method.Name), 
                "Automation Interface");
        }

        #endregion AOM --> SCD

        #region CD --> AOM

        // Calls from legacy side module to CS Implementation

        /// <summary>
        /// The mediator function to call GetRegisteredAddressTypes.
        /// </summary>
        /// <param name="index"></param>
        public static int[] GetRegisteredAddressTypes(int index)
        {
            // check specified instance
            if (s_Instance == null)
            {
                // Callers get null rather than an empty array when no instance exists, so they
                // must check for null before reading the length.
                return null;
            }
            
            return s_Instance.m_Factory.GetRegisteredAddressTypes();
        }

        /// <summary>
        /// The mediator function to call ApplicationRegister.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="addressType"> The address type to use</param>
        public static ResultCode ApplicationRegister(int index, int addressType)
        {
            // There is no try block here, so an exception from RegisterApplication reaches the
            // host directly instead of becoming GeneralErrorEx with a message box.
            // ApplicationUnregister and ImportTermination follow the same rule.
            IAutomationObjectManager manager = GetManager(index, addressType);
            return (manager != null) ? manager.RegisterApplication() : ResultCode.NotAvailable;
        }

        /// <summary>
        /// The mediator function to call ApplicationUnregister.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="addressType"> The address type to use</param>
        public static ResultCode ApplicationUnregister(int index, int addressType)
        {
            IAutomationObjectManager manager = GetManager(index, addressType);
            return (manager != null) ? manager.UnregisterApplication() : ResultCode.NotAvailable;
        }

        /// <summary>
        /// The mediator function to call ReleaseContextObjects.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="workingContext"> The working context </param>
        /// <param name="addressType">The AddressType of the context objects to release</param>
        /// <param name="contextObjectsReference"> Holds the LegacyContext object reference
        /// which will be released</param>
        public static ResultCode ReleaseContextObjects(int index,
            IAutomationWorkingContext workingContext,
            int addressType, int contextObjectsReference)
        {
            // This always returns OK. A missing instance or manager is skipped silently, so the
            // host cannot tell whether any context objects were released. Exceptions from the
            // manager are not caught here.
            IAutomationObjectManager manager = GetManager(index, addressType);
            if (null != manager)
            {
                manager.ReleaseContextObjects(workingContext, contextObjectsReference);
            }

            return ResultCode.OK;
        }

        /// <summary>
        /// The mediator function to call TransactionBegin.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="sysTransaction">System transaction object of type ITransaction</param>
        /// <param name="addressType"> Both the new createad and the prevTransaction depend on this parameter
        /// The value shall be ignored if the reference prevTransaction is NULL</param>
        /// <param name="accessMode">Defines the access mode assigned to the alocated transaction </param>
        /// <param name="prevTransaction">Previous transaction </param>
        /// <param name="transaction">The started transaction</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode TransactionBegin(
            int index,
            ITransaction sysTransaction, 
            int addressType, 
            TransactionMode accessMode, 
            Transaction prevTransaction, 
            out Transaction transaction)
        {
            ResultCode result;

            // The instance check sits inside the try block, so an exception from the factory is
            // shown and turned into GeneralErrorEx like any other failure. The commit, abort and
            // checkpoint calls are built the same way.
            try
            {
                // check specified instance
                if (s_Instance == null)
                {
                    // transaction is an out parameter and must be assigned on every path. The
                    // NotAvailable path and the exception path both hand back a new default
                    // Transaction.
                    transaction = new Transaction();
                    return ResultCode.NotAvailable;
                }

                result = s_Instance.m_Factory.TransactionBegin(sysTransaction, 
                    addressType, 
                    accessMode, 
                    prevTransaction, 
                    out transaction);
            }
            catch (Exception ex)
            {
                LogError(ex);
                result = ResultCode.GeneralErrorEx;
                transaction = new Transaction();
            }

            return result;
        }

        /// <summary>
        /// The mediator function to call TransactionCommit.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="sysTransaction">System transaction object of type ITransaction</param>
        /// <param name="addressType"> Defines the AddressType of the Transaction object (see sysTransaction parameter)
        /// being committed. You will find the corresponding AM in param: transaction.TUPAOwner</param>
        /// <param name="transaction"> Contains all informations needed for commit the desired transaction,
        /// The transaction.TUPAOwner defines the ApplicationHandle of the corresponding 
        /// Application module</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode TransactionCommit(
            int index,
            ITransaction sysTransaction, 
            int addressType, 
            Transaction transaction)
        {
            ResultCode result;

            // A missing instance gives NotAvailable here, not the GeneralError that the object
            // calls return. TransactionAbort and TransactionCheckpoint return NotAvailable in the
            // same case.
            try
            {
                // check specified instance
                if (s_Instance == null)
                {
                    return ResultCode.NotAvailable;
                }

                result = s_Instance.m_Factory.TransactionCommit(sysTransaction, 
                    addressType, 
                    transaction);
            }
            catch (Exception ex)
            {
                LogError(ex);
                result = ResultCode.GeneralErrorEx;
            }

            return result;
        }

        /// <summary>
        /// The mediator function to call TransactionAbort.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="sysTransaction">System transaction object of type ITransaction</param>
        /// <param name="addressType">Defines the AddressType of the Transaction object (see sysTransaction parameter)
        /// being aborted. You will find the corresponding AM in param: transaction.TUPAOwner</param>
        /// <param name="transaction"> Contains all informations needed for abort the desired transaction,
        /// The transaction.TUPAOwner defines the ApplicationHandle of the corresponding 
        /// Application module.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode TransactionAbort(
            int index,
            ITransaction sysTransaction, 
            int addressType, 
            Transaction transaction)
        {
            ResultCode result;

            try
            {
                // check specified instance
                if (s_Instance == null)
                {
                    return ResultCode.NotAvailable;
                }

                result = s_Instance.m_Factory.TransactionAbort(sysTransaction, 
                    addressType, 
                    transaction);
            }
            catch (Exception ex)
            {
                LogError(ex);
                result = ResultCode.GeneralErrorEx;
            }

            return result;
        }

        /// <summary>
        /// The mediator function to call TransactionCheckpoint.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="sysTransaction">System transaction object of type ITransaction</param>
        /// <param name="addressType">Defines the AddressType of the Transaction object (see sysTransaction parameter)
        /// being checkpointed. You will find the corresponding AM in param: transaction.TUPAOwner</param>
        /// <param name="transaction"> Contains all informations needed for commit the desired transaction checkpoint,
        /// The transaction.TUPAOwner defines the ApplicationHandle of the corresponding 
        /// Application module.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode TransactionCheckpoint(
            int index,
            ITransaction sysTransaction, int addressType, Transaction transaction)
        {
            ResultCode result;

            try
            {
                // check specified instance
                if (s_Instance == null)
                {
                    return ResultCode.NotAvailable;
                }

                result = s_Instance.m_Factory.TransactionCheckpoint(sysTransaction, addressType, transaction);
            }
            catch (Exception ex)
            {
                LogError(ex);
                result = ResultCode.GeneralErrorEx;
            }

            return result;
        }

        /// <summary>
        /// The mediator function to call SupportedDataExchangeModelsGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="workingContext"> The working context </param>
        /// <param name="objectHandle">The objectHandle</param>
        /// <param name="supportedDataExchangeModels">The supported data exchange models</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode SupportedDataExchangeModelsGet(int index,
            IAutomationWorkingContext workingContext, 
            AutomationObjectSmartPointer objectHandle, 
            ref IList<DataExchangeModel> supportedDataExchangeModels)
        {
            // The lookup sits outside the try block, so an exception while the factory resolves
            // the handle reaches the host. Only exceptions from the object call itself become
            // GeneralErrorEx with a message box. Every forwarding method below keeps this split.
            IAutomationObject targetObject = GetAutomationObject(index, workingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }
            try
            {
                // ref lets the object replace the caller's list. On the GeneralError path above,
                // the caller's list is left as it was.
                return targetObject.GetSupportedDataExchangeModels(workingContext, 
                    ref supportedDataExchangeModels);
            }
            catch (Exception ex)
            {
                LogError(ex);
                // GeneralErrorEx marks a caught exception, while GeneralError marks an object or
                // delegate that could not be found. The host can tell the two apart after the
                // message box is closed.
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call ObjectsAdd.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Name and appId of the master object</param>
        /// <param name="parentHandle">Name and appId of the root master object to be added</param>
        /// <param name="rootHandle">Name and appId of the target root object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectsAdd(int index,
            IAutomationEnvironment environment,
            AutomationObjectSmartPointer objectHandle, 
            AutomationObjectSmartPointer parentHandle, 
            ref AutomationObjectSmartPointer rootHandle)
        {
            // A null environment throws instead of returning a result code, because
            // environment.WorkingContext is needed for the lookup. The exception is raised before
            // any try block, so it reaches the host. This holds for every method here that takes
            // an environment and checks it.
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Only objectHandle is resolved here. parentHandle is not looked up; it goes on to
            // AddObjects as the root to be added.
            IAutomationObject parentObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == parentObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // rootHandle is ref, so the object can rewrite the caller's handle. On
                // GeneralError it stays as passed.
                return parentObject.AddObjects(environment, parentHandle, ref rootHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call ObjectsBasedOnTemplatesAdd.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Name and appId of the master object</param>
        /// <param name="parentHandle">Name and appId of the root master object to be added</param>
        /// <param name="templates">List of all templates to be used</param>
        /// <param name="rootHandle">Name and appId of the target root object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectsBasedOnTemplatesAdd(int index,
            IAutomationEnvironment environment,
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer parentHandle, 
            IList<AutomationObjectSmartPointerAndTypeInfo> templates, 
            ref AutomationObjectSmartPointer rootHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // templates is forwarded as given, whether it is null or empty. Any check on it is
            // left to AddObjectsBasedOnTemplates.
            IAutomationObject parentObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == parentObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return parentObject.AddObjectsBasedOnTemplates(environment,
                    parentHandle, templates, ref rootHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }


        /// <summary>
        /// The mediator function to call CorrespondingTemplateAdd.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Name and appId of the master object</param>
        /// <param name="parentHandle">Name and appId of the root master object to be added</param>
        /// <param name="templateInstanceHandle">Name and appId of the target root object</param>
        /// <param name="usedOptionalElements">Name/AppID of instances of the optional element being
        /// subordinated directly in the InterfaceObject and Name/AppID of the correlating element
        /// in the template hierarchy</param> 
        /// <param name="rootHandle">The handle of the added object</param>      
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode CorrespondingTemplateAdd(int index,
            IAutomationEnvironment environment,
            AutomationObjectSmartPointer objectHandle, 
            AutomationObjectSmartPointer parentHandle,
            AutomationObjectSmartPointer templateInstanceHandle,
            IList<AutomationObjectSmartPointerOfInstanceAndCorrespondingTemplate> usedOptionalElements,
            ref AutomationObjectSmartPointer rootHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Only objectHandle is resolved. templateInstanceHandle and usedOptionalElements go
            // through without any check here.
            IAutomationObject parentObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == parentObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return parentObject.AddCorrespondingTemplate(environment,
                    parentHandle, templateInstanceHandle, usedOptionalElements, ref rootHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call SingleObjectAdd.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Name and appId of the object</param>
        /// <param name="rootHandle">Name and appId of the root object to be added. It could 
        /// be defined as empty if the to be added string does not contain any grammatical
        /// errors</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode SingleObjectAdd(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            ref AutomationObjectSmartPointer rootHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject parentObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == parentObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // Only the environment and rootHandle reach the object. Which object is added is
                // decided by the object found through objectHandle.
                return parentObject.AddSingleObject(environment, ref rootHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call ParentGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Name and appId of the object</param>
        /// <param name="parentHandle">Name and appId of the parent object. In this case it doesn't have
        /// to be inline with the semantics of an instance complex like a relation. For instance this
        /// function of a single instance attribute like "Channel" should return the object it belongs
        /// to. But the instance complex "Var1 (Int32)" might return the name of "NameOfTheVariable"
        /// So the caller of the routine has to handle this in an appropriate way</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ParentGet(int index,
            IAutomationEnvironment environment,
            AutomationObjectSmartPointer objectHandle, 
            ref AutomationObjectSmartPointer parentHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject parentObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == parentObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // parentHandle is ref, so on GeneralError the caller's handle comes back
                // unchanged. Callers must test the result before using it.
                return parentObject.GetParent(environment, ref parentHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call SortCriterionGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Specifies the object</param>
        /// <param name="sortCriterion">Specifies the sort criteria</param>
        /// <param name="caseSensitive">Caller knows how to retrieve the sort criterion:
        /// a) from the ODMA attribute table with the well-known attribute ;b) via
        /// the legacy identifier; or, c) via the legacy type id
        ///  The parameter is true, if the result list shall be sorted case sensitive</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode SortCriterionGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            ref SortCriterion sortCriterion, 
            ref bool caseSensitive)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObjectDelegate delegateObject = null;
            IAutomationObject targetObject = null;

            DelegateData delData;
            // Registered delegate handles go to the delegate, and every other handle goes to the
            // object from the factory. Exactly one of delegateObject and targetObject is set after
            // this block, which is why the null test on targetObject below picks the branch.
            if (IsDelegate(objectHandle, out delData))
            {
                // Request delegate object
                delegateObject = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                // Request AutomationObject
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // One delegate serves many handles, so it also receives objectHandle to know
                    // which one is meant. The object path needs no handle, because the object
                    // already is that handle.
                    return delegateObject.GetSortCriterion(environment, objectHandle, out caseSensitive, out sortCriterion);
                }
                else
                {
                    // caseSensitive and sortCriterion are ref in this method but out in the call,
                    // so the callee's values always replace the caller's once the call is reached.
                    // On the GeneralError return before the try block, the caller's values remain.
                    return targetObject.GetSortCriterion(environment, out caseSensitive, out sortCriterion);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call IdentificationCriterionGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Specifies the object</param>
        /// <param name="identificationCriterion">Output of the criterion</param>
        /// <param name="caseSensitive">Caller knows how to retrieve the identification 
        /// criterion:a) from the ODMA attribute table with the well-known attribute;
        /// b) via the legacy type id; or, c) via the legacy type id index
        /// The parameter is true, if the result list shall be sorted case sensitive</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode IdentificationCriterionGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            ref IdentificationCriterion identificationCriterion, 
            ref bool caseSensitive)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = null;

            DelegateData delData;
            IAutomationObjectDelegate delegateObject = null;
            // This uses the same dispatch as SortCriterionGet: the delegate gets objectHandle, and
            // the ordinary object gets none. identificationCriterion and caseSensitive are
            // overwritten only once a callee is reached.
            if (IsDelegate(objectHandle, out delData))
            {
                // Request delegate object
                delegateObject = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                // Request AutomationObject
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    return delegateObject.GetIdentificationCriterion(environment, objectHandle, out caseSensitive, out identificationCriterion);
                }
                else
                {
                    return targetObject.GetIdentificationCriterion(environment, out caseSensitive, out identificationCriterion);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        #endregion CD <-- AOM

        #region AOM <-- CD

        // Calls from CS Implementation to legacy side module

        /// <summary>
        /// Standard call in AI is
        /// GeneralError          // first call to CompleteAddressionation
        /// OK                    // Second call to Complete addressation returns object for creation -> supported
        /// GeneralErrorEx        // CompleteAddress returns supported and created CS object also supports AI
        /// </summary>
        /// <param name="index"></param>
        /// <param name="workingContext"></param>
        /// <param name="objectHandle"></param>
        /// <param name="typeName"></param>
        /// <param name="specializedTypeName"></param>
        /// <param name="regKey"></param>
        /// <param name="supported"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AddressComplete(int index,
            IAutomationWorkingContext workingContext, 
            ref AutomationObjectSmartPointer objectHandle, 
            string typeName, string specializedTypeName,
            Microsoft.Win32.RegistryKey regKey, 
            ref bool supported)
        {
            // Clear handle for standard case call
            objectHandle.Handle = 0;

            // identify, if already an existing delegate is in the control
            foreach ( DelegateData d in s_DelegateData )
            {
                // Each table entry is a struct, so delData is a copy. Changing it here would not
                // alter the entry stored in s_DelegateData.
                DelegateData delData = d;
                // Names are compared with string ==, which is ordinal and case-sensitive, and two
                // null names also match. The loop stops at the first matching entry, so later
                // entries with the same pair are never looked at.
                if (delData.TypeName == typeName && delData.SpecializedTypeName == specializedTypeName)
                {
                    // A type and specialized-type pair is bound to the address type it was first
                    // registered with. Asking for the same pair under another address type returns
                    // OnlyOneAddressTypeSupported. objectHandle then comes back with Handle 0,
                    // since it was cleared before the scan.
                    if (delData.ObjectHandle.AddressType != objectHandle.AddressType)
                    {
                        return ResultCode.OnlyOneAddressTypeSupported;
                    }

                    // Reusing the stored handle gives the same delegate handle for every call with
                    // this pair, so IsDelegate keeps matching it. The registration block below is
                    // then skipped, because Handle is no longer 0.
                    objectHandle.Handle = delData.ObjectHandle.Handle;
                    break;
                }
            }

            try
            {
                // The manager is chosen by the caller's AddressType, which the scan never changes.
                // A null manager, which includes the case of no live instance, gives GeneralError
                // even when an entry was found. In that case the caller's handle already carries
                // the reused value, because objectHandle is ref.
                IAutomationObjectManager manager = GetManager(index, objectHandle.AddressType);
                if (null == manager)
                {
                    return ResultCode.GeneralError;
                }

				// Handle 0 after the scan means no entry was reused, so a new delegate must be
				// resolved and recorded before returning.
				if (objectHandle.Handle == 0)
				{
                    // This is a new address delegate

                    DelegateData delData = new DelegateData();
                    // The manager's own delegate address is tried first, and CompleteAddress is
                    // asked only if that does not return OK. Only the CompleteAddress path writes
                    // supported. When GetDelegateAddress succeeds or an entry is reused, supported
                    // keeps the value the caller passed in.
                    if (ResultCode.OK != manager.GetDelegateAddress(ref objectHandle))
                    {
                        ResultCode result = manager.CompleteAddress(workingContext,
							                        ref objectHandle, typeName, specializedTypeName, ref supported);
                        // A failed CompleteAddress hands its code back unchanged and records
                        // nothing. The next call for the same pair therefore runs the whole
                        // resolution again.
                        if (ResultCode.OK != result)
                        {
                            return result;
                        }
                        // An adapter handle is later found by handle alone in
                        // GetAutomationObjectDelegate. A native one (false) is also looked up by
                        // the two type names stored here.
                        delData.IsAdapterHandle = true;
                    }
                    else
                    {
                        delData.IsAdapterHandle = false;
                    }
					// The entry keeps the handle as the manager left it, including its address
					// type, because IsDelegate later matches on both. s_DelegateData is a plain
					// List with no locking, so registrations must not run at the same time as each
					// other or as the scans in IsDelegate.
					delData.ObjectHandle = objectHandle;
					delData.TypeName = typeName;
                    delData.SpecializedTypeName = specializedTypeName;
					s_DelegateData.Add(delData);
				}	
            }
            catch (Exception ex)
            {
                // An exception from the manager leaves the table unchanged, since Add is the last
                // step in the try block. The host gets GeneralErrorEx only after the message box
                // is closed.
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
            // OK covers both a reused entry and a new registration. The caller cannot tell them
            // apart from the result code, only from whether its handle changed.
            return ResultCode.OK;
        }

        /// <summary>
        /// The mediator function to call ObjectHandle2PersistentObjectAddress.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="workingContext"> The working context </param>
        /// <param name="objectHandle">The objectHandle</param>
        /// <param name="maxBufferLength">The maximal buffer length</param>
        /// <param name="persistentObjectAddress">The resulting address</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectHandle2PersistentObjectAddress(int index,
            IAutomationWorkingContext workingContext, 
            AutomationObjectSmartPointer objectHandle, 
            short maxBufferLength,
            ref byte[] persistentObjectAddress)
        {
            IAutomationObject targetObject = GetAutomationObject(index, workingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            ResultCode result;

			try
			{
                // A fresh reference is handed to the object by ref, and only its Address is passed
                // back to the caller.
                AutomationObjectReference automationObjectRefer = new AutomationObjectReference();
                result = targetObject.GetAutomationObjectReference(workingContext, ref automationObjectRefer);
                // persistentObjectAddress is overwritten only on OK. On any other code, including
                // GeneralErrorEx, the caller's array stays as it was. No copy is made here, so the
                // caller receives the same array that the reference holds.
                if (result == ResultCode.OK)
                {
                    persistentObjectAddress = automationObjectRefer.Address;
                }
			}
			catch (Exception ex)
			{
                LogError(ex);
                result = ResultCode.GeneralErrorEx;
			}

            return result;
        }

        /// <summary>
        /// The mediator function to call PersistentObjectAddress2ObjectHandle.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="workingContext"> The working context </param>
        /// <param name="objectHandle">The objectHandle</param>
        /// <param name="persistentObjectAddress">The resulting address</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode PersistentObjectAddress2ObjectHandle(int index,
            IAutomationWorkingContext workingContext,
            ref AutomationObjectSmartPointer objectHandle,
            byte[] persistentObjectAddress)
        {
            // The manager is picked by the AddressType already in objectHandle, so the caller must
            // set the address type before the call. The manager then receives the handle by ref
            // and can rewrite it.
            IAutomationObjectManager manager = GetManager(index, objectHandle.AddressType);
            if (null == manager)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return manager.PersistentObjectAddress2ObjectHandle(workingContext, 
                    persistentObjectAddress, ref objectHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AreObjectsSimilar.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">First Object</param>
        /// <param name="originalHandleA">Second Object</param>
        /// <param name="originalHandleB">Object with same ObjectClass</param>
        /// <param name="similar">True if objects are similar, otherwise false</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AreObjectsSimilar(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer originalHandleA, 
            AutomationObjectSmartPointer originalHandleB,
            ref bool similar)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            DelegateData delData;
            // Only a registered delegate can compare objects, so an ordinary handle is refused
            // with OnlyOneAddressTypeSupported rather than GeneralError. GeneralError is kept for
            // a registered delegate that the factory cannot return.
            if (!IsDelegate(objectHandle, out delData))
            {
                // No Delegate given
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = GetAutomationObjectDelegate(index, 
                environment.WorkingContext, delData);

            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // objectHandle only picks the delegate; the comparison is between originalHandleA
                // and originalHandleB. similar is ref here but out in the call, so it is always
                // overwritten once the call is reached.
                return delegateHandle.AreSimilar(environment,
                    originalHandleA, originalHandleB,
                    out similar);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DoEditIsSupported.
        /// Please note: Here the objectHandle of the called Object and
        /// NOT the objectHandle of the target object is given.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">Identifier of the master object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DoEditIsSupported(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // The answer is carried only in the result code; there is no separate flag. The
                // same holds for CanDeepDelete and CanMove.
                return sourceObject.DoEditIsSupported(environment);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DoEdit.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">Identifier of the Object being edited</param>
        /// <param name="handleOfSecondObject">If the Mode is on the SaveObjects folder</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DoEdit(int index, IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            AutomationObjectSmartPointer handleOfSecondObject)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // handleOfSecondObject is forwarded without a lookup; only objectHandle is
                // resolved.
                return sourceObject.DoEdit(environment, handleOfSecondObject);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call GetCounterpart.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">The object in questions</param>
        /// <param name="handleOfCounterpart">Counterpart result</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode GetCounterpart(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            ref AutomationObjectReference handleOfCounterpart)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // handleOfCounterpart is ref all the way through, so the object can replace the
                // caller's reference. A failed lookup leaves it unchanged.
                return sourceObject.GetCounterpart(environment, ref handleOfCounterpart);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call SetCounterpart.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">The object in questions</param>
        /// <param name="handleOfCounterpart">Counterpart to set</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode SetCounterpart(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            ref AutomationObjectReference handleOfCounterpart)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // handleOfCounterpart is ref in this signature but is passed on without ref, so
                // SetCounterpart cannot replace the caller's reference.
                return sourceObject.SetCounterpart(environment, handleOfCounterpart);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call GetDigitalSignatureRequested.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">The object in questions</param>
        /// <param name="isRequested">Reference request</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode GetDigitalSignatureRequested(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            ref bool isRequested)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.GetDigitalSignatureRequested(environment, ref isRequested);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call SetDigitalSignatureRequested.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Name and appId of the object</param>
        /// <param name="isRequested">Reference request</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode SetDigitalSignatureRequested(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, bool isRequested)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.SetDigitalSignatureRequested(environment, isRequested);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call ObjectCreate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="targetParentHandle">Appid and name of parent object to save
        /// the target object. If the target is the root object an appid of 0 (zero)
        /// must be used.</param>
        /// <param name="targetPredHandle">If space for predecessor exists use this
        /// parameter to store target handle, if none exists use 0 (zero)</param>
        /// <param name="typeName">Name of the master object to create</param>
        /// <param name="specializedTypeName">Name of specialized master object in
        /// case of delegate address</param>
        /// <param name="initializer">List of attributes with inital values</param>
        /// <param name="targetHandle">Created object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectCreate(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer targetParentHandle,
            AutomationObjectSmartPointer targetPredHandle, string typeName, string specializedTypeName,
            IList<AutomationObjectAttribute> initializer, 
            ref AutomationObjectSmartPointer targetHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            DelegateData delData;
            // The delegate is found through targetHandle, which must already hold a handle
            // registered by AddressComplete. The created object is written back into the same ref
            // parameter. Any other handle gets OnlyOneAddressTypeSupported and is left unchanged.
            if (!IsDelegate(targetHandle, out delData))
            {
                // No Delegate given
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = 
                GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // typeName and specializedTypeName are passed on as given. They are not compared
                // with the names stored in the delegate entry.
                return delegateHandle.CreateObject(environment, targetParentHandle, 
                    targetPredHandle, typeName, specializedTypeName, initializer, ref targetHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        /// <summary>
        /// The mediator function to call ObjectImport.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="masterHandle">Master to be imported</param>
        /// <param name="masterRootHandle">Use Master if master is root</param>
        /// <param name="targetParentHandle">Appid and name of parent object to save
        /// the target object. If the target is the root object an appid of 0 (zero)
        /// must be used.</param>
        /// <param name="targetPredHandle">If space for predecessor exists use this
        /// parameter to store target handle, if none exists use 0 (zero)</param>
        /// <param name="typeName">Name of the master object to create</param>
        /// <param name="specializedTypeName">Name of specialized master object in
        /// case of delegate address</param>
        /// <param name="targetHandle">Created object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectImport(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer masterHandle,
            AutomationObjectSmartPointer masterRootHandle, AutomationObjectSmartPointer targetParentHandle,
            AutomationObjectSmartPointer targetPredHandle, string typeName, string specializedTypeName,
            ref AutomationObjectSmartPointer targetHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            DelegateData delData;
            // The rule is the same as in ObjectCreate: targetHandle must name a registered
            // delegate before the import, and it carries the imported object back afterwards.
            if (!IsDelegate(targetHandle, out delData))
            {
                // No Delegate given
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = 
                GetAutomationObjectDelegate(index, environment.WorkingContext, delData);

            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return delegateHandle.ImportObject(environment, masterHandle,
                    masterRootHandle, targetParentHandle, targetPredHandle, typeName,
                    specializedTypeName, ref targetHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }


        /// <summary>
        /// The mediator function to call ObjectDelete.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="targetRootHandle">May be ignored by caller, But if transmitted
        /// the module is allowed to check, if the object is in the set for
        /// deletion</param>
        /// <param name="targetHandle">Object to delete</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectDelete(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer targetRootHandle, AutomationObjectSmartPointer targetHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // The object to delete is found by targetHandle. targetRootHandle is only passed on to
            // DeleteObject.
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, targetHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.DeleteObject(environment, targetRootHandle);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call CanDeepDelete.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Ident of object to check</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode CanDeepDelete(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.CanDeepDelete(environment);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call CanMove.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Object to check</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode CanMove(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.CanMove(environment);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call ObjectMove.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Object to move</param>
        /// <param name="parent">New parent of the object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectMove(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            AutomationObjectSmartPointer parent)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // parent is passed on unresolved; only objectHandle is looked up.
                return sourceObject.MoveObject(environment, parent);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call FunctionChartGenerator. With ref to
        /// RelevantToFunctionChartGeneration(...)
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">New object</param>
        /// <param name="objectHandleOriginal">Old object</param>
        /// <param name="isRelevant">Left unchanged</param>
        private ResultCode RelevantToFunctionChartGeneration(int index, 
            IAutomationEnvironment environment,
            AutomationObjectSmartPointer objectHandle, 
            AutomationObjectSmartPointer objectHandleOriginal,
            ref bool isRelevant)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            GetAutomationObject(index, environment.WorkingContext, objectHandle);

            // No object supports the generation of function charts
            return ResultCode.GeneralError;
        }

        /// <summary>
        /// The mediator function to call FunctionChartGenerator.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Object</param>
        /// <param name="sources">List of original objects in FunctionChart</param>
        /// <param name="suppressDeletion">Default false. In case of true FC module
        /// shall not delete the corresponding original</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        private ResultCode FunctionChartGenerator(int index,
            IAutomationEnvironment environment,  
            AutomationObjectSmartPointer objectHandle,
            IList<AutomationObjectSmartPointer> sources, 
            bool suppressDeletion)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.GenerateObjects(environment, sources);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call ObjectFilter.
        /// </summary>
        /// <param name="index">The index</param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Filtered object</param>
        /// <param name="objectHandleOriginal">Dependent object next to filtered
        /// objects which is used to identify underlying filter, which will be
        /// evaluated.</param>
        /// <param name="filter">Identifier of the filter criterion which has 
        /// to be applied.</param>
        /// <param name="inProjection">Default is false</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectFilter(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal, long filter, 
            ref bool inProjection)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            // A delegate gets objectHandleOriginal to know which instance the filter applies to.
            // An ordinary object is asked about itself and receives no second handle.
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // filter arrives as long, but both callees take int. In the default unchecked
                    // context the cast keeps only the low 32 bits, so 4294967297 becomes 1 and
                    // 2147483648 becomes -2147483648.
                    return delegateHandle.CheckObjectFilter(environment, objectHandleOriginal, 
                        (int)filter, out inProjection);
                }
                else
                {
                    return targetObject.CheckObjectFilter(environment, 
                        (int)filter, out inProjection);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call GetAddressTypeFromNameAndSpecialName.
        /// </summary>
        /// <param name="workingContext"> The working context </param>
        /// <param name="strType">Legacy Type-It</param>
        /// <param name="strSpecialType">Legacy Type-Specialized</param>
        /// <param name="addressType">Corresponding AddressType</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode GetDelegateAddressType(IAutomationWorkingContext workingContext,
            string strType, string strSpecialType, ref int addressType)
        {
            // This method needs a live instance from CreateInstance. s_Instance is used without a
            // null check and there is no try block, so without an instance the
            // NullReferenceException reaches the host.
            addressType = s_Instance.m_Factory.GetAddressTypeFromNameAndSpecialName(strType, strSpecialType);
            // Only positive address types count as found. Zero or a negative value gives
            // GeneralError, but addressType has already been overwritten with it.
            if (addressType > 0)
            {
                return ResultCode.OK;
            }
            else
            {
                return ResultCode.GeneralError;
            }
        }
        
        /// <summary>
        /// The mediator function to call StorageLocationGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">The id of the object</param>
        /// <param name="storageLocation">The physical location of the object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode StorageLocationGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, out String storageLocation)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Output strings start as empty, not null, so every early return, including
            // GeneralError from a failed lookup, hands back an empty string. On GeneralErrorEx the
            // string holds whatever the callee stored before throwing, which is empty unless it
            // had already assigned. The other string getters below behave the same way.
            storageLocation = "";
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.GetStorageLocation(environment, out storageLocation);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call ObjectNameGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Object to get name for</param>
        /// <param name="name">The resulting nam</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ObjectNameGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, out String name)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            name = "";
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.GetObjectName(environment, out name);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call IdentifierGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Object to get identifier for</param>
        /// <param name="identifier">The resulting identifier</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode IdentifierGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, out String identifier)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            identifier = "";
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.GetIdentifier(environment, out identifier);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DerivedIdentifierGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">The dynamically filtered object. Its
        /// object class must be null IndirectAI</param>
        /// <param name="objectHandleOriginal">The original object instance</param>
        /// <param name="identifier">The resulting identifier</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DerivedIdentifierGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal,
            out String identifier)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            identifier = "";

            DelegateData delData;
            // Derived getters work only on registered delegates. The delegate is asked for the
            // identifier of objectHandleOriginal, and objectHandle only picks the delegate. An
            // ordinary handle gets OnlyOneAddressTypeSupported, with identifier left empty.
            if (!IsDelegate(objectHandle, out delData))
            {
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = 
                GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return delegateHandle.GetIdentifier(environment, objectHandleOriginal, out identifier);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call GeneratedObjectNameGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">AppId and name of the object to 
        /// generate names for</param>
        /// <param name="objectHandleOriginal">Reference object for generator</param>
        /// <param name="generatedName">The resulting name</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode GeneratedObjectNameGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal, out String generatedName)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            generatedName = "";
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // On the delegate path the name is generated for objectHandleOriginal. On the
                    // object path objectHandleOriginal is not passed on, and the object names
                    // itself.
                    return delegateHandle.GetNameSubstitute(environment, objectHandleOriginal, out generatedName);
                }
                else
                {
                    return targetObject.GetNameSubstitute(environment, out generatedName);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call PrintNameGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">AppId and name of the object to 
        /// generate print names for</param>
        /// <param name="objectHandleOriginal">Reference object for generator</param>
        /// <param name="printName">The resulting print name</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode PrintNameGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal, out String printName)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            printName = "";
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // The split is the same as in GeneratedObjectNameGet: the delegate gets
                    // objectHandleOriginal, and the object gets no handle.
                    return delegateHandle.GetPrintName(environment, objectHandleOriginal, out printName);
                }
                else
                {
                    return targetObject.GetPrintName(environment, out printName);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call TypeNameGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">The object in question</param>
        /// <param name="dependentOnForeignLanguage">Use optional foreign language</param>
        /// <param name="typeName">The name of the requested object type</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode TypeNameGet(int index, 
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            bool dependentOnForeignLanguage, out String typeName)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            typeName = "";
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // The delegate gets no handle at all, only the language flag, so it answers
                    // the same for every handle registered to it.
                    return delegateHandle.GetTypeName(environment, 
                        dependentOnForeignLanguage, out typeName);
                }
                else
                {
                    return targetObject.GetTypeName(environment, 
                        dependentOnForeignLanguage, out typeName);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call DisplayTypeNameGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">The object in question</param>
        /// <param name="specializedTypeName">Specialized type used in case of derived object depended 
        /// behaviour.</param>
        /// <param name="displayTypeName">The name that should be displayed</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DisplayTypeNameGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            String specializedTypeName, out String displayTypeName)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            displayTypeName = "";
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // Unlike TypeNameGet, the delegate receives objectHandle here, together with
                    // the caller's specializedTypeName.
                    return delegateHandle.GetDisplayTypeName(environment, 
                        objectHandle, specializedTypeName, out displayTypeName);
                }
                else
                {
                    return targetObject.GetDisplayTypeName(environment, 
                        specializedTypeName, out displayTypeName);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call SpecializedTypeNameGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">The object in question</param>
        /// <param name="specializedTypeName">Specialized type</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode SpecializedTypeNameGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, out String specializedTypeName)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            specializedTypeName = "";
            // This getter serves objects only. A registered delegate handle is not routed to its
            // delegate; it is looked up through the factory like any other handle.
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.GetSpecializedTypeName(environment, out specializedTypeName);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DataVersionGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Model of data exchange</param>
        /// <param name="dataVersion">The resulting data version</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DataVersionGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            out string dataVersion)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            dataVersion = "";
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.GetDataVersion(environment, out dataVersion);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call IDGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Object to change</param>
        /// <param name="ID">New ID</param> 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode IDGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            out String ID)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            ID = "";
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.GetID(environment, out ID);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call IconGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">The object in question</param>
        /// <param name="icon">The icon object</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode IconGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, out AIIcon icon)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // icon starts as null and stays null on every failure return, so callers must check
            // for null rather than expect an empty icon.
            icon = null;
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // The delegate receives objectHandle here, while DerivedIconGet passes
                    // objectHandleOriginal to the same GetIcon method.
                    return delegateHandle.GetIcon(environment, 
                            objectHandle, out icon);
                }
                else
                {
                    return targetObject.GetIcon(environment, out icon);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DerivedIconGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Handle of derived data object</param>
        /// <param name="objectHandleOriginal">Reference object</param>
        /// <param name="icon">Icon Object for old type icons</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DerivedIconGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal, out AIIcon icon)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            icon = null;
            DelegateData delData;
            // Only registered delegates are served. An ordinary handle gets
            // OnlyOneAddressTypeSupported, with icon left null.
            if (!IsDelegate(objectHandle, out delData))
            {
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = 
                GetAutomationObjectDelegate(index, environment.WorkingContext, delData);

            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return delegateHandle.GetIcon(environment, objectHandleOriginal, out icon);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call RelationIconGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">The object in question</param>
        /// <param name="relationName">The relation that is in question</param>
        /// <param name="icon">Icon Object for old style icon</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode RelationIconGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string relationName, out AIIcon icon)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            icon = null;
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // On the delegate path the relation icon is asked for objectHandle itself, not
                    // for an original handle.
                    return delegateHandle.GetRelationIcon(environment, 
                            objectHandle, relationName, out icon);
                }
                else
                {
                    return targetObject.GetRelationIcon(environment, relationName, out icon);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DerivedRelationIconGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>
        /// <param name="objectHandle">Dependent object</param> 
        /// <param name="objectHandleOriginal">Reference object</param>
        /// <param name="relationName">The relation that is in question</param>
        /// <param name="icon">Icon Object for old icons</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DerivedRelationIconGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal,
            string relationName, out AIIcon icon)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            icon = null;

            DelegateData delData;
            // Like DerivedIconGet, this serves only registered delegates, and the delegate is
            // asked about objectHandleOriginal.
            if (!IsDelegate(objectHandle, out delData))
            {
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = 
                GetAutomationObjectDelegate(index, environment.WorkingContext, delData);

            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return delegateHandle.GetRelationIcon(environment, 
                    objectHandleOriginal, relationName, out icon);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributesGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Object to get attributes for</param>
        /// <param name="filterAttrName">True by default</param>
        /// <param name="dependentOnForeignLanguage">Optional foreign language by default(false)</param>
        /// <param name="indexOfNonScalarAttrToBeConcatenated">
        /// if false: AttributeName[Index]
        /// if true: LastSegmentOfAttributeName[Index]</param>
        /// <param name="returnRelAsID">True by default</param>
        /// <param name="attributes">The resulting attributes</param>
        /// <param name="multiLingualAttributes">The resulting multilingual attributes</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributesGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            bool filterAttrName, 
            bool dependentOnForeignLanguage, 
            bool indexOfNonScalarAttrToBeConcatenated, bool returnRelAsID, out IList<ObjectAttribute> attributes, out IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Both lists start as null, not empty, so on GeneralError callers must check for null
            // before iterating.
            attributes = null;
            multiLingualAttributes = null;
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // The four flags go through unchanged. The defaults named in the parameter docs
                // are not applied here, so the caller has to pass them.
                return targetObject.GetAttributes(environment, filterAttrName,
                    dependentOnForeignLanguage, 
                    indexOfNonScalarAttrToBeConcatenated, returnRelAsID, 
                    out attributes, out multiLingualAttributes);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call SpecifiedAttributesGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Object to get attributes for</param>
        /// <param name="attributeNames">Attribute names to get values for</param>
        /// <param name="attributeValues">Resulting attribute values</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode SpecifiedAttributesGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            IList<AutomationObjectAttributeName> attributeNames,
            out IList<AutomationObjectAttribute> attributeValues)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            attributeValues = null;
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // This calls the GetAttributes overload that takes a list of names.
                // attributeValues stays null on GeneralError.
                return targetObject.GetAttributes(environment, 
                    attributeNames, out attributeValues);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributesSet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="objectHandle">Object to set attributes to</param>
        /// <param name="attributeValues">Attribute values to set</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributesSet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            IList<AutomationObjectAttribute> attributeValues)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.SetAttributes(environment, attributeValues);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AppIdsGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="objectHandle">Object to get appids for</param>
        /// <param name="appIds">The resulting appids</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AppIdsGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle, 
            out IList<AutomationObjectAppId> appIds)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            appIds = null;
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.GetAppIds(environment, out appIds);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributeUpdate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="targetHandle">Target object</param>
        /// <param name="masterHandle">Master object</param>
        /// <param name="attrName">The name of the attribute</param>
        /// <param name="attrValue">The value to update</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributeUpdate(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer targetHandle,
            AutomationObjectSmartPointer masterHandle,
            String attrName, String attrValue)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, targetHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // masterHandle is forwarded unresolved; only targetHandle is looked up.
                return targetObject.UpdateAttribute(environment, 
                    masterHandle, attrName, attrValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributesUpdate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="targetHandle">Target object</param>
        /// <param name="masterHandle">Master object</param>
        /// <param name="attributeValues">Attributes to update</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributesUpdate(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer targetHandle,
            AutomationObjectSmartPointer masterHandle,
            IList<AutomationObjectAttribute> attributeValues)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, targetHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.UpdateAttributes(environment, masterHandle, attributeValues);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributesUpdate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>
        /// <param name="targetHandle">Target object</param>
        /// <param name="masterHandle">Master object</param>
        /// <param name="attributeValues">Attributes to update</param>
        /// <param name="multiLingualAttributes">MultiLingual attribues to update</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributesUpdate(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer targetHandle,
            AutomationObjectSmartPointer masterHandle,
            IList<AutomationObjectAttribute> attributeValues,
            IList<MultilingualObjectAttribute> multiLingualAttributes)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // This overload also forwards multilingual attributes. The other AttributesUpdate
            // overload calls UpdateAttributes without them.
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, targetHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.UpdateAttributes(environment, masterHandle, 
                    attributeValues, multiLingualAttributes);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call RelationUpdate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information</param>  
        /// <param name="targetHandle">Target object</param>
        /// <param name="masterHandle">Master object</param>
        /// <param name="relationName">The name of the relation</param>
        /// <param name="relationPath">The path of the relation to update</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode RelationUpdate(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer targetHandle,
            AutomationObjectSmartPointer masterHandle,
            string relationName, String relationPath)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, targetHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.UpdateRelation(environment,
                    masterHandle, relationName, relationPath);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributeValueGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">Object instance</param>
        /// <param name="attrName">The name of the value</param>
        /// <param name="attrValueAvailable">Only used in delegate mode for explicit relations
        /// (binary data status available)</param>
        /// <param name="attrValue">The desired attribute value</param>
        /// <param name="objectHandleTarget">Only used in delegate mode to release resources
        /// reserved from the original attribute corresponding to objectHandle, see
        /// GetAssociatedObject</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributeValueGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string attrName, 
            ref bool attrValueAvailable,
            out String attrValue,
            ref AutomationObjectSmartPointer objectHandleTarget)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // The callee takes its arguments in a different order: availability, target handle,
            // then value.
            attrValue = "";
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // objectHandleTarget is ref both ways, so the object can hand a target handle back
                // to the caller. A failed lookup leaves it unchanged.
                return sourceObject.GetAttributeValue(environment, attrName, 
                    out attrValueAvailable, ref objectHandleTarget, out attrValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call RelationGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">Object</param>
        /// <param name="relName">The name of the relation</param>
        /// <param name="relationAvailable">Only used in delegate mode for explicit relations
        /// (binary data status available)</param>
        /// <param name="relationPath">The Path of the relation</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode RelationGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string relName, ref bool relationAvailable, out String relationPath)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            relationPath = "";
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // relationAvailable is ref here but out in the call, so the object always
                // overwrites it once the call is reached.
                return sourceObject.GetRelation(environment, 
                    relName, out relationAvailable, out relationPath);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call RelationsGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">Object</param>
        /// <param name="relations">View onto the existing relevant relations</param> 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode RelationsGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            out IList<AutomationObjectRelation> relations)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // relations starts as null, not as an empty list, and stays null on GeneralError.
            relations = null;
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.GetRelations(environment, out relations);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call DerivedRelationGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">Delegate object and must be defined</param>
        /// <param name="objectHandleOriginal">Reference object and must be defined</param>
        /// <param name="relName">The name of the relation</param>      
        /// <param name="relationAvailable">Only used in delegate mode for explicit relations
        /// (binary data status available)</param>
        /// <param name="relValue">The relation value</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DerivedRelationGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal,
            string relName, ref bool relationAvailable, out String relValue)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            relValue = "";
            DelegateData delData;
            // Only registered delegates are served. The relation is read for objectHandleOriginal,
            // and relValue stays empty on every early return.
            if (!IsDelegate(objectHandle, out delData))
            {
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = 
                GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return delegateHandle.GetRelation(environment, objectHandleOriginal,
                    relName, out relationAvailable, out relValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DerivedAssociatedObjectGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>    
        /// <param name="objectHandle">Delegate object and must be defined</param>
        /// <param name="objectHandleOriginal">Reference object and must be defined</param>
        /// <param name="relName">The name of the relation</param>
        /// <param name="objectHandleTypeObject">Only used in delegate mode to transfer the 
        /// ownership of the result object to the Module of the reference attribute (only 
        /// relevant for relation pair objects)</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DerivedAssociatedObjectGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal,
            String relName, 
            ref AutomationObjectSmartPointer objectHandleTypeObject)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            DelegateData delData;
            // Only the delegate call can rewrite objectHandleTypeObject. The early returns leave
            // the caller's handle unchanged.
            if (!IsDelegate(objectHandle, out delData))
            {
                return ResultCode.OnlyOneAddressTypeSupported;
            }

            IAutomationObjectDelegate delegateHandle = 
                GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            if (null == delegateHandle)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return delegateHandle.GetAssociatedObject(environment, objectHandleOriginal,
                    relName,
                    ref objectHandleTypeObject);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }     
        }
        
        /// <summary>
        /// The mediator function to call DefaultValueGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Object</param>
        /// <param name="attrName">The attribute name</param>
        /// <param name="defaultAttrValue">The returned default value</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DefaultValueGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string attrName, out String defaultAttrValue)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            defaultAttrValue = "";
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.GetDefaultValue(environment, 
                    attrName, out defaultAttrValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call DisplayAttributeNameGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Dynamic object</param>
        /// <param name="objectHandleOriginal">Original reference handle</param>
        /// <param name="attrName">Dynamic attribute name</param>
        /// <param name="displayAttrName">Translated name of the attribute</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode DisplayAttributeNameGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal,
            string attrName, 
            out String displayAttrName)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            displayAttrName = "";
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // The delegate gets objectHandleOriginal, and the object gets no handle.
                    return delegateHandle.GetDisplayNameOfAttribute(environment, 
                        objectHandleOriginal, attrName, out displayAttrName);
                }
                else
                {
                    return targetObject.GetDisplayNameOfAttribute(environment, 
                        attrName, out displayAttrName);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call StandardizedValueGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Dynamic object</param>
        /// <param name="objectHandleOriginal">Original reference handle</param>
        /// <param name="attrName">Dynamic attribute name</param>
        /// <param name="attrValue">Dynamic attribute value</param>
        /// <param name="standardizedAttrValue">The normalized value</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode StandardizedValueGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string attrName, string attrValue,
            AutomationObjectSmartPointer objectHandleOriginal,
            out String standardizedAttrValue)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            standardizedAttrValue = "";
            IAutomationObject targetObject = null;
            IAutomationObjectDelegate delegateHandle = null;

            DelegateData delData;
            if (IsDelegate(objectHandle, out delData))
            {
                delegateHandle = GetAutomationObjectDelegate(index, environment.WorkingContext, delData);
            }
            else
            {
                targetObject = GetAutomationObject(index, environment.WorkingContext, objectHandle);
                if (null == targetObject)
                {
                    return ResultCode.GeneralError;
                }
            }

            try
            {
                if (null == targetObject)
                {
                    // objectHandleOriginal comes after attrValue in this method's signature, but
                    // before attrName in the delegate call.
                    return delegateHandle.GetStandardizedValue(environment, 
                        objectHandleOriginal, attrName, attrValue, out standardizedAttrValue);
                }
                else
                {
                    return targetObject.GetStandardizedValue(environment, 
                        attrName, attrValue, out standardizedAttrValue);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributeFilter. With ref to
        /// AttributeIsRelevantToFunctionChartGeneration
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param>  
        /// <param name="objectHandle">Filtered object</param>
        /// <param name="objectHandleOriginal">Dependent target object</param>              
        /// <param name="filter">Identifier of filter criterion</param>
        /// <param name="attributeName">Name of attribute to be filtered</param>
        /// <param name="inProjection">Is true if attribute is to be filtered</param>  
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributeFilter(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            AutomationObjectSmartPointer objectHandleOriginal,
            int filter, string attributeName, ref bool inProjection)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            // Unlike ObjectFilter, this serves objects only: a registered delegate handle is
            // looked up through the factory. filter is already an int, so no narrowing happens.
            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.CheckAttributeFilter(environment, 
                    attributeName, filter, out inProjection);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AttributeGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Identifier of the object</param>
        /// <param name="attributeName">The name of the attribute to get</param>
        /// <param name="value">The returned value</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributeGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string attributeName, out String value)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            value = "";
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }
            
            try
            {
                return sourceObject.GetAttribute(environment, attributeName, out value);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call AttributeSet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Identifier of the object</param>
        /// <param name="attributeName">The name of the attribute to set</param>
        /// <param name="value">The value to set</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AttributeSet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            String attributeName, String value)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }
            
            try
            {
                return sourceObject.SetAttribute(environment, attributeName, value);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call AppIdGet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Id identifying the application</param>
        /// <param name="appName">Name of appId to get</param>
        /// <param name="value">The resulting value</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AppIdGet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string appName, out String value)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            value = "";
            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.GetAppId(environment, appName, out value);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call AppIdSet.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Id identifying the application</param>
        /// <param name="appName">Name of appId to set</param>
        /// <param name="value">The new value</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode AppIdSet(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            String appName, String value)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }


            try
            {
                return sourceObject.SetAppId(environment, appName, value);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call RelationAdd.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Identifier of the object</param>
        /// <param name="relationName">The relation to add</param>
        /// <param name="relatedObject">The other object that is part of the relation</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode RelationAdd(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string relationName, 
            AutomationObjectSmartPointer relatedObject)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.AddRelation(environment, 
                    relationName, relatedObject);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call RelationRemove.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Identifier of the object</param>
        /// <param name="relationName">The relation to remove</param>
        /// <param name="relatedObject">The other part of the relation</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode RelationRemove(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string relationName, 
            AutomationObjectSmartPointer relatedObject)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                return sourceObject.RemoveRelation(environment,
                    relationName, relatedObject);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call RelationRemove.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Identifier of the object</param>
        /// <param name="relationName">The relation to remove</param>
        /// <param name="relationPath">The path of the relation to remove</param>
        [SuppressMessage("csharpsquid", "S2221: \"Exception\" should not be caught when not required by called methods", Justification = "Open adapter interface implemented from external system.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode RelationRemove(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            string relationName, 
            string relationPath)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject sourceObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == sourceObject)
            {
                return ResultCode.GeneralError;
            }

            try
            {
                // This overload removes a relation by its path. The other RelationRemove overload
                // takes the related object's handle instead.
                return sourceObject.RemoveRelation(environment, relationName, relationPath);
            }
            catch (Exception ex)
            {
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }
        
        /// <summary>
        /// The mediator function to call MultiPurposeFunction.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="environment">Provides context information and must be defined</param> 
        /// <param name="objectHandle">Identifier of the object the function shall be call for</param>
        /// <param name="serviceName">It defines the announcement of the important contents of the
        /// commit and must be unique per AM</param>
        /// <param name="inputParameters">InputParameters needed for the desired Function for instance
        /// new attribute name value</param>
        /// <param name="outputParameters">OutputParameters created by the called function for instance
        /// method output return values</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode MultiPurposeFunction(int index,
            IAutomationEnvironment environment, 
            AutomationObjectSmartPointer objectHandle,
            String serviceName,
            IList<AutomationParameter> inputParameters,
            out IList<AutomationParameter> outputParameters)
        {
            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            IAutomationObject targetObject = 
                GetAutomationObject(index, environment.WorkingContext, objectHandle);
            if (null == targetObject)
            {
                // outputParameters is not assigned before the lookup, so each failure branch sets
                // it. The caller gets null on both GeneralError and GeneralErrorEx.
                outputParameters = null;
                return ResultCode.GeneralError;
            }

            try
            {
                return targetObject.MultiPurposeFunction(environment, serviceName,
                    inputParameters, out outputParameters);
            }
            catch (Exception ex)
            {
                // The compiler cannot count the callee's out as assigned when the callee throws,
                // so the catch block sets it. This also discards any partial list the callee
                // stored before throwing.
                outputParameters = null;
                LogError(ex);
                return ResultCode.GeneralErrorEx;
            }
        }

        /// <summary>
        /// The mediator function to call ImportTermination.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="addressType">AddressType to use</param>
        /// <param name="environment">Provides context information and must be defined</param> 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Open adapter interface implemented from external system.")]
        public static ResultCode ImportTermination(int index, int addressType, 
            IAutomationEnvironment environment)
        {
            IAutomationObjectManager manager = GetManager(index, addressType);
            // environment is not null-checked here and goes straight to the manager. A missing
            // instance or manager gives NotAvailable.
            return manager != null ? manager.ImportTermination(environment) : ResultCode.NotAvailable;
        }

        #endregion AOM <-- CD

        #endregion Mediator Change AOM

        #endregion Internal


        #region Private

        #region Defines

        /// <summary>
        /// Data structure for the implementation delegate
        /// </summary>
        private struct DelegateData
        {
            /// <summary>
            /// The name of the implementation object
            /// </summary>
            public String TypeName;

            /// <summary>
            /// The name of the derivation (if any)
            /// </summary>
            public String SpecializedTypeName;

            /// <summary>
            /// The object address of the delegate
            /// </summary>
            public AutomationObjectSmartPointer ObjectHandle;

            /// <summary>
            /// Holds information about OpenAdapterInterface or only native delegate
            /// </summary>
            public bool IsAdapterHandle;
        }

        #endregion Defines

        #region Variables

        /// <summary>
        /// m_Factory is assigned only in the constructor and lives as long as the instance, so
        /// every factory call goes through s_Instance.
        /// </summary>
        private AutomationObjectFactory m_Factory;

        /// <summary>
        /// The singleton instance variable
        /// </summary>
        static private CSAdapterMediator s_Instance = null;

        /// <summary>
        /// The number of mediator instances
        /// </summary>
        static private int s_Count = 0;

        #endregion Variables

        /// <summary>
        /// The registered address delegates.
        /// </summary>
        static private List<DelegateData> s_DelegateData = new List<DelegateData>();

        #endregion Private
    }
}
