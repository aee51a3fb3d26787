using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Editor
{
    /// <summary>
    /// One view definition read from the settings file. Key says whether it came from a
    /// PropertyPage, PropertyViewControl or UserControl element.
    /// </summary>
    public class SettingsEntry
    {
        private SettingsEntryId m_Key;
        /// <summary>
        /// If entry is for PropertyPage or PropertyViewControl the namespace that qualifies
        /// the assembly to use. 
        /// </summary>
        private string m_ResourceNamespace;
        /// <summary>
        /// If entry is for PropertyPage or PropertyViewControl the assemnly name.
        /// </summary>
        private string m_ResourceAssembly;
        /// <summary>
        /// Stored with its surrounding quotes removed.
        /// </summary>
        private string m_HeaderName;
        /// <summary>
        /// If for UserControl: A view key that is guaranteed to be unique during design time. At runtime the
        /// localized user-interface caption of the view/control is used for recognition. That means the id of a 
        /// view must correspond with the caption of the view in the UserControls ressource files.  
        /// </summary>
        private string m_ViewId;
        /// <summary>
        /// Set only when a HelpId element is read, and otherwise stays null.
        /// </summary>
        private string m_HelpId;

        /// <summary>
        /// A layout for a PropertyPage. The strings are single xml files, that correspond to the
        /// xml files in the UserControls directory. The order the strings are written in the 
        /// config file is the order used to layout the property
        /// </summary>
        private IList<string> m_PropertyPageLayout;
        /// <summary>
        /// Pairs of control ids to xml files for DomainGridUserControl.
        /// </summary>
        private Dictionary<string, string> m_DomainGridUserControl;

        public SettingsEntryId Key
        {
            get
            {
                return m_Key;
            }
            set
            {
                m_Key = value;
            }
        }
        public string ResourceNamespace
        {
            get
            {
                return m_ResourceNamespace;
            }
            set
            {
                m_ResourceNamespace = value;
            }
        }
        public string ResourceAssembly
        {
            get
            {
                return m_ResourceAssembly;
            }
            set
            {
                m_ResourceAssembly = value;
            }
        }
        public string HeaderName
        {
            get
            {
                return m_HeaderName;
            }
            set
            {
                m_HeaderName = value;
            }
        }
        public string ViewId
        {
            get
            {
                return m_ViewId;
            }
            set
            {
                m_ViewId = value;
            }
        }
        public string HelpId
        {
            get
            {
                return m_HelpId;
            }
            set
            {
                m_HelpId = value;
            }
        }

        /// <summary>
        /// Get-only: the list is created in the constructor, is never null, and callers fill it
        /// through Add.
        /// </summary>
        public IList<string> PropertyPageLayout
        {
            get
            {
                return m_PropertyPageLayout;
            }
        }

        /// <summary>
        /// Keys are control ids. Adding an id that is already present throws ArgumentException.
        /// </summary>
        public IDictionary<string,string> DomainGridUserControl
        {
            get
            {
                return m_DomainGridUserControl;
            }
        }

        public SettingsEntry()
        {
            // The capacity of 5 is only a starting size; both collections grow as entries are
            // added.
            m_PropertyPageLayout = new List<string>(5);
            m_DomainGridUserControl = new Dictionary<string,string>(5);
        }
    }
}
