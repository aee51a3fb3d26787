/*
 * Runs one data-exchange command (complete export, selective export, import or display) against a
 * target object, using a zip file named by the "XmlPath" argument and a scratch folder created
 * beside it. The constructor maps the command id to an action, reads the arguments and derives the
 * zip and folder paths, creating the folder on disk. Execute registers with the register service,
 * fetches the data-exchange service, dispatches on the action and then unregisters. Each action
 * first encodes the target as a "PE_ADDR" reference; exports write Data.xml into the scratch
 * folder and zip it, while import extracts the zip there and reads Data.xml back. Dispose deletes
 * the scratch folder and releases the service provider.
 */
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.AutomationInterface.Logic.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CustomSettingsService;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.ProjectManager;

namespace Siemens.Automation.AutomationInterface
{
    /// <summary>
    /// All state is fixed by the constructor and read by Execute; the zip sits next to the scratch
    /// folder, not inside it, so it survives when Dispose deletes that folder.
    /// </summary>
    public sealed class AIServices : IDisposable
    {
        /// <summary>
        /// None stays in effect when the command id matches none of the four known ids, and
        /// ExecuteCommand then returns false.
        /// </summary>
        public enum Action
        {
            None,
            ExportAll,
            ExportSelective,
            Import,
            Display
        }

        #region fields

        /// <summary>
        /// Set once in the constructor from the command id and read by ExecuteCommand and
        /// MakeObjectReference.
        /// </summary>
        private readonly Action m_Action;
        /// <summary>
        /// Null when the first command object is not an ICoreObject, because it is assigned with an
        /// 'as' cast.
        /// </summary>
        private readonly ICoreObject m_Target;
        private readonly NameObjectCollection m_Arguments;
        private readonly IWorkingContext m_WorkingContext;
        private ServiceProvider m_ServiceProvider;
        private IAIRegisterService m_RegisterService;
        private IDataExchangeService m_DataExchangeService;
        private ICommonObjectIdService m_IdService;
        private bool m_Disposed;
        /// <summary>
        /// Folder name only, either the zip's base name or that name with a "_k" suffix.
        /// </summary>
        private String m_TempDir;
        /// <summary>
        /// Full path of the scratch folder; exports write Data.xml here and import extracts the zip
        /// here.
        /// </summary>
        private String m_TempPath;
        /// <summary>
        /// Full path of the zip, always ending in ".zip" when XmlPath was given and not blank.
        /// </summary>
        private String m_ZipFile;

        #endregion

        /// <summary>
        /// Loads the id service on first use and caches it; the constructor and Dispose both set
        /// the cache back to null.
        /// </summary>
        private ICommonObjectIdService IdService
        {
            get
            {
                if (m_IdService == null)
                {
                    m_IdService = Tools.LoadDlc<ICommonObjectIdService>(m_WorkingContext, "Siemens.Automation.CommonServices.CommonObjectIdService");
                }
                return m_IdService;
            }
        }

        #region Constructor, Destructor

        /// <summary>
        /// Indexing CommandObjects[0] requires at least one command object; the false result of
        /// GetFileNames for a missing or blank XmlPath is not checked here.
        /// </summary>
        public AIServices(ICommand command, IWorkingContext workingContext)
        {
            switch (command.CommandID)
            {
                case "AutomationInterface.CompleteExport":
                    m_Action = Action.ExportAll;
                    break;

                case "AutomationInterface.SelectiveExport":
                    m_Action = Action.ExportSelective;
                    break;

                case "AutomationInterface.Import":
                    m_Action = Action.Import;
                    break;

                case "AutomationInterface.Display":
                    m_Action = Action.Display;
                    break;
            }

            m_Target = command.CommandObjects[0] as ICoreObject;
            m_Arguments = command.Arguments;
            m_WorkingContext = workingContext;

            m_ServiceProvider = new ServiceProvider();

            m_IdService = null;

            GetFileNames();
        }

