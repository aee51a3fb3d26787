// Stand-in for the engineering platform's scripting API: a running platform process is one project file
// named in SIEMENS_ENGINEERING_PROJECTS; attaching to it opens that project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Siemens.Engineering
{
    public class TiaPortal
    {
        /// <summary>Files listed in this variable (separated like PATH) stand for the running platform processes.</summary>
        public const string ProjectsVariable = "SIEMENS_ENGINEERING_PROJECTS";

        public IList<Project> Projects { get; } = new List<Project>();

        public static IList<TiaPortalProcess> GetProcesses()
        {
            var files = Environment.GetEnvironmentVariable(ProjectsVariable) ?? "";
            return files.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(f => new TiaPortalProcess(f))
                .ToList();
        }
    }

    public class TiaPortalProcess
    {
        public TiaPortalProcess(string projectPath)
        {
            ProjectPath = projectPath;
        }

        public string ProjectPath { get; }

        /// <summary>Reads the project file; a missing or malformed file throws, like a process that can't be reached.</summary>
        public TiaPortal Attach()
        {
            var portal = new TiaPortal();
            portal.Projects.Add(ProjectFile.Load(ProjectPath));
            return portal;
        }
    }

    public class Project
    {
        public string Name { get; set; }
        public HW.DeviceComposition Devices { get; } = new HW.DeviceComposition();
        public IList<HW.DeviceUserGroup> DeviceGroups { get; } = new List<HW.DeviceUserGroup>();
    }
}
