using Siemens.Automation.Multiuser.Classification;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Base;

namespace Siemens.MC.Drives.Dcc.DccLogic.Multiuser.Merge
{
    /// <summary>
    /// This class only gives back an unmergeable classification for library objects
    /// </summary>
    internal class LibraryClassifier : AbstractDlcBase, IObjectClassifier
    {
        /// <summary>
        /// Both arguments are ignored, and every call returns a new unmergeable classification.
        /// </summary>
        public IObjectClassification Classify(ICoreObject coreObject, ICorePersistence persistence)
        {
            return new UnmergeableClassification();
        }
    }
}
