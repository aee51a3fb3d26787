using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.Common.Base;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// Default implementation of the <see cref="IDccTextService"/> interface.
    /// </summary>
    internal class TextService : AbstractDlcBase, IDccTextService
    {
        /// <summary>
        /// <see cref="IDccTextService.GetText"/>
        /// </summary>
        public string GetText(string resourceId)
        {
            // This returns null for an unknown id, and a null id throws ArgumentNullException.
            // Lookup uses the current UI culture.
            return Siemens.MC.Drives.Dcc.DccLogic.UI.Resources.ResourceManager.GetString(resourceId);
        }
    }
}
