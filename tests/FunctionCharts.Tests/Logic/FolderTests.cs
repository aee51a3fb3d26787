using System;
using System.Collections;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Xunit;

namespace FunctionCharts.Tests.Logic
{
    /// <summary>
    /// Chart folders and the project tree on the DCC target (a chart made behind the licence, as DCC's charts are):
    /// a chart filed under a folder path lands in a subfolder of its target's chart folder; the folders' relations (the
    /// tree) list the subfolders and the charts; through PlatformHost a new folder is made, renamed and deleted, and a
    /// folder is copied and pasted into another and beside itself, as Plant_1 (the folder's clipboard source and target,
    /// FolderCopyMove, its conflict resolver), a chart pasted into a folder is copied as Chart_2 with its DCC part (DCC's
    /// copy hook), a folder holding a chart is cut and pasted into another (a move: the chart stays Chart_1), and a folder
    /// holding a chart is deleted with it (DCC's delete hook).
    /// </summary>
    [Collection("WinForms")]
    public class FolderTests
    {
        private readonly IDomainObject m_Resource;
        private readonly PlatformHost.Host m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "FunctionCharts.Tests", Guid.NewGuid().ToString()));

        public FolderTests()
        {
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_1 driveObjects:strings=Servo_1");
            var frame = (IFunctionChartsFrame)m_Host.WorkingContext.DlcManager.Load("Siemens.Welrator.FunctionCharts.Logic.FunctionChartsFrame");
            IDomainObject resource = m_Resource = frame.CreateResource(m_Host.Find("Drive_1/Servo_1"), "SinamicsTarget", null).Object;
            ICreationResult created = resource.GetLinkedObject(DomainObjectIds.Resource.Relations.Declarations).CreateChild(new OrganizationUnitParams(DomainObjectIds.Program.Type)
                { [DomainObjectIds.Program.Attributes.Name] = "Chart_1", Body = new ObjectParams(DomainObjectIds.Cfc.Type), FolderParams = new[] { "Group" } });
            Assert.True(created.IsOK, created.ToString());
        }

        [Fact]
        public void ChartFoldersAreMadeBrowsedRenamedAndDeleted()
        {
            Assert.Equal(new[] { "Group" }, Related("Drive_1/Servo_1/FunctionChartsFolder", "AggregatedFolders"));
            Assert.Empty(Related("Drive_1/Servo_1/FunctionChartsFolder", "OrganizationUnits"));
            Assert.Equal(new[] { "Chart_1" }, Related("Drive_1/Servo_1/FunctionChartsFolder/Group", "OrganizationUnits"));

            Assert.Contains("result: Success", m_Host.Run("FolderService.CreateFolder @Drive_1/Servo_1/FunctionChartsFolder"));
            Assert.Contains("property: Name = Plant", m_Host.Run("property Name=Plant @Drive_1/Servo_1/FunctionChartsFolder/Folder_1"));
            Assert.Equal(new[] { "Group", "Plant" }, Related("Drive_1/Servo_1/FunctionChartsFolder", "AggregatedFolders"));
            string deleted = m_Host.Run("Common.Delete @Drive_1/Servo_1/FunctionChartsFolder/Plant");
            Assert.Contains("result: Success", deleted);
            Assert.Equal(new[] { "Group" }, Related("Drive_1/Servo_1/FunctionChartsFolder", "AggregatedFolders"));
            Assert.Contains("result: Success", m_Host.Run("Common.Delete @Drive_1/Servo_1/FunctionChartsFolder/Group"));
            Assert.DoesNotContain("Chart_1", m_Host.Tree());
        }

        [Fact]
        public void AFolderIsCopiedAndPastedIntoAnother()
        {
            m_Host.Run("FolderService.CreateFolder Name=Plant @Drive_1/Servo_1/FunctionChartsFolder");
            Assert.Contains("result: Success", m_Host.Run("Common.Copy @Drive_1/Servo_1/FunctionChartsFolder/Plant"));
            Assert.Contains("result: Success", m_Host.Run("Common.Paste @Drive_1/Servo_1/FunctionChartsFolder/Group"));
            Assert.Equal(new[] { "Plant" }, Related("Drive_1/Servo_1/FunctionChartsFolder/Group", "AggregatedFolders"));
            Assert.Contains("result: Success", m_Host.Run("Common.Paste @Drive_1/Servo_1/FunctionChartsFolder"));
            Assert.Equal(new[] { "Group", "Plant", "Plant_1" }, Related("Drive_1/Servo_1/FunctionChartsFolder", "AggregatedFolders"));
            Assert.Contains("result: Success", m_Host.Run("Common.Copy @Drive_1/Servo_1/ResourceData2/Chart_1"));
            Assert.Contains("Chart_2 (DccChartPart)", m_Host.Run("Common.Paste @Drive_1/Servo_1/FunctionChartsFolder/Plant"));
            Assert.Equal(new[] { "Chart_2" }, Related("Drive_1/Servo_1/FunctionChartsFolder/Plant", "OrganizationUnits"));
        }

        [Fact]
        public void AFolderWithItsChartIsCutAndPastedIntoAnother()
        {
            m_Host.Run("FolderService.CreateFolder Name=Plant @Drive_1/Servo_1/FunctionChartsFolder");
            Assert.Contains("result: Success", m_Host.Run("Common.Cut @Drive_1/Servo_1/FunctionChartsFolder/Group"));
            Assert.Contains("result: Success", m_Host.Run("Common.Paste @Drive_1/Servo_1/FunctionChartsFolder/Plant"));
            Assert.Equal(new[] { "Plant" }, Related("Drive_1/Servo_1/FunctionChartsFolder", "AggregatedFolders"));
            Assert.Equal(new[] { "Group" }, Related("Drive_1/Servo_1/FunctionChartsFolder/Plant", "AggregatedFolders"));
            Assert.Equal(new[] { "Chart_1" }, Related("Drive_1/Servo_1/FunctionChartsFolder/Plant/Group", "OrganizationUnits"));
            Assert.DoesNotContain("Chart_2", m_Host.Tree());
        }

        [Fact]
        public void ATrendViewFiledUnderAFolderPathIsCreated()
        {
            ICreationResult created = m_Resource.CreateChild(new ObjectParams(DomainObjectIds.TrendView.Type) { FolderParams = new[] { "Group" } });
            Assert.True(created.IsOK, created.ToString());
        }

        /// <summary>Find 43: a chart's proxy that is in no folder is moved into one (FolderHelper.MoveToFolder, as the merge calls it).</summary>
        [Fact]
        public void AProxyInNoFolderIsMovedIntoAFolder()
        {
            Type helper = typeof(Tools).Assembly.GetType("Siemens.Welrator.FunctionCharts.Logic.Private.FolderHelper");
            ICoreObject group = m_Host.Find("Drive_1/Servo_1/FunctionChartsFolder/Group");
            ICoreObject proxy = ((IEnumerable)helper.GetMethod("GetFolderElements").Invoke(null, new object[] { group })).Cast<ICoreObject>().Single();
            helper.GetMethod("MoveToFolder").Invoke(null, new object[] { proxy, null });
            Assert.Empty(Related("Drive_1/Servo_1/FunctionChartsFolder/Group", "OrganizationUnits"));
            helper.GetMethod("MoveToFolder").Invoke(null, new object[] { proxy, group });
            Assert.Equal(new[] { "Chart_1" }, Related("Drive_1/Servo_1/FunctionChartsFolder/Group", "OrganizationUnits"));
        }

        // The names of a folder's related objects in one relation, as the project tree shows them below the folder.
        private string[] Related(string folder, string relation)
        {
            var snapIn = (IBrowsableExtender)((IBusinessLogicConnector)m_Host.Find(folder)).GetBusinessLogic();
            return snapIn.GetRelatedObjects(relation, null, null, null, BrowsableCollectionBehavior.Default).Cast<IServiceProvider>()
                .Select(b => b is IPropertyContainerExtender properties ? (string)properties["Name"].PropertyValue : ((IDomainObject)b.GetService(typeof(IDomainObject))).Name).ToArray();
        }
    }
}
