// Stand-in for the engineering platform's Siemens.Automation.ProjectManager.Persistence (outside host).
namespace Siemens.Automation.ProjectManager.Persistence
{
    public partial class CreateTiaPersistenceParams { }
    public partial interface ITiaPersistence { }
    public partial interface ITiaPersistenceFactory { }
    public partial interface ITiaPersistenceFactoryCreateSupport { }
    public partial interface ITiaPersistenceSaveAsSupport { }
    public partial interface ITiaPersistenceSaveSupport { }
    public partial class OpenTiaPersistenceParams { }
}
