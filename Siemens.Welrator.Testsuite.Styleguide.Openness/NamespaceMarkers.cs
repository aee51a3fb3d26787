// Namespaces 052's files import (using directives) and nothing of which they use; each is declared here so the imports resolve.
namespace Siemens.Welrator.Testsuite.Base.BL.Common.ContextManagement.Commands { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Base.WorkflowContext { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Openness.ErrorHandling.Managers { internal static class NamespaceMarker { } }
