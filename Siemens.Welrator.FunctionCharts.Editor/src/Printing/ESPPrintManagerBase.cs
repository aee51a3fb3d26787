using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.Printing.Client;
using Siemens.Automation.CommonServices.Printing.Content;
using Siemens.Automation.CommonServices.Printing.Service;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.IO;
using System.Xml;

namespace Siemens.Welrator.FunctionCharts.Printing
{
    /// <summary>
    /// Provides Print managing routines for CFC-charts in the graphical view.
    /// </summary>
    abstract class ESPPrintManagerBase : IDlc, IServiceProvider, IDocumentationContentExtractor
    {
        #region private member f
        private IWorkingContext m_WorkingContext;
        private ISettingsService m_SettingsService;
        private ITargetMeta m_TargetMeta;
        // Set when only the WiringEditorPrintObject object is printed.
        private bool m_PrintWiringEditor;

        // counter for instances = continuous page numbering in all documents
        private static int s_PageCounter;
        // instance counter
        private static int s_InstanceNo;
        #endregion

        #region protected members
        protected abstract string GetTypeOfObjectToPrint();
        protected abstract void ProcessPrintClass(IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, ESPPrintObject printObject);

        protected ISettingsService SettingsService
        {
            get {
                return this.m_SettingsService;
            }
        }

        /// <summary>
        /// Liefert das TargetMeta
        /// </summary>
        protected ITargetMeta TargetMeta
        {
            get
            {
                return this.m_TargetMeta;
            }
        }
        #endregion protected members


        /// <summary>
        /// Initializes a new instance of the <see cref="ESPPrintManagerBase"/> class.
        /// </summary>
        public ESPPrintManagerBase()
        {
            // The context and settings service are set later in Attach, and the target meta is set
            // on each GetContent call by ReadTargetSystem.
            this.m_WorkingContext = null;
            this.m_SettingsService = null;

            this.m_TargetMeta = null;

            // Each manager instance starts page-break numbering in its own block of 500. The first
            // instance gets 0, the second 500 and the third 1000. The counter is static, so
            // constructing another manager moves it to the new block for every instance. The
            // blocks keep names apart only while one instance adds fewer than 500 breaks.
            s_PageCounter = s_InstanceNo * 500;
            s_InstanceNo++;

            m_PrintWiringEditor = false;
        }

        //
        // Summary:
        // The ezSE DLC manager calls this method before the DLC is unloaded
        public void Unload()
        {
            // Decrementing the count lets the next manager created reuse this block. PreDetach
            // calls this method.
            s_InstanceNo--;
        }

