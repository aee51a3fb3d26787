using System;
using System.IO;
using System.Linq;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Navigation;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Xunit;

namespace Dcc.Tests
{
    /// <summary>DCC job 6, upload, and what it rests on: the chart folder a drive object links in its folders.</summary>
    public class UploadTests
    {
        private readonly PlatformHost.Host m_Host;
        private readonly string m_Folder = AppDomain.CurrentDomain.BaseDirectory;

        public UploadTests()
        {
            m_Host = PlatformHost.Host.Start(m_Folder, Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString()));
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1,Servo_2");
        }

        [Fact]
        public void AChartsFolder_IsTheFirstOfItsDriveObjectsFolders_AsTheUploadFindsIt()
        {
            ICoreObject servo1 = m_Host.Find("Drive_1/Servo_1");
            UChart.CreateChart(new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, servo1)).Declarations, "Chart_1");

            // As DccUploader.CollectDccObjectsUnderDriveObject takes the drive object's chart folder.
            ICoreObject folder = servo1.GetLinkedObjects(FolderParentData.Folders, GetLinkedObjectsFlags.SearchForward | GetLinkedObjectsFlags.ConsiderBrowseOrder)[0];
            Assert.Equal("FunctionChartsFolder", ((ICoreAttributes)folder.GetAttributeSet(typeof(ICoreAttributes))).Name);
            Assert.NotEmpty(folder.GetLinkedObjects(FolderData.AggregatedElements).Cast<ICoreObject>());
        }
    }
}
