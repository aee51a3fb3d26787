// Stand-in for the engineering platform's Siemens.Automation.Basics (outside host): what the platform does when it
// opens a project, put the project's own DLC instances (core context, persistence) into a working context.
namespace Siemens.Automation.Basics
{
    public partial class DlcManager
    {
        /// <summary>Attaches an instance the platform made itself and keeps it under its DLC id.</summary>
        public void Add(string dlcId, IDlc dlc)
        {
            Register(dlcId, dlc.GetType());
            dlc.Attach(m_WorkingContext);
            m_Loaded[dlcId] = dlc;
        }

        /// <summary>Whether the DLC id is registered with a class that is a T (without loading it).</summary>
        public static bool IsRegistered<T>(string dlcId) => typeof(T).IsAssignableFrom(Lookup(dlcId) ?? typeof(void));
    }
}