        /// <summary>
        /// Returns the requested core service of the DLC.
        /// </summary>
        /// <param name="serviceType">Type of the core service.</param>
        /// <returns>The requested service object or null if not supported.</returns>
        public virtual object GetService(Type serviceType)
        {
            // This is the only service served, and the manager itself is that service. Any other
            // type gets null.
            if (serviceType == typeof(IDocumentationContentExtractor))
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Get PrintContent of a Printclass.
        /// </summary>
        /// <param name="contentProvidingObject">the element to print</param>
        /// <param name="contentDocument">the return content</param>
        /// <param name="eventLogger"> the Event Logger</param>
        public void GetContent(Object contentProvidingObject, IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger)
        {
            bool online = false;
            // When EditorHelper yields no printable object, nothing is added, not even the footer.
            Object contentObject = EditorHelper.GetPrintObject(contentProvidingObject);
            if (contentObject == null)
            {
                return;
            }
            // The wrapper selects the data-flow-only path. Its inner object and online flag
            // replace the defaults. m_PrintWiringEditor is set anew on every call.
            m_PrintWiringEditor = false;
            if (contentProvidingObject is WiringEditorPrintObject)
            {
                contentObject = ((WiringEditorPrintObject)contentProvidingObject).PrintObject;
                online = ((WiringEditorPrintObject)contentProvidingObject).Online;
                m_PrintWiringEditor = true;
            }

            // The footer is added only when the property exists and its value is a string. A
            // missing container, a missing property or a value of another type all skip it.
            string footerText = (Tools.GetPropertyContainer(contentObject)?["FunctionCharts.FooterText"]?.PropertyValue as string);
            // This must run before ProcessPrintObjects, which reads m_TargetMeta. When no target
            // meta is found, only the footer is output.
            ReadTargetSystem(contentObject);

            if (footerText != null)
            {
                // The footer text becomes the document signature. A level-1 subsection titled with
                // the providing object's full type name is also added.
                contentDocument.DocumentationAttributes.Add("DocumentSignature", footerText);
                System.Xml.XmlWriter writer = contentDocument.CreateClientContentItem("Footer");
                writer.WriteStartElement("ClientSubsection");
                writer.WriteAttributeString("Title", contentProvidingObject.GetType().FullName);
                writer.WriteAttributeString("Level", "1");
                writer.WriteEndElement();

                contentDocument.AddClientContentItem(writer);
            }

            if (m_TargetMeta != null)
            {
                this.ProcessPrintObjects(contentObject, contentDocument, eventLogger, online);
            }
        }

        //
        // Summary:
        // Expands the structural elements of an object, which limits the amount of content
        public object[] GetSubstructure(Object contentProvidingObject, IDocumentationAttributes documentationAttributes)
        {
            // The arguments are ignored. The base class returns null, and ESPPrintManagerDataFlow
            // returns the manager itself.
            return GetObjectsToPrint();
        }

        //
        // Summary:
        // Attaches a DLC to the system (first method that is called after the DLC was
        // loaded by the ezSE DLC manager). The DLC should not query mandatory core services
        // here since other attached services may do same which may result in mutual dependency.
        // Therfore mandatory core services should be queried at a later call of method
        // PostAttach().)
        //
        // Parameters:
        // workingContext:
        // Working context of the client provided by the ezSE CoreService.
        //
        // Returns:
        // True, if the attach succeeds.
        public bool Attach(IWorkingContext workingContext)
        {
            if (workingContext == null)
            {
                // Attach rejects a null context, because the settings service and every print
                // object need it.
                throw new ArgumentNullException("workingContext");
            }

            this.m_WorkingContext = workingContext;
            this.m_SettingsService = Tools.LoadSettingsService(this.m_WorkingContext);

            return true;
        }

        public PreDetachResults CanUnload
        {
            get
            {
                return default(PreDetachResults);
            }
        }
        //
        // Summary:
        // Gets the full name of the DLC class.
        public string ClassName
        {
            get {
                return this.GetType().FullName;
            }
        }

        public IDlc Clone(IWorkingContext workingContext)
        {
            return null;
        }

        //
        // Summary:
        // Detaches a DLC from the system. This is the last method called from the working context.

        public void Detach()
        {
            //do nothing
        }

        //
        // Summary:
        // Performs any other processing after all DLCs are initialized. Existence of
        // mandatory core services are not garanted to the client before this method is called.
        // No receiving of services from other client allowed before this method because
        // of multi-attach dependencies.
        public void PostAttach()
        {
            //do nothing
        }

        //
        // Summary:
        // other actions before Close()
        public void PreDetach()
        {
            // PreDetach calls Unload, which releases this instance's page-numbering block.
            Unload();
        }

        //
        // Summary:
        // Gets the WorkingContext which is used for creating the ObjectFactory events.
        public IWorkingContext WorkingContext
        {
            get
            {
                return m_WorkingContext;
            }
        }

        //
        // Summary:
        // Method runs through all objects to output.
        //

        #region protected routine xx

        protected virtual void ProcessPrintObjects(object contentProvidingObject, IClientContentDocument contentDocument, IDocumentationEventLogger eventLogger, bool online)
        {
            ESPPrintObject printObject;
            XmlDocument document;
            XmlNode typeNode;
            string docType;
            bool isFirst = true;
            // On the data-flow-only path, no view files are read and the chart and target checks
            // below are skipped. The wiring editor decides for itself through DoNotPrint.
            if (m_PrintWiringEditor)
            {
                ESPPOWiringEditor ed = new ESPPOWiringEditor(this.m_WorkingContext, this.m_SettingsService, contentProvidingObject, this.m_TargetMeta, online);
                if (ed.DoNotPrint)
                {
                    Siemens.Automation.Basics.MultiLanguageString mls = new MultiLanguageString("ChartNotPrinted", typeof(CfcEditor));
                    ClientSubsection cs1 = new ClientSubsection(mls.ToString());
                    contentDocument.AddClientContentItem(cs1);
                    return;
                }
                ProcessPrintClass(contentDocument, eventLogger, ed);
                return;
            }

            IServiceProvider sp = contentProvidingObject as System.IServiceProvider;
            IChartLogic chartLogic = sp.GetService(typeof(IChartLogic)) as IChartLogic;
            // When the object offers no chart logic, this check is skipped and printing goes on.
            if (chartLogic != null && !chartLogic.CanBeOpened(WorkingContext, ValidationCallContext.Print))
            {
                Siemens.Automation.Basics.MultiLanguageString mls = new MultiLanguageString("ChartNotPrinted", typeof(CfcEditor));
                ClientSubsection cs2 = new ClientSubsection(mls.ToString());
                contentDocument.AddClientContentItem(cs2);
                return;
            }

            // The document type selects which child element of EditorViews applies: "CFC",
            // "Resources" or "TrendWatch".
            docType = GetTypeOfObjectToPrint();

            IDomainObject domainObject = Tools.MapToDomainObject(contentProvidingObject);
            TargetSystem targetSystem = Tools.GetService<TargetSystem>((IServiceProvider)domainObject);
            // When no target system service exists, validation is skipped and printing goes on.
            if ((targetSystem != null) && !targetSystem.ValidateSystem(domainObject, ValidationCallContext.Print))
            {
                Siemens.Automation.Basics.MultiLanguageString mls = new MultiLanguageString("ChartNotPrinted", typeof(CfcEditor));
                ClientSubsection cs3 = new ClientSubsection(mls.ToString());
                contentDocument.AddClientContentItem(cs3);
                return;
            }

            //Providers from the view files 
            ITargetFileSet viewFileSet = this.m_TargetMeta.GetFileSet(@"Views", "*.xml");
            // The finally block disposes the file set even when reading a file or printing a view
            // throws.
            try
            {
                foreach (string filePath in viewFileSet)
                {
                    using (Stream fileStream = viewFileSet.Open(filePath))
                    {
                        document = Tools.OpenSafeXmlDocument(fileStream);

                        // View files whose root element is not EditorViews are ignored.
                        if (document.DocumentElement.Name != @"EditorViews")
                        {
                            continue;
                        }
                        foreach (XmlNode node in document.DocumentElement.ChildNodes)
                        {
                            if (node.Name != docType)
                            {
                                continue;
                            }
                            foreach (XmlNode viewId in node.ChildNodes)
                            {
                                if (viewId.Name != "ViewId" || viewId.Attributes == null)
                                {
                                    continue;
                                }
                                // When a ViewId has both attributes, PrintClass wins over
                                // PrintDlc.
                                typeNode = (viewId.Attributes.GetNamedItem("PrintClass"));

                                // old DLC pattern
                                if (typeNode == null)
                                {
                                    // In the PrintDlc form, the whole output is delegated to the
                                    // loaded DLC and the DLC is unloaded afterwards. Setting
                                    // isFirst means the next print class gets a page break, but no
                                    // break is put before the DLC's own content.
                                    typeNode = (viewId.Attributes.GetNamedItem("PrintDlc"));
                                    if (typeNode != null)
                                    {
                                        IServiceProvider printDlc = this.m_WorkingContext.DlcManager.Load(typeNode.Value) as IServiceProvider;
                                        if (printDlc != null)
                                        {
                                            IDocumentationContentExtractor esPrintProc = printDlc.GetService(typeof(IDocumentationContentExtractor)) as IDocumentationContentExtractor;
                                            if (esPrintProc != null)
                                            {
                                                isFirst = false;
                                                esPrintProc.GetContent(contentProvidingObject, contentDocument, eventLogger);
                                            }
                                        }
                                        // The DLC is unloaded even when it offered no extractor.
                                        if (printDlc is IDlc)
                                        {
                                            this.m_WorkingContext.DlcManager.Unload((IDlc)printDlc);
                                        }
                                    }
                                    continue; // Hat keine PrintClass
                                }

                                #region Get Print Class

                                printObject = null;
                                // An unknown PrintClass name leaves printObject null, and that
                                // ViewId is skipped without a message.
                                switch (typeNode.Value)
                                {
                                    case "ESPPOCfcInterface":
                                        printObject = new ESPPOCfcInterface(this.m_WorkingContext, this.m_SettingsService, contentProvidingObject, this.m_TargetMeta);
                                        break;
                                    case "ESPPOWiringEditor":
                                        printObject = new ESPPOWiringEditor(this.m_WorkingContext, this.m_SettingsService, contentProvidingObject, this.m_TargetMeta, online);
                                        break;
                                    case "ESPPOControlFlow":
                                        // The type is compared exactly, so only
                                        // ESPPrintManagerChart itself skips the control flow, and
                                        // only for objects of the type named Cfc.
                                        if (GetType() != typeof(ESPPrintManagerChart) || contentProvidingObject.GetType().Name != @"Cfc")
                                        {
                                            printObject = new ESPPOControlFlow(this.m_WorkingContext, this.m_SettingsService, contentProvidingObject, this.m_TargetMeta);
                                        }
                                        break;
                                    case "ESPPOProgramSequence":
                                        printObject = new ESPPOProgramSequence(this.m_WorkingContext, contentProvidingObject, this.m_TargetMeta);
                                        break;
                                    case "ESPPOTaskSequence":
                                        printObject = new ESPPOTaskSequence(this.m_WorkingContext, contentProvidingObject, this.m_TargetMeta);
                                        break;
                                    case "ESPPOTrendView":
                                        // Trend views and watch tables are created only for
                                        // objects the helper accepts.
                                        if (TrendWatchHelper.IsTrendViewObject(contentProvidingObject))
                                        {
                                            printObject = new ESPPOTrendView(this.m_WorkingContext, contentProvidingObject, this.m_TargetMeta);
                                        }
                                        break;
                                    case "ESPPOWatchTable":
                                        if (TrendWatchHelper.IsWatchTableObject(contentProvidingObject))
                                        {
                                            printObject = new ESPPOWatchTable(this.m_WorkingContext, contentProvidingObject, this.m_TargetMeta);
                                        }
                                        break;
                                }

                                #endregion // end section Print Class

                                // Page breaks go between printed views, not before the first one.
                                // A view whose MustPrint is false does not use up isFirst.
                                if (printObject != null && printObject.MustPrint)
                                {
                                    if (!isFirst)
                                    {
                                        PageBreak(contentDocument);
                                    }
                                    else
                                    {
                                        isFirst = false;
                                    }
                                    ProcessPrintClass(contentDocument, eventLogger, printObject);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (viewFileSet != null)
                {
                    viewFileSet.Dispose();
                }
            }
        }

        /// <summary>
        /// Details the target system.
        /// </summary>
        /// <param name="printObject">die Printklasse</param>
        protected void ReadTargetSystem(object printObject)
        {
            // The working context comes from the core object when there is one. Otherwise it comes
            // from the object itself as an IServiceProvider.
            IWorkingContext wrkCtx = null;
            ICoreObject co = Tools.MapToCoreObject(printObject);
            if (co != null)
            {
                wrkCtx = Tools.GetWorkingContext(co);
            }
            if (wrkCtx == null)
            {
                wrkCtx = Tools.GetWorkingContext(printObject as IServiceProvider);
            }

            // m_TargetMeta is overwritten on every call. A null result makes GetContent skip the
            // view output.
            ITargetBroker tb = Tools.LoadTargetBroker(wrkCtx);

            // Das TargetMeta liefern
            this.m_TargetMeta = tb.GetTargetMeta(printObject);
        }

        public static void PageBreak(IClientContentDocument contentDocument)
        {
            // Item names must be unique within the document, so the counter is put into the name
            // and then incremented. The first break of the second instance is named
            // "PageBreak500".
            System.Xml.XmlWriter writer = contentDocument.CreateClientContentItem("PageBreak" + s_PageCounter.ToString());
            s_PageCounter++;

            writer.WriteStartElement("PageBreak");
            writer.WriteEndElement(); //PageBreak

            contentDocument.AddClientContentItem(writer);
        }
        #endregion protected routine xx

        /// <summary>
        /// Liefert die Objekte, die gedruckt werden sollen. Dieser Eintrag wird nicht benutzt, wenn
        /// von eine Substruktur abgeleitet wird.
        /// </summary>
        /// <returns>null</returns>
        protected virtual object[] GetObjectsToPrint()
        {
            // The base class supplies no substructure.
            return null;
        }
    } // abstract class ESPPrintManagerBase
} // namespace
