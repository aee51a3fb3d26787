using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices.FolderService;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Editor;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.Browsable.Utility
{
    /// <summary> Class containing some utility methods which is useful for getting interrelated data for testcase
    /// browsable. </summary>
    internal class TestcaseBrowsableUtility
    {
        /// <summary> Get Scope Information from the testcase domain object </summary>
        /// <param name="testcaseBrowsable"> Testcase Browsable object for which scope DO is required </param>
        /// <returns> The scope information </returns>
        internal IScopeDO GetScopeDO(IBrowsable testcaseBrowsable)
        {
            if (testcaseBrowsable == null)
            {
                throw new ArgumentNullException("testcaseBrowsable");
            }

            // Only the first execution scope is returned. A testcase with an empty ExecutionScope
            // gives null.
            return (from item in testcaseBrowsable.GetService<ITestcaseDO>().ExecutionScope
                    select item).FirstOrDefault();
        }

        /// <summary> Gets Name attribute value of the scoped PLC object.</summary>
        /// <param name="plcBrowsable"> The scoped PLC Browsable object. </param>
        /// <returns> The PLC name, or an empty string if no PLC is given. </returns>
        internal string GetScopedPlcName(IBrowsable plcBrowsable)
        {
            if (plcBrowsable == null)
            {
                return string.Empty;
            }

            // Reads the core Name attribute through the property container and returns it as text.
            return plcBrowsable.GetService<IPropertyContainer>()["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString();
        }

        /// <summary> Gets the list of selected testcases from the testcase folder.</summary>
        /// <param name="commandObjects"> List of selected testcases. </param>
        /// <param name="session"> The session. </param>
        /// <param name="folderBrowsable"> The testcase folder. </param>
        /// <returns> The testcases. </returns>
        /// <exception cref="System.ArgumentNullException">
        /// commandObjects or session is null.
        /// </exception>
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

            List<IBrowsable> testcases = new List<IBrowsable>();
            List<IBrowsable> selectedItems = new List<IBrowsable>();
            folderBrowsable = null;

            // Each command object is either a SelectionElement that wraps a testcase or a
            // browsable. Any other object makes the whole call return an empty list, even when
            // earlier items were valid.
            foreach (var obj in commandObjects)
            {
                var selectionElement = obj as SelectionElement;
                if (selectionElement != null)
                {
                    selectedItems.Add(selectionElement.TestcaseBrowsable);
                }
                else
                {
                    var browsable = obj as IBrowsable;
                    if (browsable == null)
                    {
                        return new List<IBrowsable>();
                    }

                    selectedItems.Add(browsable);
                }
            }

            // An empty commandObjects list ends here, and folderBrowsable stays null.
            if (selectedItems.Count == 0)
            {
                return new List<IBrowsable>();
            }

            // Operation invoked from testcases folder.
            if (selectedItems.All(x => x.GetBrowsableType().TypeName == "ApplicationTest.Browsable.Testcase"))
            {
                // When every selected item is a testcase, the parent of the first item is taken as
                // the folder for all of them, and the selection itself is the result.
                folderBrowsable = selectedItems[0].GetService<ParentBrowsable>().Parent;
                testcases.AddRange(selectedItems);
                return testcases;
            }

            // The first selected item is reported as the folder even when an empty list is
            // returned below. Callers can therefore get a non-null folder together with no
            // testcases.
            folderBrowsable = selectedItems[0];

            // We do not deal with any application test virtual folder on a user interface.
            if (selectedItems.Any(x => x.GetBrowsableType().TypeName == "Siemens.Welrator.Testsuite.ApplicationTestVirtualFolder"))
            {
                return new List<IBrowsable>();
            }

            // Only the first application test folder in the selection is expanded. If two folders
            // are selected, only the testcases of the first are returned.
            var applicationTestFolder = selectedItems.FirstOrDefault(x => x.GetBrowsableType().TypeName == "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder");
            if (applicationTestFolder == null)
            {
                return new List<IBrowsable>();
            }

            TestcaseCollection testcaseCollection = this.GetTestcaseCollection(session, applicationTestFolder);
            testcases = testcaseCollection?.Cast<IBrowsable>().ToList();

            // A null collection is mapped to an empty list, so this overload never returns null.
            return testcases ?? new List<IBrowsable>();
        }

        /// <summary> Get testcase collection associated with the application test folder.</summary>
        /// <param name="session"> The testcase session. </param>
        /// <param name="applicationTestFolder"> The testcase application folder. </param>
        /// <returns> The testcase collection. </returns>
        internal TestcaseCollection GetTestcaseCollection(ISessionInformation session, IBrowsable applicationTestFolder)
        {
            // A null folder or any other browsable type gives null instead of an exception.
            if (applicationTestFolder == null || applicationTestFolder.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder")
            {
                return null;
            }

            // The first call stores the folder's working context provider in the session, and
            // later calls reuse it whatever folder they pass.
            if (session.WorkingContextProvider == null)
            {
                session.WorkingContextProvider = applicationTestFolder.GetService<IWorkingContextProvider>();
            }

            // Falls back to the session's view working context when no provider is available.
            var workingContext = session.WorkingContextProvider?.WorkingContext ?? session.ViewWorkingContext;

            var testcaseExtension =
                (IGenericBrowserBrowsingExtension)workingContext.DlcManager.Load("TestcaseBrowsingExtension")
                .GetService<IBaseBrowsingExtension>();

            // "AggregatedElements" asks the testcase browsing extension for the folder's
            // aggregated children. The cast requires the extension to return a TestcaseCollection.
            return (TestcaseCollection)testcaseExtension.GetAdditionalChildren(applicationTestFolder, new[] { "AggregatedElements" }, null, null, null);
        }

        /// <summary> Gets the application test folder associated with the testcase.</summary>
        /// <param name="selectedObject"> The selected object. </param>
        /// <returns> The application test folder. </returns>
        internal IBrowsable GetApplicationTestFolder(IBrowsable selectedObject)
        {
            return new CoreFolderHelper().GetCoreFolder(selectedObject, "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder");
        }

        /// <summary> Initializes Parent folder of testcase.</summary>
        /// <param name="selectedObject"> The browsable. </param>
        /// <param name="commandData"> Command information. </param>
        /// <returns> The model parent if the selected object is a virtual folder, otherwise the selected object. </returns>
        /// <exception cref="ArgumentNullException"> selectedObject  is null.</exception>
        internal IBrowsable InitializeParentFolder(IBrowsable selectedObject, out Dictionary<string, object> commandData)
        {
            if (selectedObject == null)
            {
                throw new ArgumentNullException("selectedObject");
            }

            commandData = new Dictionary<string, object>();
            // A virtual folder is replaced by its model parent, and "CreateCoreFolder" names the
            // core folder type to create. An empty value means no core folder is requested.
            // commandData always holds exactly this one entry.
            if (selectedObject is IVirtualFolder folder)
            {
                commandData.Add("CreateCoreFolder", "Siemens.Automation.DomainModel.FolderData.ApplicationTestFolder");
                return folder.ModelParent;
            }

            commandData.Add("CreateCoreFolder", string.Empty);
            return selectedObject;
        }
    }
}
