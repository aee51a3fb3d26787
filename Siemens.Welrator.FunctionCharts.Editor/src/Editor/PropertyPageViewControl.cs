using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.OnlineHelp;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.PropertyViewControl;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using ErrorProvider = Siemens.Automation.UI.Controls.ErrorProvider;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// Hosting the view for properties.
    /// </summary>
    sealed class PropertyPageViewControl : Siemens.Automation.UI.Controls.UserControl, IView, IServiceProvider
    {
        /// <summary>
        /// ErrorProvider.
        /// </summary>
        private ErrorProvider m_ErrorProvider;

        /// <summary>
        /// Handles ToolTip of Controls.
        /// </summary>
        private ITipInfoProvider m_HelpProvider;

        /// <summary>
        /// Control tooltips.
        /// </summary>
        private ToolTipFacade m_ToolTipFacade;

        /// <summary>
        /// Control Information for ToolTips.
        /// </summary>
        private ToolTipInfo m_ToolTipInfo;

        /// <summary>
        /// The current view frame that contains my view.
        /// </summary>
        private IViewFrame m_ParentViewFrame;

        /// <summary>
        /// Container for properties.
        /// </summary>
        private IPropertyContainer m_PropertyContainer;

        /// <summary>
        /// identifies the XML configuration file for the property page.
        /// </summary>
        private IList<string> m_XmlFiles;

        /// <summary>
        /// TargetMeta of the target we are for
        /// </summary>
        private ITargetMeta m_TargetMeta;

        /// <summary>
        /// directory path of the controls.
        /// </summary>
        private string m_ControlsDirectoryPath;

        /// <summary>
        /// PropertyViewControl.
        /// </summary>
        private PropertyView m_PropertyViewControl;

        /// <summary>
        /// Target objects handed to the property view.
        /// </summary>
        private IDictionary<string, object> m_TargetObjects;

        /// <summary>
        /// Required si designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Flag to show or hide the tree part of the propertypage
        /// </summary>
        private bool m_ShowTree = true;

        /// <summary>
        /// Ctor.
        /// </summary>
        public PropertyPageViewControl(bool showTree)
        {
            // Stored before InitializeComponent runs, because InitializeComponent copies it onto
            // the PropertyView's ShowTree.
            m_ShowTree = showTree;
            m_TargetObjects = new Dictionary<string, object>();
            // The same dictionary goes to every AddXml call, so the page definitions can reach
            // this control under this fixed key.
            m_TargetObjects["FunctionCharts.Editor.PropertyPageViewControl"] = this;
        }

        /// <summary>
        /// Initialize this control with its property container  and sets its xmlfiles.
        /// </summary>  
        public void SetXmlAndPropertyContainer(IList<string> xmlFiles, IDictionary<string, string> domainGridUserControl, ITargetMeta targetMeta, string controlsDirectoryPath, IPropertyContainer propertyContainer, IWorkingContext workingContext)
        {
            // Only stores values, and domainGridUserControl and workingContext are not kept. Call
            // this before ViewFrame is set, because that setter loads the pages from these fields.
            m_XmlFiles = xmlFiles;
            m_TargetMeta = targetMeta;
            m_ControlsDirectoryPath = controlsDirectoryPath;
            m_PropertyContainer = propertyContainer;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The tooltip facade wraps the property view, so it is disposed first and the view
            // last.
            if (disposing)
            {
                if (null != m_ToolTipFacade)
                {
                    m_ToolTipFacade.Dispose();
                    m_ToolTipFacade = null;
                }
                if (null != m_HelpProvider)
                {
                    m_HelpProvider.Dispose();
                }
                if (null != m_ToolTipInfo)
                {
                    m_ToolTipInfo = null;
                }
                if (null != m_ErrorProvider)
                {
                    // Unregister this control before disposing the provider, so the registration
                    // never refers to a disposed instance.
                    ErrorProvider.UnRegisterErrorProvider(this);
                    m_ErrorProvider.Dispose();
                    m_ErrorProvider = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
                //remove all user controls that have been added
                if(null != m_PropertyViewControl)
                {
                    m_PropertyViewControl.Dispose();
                    m_PropertyViewControl = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for si Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "PropertyPageViewControl";
            this.components = new System.ComponentModel.Container();
            ToolTipInfo toolTipInfoOfPageOnlyControl = new ToolTipInfo();
            this.m_ToolTipInfo = new ToolTipInfo();
            m_ToolTipInfo.AccessibleName = "";
            toolTipInfoOfPageOnlyControl.CascadedTipInfo = null;
            toolTipInfoOfPageOnlyControl.ToolTipStandardText = "";
            m_ToolTipInfo.SetToolTip(this);
            try
            {
                m_PropertyViewControl = new PropertyView();
                m_PropertyViewControl.AccessibleName = "PropertyPageViewControl";
                m_PropertyViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
                m_PropertyViewControl.Enabled = false;
                m_PropertyViewControl.Visible = false;
                m_PropertyViewControl.ShowTree = m_ShowTree;
                this.Controls.Add(m_PropertyViewControl);
                m_ErrorProvider = new ErrorProvider();
                ErrorProvider.RegisterErrorProvider(this, m_ErrorProvider);
                m_ToolTipInfo.AutoConnect(this);
               
                m_ToolTipFacade = new ToolTipFacade(m_ToolTipInfo, m_PropertyViewControl);
                m_HelpProvider = TipInfoProviderFactory.Create();
                m_HelpProvider.Register(m_ToolTipFacade);
                m_HelpProvider.Register(m_ErrorProvider);
            }
            catch (ArgumentException)
            {
                //problem with identifier in xml       
            }
            catch (AutomationException)
            {
                //problem with identifier in xml       
            }
        }
     
        #region IView Members

        Control IView.Control
        {
            get 
            {
                // The child controls are built here, on first access, and not in the constructor.
                // Later reads of Control return the controls built on the first read.
                if (null == components)
                {
                    InitializeComponent();
                }
                return this;
            }
        }

        bool IView.CanClose()
        {
            // Closing is never refused, and Close below has nothing to release.
            return true;
        }

        void IView.Close()
        {
        }

        void IView.SetDomainLogic(IViewDomainLogic domainLogic)
        {
        }

        void IView.SetPayload(object payload)
        {
        }

        IViewFrame IView.ViewFrame
        {
            get
            {
                return m_ParentViewFrame;
            }
            set
            {
                m_ParentViewFrame = value;
                // Setting the frame loads the pages at once. SetXmlAndPropertyContainer and a read
                // of Control must come first, or the fields used there are still null.
                ShowParameterInputNode();
            }
        }

        #endregion

        #region IServiceProvider Members

        object IServiceProvider.GetService(Type serviceType)
        {
            // This control offers no services; every request returns null.
            return null;
        }
        #endregion

        #region private functions

        /// <summary>
        /// Shows properties for 'InputParameter' node in property view.
        /// </summary>
        /// <returns>true, if show is successful</returns>
        private bool ShowParameterInputNode()
        {
            // Stays true unless an ArgumentException or AutomationException stops the loading part
            // way.
            bool result = true;
            string currentXmlFile = "";
            try
            {
                // The container is bound before any XML page is added.
                m_PropertyViewControl.InitializePropertyContainer(m_PropertyContainer);

                XmlNode template = null;
                // Only *.xml files in the controls directory are listed, and the file set is
                // disposed once every layout entry has been handled.
                using( ITargetFileSet fileSet = m_TargetMeta.GetFileSet(m_ControlsDirectoryPath, "*.xml") )
                { 
                    // Pages are added in the order of m_XmlFiles, and that order is the layout
                    // order.
                    foreach (string xmlFile in m_XmlFiles)
                    {
                        currentXmlFile = xmlFile;
                        // "ParameterUI" is not a file name. Its XML comes from the container's
                        // ParameterUI adapter, and when that adapter is missing nothing is added
                        // and the loop moves on.
                        if (xmlFile == "ParameterUI")
                        {
                            // special case for ParameterUI subpages, IPropertyContainer passes the custom ParameterUI directly
                            IPropertyAdapter childAdapter = m_PropertyContainer["ParameterUI"];
                            if (childAdapter == null)
                            {
                                String message = string.Format("PropertyPageViewControl: no PropertyAdapter[ParameterUI] found in {0}", m_PropertyContainer.ToString());
                            }
                            else
                            {
                                template = childAdapter.PropertyValue as XmlNode;
                                m_PropertyViewControl.AddXml(template, m_TargetObjects);
                            }
                        }
                        else
                        {
                            // Every layout entry scans the whole file set. The comparison uses
                            // invariant upper case, so "Page.XML" matches "page.xml", and every
                            // file that matches is added.
                            foreach( String file in fileSet)
                            {
                                if (file.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == xmlFile.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
                                {
                                    using( Stream stream = fileSet.Open(file ) )
                                    {
                                        SecureXmlDocument propertyADC = new SecureXmlDocument();
                                        propertyADC.Load(stream);
                                        m_PropertyViewControl.AddXml(propertyADC, m_TargetObjects);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                //problem with identifier in xml  
                result = false;         
            }
            catch (AutomationException)
            {
                //problem with identifier in xml    
                result = false;     
            }
            // The view is enabled and shown even after a failed load, so a partial page set can
            // appear; only the return value reports the failure.
            m_PropertyViewControl.Enabled = true;
            m_PropertyViewControl.Visible = true;
            m_PropertyViewControl.BringToFront();
            return result;
        }
        #endregion
    }
}
