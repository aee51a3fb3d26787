// Namespaces that the editor files import without naming a type from them.
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.CodeCompletion { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.SemanticHighlight { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense.Contributors { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Settings { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.BrowsableMgmt.Internal { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.BrowsableMgmt.AppMangement { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Model { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.ApplicationTest.BL.Editor.Logic.Public { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Base.BL.Testcase.Common { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Base.BL.Definitions.CommonTag { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Base.ViewLogic.Utiliity { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Base.UIL.Component.Api.View.Model { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Base.UIL.Clipboard { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Common.Services.UIL { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Common.Services.TargetProvider.UIL { internal static class NamespaceMarker { } }
namespace Siemens.Welrator.Testsuite.Common.Semantics.Public { internal static class NamespaceMarker { } }
