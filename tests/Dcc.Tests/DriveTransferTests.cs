/*
 * Tests that move DCC charts between drives through a started platform host. DownloadedCard
 * creates two charts on Drive_1/Servo_1, compiles them and downloads them into a fresh card
 * folder. The tests then upload that folder into a drive object and inspect its chart container.
 * One test checks the charts reach a new drive. Another checks they replace existing charts and
 * their folder. A third checks that an online change written to the card is reapplied. The last
 * checks that a newer version file stops the upload.
 */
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
    /// <summary>Charts moved between drives: download and upload.</summary>
    public class DriveTransferTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own host and its own
        /// temporary working folder.
        /// </summary>
        private readonly PlatformHost.Host m_Host;

        public DriveTransferTests()
        {
            // The second argument is a temp folder named by a new GUID, so hosts never share a
            // working directory.
            m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString()));
            // Servo_1 holds the charts in every test and Servo_2 is never used.
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1,Servo_2");
        }

        /// <summary>
        /// Looked up again on each access rather than cached, so it reflects the tree after an
        /// upload has replaced objects.
        /// </summary>
        private ICoreObject Servo1 => m_Host.Find("Drive_1/Servo_1");

        [Fact]
        public void ChartsDownloadedToTheCard_AreUploadedIntoADriveObjectWithoutThem()
        {
            string card = DownloadedCard();

            // The upload target is a second drive whose only drive object has no charts of its
            // own.
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_2 driveObjects:strings=Axis_1");
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Acx.Upload card=" + card + " @Drive_2"));
            var uploaded = new UChartContainer(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, m_Host.Find("Drive_2/Axis_1")));
            // The expected order is the order DownloadedCard creates the charts.
            Assert.Equal(new[] { "Speed", "Torque" }, uploaded.Charts.Select(c => c.Name));
        }

        [Fact]
        public void Upload_IntoADriveObjectWithCharts_ReplacesThemAndTheirChartFolder()
        {
            string card = DownloadedCard();

            // PreUpload takes the drive object's chart folder from its folders (FolderParentData.Folders) and deletes it with the charts.
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Acx.Upload card=" + card + " @Drive_1"));
            // Exactly two names, so the uploaded charts replaced Servo_1's originals instead of
            // being added next to them.
            Assert.Equal(new[] { "Speed", "Torque" }, new UChartContainer(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, Servo1)).Charts.Select(c => c.Name));
            // A single folder link shows the old chart folder was deleted, not kept beside the
            // uploaded one.
            Assert.Single(Servo1.GetLinkedObjects(FolderParentData.Folders).Cast<ICoreObject>());
        }

        [Fact]
        public void AnOnlineChangeReachesTheDrive_AndItsUploadReappliesIt_GoingOnlineWithTheChartIsRefusedForTheLicence()
        {
            string card = DownloadedCard();
            // The feedback log is collected so the CreateChild assertion can print it when it
            // fails.
            var messages = new System.Collections.Generic.List<string>();
            var feedback = (Siemens.Automation.CommonServices.StandardFeedbackService)m_Host.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.FeedbackService");
            feedback.FeedbackLogged += (sender, e) => messages.Add(e.Cell.Text.ToString());

            // The chart's online mode: the platform takes the drive online, the chart's connection stops at the licence
            // (OnlineTargetProxy.Connect -> SinamicsTarget.ValidateSystem(Online)).
            Assert.Contains("No valid licence for SINAMICS DCC", m_Host.Run("FunctionCharts.ToggleOnline @Drive_1/Servo_1/ResourceData2/Speed"));
            // Behind the check: the target system's online target, told the connection as the proxy tells it after a grant.
            new Siemens.MC.Drives.Dcc.DccLogic.SinamicsOnlineTarget(m_Host.WorkingContext, Servo1).OnConnectionStateChanged(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ConnectionState.Connected);
            // Speed is picked by name from the root charts of Servo_1's container.
            UChart speed = new UChartContainer(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, Servo1)).RootUCharts.First(c => c.Name == "Speed");
            // The evaluator comes from the Control_Unit device but is obtained for Servo_1's Speed
            // chart.
            var consistency = new Siemens.MC.Drives.Dcc.DccLogic.OnlineChange.SinamicsDevice(m_Host.Find("Drive_1/Control_Unit"), m_Host.WorkingContext).GetConsistencyServices().GetOrCreateConsistencyEvaluator(speed);
            // The drive's fingerprints are read in the background: the change waits for the chart to be consistent.
            var consistent = new System.Threading.ManualResetEventSlim();
            // The handler sets the event only when the state is Equal, and any other state is
            // ignored.
            EventHandler equal = (sender, e) => { if (consistency.Value() == Siemens.MC.Drives.Dcc.DccLogic.Consistency.ConsistencyState.Equal) consistent.Set(); };
            consistency.ValueChangedEvent += equal;
            // Called once by hand after subscribing, so a state that was already Equal still
            // releases the wait. Without this call, no change event would arrive and the wait
            // would time out.
            equal(null, null);
            // Wait returns false after 30 000 ms, which fails the test instead of hanging.
            Assert.True(consistent.Wait(30000));

            // A block inserted while online (as the chart's block creation makes it) goes to the drive as an online change.
            var type = new Siemens.MC.Drives.Dcc.DccLogic.Common.ChildResolutionInformation<Siemens.MC.Drives.Dcc.DccLogic.Common.IBlock>(
                new System.Collections.Generic.Dictionary<Siemens.MC.Drives.Dcc.DccLogic.Common.Interfaces.IChildResolutionAspectEnum<Siemens.MC.Drives.Dcc.DccLogic.Common.IBlock>, object>
                { [Siemens.MC.Drives.Dcc.Openness.Roles.ChartRoleBase.s_BlockAspectMap["BlockType"]] = "LIM" });
            // The message joins the feedback gathered since subscribing, so a refused child shows
            // why.
            Assert.True(((Siemens.Welrator.ES.ErrorHandling.IEsResult)((Siemens.MC.Drives.Dcc.DccLogic.Common.IChildCreator<Siemens.MC.Drives.Dcc.DccLogic.Common.IBlock>)speed).CreateChild(out _, type)).IsOK, string.Join(", ", messages));
            // The online change is kept on the card as ACCUMULATED.DCF next to the chart folders
            // under CFOCON.
            Assert.True(File.Exists(Path.Combine(card, "OA", "DCC", "0001", "CFOCON", "ACCUMULATED.DCF")));
            // The drive goes offline before the card is uploaded elsewhere.
            m_Host.Run("Application.GoOffline @Drive_1");

            // The card holds the charts as downloaded (without the block) and the online change, which the upload reapplies.
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_2 driveObjects:strings=Axis_1");
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Acx.Upload card=" + card + " @Drive_2"));
            UChart uploaded = new UChartContainer(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, m_Host.Find("Drive_2/Axis_1"))).RootUCharts.First(c => c.Name == "Speed");
            // The downloaded Speed chart had no blocks, so lim_1 can only come from the online
            // change reapplied on upload.
            Assert.Equal(new[] { "lim_1" }, uploaded.Blocks.Select(b => b.Name));
        }

        [Fact]
        public void Upload_OfChartsOfANewerDcc_IsBlocked_AlsoWhenTheirVersionFileHasABlankLine()
        {
            string card = DownloadedCard();
            File.WriteAllText(Path.Combine(card, "OA", "DCC", "0001", "CFOCON", "TIADCC", "DCCESINFO.TXT"), "18.00.00.00;18.00.00.00;\r\n\r\n");

            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_2 driveObjects:strings=Axis_1");
            // The upload's result text is not asserted, only its effect.
            m_Host.Run("Siemens.MC.Drives.Acx.Upload card=" + card + " @Drive_2");
            // No chart container was created on Axis_1, so nothing was uploaded.
            Assert.Null(NavigationChartContainer.GetChartContainer(m_Host.WorkingContext, m_Host.Find("Drive_2/Axis_1")));
        }

        /// <summary>Two charts of Servo_1, compiled and downloaded to a new card folder.</summary>
        private string DownloadedCard()
        {
            // GetOrCreate makes the container on Servo_1, which has none yet.
            var charts = new UChartContainer(NavigationChartContainer.GetOrCreateChartContainer(m_Host.WorkingContext, Servo1));
            UChart.CreateChart(charts.Declarations, "Speed");
            UChart.CreateChart(charts.Declarations, "Torque");
            // The "N" format gives a folder name without hyphens.
            string card = Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(card);
            // Compiling comes before the download, whose success is asserted.
            m_Host.Run("OnlineService.Compile @Drive_1");
            Assert.Contains("result: Success", m_Host.Run("Siemens.MC.Drives.Acx.Download card=" + card + " @Drive_1"));
            return card;
        }
    }
}
