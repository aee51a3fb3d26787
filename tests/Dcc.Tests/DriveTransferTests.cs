using System;
using System.IO;
using System.Linq;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Acx;
using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.MC.Drives.Dcc.DccLogic.Export;
using Siemens.MC.Drives.Dcc.DccLogic.Import;
using Siemens.Welrator.ES.Interfaces;
using Xunit;

namespace Dcc.Tests
{
    /// <summary>Charts moved between drive objects and drives: import of an export, download and upload (job 6).</summary>
    public class DriveTransferTests
    {
        private readonly PlatformHost.Host m_Host;
        private readonly string m_Folder = AppDomain.CurrentDomain.BaseDirectory;

        public DriveTransferTests()
        {
            m_Host = PlatformHost.Host.Start(m_Folder, Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString()));
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1,Servo_2");
        }

        private ICoreObject Servo1 => m_Host.Find("Drive_1/Servo_1");

        [Fact]
        public void Import_AnExportOfTwoChartsOfADriveObject_IsImportedIntoAnother()
        {
            var charts = new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1));
            IDomainObject[] made = { UChart.CreateChart(charts.Declarations, "Speed").Object, UChart.CreateChart(charts.Declarations, "Torque").Object };
            string file = Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid() + ".dcc");
            Assert.Equal(SinamicsResultCode.Ok, DccChartExporter.Export(m_Host.WorkingContext, file, made, ExportOptions.Silent).SinamicsResultCode);

            ICoreObject servo2 = m_Host.Find("Drive_1/Servo_2");
            Assert.Equal(SinamicsResultCode.Ok, new ChartImporter(m_Host.WorkingContext, ImportProcess.PlusImport, ImportConfiguration.Silent).Import(servo2, file).SinamicsResultCode);
            var parameters = (Siemens.MC.Drives.Acx.BusinessLogic.Dcc.DccParameterManager)DriveHost.Services.GetDriveObjectAs<IDccParameterManager>(servo2);
            Assert.Equal(new ushort[] { 21105, 21106, 21107 }, parameters.ParametersOf("Torque").Select(p => p.DccParameterIdentifier.ParameterNumber));
        }

        [Fact]
        public void Job6_ChartsDownloadedToTheCard_AreUploadedIntoADriveObjectWithoutThem()
        {
            string card = DownloadedCard();

            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_2 driveObjects:strings=Axis_1");
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Acx.Upload card=" + card + " @Drive_2"));
            var uploaded = new UChartContainer(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, m_Host.Find("Drive_2/Axis_1")));
            Assert.Equal(new[] { "Speed", "Torque" }, uploaded.Charts.Select(c => c.Name));
        }

        [Fact]
        public void Upload_IntoADriveObjectWithCharts_ReplacesThemAndTheirChartFolder()
        {
            string card = DownloadedCard();

            // PreUpload takes the drive object's chart folder from its folders (FolderParentData.Folders) and deletes it with the charts.
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Acx.Upload card=" + card + " @Drive_1"));
            Assert.Equal(new[] { "Speed", "Torque" }, new UChartContainer(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, Servo1)).Charts.Select(c => c.Name));
            Assert.Single(Servo1.GetLinkedObjects(FolderParentData.Folders).Cast<ICoreObject>());
        }

        /// <summary>Two charts of Servo_1, compiled and downloaded to a new card folder.</summary>
        private string DownloadedCard()
        {
            var charts = new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1));
            UChart.CreateChart(charts.Declarations, "Speed");
            UChart.CreateChart(charts.Declarations, "Torque");
            string card = Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(card);
            m_Host.Run("OnlineService.Compile @Drive_1");
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Acx.Download card=" + card + " @Drive_1"));
            return card;
        }
    }
}
