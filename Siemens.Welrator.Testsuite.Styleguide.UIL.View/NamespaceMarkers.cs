// Namespaces 033's files import (using directives) and nothing of which they use; each is declared here so the imports resolve.
namespace Siemens.Welrator.Testsuite.Common.Services.BrowsableMgmt.Browsable { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Styleguide.BL.BrowsableMgmt { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.GenericBrowserAdapters { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Utilities { internal static class NamespaceMarker { } }
