using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// The object infos an external variable asks its target for, in turn, to find the process object it stands
    /// for: the external object itself, else its instance, else its class (ids in the object-info band 801-899).
    /// </summary>
    internal enum ExternalObjectInfo
    {
        DisplayProcessObject = DomainObjectIds.Common.ObjectInfo.ExternalObject,
        ObjectInstance = 810,
        ObjectClass = 811,
    }
}
