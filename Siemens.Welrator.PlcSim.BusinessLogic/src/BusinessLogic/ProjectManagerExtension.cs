/*
 * Takes the project name from the last segment of the primary project's directory path. The result
 * is null when the manager, the project or the path is null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Siemens.Automation.UserProjectManagement.BL.PrimaryProject;

namespace Siemens.Welrator.PlcSim.BusinessLogic
{
    public static class ProjectManagerExtension
    {
        public static String GetProjectName(this IPrimaryProjectManager pm)
        {
            return Path.GetFileNameWithoutExtension(pm?.PrimaryProject?.DirectoryPath);
        }
    }
}
