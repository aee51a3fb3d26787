using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Gen2.Common
{
    using Siemens.MC.Drives.Dcc.DccLogic.Common;
    using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic.CommonGen;
    /// <summary>
    /// This Class provides the general resource type access method
    /// </summary>
    internal class TextProviderGen2 : TextProvider
    {
        /// <summary>
        /// Points shared text lookups at this assembly's generated Resources class, which holds the
        /// BICO texts.
        /// </summary>
        public override Type GenSpecificResourcesType
        {
            get { return typeof(Resources); }
        }
    }
}
