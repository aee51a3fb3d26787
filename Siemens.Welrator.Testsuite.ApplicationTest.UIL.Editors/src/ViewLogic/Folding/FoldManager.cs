/*
 * Persists which folds of the test case editor are collapsed. Each fold is stored not by its node
 * id but by a location hash from LocationHashProvider, so it can be found again after reloading.
 * ReadXml rebuilds the hash map from the current tree, maps the stored hashes back to node ids and
 * hands them to the base fold manager; WriteXml does the reverse for the current CollapsedList.
 * When a fold changes, the handler serializes the state and runs the update-testcase workflow, so
 * the folding text is saved with the test case and can be undone.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.ApplicationTest.Common;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.BrowsableMgmt.AppMangement;
using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Folding
{
    /// <summary>
    /// Handles all the Folding related operations for the ApplicationTest.
    /// </summary>
    internal class FoldManager : PLLFoldingManager
    {
        /// <summary>
        /// Name of the root element; ReadXml ignores any XML whose root element has another name.
        /// </summary>
        private const string m_Folds = "CollapsedFolds";
        /// <summary>
        /// Used both as the child element name and as the name of the attribute that holds the
        /// hash, giving entries such as &lt;CollapsedFold CollapsedFold="165" /&gt;.
        /// </summary>
        private const string m_Fold = "CollapsedFold";

        /// <summary>
        /// An instance of LocationHashProvider to provide persistent folding functionality.
        /// </summary>
        private readonly LocationHashProvider m_LocationHashProvider;

        /// <summary>
        /// ApplicationTest Editor logic
        /// </summary>
        private readonly ApplicationTestLogic m_Logic;

        /// <summary>
        /// Constructor
        /// </summary>
        internal FoldManager(IPLLogic plLogic)
            : base(plLogic)
        {
            // The cast requires the logic to be an ApplicationTestLogic, whose test case browsable
            // is needed to save folding changes.
            m_Logic = (ApplicationTestLogic)plLogic;

            m_LocationHashProvider = new LocationHashProvider(plLogic);

            // Unsubscribed again in Dispose.
            PersistedFoldingUpdated += OnPersistedFoldingUpdated;
        }

        /// <summary>
        /// OnPersistedFoldingUpdated event handler.
        /// </summary>
        private void OnPersistedFoldingUpdated(object sender, PLIPersistedFoldingEventArgs e)
        {
            // Events without a fold node are saved only for the collapse-all and expand-all
            // actions; an event tied to a single fold is always saved.
            if (e.FoldNode == null)
            {
                if (e.UndoRedoText == "UndoRedo_AllFoldsCollapsed" ||
                    e.UndoRedoText == "UndoRedo_AllFoldsExpanded")
                {
                    PerformFoldingAction(e.UndoRedoText);
                }
            }
            else
            {
                PerformFoldingAction(e.UndoRedoText);
            }
        }

        /// <summary>
        /// Reads the xml of FoldManager.
        /// </summary>
        /// <param name="foldingXml">Xml</param>
        /// <param name="isCompareNeeded">flag to define, if the comparison is needed or not</param>
        public override void ReadXml(string foldingXml, bool isCompareNeeded)
        {
            // The hash map must be rebuilt from the current tree before any lookup, because hashes
            // depend on node positions that change when the text is edited.
            m_LocationHashProvider.Initialize();

            List<int> collapsedNodes = new List<int>();

            if (!string.IsNullOrEmpty(foldingXml))
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(foldingXml);

                XmlElement rootElement = doc.DocumentElement;

                if (rootElement != null && rootElement.Name.Equals(m_Folds))
                {
                    XmlNodeList collapsedFoldsList = rootElement.SelectNodes("descendant::" + m_Fold);

                    if (collapsedFoldsList != null)
                    {
                        foreach (XmlNode collapsedFoldNode in collapsedFoldsList)
                        {
                            // A hash that matches no current top-level node maps to -1 and is
                            // dropped, for instance after that node was deleted or replaced by
                            // another statement type.
                            int locationHash = int.Parse(collapsedFoldNode.Attributes[m_Fold].Value);
                            int uid = m_LocationHashProvider.GetUidFromLocationMap(locationHash);

                            if (uid != -1)
                            {
                                collapsedNodes.Add(uid);
                            }
                        }
                    }
                }
            }

            // Runs even for empty or foreign XML, in which case it gets an empty list.
            RecreateCollapsedListAndFoldNodes(collapsedNodes, isCompareNeeded);
        }

        /// <summary>
        /// Writes the xml of FoldManager.
        /// </summary>
        /// <returns></returns>
        public override string WriteXml()
        {
            // this initializer will store the mapping information of all the uids.
            m_LocationHashProvider.Initialize();

            // takes the character ' ' repeated 4 times and makes a string of it.
            string indentationtString = new string(Enumerable.Repeat(' ', 4).ToArray());

            StringBuilder builder = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Fragment, Indent = true, IndentChars = indentationtString }))
            {
                xmlWriter.WriteStartElement(m_Folds);

                // Only folds whose id belongs to a top-level node with a non-zero id have a hash;
                // any others get -1 and are left out of the XML.
                foreach (int uidofFold in CollapsedList)
                {
                    int locationHash = m_LocationHashProvider.GetLocationHashFromUid(uidofFold);

                    if (locationHash != -1)
                    {
                        WriteElement(xmlWriter, m_Fold, locationHash);
                    }
                }

                xmlWriter.WriteEndElement();
                // Flushing inside the using block makes the builder hold the complete fragment
                // before it is returned.
                xmlWriter.Flush();

                return builder.ToString();
            }
        }

        /// <summary>
        /// Called as part of the IDispoable pattern
        /// </summary>
        /// <param name="disposing">this flag tells u that you are being called from Dispose(bool disposing) function </param>
        protected override void Dispose(bool disposing)
        {
            // Removing the handler before base disposal keeps later folding events from reaching
            // this manager.
            PersistedFoldingUpdated -= OnPersistedFoldingUpdated;

            base.Dispose(disposing);
        }

        private static void WriteElement(XmlWriter xmlWriter, string elementName, int locationHash)
        {
            if (xmlWriter == null)
            {
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(elementName);
            xmlWriter.WriteAttributeString(elementName, locationHash.ToString());
            xmlWriter.WriteEndElement();
        }

        private void PerformFoldingAction(string undoRedoText)
        {
            // The folding state of a read-only test case is not saved.
            if (m_Logic.TestcaseBrowsable.GetService<ITestcaseDO>().IsReadOnly)
            {
                return;
            }

            string writexml = WriteXml();
            IWorkflow workflow = ApplicationTestManager.GetSessionInstance(m_Logic.TestcaseBrowsable.GetService<IWorkingContext>())
                 .WorkflowManager.GetWorkflow("Testsuite.ApplicationTest.UpdateTestcase");

            PlatformWrapper platformWrapper = new PlatformWrapper(Siemens.Automation.Basics.Extensions.BasicsExtensions.GetService<ParentBrowsable>(m_Logic.TestcaseBrowsable).Parent);

            // The event's undo text is stored as the resource id, together with the assembly and
            // type name of the editor resources.
            TestsuiteInformation testSuiteInformation = new TestsuiteInformation()
            {
                CommandId = "Testsuite.Update",
                Id = m_Logic.TestcaseBrowsable.GetService<IDomainObject>().Id,
                Data = new Dictionary<string, object>()
                {
                    { "FoldingInformation", writexml }
                },
                UndoDescription = new UndoDescription()
                {
                    ResourceId = undoRedoText,
                    ResourceAssembly = typeof(Common.Resources.Editor).Assembly.ManifestModule.Name,
                    TypeName = typeof(Common.Resources.Editor).FullName,
                    SupportedValues = new object[] { }
                }
            };
            // Runs the workflow with a single TestsuiteInformation that carries the folding XML
            // under FoldingInformation.
            workflow.Execute(platformWrapper, new System.Collections.Generic.List<TestsuiteInformation>() { testSuiteInformation }, false);
        }
    }
}
