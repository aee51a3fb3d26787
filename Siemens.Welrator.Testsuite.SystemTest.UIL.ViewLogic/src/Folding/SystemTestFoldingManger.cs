/*
 * Persists which folds of a system testcase editor are collapsed, as XML that names each fold by a
 * location hash instead of its UID. WriteXml maps each UID in the base class's CollapsedList to a
 * hash and writes it as a CollapsedFold element under CollapsedFolds. ReadXml parses that same
 * shape, maps each hash back to a UID, and rebuilds the collapsed state through the base class.
 * Both methods re-initialize the hash provider before any lookup. When the base class raises
 * PersistedFoldingUpdated, PerformFoldingAction writes the current state and sends it through the
 * UpdateTestcase workflow with an undo description, unless the testcase is read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.PLLogic;
using Siemens.Automation.Basics;
using Siemens.Welrator.Testsuite.SystemTest.BL.Interfaces;
using Siemens.Automation.Basics.Extensions;
using System.Diagnostics.CodeAnalysis;

using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Common.Entity;
using Siemens.Welrator.Testsuite.Base.BL.Workflow.Internal;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;

using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;


using StringResourcesForEditor = Siemens.Welrator.Testsuite.SystemTest.Common.StringResources.Editor;

using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Folding
{
    /// <summary>
    /// derived from PLLFoldingManager and adds SystemTest-specific persistence methods
    /// </summary>
    class SystemTestFoldingManger : PLLFoldingManager
    {
        /// <summary>
        /// Name of the root element, written by WriteXml and required by ReadXml.
        /// </summary>
        private const string m_Folds = "CollapsedFolds";
        /// <summary>
        /// Serves as both element name and attribute name, giving output such as &lt;CollapsedFold
        /// CollapsedFold="42" /&gt;.
        /// </summary>
        private const string m_Fold = "CollapsedFold";

        /// <summary>
        /// Translates between fold UIDs and location hashes, where -1 means that no mapping exists.
        /// </summary>
        private readonly SystemTestLocationHashProvider m_LocationHashProvider;
        
        private readonly ISystemTestLogic m_Logic;

        /// <summary>
        /// Constructor of SystemTestFoldingManger
        /// </summary>
        /// <param name="plLogic"></param>
        internal SystemTestFoldingManger(IPLLogic plLogic) :
               base(plLogic)
       {
            // The cast throws InvalidCastException when the logic does not implement
            // ISystemTestLogic.
            m_Logic = (ISystemTestLogic)plLogic;
            m_LocationHashProvider = new SystemTestLocationHashProvider(plLogic);
            // This handler is removed again in Dispose.
            base.PersistedFoldingUpdated += OnPersistedFoldingUpdated;
       }

        /// <summary>
        /// OnPersistedFoldingUpdated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPersistedFoldingUpdated(object sender, PLIPersistedFoldingEventArgs e)
        {
            // Events without a fold node are acted on only for the collapse-all and expand-all
            // actions, and every other such event is ignored.
            if (e.FoldNode is null)
            {
                if(e.UndoRedoText == "UndoRedo_AllFoldsCollapsed" || e.UndoRedoText == "UndoRedo_AllFoldsExpanded")
                {
                    PerformFoldingAction(e.UndoRedoText);
                    return;
                }
            }
            else
            {
                // A change to a single fold is always persisted, whatever its undo text.
                PerformFoldingAction(e.UndoRedoText);

            }
        }

        /// <summary>
        /// Do some SystemTest-specific initialization depending on the xml-content given
        /// </summary>
        /// <param name="foldingXml">xml-string previously given by PLIFoldingManager.WriteXml</param>
        /// <param name="isCompareNeeded">Specifies whether an compare is needed</param>
        public override void ReadXml(string foldingXml, bool isCompareNeeded)
        {
            // Initializing first makes hash lookups reflect the current content before any
            // collapsed fold is matched.
            m_LocationHashProvider.Initialize();

            var foldingUidList = new List<int>();
            if (!String.IsNullOrEmpty(foldingXml))
            {
                var foldingDocument = new XmlDocument();
                foldingDocument.LoadXml(foldingXml);
                XmlElement documentElement = foldingDocument.DocumentElement;
                // XML with any other root element produces an empty UID list, which is still
                // passed on below.
                if (documentElement != null && documentElement.Name.Equals(m_Folds))
                {
                    // The descendant axis also finds CollapsedFold elements that are nested below
                    // direct children.
                    var collapsedFolds = documentElement.SelectNodes(@"descendant::CollapsedFold");
                    if (collapsedFolds != null)
                    {
                        foreach (var collapsedFold in collapsedFolds)
                        {
                            // The attribute value must be an Int32 string such as "42", otherwise
                            // int.Parse throws.
                            var foldLocationHash = int.Parse(((XmlNode)collapsedFold).Attributes[m_Fold].Value);
                            var foldUid = m_LocationHashProvider.GetUidFromLocationMap(foldLocationHash);
                            // Hashes that no longer match any fold are dropped, so only folds that
                            // still exist are collapsed.
                            if (foldUid != -1)
                            {
                                foldingUidList.Add(foldUid);
                            }
                        }
                    }
                }
            }

            // This runs even for empty input, in which case an empty list is passed on.
            RecreateCollapsedListAndFoldNodes(foldingUidList, isCompareNeeded);
        }

        /// <summary>
        /// Write Xml
        /// </summary>
        /// <returns></returns>
        public override string WriteXml()
        {
            m_LocationHashProvider.Initialize();
            // Four spaces are used as the indent string.
            var content = new string(Enumerable.Repeat(' ', 4).ToArray());
            var sb = new StringBuilder();
            // Fragment conformance with no declaration yields just the CollapsedFolds element, the
            // shape that ReadXml expects.
            using (
                XmlWriter writer = XmlWriter.Create(sb,
                                                    new XmlWriterSettings
                                                        {
                                                            OmitXmlDeclaration = true,
                                                            ConformanceLevel = ConformanceLevel.Fragment,
                                                            Indent = true,
                                                            IndentChars = content
                                                        }))
            {
                writer.WriteStartElement(m_Folds);

                foreach (var collapsedFoldUid in CollapsedList)
                {
                    var collapesdFoldLocationHash = m_LocationHashProvider.GetLocationHashFromUid(collapsedFoldUid);
                    // UIDs without a location hash are left out of the XML.
                    if (collapesdFoldLocationHash != -1)
                    {
                        WriteElement(writer, m_Fold, collapesdFoldLocationHash);
                    }
                }

                writer.WriteEndElement();
                // Flushing is needed before reading the builder, or buffered output would be
                // missing from the returned string.
                writer.Flush();

                return sb.ToString();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The handler is detached before the base class is disposed, so it no longer runs
            // after this object goes away.
            PersistedFoldingUpdated -= OnPersistedFoldingUpdated;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Write Element
        /// </summary>
        /// <param name="xmlWriter"></param>
        /// <param name="elementName"></param>
        /// <param name="locationHash"></param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "locationURI", Justification = "Design is as it is")]
        private static void WriteElement(XmlWriter xmlWriter, string elementName, int locationHash)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement(elementName);
            // The attribute carries the same name as its element and holds the hash in decimal
            // text.
            xmlWriter.WriteAttributeString(elementName, locationHash.ToString());
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Perform foldig action
        /// </summary>
        /// <param name="undoRedoText">undoRedoText</param>
        private void PerformFoldingAction(string undoRedoText)
        {
            // Read-only testcases are never updated, so fold changes there are not persisted.
            if (m_Logic.TestcaseBrowsable.GetService<ISystemTestcaseDO>().IsReadOnly) return;

            // WriteXml re-initializes the hash provider and captures the fold state as it is at
            // this moment.
            var dataToSend = WriteXml();
            IWorkingContext context = m_Logic.TestcaseBrowsable.GetService<IWorkingContext>();
            var testsuiteInformationCollection = new List<TestsuiteInformation>();
            // The workflow is looked up by its id in the session that belongs to the testcase's
            // working context.
            var updateTestcaseWorkflow = SessionManager.GetSessionMangerInstance.GetSessionInstance(context).WorkflowManager.GetWorkflow("Testsuite.SystemTest.UpdateTestcase");
            // The wrapper is built around the testcase's parent browsable, not around the testcase
            // itself.
            var platformWrapper = new PlatformWrapper(m_Logic.TestcaseBrowsable.GetService<ParentBrowsable>().Parent);
            TestsuiteInformation testsuiteInformation = new TestsuiteInformation
            {
                CommandId = "Testsuite.Update",
                Id = m_Logic.TestcaseBrowsable.GetService<IDomainObject>().Id,
                Data = new Dictionary<string, object>()
            };
            // The serialized folds travel to the workflow under the "FoldingInformation" key.
            testsuiteInformation.Data.Add("FoldingInformation", dataToSend);
            // The undo text reuses the event's resource id and resolves it from the Editor string
            // resources.
            testsuiteInformation.UndoDescription = new UndoDescription()
            {
                ResourceId = undoRedoText,
                ResourceAssembly = typeof(Common.StringResources.Editor).Assembly.ManifestModule.Name,
                TypeName = typeof(Common.StringResources.Editor).FullName,
                SupportedValues = new object[] { }
            };
            testsuiteInformationCollection.Add(testsuiteInformation);
            // The collection holds only the one update built above.
            updateTestcaseWorkflow.Execute(platformWrapper, testsuiteInformationCollection, false);
        }
    }
}
