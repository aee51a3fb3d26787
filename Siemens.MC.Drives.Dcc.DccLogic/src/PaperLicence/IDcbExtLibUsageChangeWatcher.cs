using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    /// <summary>
    /// Reports extension libraries being installed or removed and their block types coming into or
    /// out of use.
    /// </summary>
    internal interface IDcbExtLibUsageChangeWatcher
    {
        event EventHandler DcbExtLibInstalledEvent;
        event EventHandler DcbExtLibUninstalledEvent;
        event EventHandler<SomeDcbExtLibTypeUseChangedEventArgs> SomeDcbExtLibTypeGotUsedEvent;
        event EventHandler<SomeDcbExtLibTypeUseChangedEventArgs> SomeDcbExtLibTypeGotUnusedEvent;

        void Release();
    }
}
