using System;
using System.IO;
using Xunit;

namespace PlcSimAddin.Tests
{
    /// <summary>
    /// The add-in's jobs over the platform's parts (examples/PlatformHost/PlcSim): its tag tables browsed through 019 (job 6).
    /// </summary>
    public class PlatformSideJobTests
    {
        // the scripting-API stand-in 019 reads (the platform's install registration and its example project)
        private static string StandIn(string path)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); ; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "Siemens.Engineering")))
                    return Path.Combine(dir.FullName, "stubs", "Siemens.Engineering", path);
            }
        }

        [Fact]
        public void TheTagsOfABrowsedTagTableBecomeRowsOfANewSimTable()
        {
            string output = PlatformHostRun.Script("tiabrowse.txt", "PlcSimTiaBrowse",
                "MONO_REGISTRY_PATH=" + StandIn("registry"), "SIEMENS_ENGINEERING_PROJECTS=" + StandIn(Path.Combine("example", "Project.xml")));

            string nl = Environment.NewLine;
            Assert.Contains("result: Success" + nl + "tree:" + nl + "  ", output);
            Assert.Contains("    SIM tables (FolderData)" + nl + "      Filler tags (SimTable)" + nl + "        SimTableRow (SimTableRow)" + nl
                + "        SimTableRow (SimTableRow)" + nl + ">", output);
            Assert.Contains("property: PlcSim.SimTable.Adapter.Name = Fill_Level" + nl, output);
            Assert.Contains("property: PlcSim.SimTable.Adapter.Name = Valve_Open" + nl, output);
        }

        [Fact]
        public void WithoutTheEngineeringApiTheBrowseDialogIsNotShown()
        {
            string output = PlatformHostRun.Script("tiabrowse-unregistered.txt", null, "MONO_REGISTRY_PATH=" + Path.Combine(Path.GetTempPath(), "PlcSimAddin.Tests", Path.GetRandomFileName()));

            Assert.Contains("> SimTable.TiaBrowse.TiaBrowseDialog.Show" + Environment.NewLine + "result: NoAction", output);
            Assert.DoesNotContain("SimTable)", output);
        }
    }
}
