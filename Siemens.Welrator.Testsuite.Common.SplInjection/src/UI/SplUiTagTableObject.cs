#region Namespace Imports
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using System.Collections.Generic;
using Siemens.Welrator.PlcLanguages.SplTagService;
using Siemens.Automation.ObjectFrame.Services;
using Siemens.Welrator.Testsuite.Base.UIL;
#endregion

namespace Siemens.Welrator.Testsuite.Common.SplInjection.UI
{
    /// <summary>
    /// Represents a UI object corresponding to SPL Tag Table.
    /// </summary>
    /// <remarks>
    /// The explicit requirement of dependency by this class will be removed in TIA-17.
    /// This class instantiates objects of Siemens.Welrator.PlcLanguages.SplTagService
    /// and Siemens.Automation.ObjectFrame.Services which will be deleted in TIA-17.
    /// This class will route the calls to upper layers and will not instantiate any
    /// risky objects of the dependencies.
    /// </remarks>
    internal class SplUiTagTableObject : ITiaUiObject
    {
        /// <summary>
        /// Name of SPL Tag service
        /// </summary>
        private const string SplTagService = "Siemens.Welrator.PlcLanguages.SplTagService";

        /// <summary>
        /// Stores object type of tag table.
        /// </summary>
        private string m_ObjectSelector;

        /// <summary>
        /// Stores core object corresponding to tag table.
        /// </summary>
        private ICoreObject m_TagTableCoreObject;

        /// <summary>
        /// I UI Object representation of each tag in the tag table.
        /// </summary>
        private List<ITiaUiObject> m_TagObjects;

        /// <summary>
        /// Tag service used to access tags in a tag tabe
        /// </summary>
        private ISplTagService m_TagService;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tagTableBrowsable">Tag table Core Object.</param>
        /// <param name="objectSelector"> Sets object selector to type of tag table(tags or constants).</param>
        /// <param name="isChildrenRequired">indicates whether the children are to be loaded at start.</param>
        public SplUiTagTableObject(IBrowsable tagTableBrowsable, string objectSelector, bool isChildrenRequired)
        {
            if (tagTableBrowsable == null)
            {
                throw new System.ArgumentNullException("tagTableBrowsable");
            }
            // An empty selector is rejected as well, because LoadChildren needs it to choose which
            // entries to load.
            if (string.IsNullOrEmpty(objectSelector))
            {
                throw new System.ArgumentNullException("objectSelector");
            }
            m_ObjectSelector = objectSelector;
            // The direct cast throws if the browsable is not a core object.
            m_TagTableCoreObject = (ICoreObject)tagTableBrowsable;

            // If the service provider, the context provider or the context is missing, the context
            // and therefore the tag service end up null. No exception is thrown.
            IWorkingContext context = (((m_TagTableCoreObject) as System.IServiceProvider)?.GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider)?.WorkingContext;
            m_TagService = (ISplTagService)context?.DlcManager.Load(SplTagService);
            // Without this flag the child list stays null, and GetChild returns null for every id.
            if (isChildrenRequired)
            {
                LoadChildren();
            }
        }

        /// <summary>
        /// Id of Tag table.
        /// </summary>
        public string Id
        {
            get
            {
                return m_TagTableCoreObject.Id.ToString();
            }
        }

        /// <summary>
        /// Browsable object corresponding to CoreObject of TagTable.
        /// </summary>
        public IBrowsable BrowsableObject
        {
            get
            {
                return (IBrowsable)m_TagTableCoreObject;
            }
        }

        /// <summary>
        /// GetChildObject method.
        /// </summary>
        /// <param name="id"> Id of child which is required</param>
        /// <returns>ITiaUIObject</returns>
        public ITiaUiObject GetChild(string id)
        {
            // Finds the first child whose Id string matches exactly, using a linear scan.
            return m_TagObjects?.Find(x => x.Id.ToString() == id);
        }

        /// <summary>
        /// Method to load children of the TagTable.
        /// </summary>
        private void LoadChildren()
        {
            // The list is created before the early returns. A loaded table with no tag service or
            // with an unrecognised selector therefore has an empty child list, not a null one.
            m_TagObjects = new List<ITiaUiObject>();
            IEnumerable<IBLTag> plcTagCollection = null;

            if (m_TagService == null)
            {
                return;
            }
            // Only these two selectors are recognised, and they are compared ordinally and
            // case-sensitively. Any other value leaves the collection null.
            if (string.Compare(m_ObjectSelector, "PLCTagTable_Tags", System.StringComparison.Ordinal) == 0)
            {
                plcTagCollection = m_TagService.GetTags(m_TagTableCoreObject, true, false, false);
            }
            else if (string.Compare(m_ObjectSelector, "PLCTagTable_Constants", System.StringComparison.Ordinal) == 0)
            {
                // This call differs from the tags call only in which of the first two flags is
                // true.
                plcTagCollection = m_TagService.GetTags(m_TagTableCoreObject, false, true, false);
            }
                if (plcTagCollection == null)
            {
                return;
            }

            foreach (IBLTag iPlcTag in plcTagCollection)
            {
                m_TagObjects.Add(new SplUiTagObject(iPlcTag));
            }
        }
    }
}