        /// <summary>
        /// The recursive delete removes Data.xml, the Data subfolder and any extracted files before
        /// the services are released.
        /// </summary>
        public void Dispose()
        {
            if (m_TempPath != null)
            {
                System.IO.Directory.Delete(m_TempPath, true);
            }
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region public members

        /// <summary>
        /// Success needs both a successful registration and a true result from the action;
        /// TerminateAI runs only when registration succeeded, and any failure is reported as
        /// UnknownError.
        /// </summary>
        internal CommandResult Execute()
        {
            bool success = InitialzeAI();

            if (success)
            {
                success = ExecuteCommand();
                TerminateAI();
            }

            if (success)
            {
                return new CommandResult(CommandReturnCodes.Success);
            }
            else
            {
                return new CommandResult(CommandReturnCodes.UnknownError);
            }
        }

        #endregion

        /// <summary>
        /// The target reference is built before the switch, so the id service is loaded even when
        /// the action is None and false is returned.
        /// </summary>
        private bool ExecuteCommand()
        {
            AutomationObjectReference aoReference = MakeObjectReference();

            switch (m_Action)
            {
                case Action.ExportAll:
                    return ExportAll(aoReference);
                case Action.ExportSelective:
                    return ExportSelective(aoReference);
                case Action.Import:
                    return Import(aoReference);
                case Action.Display:
                    return Display(aoReference);
            }

            return false;
        }

        /// <summary>
        /// Returns false without serializing when no DataExchangeModel argument was passed. After a
        /// successful serialization an existing zip is deleted first, since
        /// ZipFile.CreateFromDirectory throws when the destination already exists; a locked or
        /// denied file shows a message box and yields false.
        /// </summary>
        private bool ExportAll(AutomationObjectReference aoReference)
        {
            ResultCode result = ResultCode.ERROR;

            DataExchangeModel model;
            long filter;
            bool deleteAtTarget;

            if (!GetParameter(out model, out filter, out deleteAtTarget))
            {
                return false;
            }

            // execute AI-Command
            result = m_DataExchangeService.SerializationService(aoReference, model, filter, m_TempPath + @"\Data.xml", deleteAtTarget);
            if (result == ResultCode.SUCCESS)
            {
                if (System.IO.File.Exists(m_ZipFile))
                {
                    try
                    {
                        System.IO.File.Delete(m_ZipFile);
                    }
                    catch (System.IO.IOException) { MessageBox.Show("File " + m_ZipFile + " can not be deleted", "Error"); return false; }
                    catch (System.UnauthorizedAccessException) { MessageBox.Show("File " + m_ZipFile + " can not be deleted", "Error"); return false; }
                }

                // Zips the whole scratch folder, including the empty Data subfolder created by
                // GetFileNames.
                System.IO.Compression.ZipFile.CreateFromDirectory(m_TempPath, m_ZipFile);
            }

            return result == ResultCode.SUCCESS;
        }

        /// <summary>
        /// Builds one identifier per entry of the "SelectedObjects" argument, then serializes only
        /// those and zips the scratch folder as ExportAll does. A missing or wrongly typed
        /// dictionary, or any entry of an unsupported type, returns false before anything is
        /// serialized.
        /// </summary>
        private bool ExportSelective(AutomationObjectReference aoReference)
        {
            ResultCode result;

            DataExchangeModel model;
            long filter;
            bool deleteAtTarget;
            GetParameter(out model, out filter, out deleteAtTarget);

            IList<AutomationObjectIdentifier> selected;
            IDictionary<String, IDomainObject> selectedObjects;

            if (!GetSelectedObjects(out selectedObjects))
            {
                return false;
            }

            selected = new List<AutomationObjectIdentifier>();
            AutomationObjectIdentifier objId;
            ObjectReferenceWrapper wrapper = new ObjectReferenceWrapper();
            ObjectReferenceWrapper.Reference refData;

            foreach (KeyValuePair<String, IDomainObject> o in selectedObjects)
            {
                //only program at the moment
                objId = new AutomationObjectIdentifier();
                objId.ObjectReference = new AutomationObjectReference();
                objId.ObjectReference.AddressType = "PE_ADDR";

                refData = new ObjectReferenceWrapper.Reference();
                refData.ReferenceType = ObjectReferenceWrapper.ReferenceType.SelectedExportObject;

                // no automation object? (AutomationBlock) 
                IDomainObject domainObject = o.Value;
                // A null value carries the dictionary key as adapter name with an empty object id
                // and empty type names.
                if (domainObject == null)
                {
                    refData.ObjectId = CommonObjectId.EmptyId.ToString();
                    refData.AdapterName = o.Key;
                    objId.TypeName = string.Empty;
                    objId.SpecializedTypeName = string.Empty;
                }
                // Automation object => type program
                else
                {
                    // Uses the same six-format id combination as MakeObjectReference and
                    // GetSelectedObjectIdentifiers.
                    refData.ObjectId = IdService.GetCommonObjectId(domainObject, CommonObjectIdFormat.Es2 | CommonObjectIdFormat.FcSp2 | CommonObjectIdFormat.HwSp2 | CommonObjectIdFormat.D8 | CommonObjectIdFormat.N8 | CommonObjectIdFormat.S8).ToString();

                    int enumValue = domainObject.GetObjectType().Id;
                    if (enumValue == 6) // program
                    {
                        refData.AdapterName = "Program";
                        objId.TypeName = "Program";
                        // The specialized type name comes from the object linked under 5504, not
                        // from the selected object itself.
                        objId.SpecializedTypeName = domainObject.GetLinkedObject(5504).GetObjectType().Name; // cfc
                    }
                    else
                    {
                        // One entry of another type aborts the whole selective export, including
                        // entries already collected.
                        return false;
                    }
                }
                // The wrapper encodes refData into the address bytes read by the data-exchange
                // service.
                objId.ObjectReference.Address = wrapper.MakeReference(refData);
                selected.Add(objId);
            }

            result = m_DataExchangeService.SelectiveSerializationService(aoReference, selected, model, filter, m_TempPath + @"\Data.xml", deleteAtTarget);
            if (result == ResultCode.SUCCESS)
            {
                if (System.IO.File.Exists(m_ZipFile))
                {
                    try
                    {
                        System.IO.File.Delete(m_ZipFile);
                    }
                    catch (System.IO.IOException) { MessageBox.Show("File " + m_ZipFile + " can not be deleted", "Error"); return false; }
                    catch (System.UnauthorizedAccessException) { MessageBox.Show("File " + m_ZipFile + " can not be deleted", "Error"); return false; }
                }
                System.IO.Compression.ZipFile.CreateFromDirectory(m_TempPath, m_ZipFile);
            }

            return result == ResultCode.SUCCESS;
        }

        /// <summary>
        /// Checks the parameters and that the zip exists, extracts the zip into the scratch folder,
        /// then reads back the list of selected objects stored in Data.xml. An empty or null list
        /// leads to a full import; otherwise each entry is remapped and a selective import runs. A
        /// WARNING result counts as success, unlike the exports.
        /// </summary>
        private bool Import(AutomationObjectReference aoReference)
        {
            ResultCode result;

            String xmlFileName = m_TempPath + @"\Data.xml";

            DataExchangeModel model;
            long filter;
            bool deletAtTarget;
            bool overwrite;

            // This overload also reads DeleteAtTarget before reading the model, filter and
            // unattended flags.
            if (!GetParameter(out model, out filter, out deletAtTarget, out overwrite))
            {
                return false;
            }
            if (!ValidateFile(m_ZipFile))
            {
                return false;
            }
            System.IO.Compression.ZipFile.ExtractToDirectory(m_ZipFile, m_TempPath);

            IList<AutomationObjectReference> selectedXMLObjects;

            AutomationObjectReference xmlRef;

            xmlRef = new AutomationObjectReference();
            xmlRef.AddressType = "XML_FILE_ADDR";

            // kepp in mind: these char sequences may not occur in object names, attribute names and attribute data
            // The file name in the system's ANSI code page, ended by a zero byte.
            xmlRef.Address = System.Text.Encoding.Default.GetBytes(xmlFileName + "\0");

            // The call hands back the filter the file was exported with.
            selectedXMLObjects = m_DataExchangeService.GetSelectedObjectsFromXMLFileService(xmlRef, true, out filter);

            // Workaround: To avoid an error message if there are no selected objects for ZCFC general API's selective import service will be used
            if (selectedXMLObjects == null || selectedXMLObjects.Count() == 0)
            {
                // keepMaster is the inverse of deleteAtTarget, and the unattended flag is passed
                // in the allConnected slot as labelled.
                result = m_DataExchangeService.ImportService(aoReference, xmlRef, model, filter, ImportDirection.ImportToTarget,
                    /*targetFolderPath*/ "", /* keepMaster */ !deletAtTarget, true, /* allConnected */ overwrite, true);
            }
            else
            {
                // Entries that are not Program/Cfc still appear here, with empty name and type
                // fields.
                IList<AutomationObjectIdentifier> selectedModelObjects = GetSelectedObjectIdentifiers(selectedXMLObjects);
                if (selectedModelObjects == null)
                {
                    return false;
                }

                result = m_DataExchangeService.SelectiveImportService(aoReference, xmlRef, selectedModelObjects, model, filter, ImportDirection.ImportToTarget,
                    /*targetFolderPath*/ "", /*keepMaster */ !deletAtTarget, true, /* allConnected */ overwrite, true);
            }

            return (result == ResultCode.SUCCESS || result == ResultCode.WARNING);
        }

        /// <summary>
        /// Compares the target against a reference with an empty address type and returns true
        /// whatever the service result or the equal flag reports.
        /// </summary>
        private bool Display(AutomationObjectReference aoReference)
        {
            AutomationObjectReference dummyObjRef;

            DataExchangeModel model;
            long filter;
            bool deletAtTarget;
            GetParameter(out model, out filter, out deletAtTarget);

            dummyObjRef = new AutomationObjectReference();
            dummyObjRef.AddressType = "";
            bool equal;
            m_DataExchangeService.ComparisonService(aoReference, dummyObjRef, model, filter, "", false, true,
                out equal);
            return true;
        }

        /// <summary>
        /// The working context is set before registering; the data-exchange service is fetched even
        /// when registration fails, and only SUCCESS counts as initialized.
        /// </summary>
        private bool InitialzeAI()
        {
            AutomationObjectBase.SetWorkingContext(m_WorkingContext);

            // trigger internal services
            // connect to AI3
            m_RegisterService = m_ServiceProvider.GetService(typeof(IAIRegisterService)) as IAIRegisterService;
            ResultCode result = m_RegisterService.AIRegister(CultureInfo.CurrentUICulture);

            // get services
            m_DataExchangeService = m_ServiceProvider.GetService(typeof(IDataExchangeService)) as IDataExchangeService;

            return result == ResultCode.SUCCESS;
        }

        /// <summary>
        /// Called by Execute only after a successful AIRegister, so each registration is paired
        /// with one unregistration.
        /// </summary>
        private void TerminateAI()
        {
            m_RegisterService.AIUnregister();
        }

        /// <summary>
        /// Packs the target's common object id, the project directory, a display path of a fixed
        /// prefix plus project name and target name, the scratch folder and an exporting flag into
        /// one reference. IsExporting is true for both export actions and false for import and
        /// display.
        /// </summary>
        private AutomationObjectReference MakeObjectReference()
        {
            ObjectReferenceWrapper wrapper;
            ObjectReferenceWrapper.Reference refStruct;

            String src = IdService.GetCommonObjectId(m_Target, CommonObjectIdFormat.Es2 | CommonObjectIdFormat.FcSp2 | CommonObjectIdFormat.HwSp2 | CommonObjectIdFormat.D8 | CommonObjectIdFormat.N8 | CommonObjectIdFormat.S8).ToString();

            var tiaProject = m_WorkingContext.DlcResolver.Get<ITiaProject>();

            wrapper = new ObjectReferenceWrapper();
            refStruct = new ObjectReferenceWrapper.Reference();
            refStruct.ReferenceType = ObjectReferenceWrapper.ReferenceType.DisplayPathAndObjectId;

            // attributes for loading the object
            refStruct.ObjectId = src;
            refStruct.Path = tiaProject.DirectoryPath;

            // optional attribute
            refStruct.DisplayPath = "TIA-CFC: " + tiaProject.Name + "/" + m_Target.GetName();
            refStruct.TempDir = m_TempPath;
            refStruct.IsExporting = m_Action == Action.ExportAll || m_Action == Action.ExportSelective;

            return new AutomationObjectReference() { AddressType = "PE_ADDR", Address = wrapper.MakeReference(refStruct) };
        }

        /// <summary>
        /// A missing DeleteAtTarget argument converts to 0 and so gives false.
        /// </summary>
        private bool GetParameter(out DataExchangeModel model, out long filter, out bool deleteAtTarget, out bool unattended)
        {
            var deleteAtTargetParameter = Convert.ToInt64(m_Arguments["DeleteAtTarget"]);
            if (deleteAtTargetParameter != null)
            {
                deleteAtTarget = Convert.ToBoolean(deleteAtTargetParameter);
            }
            else
            {
                deleteAtTarget = false;
            }
            return GetParameter(out model, out filter, out unattended);
        }

        /// <summary>
        /// Returns false only when the "DataExchangeModel" argument is missing; a default model is
        /// then handed out. A present value of another type makes the cast throw. The unattended
        /// flag is also written to the static ObjectCreator.Unattended, so it stays set after this
        /// command.
        /// </summary>
        private bool GetParameter(out DataExchangeModel model, out long filter, out bool unattended)
        {
            Object modelParameter;
            bool result = true;

            modelParameter = m_Arguments["DataExchangeModel"];
            if (modelParameter != null)
            {
                // Direct cast: the argument must already be a DataExchangeModel.
                model = (DataExchangeModel)modelParameter;
            }
            else
            {
                model = new DataExchangeModel();
                result = false;
            }
            // The command targets hand the filter on as "Filer"; without it the filter is 0.
            filter = Convert.ToInt64(m_Arguments["Filer"]);

            // A missing "Unattended" argument converts to false.
            var unattendedParameter = Convert.ToBoolean(m_Arguments["Unattended"]);
            if (unattendedParameter != null)
            {
                unattended = Convert.ToBoolean(unattendedParameter);
            }
            else
            {
                unattended = false;
            }

            ObjectCreator.Unattended = unattended;

            return result;
        }

        /// <summary>
        /// Derives the zip path and a fresh scratch folder from "XmlPath". For "C:\exp\plant" the
        /// name becomes "C:\exp\plant.zip", i is 6, m_TempPath starts as "C:\exp\", ext is "plant",
        /// and the folder is "C:\exp\plant", or "C:\exp\plant_1", "plant_2" and so on when earlier
        /// names already exist.
        /// </summary>
        private bool GetFileNames()
        {
            Object strParameter;
            String name, ext;
            bool result = true;

            strParameter = m_Arguments["XmlPath"];
            if (strParameter != null)
            {
                name = strParameter.ToString();
                name = name.Trim();
                if (name.Length > 0)
                {
                    // The comparison ignores case, so a name ending in ".ZIP" is kept unchanged.
                    if (!name.ToLower().EndsWith(".zip"))
                    {
                        name += ".zip";
                    }

                    int i, j;
                    int k = 1;
                    // With no backslash, i is -1 and the folder prefix becomes an empty string, so
                    // the scratch folder is relative to the current directory.
                    i = name.LastIndexOf('\\');

                    m_TempPath = name.Substring(0, i + 1);

                    // The name always ends in ".zip" here, so j is the dot of that extension even
                    // when folder names contain dots.
                    j = name.LastIndexOf('.');
                    ext = name.Substring(i + 1, j - i - 1);

                    m_TempDir = ext;
                    // Checks folders only; k keeps counting up until an unused folder name is
                    // found.
                    while (Directory.Exists(m_TempPath + m_TempDir))
                    {
                        m_TempDir = ext + "_" + k++;
                    }

                    m_TempPath += m_TempDir;
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
                name = "";
            }

            // CreateDirectory also creates the scratch folder itself, and exports later zip this
            // empty Data subfolder with it.
            Directory.CreateDirectory(m_TempPath + @"\Data");

            m_ZipFile = name;
            return result;
        }

        /// <summary>
        /// Checks existence only; the file's content is not inspected before extraction.
        /// </summary>
        private bool ValidateFile(string fullPath)
        {
            if (!System.IO.File.Exists(fullPath))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A value of another type counts as missing, because the 'as' cast yields null.
        /// </summary>
        private bool GetSelectedObjects(out IDictionary<String, IDomainObject> selectedObjects)
        {
            selectedObjects = m_Arguments["SelectedObjects"] as IDictionary<String, IDomainObject>;

            return selectedObjects != null;
        }

        /// <summary>
        /// Returns a list of automation object identifier based on the type, name and specialized type
        /// that can be found in the automation object references.
        /// </summary>
        /// <param name="selectedXMLObjects"></param>
        /// <returns></returns>
        private IList<AutomationObjectIdentifier> GetSelectedObjectIdentifiers(IList<AutomationObjectReference> selectedXMLObjects)
        {
            // Turns each address from the XML file into a selective-import reference. Bytes are
            // mapped one to one onto characters, and the text after the markers %N, %T and %S
            // gives name, type and specialized type, with the final character left out. For
            // "%NMain%TProgram%SCfc" plus one terminator (21 chars), the indexes are 2, 8 and 17,
            // giving "Main", "Program" and "Cfc".
            IList<AutomationObjectIdentifier> selectedModelObjects;
            AutomationObjectIdentifier aoIdentifier;
            ObjectReferenceWrapper wrapper = new ObjectReferenceWrapper();

            int length = 0;
            char[] identifierSequence;
            string identifierSequenceString;

            int indexNameSequence = 0;
            int indexTypeSequence = 0;
            int indexSpecializedTypeSequence = 0;

            string name = String.Empty;
            string type = String.Empty;
            string specializedType = String.Empty;

            // Every returned reference carries the target's id, not an id of the imported object.
            String src = (IdService.GetCommonObjectId(m_Target, CommonObjectIdFormat.Es2 | CommonObjectIdFormat.FcSp2 | CommonObjectIdFormat.HwSp2 | CommonObjectIdFormat.D8 | CommonObjectIdFormat.N8 | CommonObjectIdFormat.S8)).ToString();

            selectedModelObjects = new List<AutomationObjectIdentifier>();
            ObjectReferenceWrapper.Reference refStruct = new ObjectReferenceWrapper.Reference();

            foreach (AutomationObjectReference objXMLElement in selectedXMLObjects)
            {
                length = objXMLElement.Address.Length;
                identifierSequence = new char[length];
                for (int i = 0; i < length; i++)
                {
                    identifierSequence[i] = Convert.ToChar(objXMLElement.Address[i]);
                }
                identifierSequenceString = new string(identifierSequence);

                // get name sequence
                indexNameSequence = identifierSequenceString.IndexOf("%N") + 2;
                // get type sequence
                indexTypeSequence = identifierSequenceString.IndexOf("%T") + 2;
                // get specialized type sequence
                indexSpecializedTypeSequence = identifierSequenceString.IndexOf("%S") + 2;

                // Only a Program/Cfc pair keeps its name and types; any other entry is still
                // added, with empty fields.
                if (identifierSequenceString.Substring(indexTypeSequence, indexSpecializedTypeSequence - indexTypeSequence - 2).Equals("Program") &&
                    identifierSequenceString.Substring(indexSpecializedTypeSequence, identifierSequenceString.Length - indexSpecializedTypeSequence - 1).Equals("Cfc"))
                {
                    name = identifierSequenceString.Substring(indexNameSequence, indexTypeSequence - indexNameSequence - 2);
                    type = identifierSequenceString.Substring(indexTypeSequence, indexSpecializedTypeSequence - indexTypeSequence - 2);
                    specializedType = identifierSequenceString.Substring(indexSpecializedTypeSequence, identifierSequenceString.Length - indexSpecializedTypeSequence - 1);
                }
                else
                {
                    name = "";
                    type = "";
                    specializedType = "";
                }

                // fill reference string
                refStruct = new ObjectReferenceWrapper.Reference();
                refStruct.ReferenceType = ObjectReferenceWrapper.ReferenceType.SelectedImportObject;
                refStruct.Path = name;
                refStruct.Type = type;
                refStruct.SpecializedType = specializedType;

                // attributes for loading the object
                refStruct.ObjectId = src;

                // object reference: for the moment program object (CFC) can be remapped
                aoIdentifier = new AutomationObjectIdentifier();
                aoIdentifier.ObjectReference.AddressType = "PE_ADDR";
                aoIdentifier.ObjectReference.Address = wrapper.MakeReference(refStruct);
                selectedModelObjects.Add(aoIdentifier);
            }

            return selectedModelObjects;
        }

        /// <summary>
        /// The m_Disposed flag makes repeated calls harmless; the service provider is disposed only
        /// on the explicit path, while the cached services are always cleared.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_Disposed)
            {
                return;
            }
            if (disposing)
            {
                m_ServiceProvider.Dispose();
                m_ServiceProvider = null;
            }
            m_IdService = null;
            m_DataExchangeService = null;
            m_RegisterService = null;
            m_Disposed = true;
        }

    }
}
