// Stand-in for the engineering platform's culture manager of a project (outside host): the project's languages are
// its project context's default language (the stand-in's projects have one). A service of the project's persistence.
using System.Collections.Generic;
using System.Globalization;

namespace Siemens.Automation.ObjectFrame
{
    internal class ProjectCultures : ICultureManager
    {
        private readonly CorePersistence m_Persistence;

        internal ProjectCultures(CorePersistence persistence)
        {
            m_Persistence = persistence;
        }

        public IEnumerable<CultureInfo> GetUsedCultures() => new[] { m_Persistence.ProjectContext.DefaultLanguage };
    }
}
