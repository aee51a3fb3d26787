// Namespaces 029's files import (using directives) and nothing of which they use; each is declared here so the imports resolve.
namespace Siemens.Welrator.Testsuite.Styleguide.BL.Policies { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Styleguide.Events { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Styleguide.Common.SmartPolicies { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Common.Entity.Attributes { internal static class NamespaceMarker { } }
