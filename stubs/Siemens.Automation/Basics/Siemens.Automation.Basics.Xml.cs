// Stand-in for the engineering platform's Siemens.Automation.Basics.Xml (outside host).
namespace Siemens.Automation.Basics.Xml
{
    public static partial class SecureXDocument { }
    public partial class SecureXmlDocument { }
    public static partial class SecureXmlReader { }
    public static partial class SecureXmlReaderSettings { }
    public partial class XmlUtil { }
}
