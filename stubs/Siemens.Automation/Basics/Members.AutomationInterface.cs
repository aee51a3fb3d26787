// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host): the members the AutomationInterface
// add-in (082) calls: a working context made for an application, and the application's id; whether a working context
// holds a DLC instance already (the project's persistence is only there when the platform opened a project in it).
namespace Siemens.Automation.Basics
{
    /// <summary>The id of an application that owns a working context.</summary>
    public struct ApplicationId
    {
        private readonly string m_Id;

        private ApplicationId(string id)
        {
            m_Id = id;
        }

        public static explicit operator ApplicationId(string id)
        {
            return new ApplicationId(id);
        }

        public override string ToString()
        {
            return m_Id;
        }
    }

    public partial class WorkingContext
    {
        /// <summary>A working context of its own for an application (the flag and the id are not kept).</summary>
        public WorkingContext(bool isGlobal, WorkingContextEnvironment environment, ApplicationId applicationId) : this(environment)
        {
        }
    }

    public partial class DlcManager
    {
        public bool IsLoaded(string dlcId) => m_Loaded.ContainsKey(dlcId) || (m_WorkingContext.ParentWorkingContext?.DlcManager as DlcManager)?.IsLoaded(dlcId) == true;
    }
}
