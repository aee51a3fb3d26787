/*
 * Shows a property page tab for a DCC connection. The outer property page passes in the current
 * selection, and whenever the tab's control is created or becomes visible the primary selection is
 * mapped to a domain object and a property view is filled from that object's property container
 * plus a connection page XML read from the platform's meta directory. The view is rebuilt only
 * when the selected object's type changes; for another object of the same type it just rebinds the
 * property container. When shown, the tab also strips every page but its own from a sibling
 * 'General' tab control, and it answers selection and working context service requests through a
 * private helper selection object.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.PackagingService;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.CommonServices;
using Siemens.Automation.UI.Controls.PropertyViewControl;
using Siemens.Automation.Basics.IO;
using Siemens.Automation.FrameApplication.PropertyEditor;
using Siemens.Automation.FrameApplication.ViewManager;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.Common.Utilities;
using Siemens.MC.Drives.Dcc.Common.Tools;

namespace Siemens.MC.Drives.Dcc.DccLogic.UI.PropertyEditor
{
    internal class DccConnectionPropertyEditor : AbstractTextViewDlc<Siemens.Automation.UI.Controls.UserControl>, IPropertyPageTab
    {
        #region Class members

        /// <summary>
        /// Created once in the constructor and reused for every selection; SetDataObject only
        /// reloads or rebinds it.
        /// </summary>
        private readonly PropertyView m_PropertyViewControl;
        private const string s_AccessibleName = "DccPropertyEditor";
        private const string s_GeneralTab = "General";
        private const string s_DccConnectionTab = "Tab_DccConnectionPropertyTab";
        private const string s_FappPropertyEditorMetaDirectory = "Meta\\FrameApplicationPropertyEditor\\";
        private const string s_ConnectionPropertyPageXmlFileName = "MC-Drives-Dcc-Connection-PropertyPage.xml";
        /// <summary>
        /// Cleared at the start of each SetDataObject call and left null when the selection maps to
        /// nothing.
        /// </summary>
        private Siemens.Welrator.ES.Interfaces.IDomainObject m_DomainObject;

        /// <summary>
        /// Object type id of the last object shown, compared with the next one to decide whether
        /// the view can be reused; set to s_NullDomainObjectId when nothing valid is selected.
        /// </summary>
        private int m_LastDomainObjectId;
        private const int s_NullDomainObjectId = 0;

        private ILocalSelectionProvider m_PropertyViewSelectionProvider;
        /// <summary>
        /// Lazily creates a local selection provider holding a single PropertyViewDummySelection,
        /// so services asking the property view for its selection get an object that resolves the
        /// working context from the outer selection.
        /// </summary>
        private ISelectionProvider PropertyViewSelectionProvider
        {
            get
            {
                if (m_PropertyViewSelectionProvider == null)
                {
                    m_PropertyViewSelectionProvider = new LocalSelectionProvider() { new PropertyViewDummySelection(this) };
                }
                return m_PropertyViewSelectionProvider;
            }
        }

        private ISelectionProvider SelectionProvider { get; set; }

        /// <summary>
        /// Only stores the provider; the view is refilled later when CreateViewControl or
        /// OnVisibleChanged runs.
        /// </summary>
        public void UpdatePropertyPage(ISelectionProvider selectionProvider, IWorkingContext workingContext)
        {
            SelectionProvider = selectionProvider;
        }

        #endregion

        #region Constructor

        public DccConnectionPropertyEditor()
        {
            m_PropertyViewControl = new PropertyView(this)
            {
                AccessibleName = s_AccessibleName,
                Dock = DockStyle.Fill,
                Enabled = true,
                Visible = true
            };
        }

        #endregion

        #region Member functions

        protected override Siemens.Automation.UI.Controls.UserControl CreateViewControl()
        {
            // Fills the view only when a selection has already been provided and the frame is
            // visible; otherwise the control is returned as is and filled on a later visibility
            // change.
            if (SelectionProvider != null && ViewFrame.Visible)
            {
                SetDataObject();
            }

            return m_PropertyViewControl;
        }

        protected override void OnVisibleChanged()
        {
            // Runs only when the tab is visible, a selection exists and the view control has been
            // created, then filters the sibling 'General' tab.
            if (Visible && SelectionProvider != null && Control != null)
            {
                SetDataObject();
                RemoveOtherGeneralTab();
            }

            base.OnVisibleChanged();
        }

        /// <summary>
        /// ILocalSelectionProvider requests get the private selection provider and IWorkingContext
        /// requests get this editor's working context; everything else goes to the base class.
        /// </summary>
        protected override object GetService(Type serviceType)
        {
            if (serviceType == typeof (ILocalSelectionProvider))
            {
                return PropertyViewSelectionProvider;
            }

            if (serviceType == typeof(IWorkingContext))
            {
                return WorkingContext;
            }
            return base.GetService(serviceType);
        }


        private void SetDataObject()
        {
            try
            {
                m_DomainObject = null;
                if (SelectionProvider.PrimarySelection != null)
                {
                    // If the primary selection is a domain context, its ModelProperties is mapped
                    // instead; the ?. and ?? fall back to the raw selection when it is not one or
                    // when ModelProperties is null.
                    var target = (SelectionProvider.PrimarySelection as IDomainContext)?.ModelProperties ??
                                 SelectionProvider.PrimarySelection;
                    m_DomainObject = Utilities.MapToDomainObject(target);
                }

                // A deleted object counts as no object: the type id is reset and the view's
                // current content is left untouched.
                if (m_DomainObject == null || m_DomainObject.IsDeleted)
                {
                    m_LastDomainObjectId = s_NullDomainObjectId;
                    return;
                }

                //Get Dcc Connection XML
                var propertyContainer = m_DomainObject.GetService(typeof(IPropertyContainer)) as IPropertyContainer;
                var newDomainObjectId = m_DomainObject.GetObjectType().Id;
                // Example: selecting two connections of the same object type in a row gives equal
                // ids, so if a tree node is still selected the second call only rebinds the
                // property container and does not reload the page XML.
                bool reuseCurrentControl = m_LastDomainObjectId == newDomainObjectId && m_PropertyViewControl.TreeSelectedNode != null;
                m_LastDomainObjectId = newDomainObjectId;

                // The page file is read on every call, even when the control is reused; the result
                // is null when the file does not exist.
                var baseXmlFile = GetXmlDocument(Path.Combine(PlatformEnvironment.RootDirectory, s_FappPropertyEditorMetaDirectory), s_ConnectionPropertyPageXmlFileName);
                ShowParameterInputNode(baseXmlFile, propertyContainer, reuseCurrentControl);                
            }
            catch (ArgumentException ex) when (ExceptionHandlerForSQ.IsArgumentException(ex))
            {
                DummyFunctionForSQ.DoNothing();
            }
            catch (RecoverableException ex) when (ExceptionHandlerForSQ.IsException(ex))
            {
                DummyFunctionForSQ.DoNothing();
            }
        }

        private const string s_ParameterUIPropertyName = "ParameterUI";

        /// <summary>
        /// With reuseCurrentControl the layout stays and only the container is rebound; otherwise
        /// the view is unloaded and rebuilt between BeginInit and EndInit from the base XML and,
        /// only when no base file was found, from the XML held in the object's ParameterUI
        /// property.
        /// </summary>
        private void ShowParameterInputNode(SecureXmlDocument baseXmlFile, IPropertyContainer propertyContainer, bool reuseCurrentControl)
        {
            try
            {
                if (reuseCurrentControl)
                {
                    m_PropertyViewControl.InitializePropertyContainer(propertyContainer);
                }
                else
                {
                    m_PropertyViewControl.Unload();

                    XmlNode parameterUIXmlFromDataObject = null;
                    // propertyContainer is null when the domain object offers no
                    // IPropertyContainer; then there is no ParameterUI fallback.
                    var availableProperty = propertyContainer?[s_ParameterUIPropertyName];
                    if (availableProperty != null && baseXmlFile == null)
                    {
                        parameterUIXmlFromDataObject = availableProperty.PropertyValue as XmlNode;
                    }

                    // When neither XML source exists the view stays unloaded and empty.
                    if ((baseXmlFile != null) || (parameterUIXmlFromDataObject != null))
                    {
                        m_PropertyViewControl.BeginInit();
                        m_PropertyViewControl.InitializePropertyContainer(propertyContainer);

                        if (baseXmlFile != null)
                        {
                            m_PropertyViewControl.AddXml(baseXmlFile);
                        }
                        if (parameterUIXmlFromDataObject != null)
                        {
                            m_PropertyViewControl.AddXml(parameterUIXmlFromDataObject);
                        }

                        m_PropertyViewControl.EndInit();
                    }
                }
            }
            catch (ArgumentException ex) when (ExceptionHandlerForSQ.IsArgumentException(ex))
            {
                DummyFunctionForSQ.DoNothing();
            }
            catch (RecoverableException ex) when (ExceptionHandlerForSQ.IsException(ex))
            {
                DummyFunctionForSQ.DoNothing();
            }

            // Runs even after a caught exception, so the view is made visible and brought to the
            // front whenever a domain object was selected.
            if (m_DomainObject != null)
            {
                m_PropertyViewControl.Visible = true;
                m_PropertyViewControl.BringToFront();
            }
        }

        //Physical file
        private SecureXmlDocument GetXmlDocument(string filePath, string filename)
        {
            // Opens the directory through the packaging service and loads the named entry into a
            // SecureXmlDocument; returns null when the name is null or no such entry exists, which
            // ShowParameterInputNode treats as having no base page.
            if (filename == null)
            {
                return null;
            }

            SecureXmlDocument xmlDoc = null;
            IPackagingService packagingService = PackagingAccess.Open(filePath);
            if (packagingService.Exists(filename))
            {
                var stream = packagingService.OpenStream(filename);
                xmlDoc = new SecureXmlDocument();
                xmlDoc.Load(stream);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Looks through the controls of the parent frame for those named 'General' and removes
        /// each of their children except the one named 'Tab_DccConnectionPropertyTab'; nothing
        /// happens when the parent frame holds at most one control.
        /// </summary>
        private void RemoveOtherGeneralTab()
        {
            Control.ControlCollection controlCollection = ViewFrame.ParentFrame?.FrameControl?.Controls;
            if (controlCollection != null && controlCollection.Count > 1)
            {
                foreach (Control control in controlCollection)
                {
                    if (string.Equals(control.AccessibleName, s_GeneralTab))
                    {
                        // The children are copied into an ArrayList first so that removing them
                        // does not disturb the loop over them.
                        foreach (Control tabPageControl in new System.Collections.ArrayList(control.Controls))
                        {
                            if (!string.Equals(tabPageControl.AccessibleName, s_DccConnectionTab))
                            {
                                control.Controls.Remove(tabPageControl);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Private types

        /// <summary>
        /// Sole item of the private selection provider: it resolves the working context from the
        /// components currently selected in the outer provider and exposes itself as
        /// IWorkingContextProvider through GetService.
        /// </summary>
        private class PropertyViewDummySelection : IWorkingContextProvider, IServiceProvider
        {
            private DccConnectionPropertyEditor PropertyView { get; }

            public PropertyViewDummySelection(DccConnectionPropertyEditor propertyView)
            {
                PropertyView = propertyView;
            }

            IWorkingContext IWorkingContextProvider.WorkingContext
            {
                get
                {
                    // Without a selection provider no working context can be found, and null is
                    // returned.
                    if (PropertyView.SelectionProvider != null)
                    {
                        var selectedObjects = PropertyView.SelectionProvider.GetSelectedComponents();
                        var objects = new object[selectedObjects.Count];
                        selectedObjects.CopyTo(objects, 0);
                        return Siemens.Automation.Basics.WorkingContext.FindWorkingContextForGivenObjects(objects);
                    }

                    return null;
                }
            }

            object IServiceProvider.GetService(Type serviceType)
            {
                if (serviceType == typeof(IWorkingContextProvider))
                {
                    return this;
                }

                return null;
            }
        }
        #endregion
    }
}
