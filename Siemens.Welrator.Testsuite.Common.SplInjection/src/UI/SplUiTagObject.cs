#region Namespace Imports

using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UI;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.BusinessLogic.Infrastructure;

#endregion

namespace Siemens.Welrator.Testsuite.Common.SplInjection.UI
{
    /// <summary>
    /// Represents a UI object corresponding to SPL Plc Tag.
    /// </summary>
    ///
    internal class SplUiTagObject : ITiaUiObject
    {
        /// <summary>
        /// Stores the Plc tag.
        /// </summary>
        private readonly IBLTag m_TagCoreObject;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tagBrowsable">PlcTag to be stored</param>
        internal SplUiTagObject(IBLTag tagBrowsable)
        {
            // The tag is stored as given. Id and BrowsableObject read through it on every access.
            m_TagCoreObject = tagBrowsable;
        }

        /// <summary>
        /// Id of Plc tag.
        /// </summary>
        public string Id => m_TagCoreObject.Id.ToString();

        /// <summary>
        /// Browsable object corresponding to CoreObject of Plc tag.
        /// </summary>
        public IBrowsable BrowsableObject => (IBrowsable)(m_TagCoreObject as IBusinessLogicObject).CoreObject;

        /// <summary>
        /// A Plc tag does not have any child. Hence return null.
        /// </summary>
        /// <param name="id"> Id of child which is required</param>
        /// <returns>null value as the Plc tag has no child</returns>
        public ITiaUiObject GetChild(string id)
        {
            // Tags are leaves, so this returns null for any id.
            return null;
        }
    }
}
