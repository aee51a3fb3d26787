// Stand-in for the engineering platform's Siemens.Automation.ObjectFrame (outside host): the hardware configuration's
// object access the test suite parts call (a configuration object's links and attributes).
using System.Collections.Generic;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>An object of the hardware configuration: its links, its attributes and its configuration data.</summary>
    public partial interface IConfigObject
    {
        IConfigLinkAccess LinkAccess { get; }
        IConfigAttributeAccess AttributeAccess { get; }
        IConfigBase ConfigObject { get; }
    }

    public partial interface IConfigBase : IConfigObject { }

    public partial interface IConfigObjectCollection : IEnumerable<IConfigObject> { }

    public partial interface IConfigLinkAccess
    {
        IConfigObjectCollection GetObjectCollection(int relationId);
    }

    public partial interface IConfigAttributeAccess
    {
        T GetAnyAttribute<T>(string name, AttributeAccessCode accessCode, T defaultValue);
    }
}
