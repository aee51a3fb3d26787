/*
 * Adds a lookup on property containers that returns the named property adapter, or null instead of
 * indexing when the container has no property of that name.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.DomainModel;

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.ObjectManagers
{
    public static class PropertyContainerExtension
    {
        public static IPropertyAdapter TryGet(this IPropertyContainer pc, string propertyName)
        {
            return pc.Properties.Contains(propertyName) ? pc[propertyName] : null;
        }
    }
}
