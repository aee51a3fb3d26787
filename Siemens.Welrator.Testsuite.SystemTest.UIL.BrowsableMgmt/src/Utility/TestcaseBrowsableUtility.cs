using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Browsables;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.EditorRelated;
using Siemens.Automation.DomainServices.FolderService;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.Utility
{
    /// <summary>
    /// Stateless helpers that find system test folders and their testcase collections, either from
    /// a browsable or from an editor selection.
    /// </summary>
    internal class TestcaseBrowsableUtility
    {
        /// <summary>
        /// This method is to validate the browsable type.
        /// </summary>
        /// <param name="parentBrowsable">This parameter tells browsable that you have to evaluate</param>
        /// <returns>it will return an error message, or 'string.empty' if the type is valid</returns>
        internal string ValidateBrowsableType(IBrowsable parentBrowsable)
        {           
            // The type name must match exactly, so a virtual folder also fails. A non-empty return
            // means the type is invalid; no exception is thrown.
            if (parentBrowsable.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.SystemTestFolder")
            {
                return "Parent browsable is not of Type: Siemens.Automation.DomainModel.FolderData.SystemTestFolder";
            }

            return string.Empty;
        }

        /// <summary>
        /// This method will provide the execution scope from the service object.
        /// </summary>
        /// <param name="systemTescaseBrowsable">System testcase browsable parameter</param>
        /// <returns></returns>
        internal ISystemTestScopeDO GetScopeDO(IBrowsable systemTescaseBrowsable)
        {
            if (systemTescaseBrowsable == null)
            {
                throw new ArgumentNullException("systemTescaseBrowsable");
            }

            // Only the first execution scope is returned. The result is null when ExecutionScope
            // is empty.
            ISystemTestcaseDO serviceObject = systemTescaseBrowsable.GetService<ISystemTestcaseDO>();
            return serviceObject.ExecutionScope.FirstOrDefault();
        }

        /// <summary>
        /// This method will provide the PLC name from 'Name' property of the PLC Browsable.
        /// </summary>
        /// <param name="plcBrowsable">PLC browsable parameter</param>
        /// <returns></returns>
        internal string GetScopedPlcName(IBrowsable plcBrowsable)
        {
            // A null PLC yields an empty name instead of an exception.
            if (plcBrowsable == null)
            {
                return string.Empty;
            }

            return plcBrowsable.GetService<IPropertyContainer>()["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString();
        }

        /// <summary>
        /// This method will return system test folder browsable.
        /// </summary>
        /// <param name="selectedObject">Selected object is browsable.</param>
        /// <returns></returns>
        internal IBrowsable GetSystemTestFolder(IBrowsable selectedObject)
        {
            return new CoreFolderHelper().GetCoreFolder(selectedObject, "Siemens.Automation.DomainModel.FolderData.SystemTestFolder");
        }

        /// <summary>
        /// This method will initialize parent folder browsable and command data with respect to selected object. 
        /// </summary>
        /// <param name="selectedObject">Selected object is browsable.</param>
        /// <param name="commandData">Command data.</param>
        /// <returns></returns>
        internal IBrowsable InitializeParentFolder(IBrowsable selectedObject, out Dictionary<string, object> commandData)
        {
            if (selectedObject == null)
            {
                throw new ArgumentNullException("selectedObject");
            }

            IBrowsable parentFolder;
            commandData = new Dictionary<string, object>();
            // For a virtual folder, the parent is its model parent and the command data asks for
            // the system test core folder to be created. Otherwise the selection itself is the
            // parent. The "CreateCoreFolder" key is always present, possibly holding an empty
            // string.
            IVirtualFolder virtualFolder = selectedObject as IVirtualFolder;
            if (virtualFolder != null)
            {
                parentFolder = virtualFolder.ModelParent;
                commandData.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.SystemTestFolder");
            }
            else
            {
                parentFolder = selectedObject;
                commandData.Add("CreateCoreFolder", string.Empty);
            }

            return parentFolder;
        }

        /// <summary>
        /// This method will return the collection of testcase browsables.
        /// </summary>
        /// <param name="session">Session reference</param>
        /// <param name="systemTestFolder">This folder contain collection of testcases</param>
        /// <returns></returns>
        internal SystemTestcaseCollection GetTestcaseCollection(ISessionInformation session,IBrowsable systemTestFolder)
        {
            // Returns null, not an empty collection, when the folder is missing or of another
            // type, so callers have to check the result.
            if(systemTestFolder == null
                || systemTestFolder.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.SystemTestFolder")
            {
                return null;
            }

            // The provider from the first folder is stored on the session and reused by every
            // later call.
            if (session.WorkingContextProvider == null)
            {
                session.WorkingContextProvider = systemTestFolder.GetService<IWorkingContextProvider>();
            }

            // Falls back to the view working context when there is no provider. The
            // "AggregatedElements" children are cast to SystemTestcaseCollection, and any other
            // result type throws InvalidCastException.
            var browserBrowsingExtension =(IGenericBrowserBrowsingExtension)(session.WorkingContextProvider?.WorkingContext ?? session.ViewWorkingContext).DlcManager.Load("SystemTestcaseBrowsingExtension")
                .GetService<Base.UIL.Component.BrowsingExtension.Internal.IBaseBrowsingExtension>();            
            return (SystemTestcaseCollection)browserBrowsingExtension.GetAdditionalChildren(systemTestFolder, new string[]{"AggregatedElements"}, null, null, null);          
        }

        /// <summary>
        /// This method will return the collection of testcase browsables and folder browsable.
        /// </summary>
        /// <param name="session">Session reference</param>
        /// <param name="commandObjects">Command objects is collection of selected IBrowsable objects</param>
        /// <param name="folderBrowsable">Folder browsable is out parameter</param>
        /// <returns></returns>
        internal List<IBrowsable> GetTestcaseCollection(IList commandObjects, ISessionInformation session, out IBrowsable folderBrowsable)
        {
            if (commandObjects == null)
            {
                throw new ArgumentNullException("commandObjects");
            }

            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
            var selectedTestcasesInTestcaseEditor = new List<IBrowsable>();
            var selectedObjects = new List<IBrowsable>();
            folderBrowsable = null;

            // Editor selection elements are unwrapped to their testcase browsable. A single item
            // that is neither a selection element nor a browsable makes the whole result empty.
            foreach (var selectedObject in commandObjects)
            {
                var editorSelectionElement = selectedObject as SelectionElement;
                if (editorSelectionElement != null)
                {
                    selectedObjects.Add(editorSelectionElement.SystemTestcaseBrowsable);
                }
                else
                {
                    IBrowsable browsable = selectedObject as IBrowsable;
                    if (browsable == null)
                    {
                        return new List<IBrowsable>();
                    }

                    selectedObjects.Add(browsable);
                }
            }

            if (selectedObjects.Count == 0)
            {
                return new List<IBrowsable>();
            }
            // Selected objects is a testcase browsable
            if (selectedObjects.All(x => x.GetBrowsableType().TypeName == "SystemTest.Browsable.SystemTestcase"))
            {
                folderBrowsable = selectedObjects[0].GetService<ParentBrowsable>().Parent;
                selectedTestcasesInTestcaseEditor.AddRange(selectedObjects);               
                return selectedTestcasesInTestcaseEditor;
            }

            // Selected objects is folder browsable
            folderBrowsable = selectedObjects[0];

            // Virtual folder
            if (selectedObjects.Any(x => x.GetBrowsableType().TypeName == "Siemens.Welrator.Testsuite.SystemTestVirtualFolder"))
            {
                return new List<IBrowsable>();
            }

            // System test folder
            var systemTestFolder = selectedObjects.FirstOrDefault(x => x.GetBrowsableType().TypeName == "Siemens.Automation.DomainModel.FolderData.SystemTestFolder");
            if (systemTestFolder == null)
            {
                return new List<IBrowsable>();
            }

            var testcaseCollection = GetTestcaseCollection(session, systemTestFolder);
            return testcaseCollection?.Cast<IBrowsable>().ToList() ?? new List<IBrowsable>();
        }
    }
}
