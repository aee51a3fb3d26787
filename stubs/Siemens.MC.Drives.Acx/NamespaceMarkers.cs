// Stand-in for the drive-configuration host: namespaces the DCC parts import but take nothing from (each holds one internal marker so that the import resolves).
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.UI.Feedback { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Service { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.SdrServices { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.FunctionCharts { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Exceptions { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.DomainServices { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Bico.DccBicoConnectionAdapter { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Utilities.DomainObjectHelpers { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Bico { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Interfaces { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.UI.Dcc.Interfaces { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.Ydb { internal static class NamespaceMarker { } }
namespace Siemens.MC.Drives.Acx.ExecutionSequence.Common { internal static class NamespaceMarker { } }
