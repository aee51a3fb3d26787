using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;

namespace Siemens.Welrator.FunctionCharts.Logic.Common {
    /// <summary>
    /// Defines a GenericBrowser for a view
    /// </summary>
    public struct GenericBrowserView : IDisposable {
        //--- static part ----------------------------------------------------
        private static int s_DlcId = -1;

        //--- instance part --------------------------------------------------
        private readonly IWorkingContext m_WorkingContext;
        /// <summary>
        /// This is a struct, so copies share the same browser reference. Disposing any copy unloads
        /// the browser for all of them.
        /// </summary>
        private readonly IGenericBrowser m_GenericBrowser;

        /// <summary>
        /// Constructor of <see cref="GenericBrowserView"/>
        /// </summary>
        /// <param name="workingContext">the working context of the domain</param>
        /// <param name="view">the name of the view</param>
        public GenericBrowserView(IWorkingContext workingContext, string view) {
            m_WorkingContext = workingContext;
            m_GenericBrowser = Load(workingContext, view);
        }

        /// <summary>
        /// loads the generic browser from authoring dll
        /// </summary>
        /// <param name="workingContext"></param>
        /// <param name="view"></param>
        /// <returns>the generic browser from authoring dll</returns>
        public static IGenericBrowser Load(IWorkingContext workingContext, string view) {
            // The DLC id is looked up once, on the first load, and cached statically for all later
            // loads. The value -1 means it has not been looked up yet.
            if (s_DlcId == -1) {
                s_DlcId = workingContext.DlcManager.LookupDlcTemporaryId("Siemens.Automation.CommonServices.GenericBrowser");
            }
            IGenericBrowser browser = Tools.LoadDlcId<IGenericBrowser>(workingContext, s_DlcId);
            // The browser is initialized with the view before it is returned, so callers receive
            // it ready to use.
            browser.InitBrowser(view);
            return browser;
        }

        /// <summary>
        /// unloads the generic browser
        /// </summary>
        /// <param name="workingContext"></param>
        /// <param name="genericBrowser"></param>
        public static void Unload(IWorkingContext workingContext, IGenericBrowser genericBrowser) {
            // A default-constructed view has a null working context, which makes Dispose do
            // nothing.
            if (workingContext != null) {
                workingContext.DlcManager.Unload((IDlc)genericBrowser);
            }
        }

        /// <summary>
        /// frees the resources of <see cref="GenericBrowserView"/>
        /// </summary>
        public void Dispose() {
            Unload(m_WorkingContext, m_GenericBrowser);
        }

        /// <summary>
        /// returns the loaded generic browser 
        /// </summary>
        public IGenericBrowser GenericBrowser {
            get { return m_GenericBrowser; }
        }
    }
}
