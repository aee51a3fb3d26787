/*
 * Runs as a project-level conversion hook, derived from SimpleBlFactory of
 * SimProjectObjectUpgrade. On one cycle of the project root it deletes every object linked to the
 * root under "Devices".
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Automation.ObjectFrame.Extensions;
using Siemens.Welrator.PlcSim.Common;

namespace PlcSim.BusinessLogic.ProjectConversion
{
    internal class SimProjectUpgrade : SimpleBlFactory<SimProjectObjectUpgrade>, IConvertPhaseHook
    {
        public bool OnConvert(IConvertInfo conversionInfo)
        {
            var root = WorkingContext.DlcResolver.Get<ICorePersistence>().ProjectContext.EnvironmentRootObject;
            // Switches on the raw count, with no +1 as in the per-object hook, so case 2 means two
            // cycles have already passed.
            var repeat = conversionInfo.GetAlreadyPassedHookCycle(root);
            switch (repeat)
            {
                case 1:
                    return false;

                case 2:
                    // delete old PlcSim configuration
                    using (var devices = root.GetLinkedObjects("Devices",
                        GetLinkedObjectsFlags.ExcludeInHierarchy))
                    {
                        // Deletes inside the using block, so the linked-object collection is
                        // disposed after the loop.
                        foreach (ICoreObject dev in devices)
                            dev.Delete();
                    }
                    break;

                // Returns true without deleting when the count is 0 or above 2.
                default:
                    return true;
            }

            return true;
        }
    }
}
