// Namespaces of the shared resources that the parts import without naming a type from them.
namespace Siemens.Welrator.Testsuite.Common.Resources.Guid { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Common.Resources.Logging { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Common.Resources.DataAccess { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Common.Resources.Properties { internal static class NamespaceMarker { } }
