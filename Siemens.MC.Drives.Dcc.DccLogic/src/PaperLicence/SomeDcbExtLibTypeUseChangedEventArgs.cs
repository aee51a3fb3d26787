/*
 * Carries the main non-programmable targets affected by a change in DCB extension library type
 * use; the set is stored as passed in.
 */
using System;
using System.Collections.Generic;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;

namespace Siemens.MC.Drives.Dcc.DccLogic.PaperLicence
{
    public class SomeDcbExtLibTypeUseChangedEventArgs : EventArgs
    {
        internal SomeDcbExtLibTypeUseChangedEventArgs(HashSet<UMainNonProgramableTarget> nonProgrammableTargets)
        {
            NonProgrammableTargets = nonProgrammableTargets;
        }

        internal HashSet<UMainNonProgramableTarget> NonProgrammableTargets { get; }
    }
}
