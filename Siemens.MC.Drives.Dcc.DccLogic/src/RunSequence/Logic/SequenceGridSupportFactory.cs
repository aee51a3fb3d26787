using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Browsing;
using Siemens.MC.Drives.Dcc.DccLogic.RunSequence.UI;

namespace Siemens.MC.Drives.Dcc.DccLogic.RunSequence.Logic
{
    /// <summary>
    /// Class for creating different Support matching to different views.
    /// </summary>
    internal sealed class SequenceGridSupportFactory : StandardSupportCreatorProvider, IDisposable
    {
        private readonly IView m_View;
        private readonly IWorkingContext m_WorkingContext;
        private readonly IGenericBrowser m_GenericBrowser;
        private readonly IBrowsable m_RootObjectsParent;
        private IBrowsingSupport m_BrowsingSupport;
        private IColumnSupport m_ColumnSupport;
        private readonly BrowsableGridEnvironment m_Environment;

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SequenceGridSupportFactory"/> class. 
        /// and sets all needed help variable for other methods. 
        /// </summary>
        /// <param name="environment"></param>
        /// <param name="view"></param>
        /// <param name="genericBrowser">Provides access to generic features.
        /// It contains navigation functions for browsing up and down along the structure of the browsable.
        /// </param>
        /// <param name="rootObjectsParent"></param>
        public SequenceGridSupportFactory(BrowsableGridEnvironment environment, IView view, IGenericBrowser genericBrowser, IBrowsable rootObjectsParent)
            : base(genericBrowser, rootObjectsParent, ViewDataStructure.Subtype)
        {
            // environment is dereferenced here, so passing null throws during construction.
            m_Environment = environment;
            m_WorkingContext = environment.WorkingContext;
            m_View = view;
            m_GenericBrowser = genericBrowser;
            m_RootObjectsParent = rootObjectsParent;
        }

        #endregion constructor

        /// <summary>
        /// Disposes all resource in use by this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Take self off the finalization queue to prevent finalization code for this object to execute twice
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method for disposing
        /// </summary>
        /// <param name="isDisposing"></param>
        private void Dispose(bool isDisposing)
        {
            // Only a SequenceBrowsableProvider is disposed here; other provider types are not.
            // This relies on OnCreateBrowsingSupport having run, since m_BrowsingSupport is only
            // set there.
            if (isDisposing)
            {
                (m_BrowsingSupport.BrowsableProvider as SequenceBrowsableProvider)?.Dispose();
            }
       }

        protected override IColumnSupport OnCreateColumnSupport()
        {
            m_ColumnSupport = new SequenceColumnSupport(RootObjectsParent, GenericBrowser);
            return m_ColumnSupport;
        }

        /// <summary>
        /// The result is kept in m_BrowsingSupport because drag-drop support and Dispose both read
        /// its BrowsableProvider.
        /// </summary>
        protected override IBrowsingSupport OnCreateBrowsingSupport()
        {
            m_BrowsingSupport = new SequenceBrowsingSupport(m_Environment, m_View, m_GenericBrowser, m_RootObjectsParent);
            return m_BrowsingSupport;
        }

        protected override IDragDropSupport OnCreateDragDropSupport()
        {
            // This reads m_BrowsingSupport, so the browsing support has to be created before the
            // drag-drop support.
            return new SequenceDragDropSupport(m_WorkingContext, "Siemens.MC.Drives.Dcc.DccLogic.RunSequence.SequenceView.MainView", m_BrowsingSupport.BrowsableProvider, m_RootObjectsParent);
        }

        protected override IToolTipSupport OnCreateToolTipSupport()
        {
            // Tooltips are only supplied for a SequenceView. Any other view gets null, meaning no
            // tooltip support.
            if (m_View is SequenceView)
            {
                return new RunSequenceViewToolTipSupport();
            }

            return null;
        }

        protected override ICustomViewDataSupport OnCreateCustomViewDataSupport()
        {
            return new SequenceCustomDataViewSupport();
        }
    }
}
